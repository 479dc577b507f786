/*
 * Loads the factory configurations from the given file and shows their five text fields in a row
 * of text boxes next to a list of names. The list keeps the collection's order, so entry i always
 * names configs[i]. The field shown points to the configuration whose values the boxes currently
 * hold. On every change of selection, FormToConfig first copies the boxes back into that
 * configuration and renames its list entry, then ConfigToForm fills the boxes from the newly
 * selected configuration. Save and OK also call FormToConfig first, so typing that was never
 * followed by a selection change is not lost.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace CrimpControlSoftware
{
    /// <summary>
    /// Lists the factory configurations of a SettingsFactory.xml file, lets the user add one by
    /// name, edit the selected one, save the file and choose one with OK.
    /// </summary>
    public class FactoryConfigurationSelector : Form
    {
        private string path;
        private FactoryConfigurationCollection configs;
        private ListBox list = new ListBox();
        /// <summary>
        /// The captions fix the box order: boxes[i] holds the i-th value in ConfigToForm and is
        /// read back into the same field by FormToConfig. For example, boxes[3] is "Settings set"
        /// and maps to config.settings. Reordering the captions means changing both methods.
        /// </summary>
        private static readonly string[] captions = { "Name", "Tool name", "Firmware", "Settings set", "Calibration set" };
        private TextBox[] boxes = new TextBox[captions.Length];
        /// <summary>
        /// Null until the first selection, so the first FormToConfig writes nothing back.
        /// </summary>
        private FactoryConfigurationClass shown;

        public FactoryConfigurationSelector(string path)
        {
            this.path = path;
            using (FileStream stream = new FileStream(path, FileMode.OpenOrCreate))
                configs = FactoryConfigurationCollection.LoadFromXML(stream);
            if (configs == null)
                configs = new FactoryConfigurationCollection();

            this.Text = "Factory configurations";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new System.Drawing.Size(560, 260);
            list.SetBounds(12, 12, 200, 196);
            for (int i = 0; i < captions.Length; i++)
            {
                Label label = new Label();
                label.Text = captions[i];
                label.SetBounds(224, 16 + 32 * i, 110, 20);
                boxes[i] = new TextBox();
                // Row i sits at y = 12 + 32·i, so the fifth box (i = 4) starts at y 140, beside
                // the list.
                boxes[i].SetBounds(340, 12 + 32 * i, 208, 24);
                this.Controls.Add(label);
                this.Controls.Add(boxes[i]);
            }
            foreach (FactoryConfigurationClass config in configs)
                list.Items.Add(config.name);
            // The edits of the configuration shown so far go back into it first.
            list.SelectedIndexChanged += delegate { FormToConfig(); ConfigToForm(); };
            this.Controls.Add(list);
            AddButton("Add...", 12, OnAdd);
            AddButton("Save", 100, OnSave);
            Button ok = AddButton("OK", 380, OnOk);
            Button cancel = AddButton("Cancel", 468, null);
            cancel.DialogResult = DialogResult.Cancel;
            this.AcceptButton = ok;
            this.CancelButton = cancel;
            // Selecting the first entry runs the handler: FormToConfig returns at once because
            // shown is null, then ConfigToForm fills the boxes.
            if (list.Items.Count > 0)
                list.SelectedIndex = 0;
        }

        private Button AddButton(string text, int x, EventHandler click)
        {
            Button button = new Button();
            button.Text = text;
            button.SetBounds(x, 222, 80, 26);
            if (click != null)
                button.Click += click;
            this.Controls.Add(button);
            return button;
        }

        private void ConfigToForm()
        {
            // Records which configuration the boxes now show, so the next FormToConfig writes into
            // it rather than into the new selection.
            FactoryConfigurationClass config = shown = configs[list.SelectedIndex];
            string[] values = { config.name, config.toolname, config.firmware, config.settings, config.calibration };
            for (int i = 0; i < boxes.Length; i++)
                boxes[i].Text = values[i];
        }

        /// <summary>
        /// The fields go back into the configuration they show.
        /// </summary>
        private void FormToConfig()
        {
            if (shown == null)
                return;
            // By the time SelectedIndexChanged runs, SelectedIndex already points at the new
            // entry. The old configuration is therefore reached through shown, and its list
            // position through IndexOf.
            FactoryConfigurationClass config = shown;
            config.name = boxes[0].Text;
            config.toolname = boxes[1].Text;
            config.firmware = boxes[2].Text;
            config.settings = boxes[3].Text;
            config.calibration = boxes[4].Text;
            // Renaming in the Name box shows up in the list once the configuration is written
            // back.
            list.Items[configs.IndexOf(config)] = config.name;
        }

        private void OnAdd(object sender, EventArgs e)
        {
            string name = MainApplicationForm.AskText("Factory configurations", "Name of the new configuration:", "");
            if (!String.IsNullOrEmpty(name))
            {
                FactoryConfigurationClass config = new FactoryConfigurationClass();
                config.name = name;
                configs.Add(config);
                // Items.Add returns the entry's index, which equals the configuration's index in
                // configs. Selecting it saves the previous boxes and shows the new configuration,
                // which has only a name. A name that is already listed is added again as a
                // separate configuration.
                list.SelectedIndex = list.Items.Add(name);
            }
        }

        private void OnSave(object sender, EventArgs e)
        {
            FormToConfig();
            // FileMode.Create empties an existing file first, so the file ends up holding exactly
            // the collection.
            using (FileStream stream = new FileStream(path, FileMode.Create))
                configs.SaveAsXML(stream);
        }

        private void OnOk(object sender, EventArgs e)
        {
            FormToConfig();
            // Edits stay in memory until Save. With no selection, the dialog stays open.
            if (list.SelectedIndex >= 0)
                this.DialogResult = DialogResult.OK;
        }

        public FactoryConfigurationClass GetSelectedConfig()
        {
            // Valid only after the dialog returned OK, which requires a selected configuration.
            return configs[list.SelectedIndex];
        }
    }
}
