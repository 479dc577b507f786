/*
 * Builds the MDI frame, its menus and a single maximized DeviceForm child. Almost every menu
 * command reaches that child through the Device property and calls one of its methods, showing a
 * message box when the call reports failure. Server commands go through WithConnector, which
 * builds a connector and handles a failure to build it; WithServer also checks that the server
 * answers. History commands go through WithSelectedRecord, and commands that need an operator get
 * one from ChooseUser. The log opens in the constructor before anything is logged and closes in
 * OnFormClosed after the last entry.
 */
using System;
using System.Windows.Forms;

namespace CrimpControlSoftware
{
    /// <summary>
    /// The program's main window: an MDI frame whose menu acts on the active tool window. It
    /// opens the log when it starts and closes it at exit.
    /// </summary>
    public class MainApplicationForm : Form
    {
        private MenuStrip mainMenu;

        public MainApplicationForm()
        {
            // Must come before any Logger.log call; OnFormClosed closes the log again.
            Logger.Open();
            Logger.log("MainApplicationForm: start");

            this.Text = "CrimpControlSoftware";
            // Must be set before the child below gets this form as MdiParent, because WinForms
            // rejects a parent that is not an MDI container.
            this.IsMdiContainer = true;
            this.ClientSize = new System.Drawing.Size(1024, 740);

            mainMenu = new MenuStrip();
            ToolStripMenuItem fileMenu = new ToolStripMenuItem("&File");
            fileMenu.DropDownItems.Add("&Open...", null, OnOpen);
            fileMenu.DropDownItems.Add("&Save...", null, OnSave);
            fileMenu.DropDownItems.Add("E&xit", null, delegate { this.Close(); });
            ToolStripMenuItem toolMenu = new ToolStripMenuItem("&Tool");
            toolMenu.DropDownItems.Add("&Read tool", null, delegate { Device.ReadTool(); });
            toolMenu.DropDownItems.Add("&Write settings to tool", null, OnWriteSettings);
            toolMenu.DropDownItems.Add("Reset tool &history", null, OnResetHistory);
            toolMenu.DropDownItems.Add("Save history re&cord", null, delegate { Device.SaveHistoryRecord(); });
            toolMenu.DropDownItems.Add("Save settings &set...", null, OnSaveSettingsSet);
            ToolStripMenuItem calibrationMenu = new ToolStripMenuItem("&Calibration");
            calibrationMenu.DropDownItems.Add("Save calibration &data...", null, delegate { Device.calibrationControl.SaveCalibrationDataAsXML(); });
            calibrationMenu.DropDownItems.Add("Save calibration curve as &text...", null, delegate { Device.calibrationControl.SaveCalibrationCurveAsText(); });
            calibrationMenu.DropDownItems.Add("Save calibration curve as &image...", null, delegate { Device.calibrationControl.SaveCalibrationCurveAsImage(); });
            ToolStripMenuItem historyMenu = new ToolStripMenuItem("&History");
            historyMenu.DropDownItems.Add("&Certificate...", null, OnCertificate);
            historyMenu.DropDownItems.Add("Export to &CSV...", null, delegate { WithSelectedRecord(CertificateGenerator.ExportHistoryToCSV); });
            historyMenu.DropDownItems.Add("Export to &Excel...", null, delegate { WithSelectedRecord(CertificateGenerator.ExportHistoryToExcel); });
            historyMenu.DropDownItems.Add("&Users...", null, delegate { ChooseUser(); });
            ToolStripMenuItem databaseMenu = new ToolStripMenuItem("&Database");
            // Synchronize only builds the connector, while the two commands below also wait for
            // the server to answer through WithServer.
            databaseMenu.DropDownItems.Add("&Synchronize", null, delegate { WithConnector(delegate (SqlNetConnector client) { client.SynchronizeDatabase(); }); });
            databaseMenu.DropDownItems.Add("Send &local sets", null, delegate { WithServer(delegate (SqlNetConnector client) { MessageBox.Show(Device.SendLocalSets(client), "Database"); }); });
            databaseMenu.DropDownItems.Add("Export &calibration results", null, delegate { WithServer(delegate (SqlNetConnector client) { MessageBox.Show(Device.ExportCalibrationResults(client), "Database"); }); });
            databaseMenu.DropDownItems.Add("&Register...", null, OnRegister);
            databaseMenu.DropDownItems.Add("&Access code...", null, OnAccessCode);
            ToolStripMenuItem optionsMenu = new ToolStripMenuItem("&Options");
            optionsMenu.DropDownItems.Add("&Network...", null, OnNetworkOptions);
            mainMenu.Items.Add(fileMenu);
            mainMenu.Items.Add(toolMenu);
            mainMenu.Items.Add(calibrationMenu);
            mainMenu.Items.Add(historyMenu);
            mainMenu.Items.Add(databaseMenu);
            mainMenu.Items.Add(optionsMenu);
            this.MainMenuStrip = mainMenu;
            this.Controls.Add(mainMenu);

            // The only child the constructor opens. Device falls back to it when no child is
            // active.
            DeviceForm device = new DeviceForm();
            device.MdiParent = this;
            device.WindowState = FormWindowState.Maximized;
            device.Show();
        }

