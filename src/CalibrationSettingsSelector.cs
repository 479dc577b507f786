/*
 * Loads the calibration sets from the given file and lists their names in the same order, so list
 * entry i always names sets[i]. Choosing an entry first writes the editor's fields back into the
 * set it was showing, then loads the new set into the editor. Add appends to both the collection
 * and the list, and Save writes the whole collection back to the file. OK keeps the edits and
 * closes only when a set is selected; GetSelectedSettings then returns that set.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace CrimpControlSoftware
{
    /// <summary>
    /// Lists the calibration sets of a SettingsCalibration.xml file, lets the user add one by
    /// name, edit the selected one, save the file and choose one with OK.
    /// </summary>
    public class CalibrationSettingsSelector : Form
    {
        private string path;
        private CalibrationSetCollection sets;
        private ListBox list = new ListBox();
        private CalibrationSettingsControl editor = new CalibrationSettingsControl();

        public CalibrationSettingsSelector(string path)
        {
            this.path = path;
            // OpenOrCreate creates the file if it is missing. When LoadFromXML returns null, the
            // dialog starts with an empty collection.
            using (FileStream stream = new FileStream(path, FileMode.OpenOrCreate))
                sets = CalibrationSetCollection.LoadFromXML(stream);
            if (sets == null)
                sets = new CalibrationSetCollection();

            this.Text = "Calibration settings";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new System.Drawing.Size(720, 560);
            list.SetBounds(12, 12, 210, 496);
            editor.Location = new System.Drawing.Point(234, 12);
            // The editor stays disabled until a set is selected, and stays so when the file holds
            // no sets.
            editor.Enabled = false;
            foreach (CalibrationSetClass set in sets)
                list.Items.Add(set.Parameters_Name);
            list.SelectedIndexChanged += delegate
            {
                // The edits of the set shown so far go back into it first.
                editor.GetCalibrationSettings();
                editor.Enabled = list.SelectedIndex >= 0;
                if (list.SelectedIndex >= 0)
                    editor.SetCalibrationSettings(sets[list.SelectedIndex]);
            };
            this.Controls.Add(list);
            this.Controls.Add(editor);
            AddButton("Add...", 12, OnAdd);
            AddButton("Save", 100, OnSave);
            Button ok = AddButton("OK", 552, OnOk);
            Button cancel = AddButton("Cancel", 638, null);
            cancel.DialogResult = DialogResult.Cancel;
            this.AcceptButton = ok;
            this.CancelButton = cancel;
            // Selecting the first entry runs the SelectedIndexChanged handler, which enables the
            // editor and loads sets[0] into it.
            if (list.Items.Count > 0)
                list.SelectedIndex = 0;
        }

        private Button AddButton(string text, int x, EventHandler click)
        {
            Button button = new Button();
            button.Text = text;
            button.SetBounds(x, 522, 80, 26);
            if (click != null)
                button.Click += click;
            this.Controls.Add(button);
            return button;
        }

        private void OnAdd(object sender, EventArgs e)
        {
            string name = MainApplicationForm.AskText("Calibration settings", "Name of the new set:", "");
            if (!String.IsNullOrEmpty(name))
            {
                CalibrationSetClass set = new CalibrationSetClass();
                set.Parameters_Name = name;
                sets.Add(set);
                // Items.Add returns the new entry's index, which equals the set's index in the
                // collection. Selecting that entry stores the previous set's edits and shows the
                // new set. A name that is already listed is added again as a separate set.
                list.SelectedIndex = list.Items.Add(name);
            }
        }

        private void OnSave(object sender, EventArgs e)
        {
            editor.GetCalibrationSettings();
            // FileMode.Create empties an existing file first, so afterwards the file holds exactly
            // the collection, including sets added since opening.
            using (FileStream stream = new FileStream(path, FileMode.Create))
                sets.SaveAsXML(stream);
        }

        private void OnOk(object sender, EventArgs e)
        {
            // The edits stay in memory; only Save changes the file. With no selection, the dialog
            // stays open.
            editor.GetCalibrationSettings();
            if (list.SelectedIndex >= 0)
                this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Valid only after the dialog returned OK, because OnOk sets OK only when a set is
        /// selected.
        /// </summary>
        public CalibrationSetClass GetSelectedSettings()
        {
            return sets[list.SelectedIndex];
        }
    }
}
