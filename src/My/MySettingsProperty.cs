namespace PeldaRel.My
{
    /// <summary>
    /// Gives access to the settings instance without qualifying it through a module name.
    /// </summary>
    [Microsoft.VisualBasic.HideModuleName()]
    [System.Diagnostics.DebuggerNonUserCode()]
    [global::Microsoft.VisualBasic.CompilerServices.StandardModuleAttribute()]
    internal sealed class MySettingsProperty
    {
        [System.ComponentModel.Design.HelpKeywordAttribute("My.Settings")]
        internal static global::PeldaRel.My.MySettings Settings
        {
            get
            {
                // Always returns the shared Default instance, so every caller sees the same
                // settings.
                return global::PeldaRel.My.MySettings.Default;
            }
        }
    }
}
