using System.IO;
using Microsoft.VisualBasic;
using Microsoft.Win32;
using PeldaRel.Launcher;

namespace PeldaRel.Example
{
    /// <summary>
    /// Does a COM client's and regasm's part for Launch, as there is neither here.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            string classKey = @"CLSID\" + typeof(Launch).GUID.ToString("B");
            if (args.Length > 0 && args[0] == "register")
            {
                Registry.ClassesRoot.CreateSubKey(classKey + @"\InprocServer32").Close();
                Launch.RegisterClass(@"HKEY_CLASSES_ROOT\" + classKey);
            }
            else if (args.Length > 0 && args[0] == "unregister")
            {
                Launch.UnregisterClass(@"HKEY_CLASSES_ROOT\" + classKey);
            }
            else
            {
                Launch launch = (Launch)Interaction.CreateObject("PeldaRel.Launcher.Launch");
                if (args.Length > 0)
                {
                    launch.XMLCode = File.ReadAllText(args[0]);
                }
                launch.launchit();
            }
        }
    }
}
