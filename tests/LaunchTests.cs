using System;
using System.Diagnostics;
using System.IO;
using Microsoft.VisualBasic;
using Microsoft.Win32;
using PeldaRel.Launcher;
using Xunit;

namespace PeldaRel.Tests
{
    /// <summary>
    /// The save job, as a COM client runs it, with xdotool answering the dialogs under Xvfb.
    /// </summary>
    public class LaunchitTests : IDisposable
    {
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// An xdotool step: waits up to a minute for the window whose title fits the pattern, then
        /// focuses it and types the keys a second later, as a new Mono window drops them at first.
        /// The keys go to the focus from a second xdotool: sent to the window itself, a key whose
        /// press closes it loses its release, and Mono repeats it into the next message box.
        /// KILL, since xdotool started from the test host does not heed TERM.
        /// </summary>
        private static string Step(string title, string keys)
        {
            return "timeout -s KILL 60 xdotool search --sync --onlyvisible --name '" + title + "' windowfocus --sync sleep 1 && xdotool " + keys;
        }

        /// <summary>
        /// Creates Launch by its ProgId, sets XMLCode and calls launchit while the shell script
        /// answers the dialogs; true when the script succeeded.
        /// </summary>
        private static bool Launchit(string xml, string script)
        {
            Launch launch = (Launch)Interaction.CreateObject("PeldaRel.Launcher.Launch");
            launch.XMLCode = xml;
            using (Process answer = Process.Start(new ProcessStartInfo("sh", "-c \"" + script + "\"") { UseShellExecute = false }))
            {
                launch.launchit();
                answer.WaitForExit();
                return answer.ExitCode == 0;
            }
        }

        [Fact]
        public void SavesXMLCodeUnchangedToTheChosenFile()
        {
            string xml = "<?xml version=\"1.0\"?>\r\n<root>\n  <item a=\"1\">x &amp; y</item>\n</root>\n";
            string file = Path.Combine(dir, "out.xml");
            Assert.True(Launchit(xml, Step("Save XML File", "type " + file) + " && xdotool key Return && "
                + Step("^Save$", "key Return") + " && " + Step("File Has Been Saved", "key Return")));
            Assert.Equal(xml, File.ReadAllText(file));
        }

        [Fact]
        public void CancelWritesNothing()
        {
            Assert.True(Launchit("<root/>", Step("Save XML File", "type " + Path.Combine(dir, "out.xml")) + " && xdotool key Escape"));
            Assert.Empty(Directory.GetFileSystemEntries(dir));
        }

        [Fact]
        public void EmptyXMLCodeWarnsAndOpensNoSaveDialog()
        {
            Assert.True(Launchit("", Step("Error:  No XML Code specified", "key Return")
                + "; warned=$?; ! timeout -s KILL 5 xdotool search --sync --onlyvisible --name 'Save XML File' windowfocus --sync key Escape && exit $warned"));
            Assert.Empty(Directory.GetFileSystemEntries(dir));
        }
    }

    /// <summary>
    /// Registration as regasm calls it, on a class key of the test's own in Mono's registry.
    /// </summary>
    public class RegistrationTests : IDisposable
    {
        private readonly string classKey = @"CLSID\" + Guid.NewGuid().ToString("B");

        public RegistrationTests()
        {
            Registry.ClassesRoot.CreateSubKey(classKey + @"\InprocServer32").Close();
            Launch.RegisterClass(@"HKEY_CLASSES_ROOT\" + classKey);
        }

        public void Dispose()
        {
            Registry.ClassesRoot.DeleteSubKeyTree(classKey);
        }

        [Fact]
        public void RegisterAddsControlAndCodeBase()
        {
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(classKey))
            {
                Assert.NotNull(key.OpenSubKey("Control"));
                Assert.Equal(typeof(Launch).Assembly.CodeBase, key.OpenSubKey("InprocServer32").GetValue("CodeBase"));
            }
        }

        [Fact]
        public void UnregisterRemovesControlAndCodeBase()
        {
            Launch.UnregisterClass(@"HKEY_CLASSES_ROOT\" + classKey);
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(classKey))
            {
                Assert.Null(key.OpenSubKey("Control"));
                Assert.Null(key.OpenSubKey("InprocServer32").GetValue("CodeBase"));
            }
        }
    }
}
