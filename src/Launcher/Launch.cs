using System;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Text;

namespace PeldaRel.Launcher
{
    [ComVisible(true)]
    [ClassInterfaceAttribute(ClassInterfaceType.AutoDual)]
    [ProgId("PeldaRel.Launcher.Launch")]
    public class Launch
    {
        [ComVisible(true)]
        private string _strXMLCode;

        [ComVisible(true)]
        private string _XSDFile;

        private string _FileName;

        /// <summary>
        /// Register and unregister share these names, so changing one here changes both sides
        /// together.
        /// </summary>
        private const string SUB_KEY = "Control";
        private const string VALUE_NAME = "CodeBase";

        public Launch()
        {
        }

        public string XMLCode
        {
            get
            {
                return _strXMLCode;
            }
            set
            {
                _strXMLCode = value;
            }
        }

        public string XSDFile
        {
            get
            {
                return _XSDFile;
            }
            set
            {
                _XSDFile = value;
            }
        }

        public string FileName
        {
            get
            {
                return _FileName;
            }
            set
            {
                _FileName = value;
            }
        }

        public void a() { }
           
        /// <summary>
        /// Shows a save dialog and writes XMLCode unchanged to the chosen file. It does nothing
        /// more when the user cancels.
        /// </summary>
        public void launchit()
        {

            SaveFileDialog sd = new SaveFileDialog();
            //validate XML Code is there
            if (string.IsNullOrEmpty(XMLCode))
            {
                // An empty or null XMLCode stops here, before any dialog is shown.
                MessageBox.Show("No XML Code specified.  Exiting", "Error:  No XML Code specified", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            sd.Filter = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*";
            sd.Title = "Save XML File";
            sd.OverwritePrompt = true;
            sd.CreatePrompt = true;
            sd.ShowHelp = true;

            // Only OK writes the file. OverwritePrompt has already asked about replacing an
            // existing file by this point.
            if (sd.ShowDialog() == DialogResult.OK)
            {
                // The writer is disposed when this block exits, so the file is flushed and closed
                // even if showing the message box fails.
                try
                {
                    using (StreamWriter writer = new StreamWriter(sd.FileName))
                    {
                        writer.Write(_strXMLCode);
                        MessageBox.Show("File " + sd.FileName + " has been successfully saved!", "File Has Been Saved", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("An error has occured.  \r\nMessage:  " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Called by regasm with the full class key path, such as HKEY_CLASSES_ROOT\CLSID\{guid}.
        /// </summary>
        [ComRegisterFunction]
        public static void RegisterClass(string key)
        {
            //strip the HKEY_CLASSES_ROOT name from the string.
            StringBuilder sb = new StringBuilder(key);
            // OpenSubKey below works relative to ClassesRoot, so the hive prefix has to be removed
            // first.
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            // Open the CLSID\{guid} subkey. Then create the SUB_KEY subkey.
            RegistryKey rk = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);
            RegistryKey control = rk.CreateSubKey(SUB_KEY);
            control.Close();

            // Next open InprocServer32 as writable and set its CodeBase value to the assembly path.
            RegistryKey inprocServer32 = rk.OpenSubKey("InprocServer32", true);
            // Stores the assembly location as a URI so COM can load it from outside the GAC.
            inprocServer32.SetValue(VALUE_NAME, Assembly.GetExecutingAssembly().CodeBase);
            inprocServer32.Close();

            // Finally close the main key.
            rk.Close();

        }

        /// <summary>
        /// Runs on unregistration with the same key path format that RegisterClass receives.
        /// </summary>
        [ComUnregisterFunction()]
        public static void UnregisterClass(string key)
        {
            // Strip the HKEY_CLASSES_ROOT\ name from the string.
            StringBuilder sb = new StringBuilder(key);
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            // Open HKCR\CLSID\{guid} for write access.
            RegistryKey classKey = Registry.ClassesRoot.OpenSubKey(
                sb.ToString(), true);

            // Delete the 'control' subkey.
            classKey.DeleteSubKey(SUB_KEY, false);

            // Open the InprocServer32 subkey.
            RegistryKey inprocServer32 = classKey.OpenSubKey("InprocServer32", true);

            // Delete the CodeBase value from it.
            inprocServer32.DeleteValue(VALUE_NAME, false);
            inprocServer32.Close();

            // Close the key.
            classKey.Close();

        }


        [ComVisible(true)]
        [InterfaceType(ComInterfaceType.InterfaceIsDual)]
        [System.Runtime.InteropServices.GuidAttribute("34047808-36a2-488c-8a6d-be95c6e407c3")]
        public interface IGetMyString
        {
            void GetMyString();
        }
    }
}
