using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace CrimpControlSoftware.Tests
{
    public class ProgramTests
    {
        private static readonly string[] files = { "Settings", "SettingsCalibration", "SettingsFactory", "SettingsWorksite" };

        public ProgramTests()
        {
            TestEnvironment.Start();
        }

        [Theory]
        [InlineData("en", false)]
        [InlineData("xx", true)]
        public void FirstStartTakesTheLanguageCreatesTheSettingsFilesAndTheHistoryInTheFolderChosen(string language, bool problem)
        {
            // No saved settings and no files of an earlier start.
            Properties.Settings.Default.language = "";
            Properties.Settings.Default.historyPath = "";
            foreach (string name in files)
                File.Delete(Path.Combine(TestEnvironment.ProgramFolder, name + ".xml"));
            File.WriteAllText("CrimpControl.ini", "[InstallSettings]\r\nLanguage=" + language + "\r\n");
            string history = Path.Combine(TestEnvironment.Folder, "history");
            Directory.CreateDirectory(history);

            List<string> seen = new List<string>();
            using (Timer answer = TestEnvironment.AnswerDialogs(seen, history))
            using (Timer close = new Timer())
            {
                close.Interval = 200;
                close.Tick += delegate
                {
                    foreach (Form form in Application.OpenForms)
                    {
                        if (form is MainApplicationForm)
                        {
                            form.Close();
                            return;
                        }
                    }
                };
                close.Start();
                typeof(Program).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { new string[0] });
            }

            Properties.Settings.Default.Reload();
            Assert.Equal("en", Properties.Settings.Default.language);
            Assert.Equal(problem, seen.Exists(text => text.Contains("Problem with CrimpControl.ini")));
            Assert.Equal(TestEnvironment.ProgramFolder + "\\Settings.xml", Properties.Settings.Default.parameterPath);
            foreach (string name in files)
                Assert.StartsWith("<?xml", File.ReadAllText(Path.Combine(TestEnvironment.ProgramFolder, name + ".xml")));
            Assert.Equal(history + "\\History.xml", Properties.Settings.Default.historyPath);
            Assert.True(File.Exists(Path.Combine(history, "History.xml")));
        }
    }
}
