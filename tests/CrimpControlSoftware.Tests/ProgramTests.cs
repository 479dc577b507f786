/*
 * Runs the program's Main in-process to check what a first start does: the language taken from
 * CrimpControl.ini, the four settings XML files in the program folder, and History.xml in the
 * folder given at a prompt. RunMain answers the dialogs with that folder and closes the main
 * window once it appears, so that Main returns. The tests clear saved settings and delete files
 * beforehand to force a first start, then check the dialog texts seen and the files left.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace CrimpControlSoftware.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// Base names of the settings files a first start must create, each looked for as name.xml
        /// in the program folder.
        /// </summary>
        private static readonly string[] files = { "Settings", "SettingsCalibration", "SettingsFactory", "SettingsWorksite" };

        public ProgramTests()
        {
            TestEnvironment.Start();
        }

        /// <summary>
        /// Runs the program's Main, answering its dialogs (the folder prompt with folder) and
        /// closing its main window; true if that window opened.
        /// </summary>
        private static bool RunMain(List<string> seen, string folder)
        {
            // Set by the close timer, so it tells whether the main window ever appeared before
            // Main returned.
            bool opened = false;
            using (Timer answer = TestEnvironment.AnswerDialogs(seen, folder))
            using (Timer close = new Timer())
            {
                // Every 200 ms the open forms are scanned for the main window; closing it lets
                // Main finish.
                close.Interval = 200;
                close.Tick += delegate
                {
                    foreach (Form form in Application.OpenForms)
                    {
                        if (form is MainApplicationForm)
                        {
                            opened = true;
                            form.Close();
                            // Leaves at once after the close, since closing a form changes
                            // Application.OpenForms while it is being enumerated.
                            return;
                        }
                    }
                };
                close.Start();
                // Main is not public, so it is invoked by reflection with an empty argument array;
                // both timers tick while it runs its message loop.
                typeof(Program).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { new string[0] });
            }
            return opened;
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
            // The ini holds only the language code under InstallSettings.
            File.WriteAllText("CrimpControl.ini", "[InstallSettings]\r\nLanguage=" + language + "\r\n");
            string history = Path.Combine(TestEnvironment.Folder, "history");
            Directory.CreateDirectory(history);

            List<string> seen = new List<string>();
            Assert.True(RunMain(seen, history));
            Properties.Settings.Default.Reload();
            Assert.Equal("en", Properties.Settings.Default.language);
            // An unknown code such as xx brings the ini problem message, yet both cases end with
            // the language set to en.
            Assert.Equal(problem, seen.Exists(text => text.Contains("Problem with CrimpControl.ini")));
            // parameterPath is joined with a backslash, so it is compared as that exact string.
            Assert.Equal(TestEnvironment.ProgramFolder + "\\Settings.xml", Properties.Settings.Default.parameterPath);
            foreach (string name in files)
                Assert.StartsWith("<?xml", File.ReadAllText(Path.Combine(TestEnvironment.ProgramFolder, name + ".xml")));
            Assert.Equal(history + "\\History.xml", Properties.Settings.Default.historyPath);
            Assert.True(File.Exists(Path.Combine(history, "History.xml")));
        }

        [Fact]
        public void FirstStartEndsAfterTheMessageWhenASettingsFileCannotBeCreated()
        {
            Properties.Settings.Default.historyPath = "";
            foreach (string name in files)
                File.Delete(Path.Combine(TestEnvironment.ProgramFolder, name + ".xml"));
            // A folder where the worksite file belongs: the file cannot be created.
            string blocked = Path.Combine(TestEnvironment.ProgramFolder, "SettingsWorksite.xml");
            // Removed in finally so that later tests can create the file again.
            Directory.CreateDirectory(blocked);
            try
            {
                List<string> seen = new List<string>();
                // Main ends after its single message, before any main window opens.
                Assert.False(RunMain(seen, TestEnvironment.Folder));
                Assert.Single(seen);
                Assert.Contains("Reading settings problem", seen[0]);
            }
            finally
            {
                Directory.Delete(blocked);
            }
        }

        [Fact]
        public void HistoryFolderThatTakesNoFileIsToldAndTheProgramGoesOn()
        {
            Properties.Settings.Default.historyPath = "";
            // A file chosen as the folder: no History.xml can be created in it.
            string notAFolder = Path.Combine(TestEnvironment.Folder, "history");
            // An empty file is given as the history folder at the prompt, so no History.xml can be
            // placed in it.
            File.WriteAllText(notAFolder, "");

            List<string> seen = new List<string>();
            // The program still opens its main window after the history message.
            Assert.True(RunMain(seen, notAFolder));
            Assert.Contains(seen, text => text.Contains("History file creation problem"));
            Assert.False(File.Exists(Path.Combine(notAFolder, "History.xml")));
        }
    }
}