        /// <summary>
        /// The tool window the menu acts on.
        /// </summary>
        private DeviceForm Device
        {
            // ActiveMdiChild is null when no child is active, so the first child is used instead.
            // Every MDI child must be a DeviceForm for the cast to hold, and at least one must
            // exist.
            get { return (DeviceForm)(this.ActiveMdiChild ?? this.MdiChildren[0]); }
        }

        /// <summary>
        /// Runs job on the record selected in the history records list.
        /// </summary>
        private void WithSelectedRecord(Action<HistoryRecordClass> job)
        {
            HistoryRecordClass record = Device.historyRecordControl.GetSelectedRecord();
            // With no record selected, the job is not run and only an information box appears.
            if (record == null)
                MessageBox.Show("Select a record in the history records list first.", "History", MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                job(record);
        }

        private void OnCertificate(object sender, EventArgs e)
        {
            WithSelectedRecord(delegate (HistoryRecordClass record)
            {
                // The record is checked first. Cancelling the users dialog afterwards ends the
                // command without a certificate.
                UserDataClass user = ChooseUser();
                if (user != null)
                    CertificateGenerator.CreateCertificate(Device.doc, record, user);
            });
        }

        /// <summary>
        /// The operator chosen (or created) in the users dialog; null when cancelled.
        /// </summary>
        private UserDataClass ChooseUser()
        {
            UserDataForm users = new UserDataForm();
            // selection is read after the modal dialog has closed. Any other result than OK gives
            // null, so callers test for null.
            return users.ShowDialog() == DialogResult.OK ? users.selection : null;
        }

        /// <summary>
        /// Runs job with a connector to the server, built inside a try as the factory run builds
        /// it: a proxy address that is no URI gives no connector.
        /// </summary>
        private void WithConnector(Action<SqlNetConnector> job)
        {
            SqlNetConnector client;
            try
            {
                // Any exception thrown while building the connector ends here: a warning appears
                // and the job never runs.
                client = Device.CreateConnector();
            }
            catch
            {
                MessageBox.Show("Database Server connection impossible!", "Network Connection", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            job(client);
        }

        /// <summary>
        /// Runs job with a connector to the server, once the server answers as the factory run
        /// checks it.
        /// </summary>
        private void WithServer(Action<SqlNetConnector> job)
        {
            WithConnector(delegate (SqlNetConnector client)
            {
                // A connector can be built without the server being reachable, so reachability is
                // tested before the job. Failure shows the same warning as a failed build.
                if (client.ConnectionAvailable("http://www.toolmaker.example/"))
                    job(client);
                else
                    MessageBox.Show("Database Server connection impossible!", "Network Connection", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            });
        }

        private void OnRegister(object sender, EventArgs e)
        {
            UserDataClass user = ChooseUser();
            if (user == null)
                return;
            string form = "";
            // Joins every public field of UserDataClass as name=value pairs with "&" placed only
            // between pairs. Values are percent-escaped, so a username of "j k" becomes
            // "username=j%20k". Each field must hold a non-null string: the cast requires a
            // string, and EscapeDataString throws on null.
            foreach (System.Reflection.FieldInfo field in typeof(UserDataClass).GetFields())
                form += (form.Length > 0 ? "&" : "") + field.Name + "=" + Uri.EscapeDataString((string)field.GetValue(user));
            WithConnector(delegate (SqlNetConnector client)
            {
                string reply = client.RegisterUser(form);
                // An empty reply shows nothing.
                if (reply.Length > 0)
                    MessageBox.Show(reply, "Register");
            });
        }

        private void OnAccessCode(object sender, EventArgs e)
        {
            UserDataClass user = ChooseUser();
            if (user == null)
                return;
            WithConnector(delegate (SqlNetConnector client)
            {
                // Only the chosen operator's username is sent.
                string reply = client.getAccessCode(user.username);
                if (reply.Length > 0)
                    MessageBox.Show(reply, "Access code");
            });
        }

        private void OnNetworkOptions(object sender, EventArgs e)
        {
            SqlNetOptionsForm form = new SqlNetOptionsForm();
            // The dialog starts from the current options, and they are replaced only when it
            // closes with OK.
            form.SetOptions(Device.netOptions);
            if (form.ShowDialog() == DialogResult.OK)
                Device.netOptions = form.GetProxyOptions();
        }

        private void OnOpen(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "Tool document (*.xml)|*.xml";
            // Because of &&, OpenDocument runs only after a file was chosen, and the error appears
            // only when it returns false. Cancelling does nothing.
            if (dialog.ShowDialog() == DialogResult.OK && !Device.OpenDocument(dialog.FileName))
                MessageBox.Show("The file is not a tool document.", "Open", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void OnSave(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "Tool document (*.xml)|*.xml";
            if (dialog.ShowDialog() == DialogResult.OK)
                Device.SaveDocument(dialog.FileName);
        }

        private void OnWriteSettings(object sender, EventArgs e)
        {
            if (!Device.WriteSettings())
                MessageBox.Show("The settings could not be written to the tool.", "Write", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void OnResetHistory(object sender, EventArgs e)
        {
            // ResetHistory runs only after the user answers Yes, and the error appears only when
            // it then returns false.
            if (MessageBox.Show("Reset the tool's history?", "Reset history", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes
                && !Device.ResetHistory())
                MessageBox.Show("The tool's history could not be reset.", "Reset history", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void OnSaveSettingsSet(object sender, EventArgs e)
        {
            // Offers the current settings set's name as the default. An empty or cancelled answer
            // saves nothing.
            string name = AskText("Save settings set", "Name of the settings set:", Device.doc.mSettingsDoc.Parameters_Name);
            if (!String.IsNullOrEmpty(name))
                Device.SaveSettingsSet(name);
        }

        /// <summary>
        /// Asks for one line of text; null when cancelled.
        /// </summary>
        public static string AskText(string title, string prompt, string text)
        {
            Form form = new Form();
            form.Text = title;
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterParent;
            form.ClientSize = new System.Drawing.Size(360, 100);
            Label label = new Label();
            label.Text = prompt;
            label.SetBounds(12, 10, 336, 20);
            TextBox box = new TextBox();
            box.Text = text;
            box.SetBounds(12, 34, 336, 24);
            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(192, 66, 75, 26);
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(273, 66, 75, 26);
            form.Controls.AddRange(new Control[] { label, box, ok, cancel });
            form.AcceptButton = ok;
            form.CancelButton = cancel;
            // The form is shown modally and not disposed, so box.Text can still be read after it
            // closes. Enter gives OK and the text, which may be empty; Escape gives null.
            return form.ShowDialog() == DialogResult.OK ? box.Text : null;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // The exit entry is logged before Logger.Close, so it still reaches the log.
            base.OnFormClosed(e);
            Logger.log("MainApplicationForm: exit");
            Logger.Close();
        }
    }
}
