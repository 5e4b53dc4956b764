namespace PeldaRel.My
{
    /// <summary>
    /// The project's settings; it holds no setting yet.
    /// </summary>
    internal sealed class MySettings : System.Configuration.ApplicationSettingsBase
    {
        private static MySettings defaultInstance = (MySettings)System.Configuration.ApplicationSettingsBase.Synchronized(new MySettings());

        /// <summary>
        /// The one shared instance that MySettingsProperty hands out.
        /// </summary>
        public static MySettings Default
        {
            get
            {
                return defaultInstance;
            }
        }
    }
}
