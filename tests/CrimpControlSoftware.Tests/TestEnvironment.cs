using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FTD2XX_NET;
using Xunit;

// The tool stand-in and its ports are one device shared by every test.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CrimpControlSoftware.Tests
{
    /// <summary>
    /// A fresh program folder (the settings files and History.xml) in the program's settings and a
    /// fresh tool behind the USB stand-in, as a first start leaves them.
    /// </summary>
    public static class TestEnvironment
    {
        public static string Folder;
        /// <summary>
        /// The program's own folder, where it keeps its display scale and first-start files.
        /// </summary>
        public static readonly string ProgramFolder = Path.GetDirectoryName(typeof(CrimpOscillo).Assembly.Location);

        public static void Start()
        {
            Folder = Path.Combine(Path.GetTempPath(), "crimp-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            // The program's current folder, where the main window keeps its log.
            Environment.CurrentDirectory = Folder;
            Properties.Settings.Default.language = "en";
            Properties.Settings.Default.parameterPath = Path.Combine(Folder, "Settings.xml");
            Properties.Settings.Default.historyPath = Path.Combine(Folder, "History.xml");
            File.WriteAllText(Properties.Settings.Default.historyPath, "");
            Environment.SetEnvironmentVariable("CRIMP_TOOL_UNPLUGGED", null);
            SimulatedTool.Reset();
            SimulatedPressureSensor.Reset();
            File.Delete(Path.Combine(ProgramFolder, "DisplaySettings.xml"));
        }

        /// <summary>
        /// Runs the message loop until done() holds; false after timeoutMs.
        /// </summary>
        public static bool Pump(Func<bool> done, int timeoutMs)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!done())
            {
                if (DateTime.Now > end)
                    return false;
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            return true;
        }

        /// <summary>
        /// Answers with its default button each dialog (message box, warning, file or folder dialog
        /// given fileName) that opens while the returned timer runs; the texts of the closed ones
        /// are collected in seen.
        /// </summary>
        public static Timer AnswerDialogs(System.Collections.Generic.List<string> seen, string fileName = null)
        {
            Timer timer = new Timer();
            timer.Interval = 200;
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form.Modal)
                    {
                        seen.Add(form.Text + ": " + TextOf(form));
                        ComboBox name = Find<ComboBox>(form, box => box.DropDownStyle == ComboBoxStyle.DropDown);
                        if (name != null)
                            name.Text = fileName;
                        // Mono's folder dialog is a form that holds its dialog as owner.
                        System.Reflection.FieldInfo owner = form.GetType().GetField("owner", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                        FolderBrowserDialog folder = owner == null ? null : owner.GetValue(form) as FolderBrowserDialog;
                        if (folder != null)
                            folder.SelectedPath = fileName;
                        Button yes = Find<Button>(form, button => button.DialogResult == DialogResult.Yes);
                        if (yes != null)
                            yes.PerformClick();
                        else if (form.AcceptButton != null)
                            form.AcceptButton.PerformClick();
                        else
                            form.Close();
                        return;
                    }
                }
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// Runs, while the returned timer runs, one step a tick on the topmost open dialog. A step
        /// whose click opens another dialog posts it with Later, so the next step can answer it.
        /// </summary>
        public static Timer Steps(params Action<Form>[] steps)
        {
            Timer timer = new Timer();
            timer.Interval = 200;
            int next = 0;
            timer.Tick += delegate
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(form => form.Modal);
                if (dialog != null && next < steps.Length)
                    steps[next++](dialog);
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// Clicks the dialog's button of that text once the current step has returned.
        /// </summary>
        public static void Later(Form dialog, string text)
        {
            Button button = Find<Button>(dialog, found => found.Text == text);
            dialog.BeginInvoke((Action)button.PerformClick);
        }

        /// <summary>
        /// A step that types text into the dialog's first text box and accepts it, as the name a
        /// selector's Add... asks for.
        /// </summary>
        public static Action<Form> Type(string text)
        {
            return delegate (Form dialog)
            {
                Find<TextBox>(dialog, box => true).Text = text;
                dialog.AcceptButton.PerformClick();
            };
        }

        /// <summary>
        /// Clicks item of the main window's menu.
        /// </summary>
        public static void Click(MainApplicationForm main, string menu, string item)
        {
            foreach (ToolStripMenuItem top in main.MainMenuStrip.Items)
                if (top.Text == menu)
                    foreach (ToolStripItem entry in top.DropDownItems)
                        if (entry.Text == item)
                            entry.PerformClick();
        }

        private static T Find<T>(Control control, Func<T, bool> match) where T : Control
        {
            foreach (Control child in control.Controls)
            {
                T found = child as T;
                if (found == null || !match(found))
                    found = Find(child, match);
                if (found != null)
                    return found;
            }
            return null;
        }

        private static string TextOf(Control control)
        {
            string text = "";
            // Mono's message box paints its text: it is in the form's own fields.
            foreach (System.Reflection.FieldInfo field in control.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
            {
                if (field.FieldType == typeof(string))
                    text += field.GetValue(control) + " ";
            }
            foreach (Control child in control.Controls)
                text += child.Text + " " + TextOf(child);
            return text;
        }
    }
}
