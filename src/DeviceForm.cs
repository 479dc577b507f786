using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Airlane.USB.HID;

namespace CrimpControlSoftware
{
    /// <summary>
    /// The window of one tool and its DeviceDocument, shown inside MainApplicationForm. Its pages
    /// are the program's controls; the main window's menu calls the jobs below on the active one.
    /// </summary>
    public class DeviceForm : Form
    {
        public DeviceDocument doc = new DeviceDocument();
        public PulseControl pulseControl = new PulseControl();
        public SqlNetOptions netOptions = new SqlNetOptions();
        public Label NameLabel = new Label();
        public Label IDLabel = new Label();
        public Label VersionLabel = new Label();

        public TabControl pages = new TabControl();
        public ToolSettingsControl toolSettingsControl = new ToolSettingsControl();
        public UserPageControl userPageControl = new UserPageControl();
        public HistoryRecordControl historyRecordControl = new HistoryRecordControl();
        public CalibrationControl calibrationControl = new CalibrationControl();
        public PressureSensorControl pressureSensorControl = new PressureSensorControl();
        public FactoryControl factoryControl = new FactoryControl();

        // The tool's history as last read, kept for the history record.
        private HistoryCollection history = new HistoryCollection();

        public DeviceForm()
        {
            this.Text = "Tool";
            this.ClientSize = new Size(1010, 700);

            Panel identity = new Panel();
            identity.Dock = DockStyle.Top;
            identity.Height = 30;
            AddIdentity(identity, "Tool:", NameLabel, 10);
            AddIdentity(identity, "Serial number:", IDLabel, 300);
            AddIdentity(identity, "Version:", VersionLabel, 620);

            pages.Dock = DockStyle.Fill;
            AddPage("Tool settings", toolSettingsControl);
            AddPage("Tool history", userPageControl);
            AddPage("History records", historyRecordControl);
            AddPage("Calibration", calibrationControl);
            calibrationControl.OnCalibrationTestEnd += delegate { Logger.log("DeviceForm: calibration test result " + calibrationControl.CalibrationTestResult); };
            AddPage("Pressure test", pressureSensorControl);
            pressureSensorControl.OnPressureTestEnd += delegate { Logger.log("DeviceForm: pressure test leakage " + pressureSensorControl.Result_Leakage_min); };
            AddPage("Factory", factoryControl);

            this.Controls.Add(pages);
            this.Controls.Add(identity);
            SettingsToForm(null);
            userPageControl.UpdateHistory(null);
        }

        private void AddIdentity(Panel panel, string caption, Label value, int x)
        {
            Label label = new Label();
            label.Text = caption;
            label.AutoSize = true;
            label.Location = new Point(x, 8);
            value.AutoSize = true;
            value.Font = new Font(value.Font, FontStyle.Bold);
            value.Location = new Point(x + 110, 8);
            panel.Controls.Add(label);
            panel.Controls.Add(value);
        }

        public void AddPage(string title, Control control)
        {
            TabPage page = new TabPage(title);
            page.AutoScroll = true;
            control.Location = new Point(0, 0);
            page.Controls.Add(control);
            pages.TabPages.Add(page);
        }

        /// <summary>
        /// Shows settings (null: the document's own) and the document's identity.
        /// </summary>
        public void SettingsToForm(SettingsClass settings)
        {
            if (settings != null)
                doc.mSettingsDoc = settings;
            toolSettingsControl.UpdateSettingsControl(doc.mSettingsDoc, true);
            NameLabel.Text = doc.mName;
            IDLabel.Text = doc.mID;
            VersionLabel.Text = doc.mVersion;
        }

        /// <summary>
        /// The calibration set chosen on one page is the set of both test pages.
        /// </summary>
        public void SetCalibrationSettings(CalibrationSetClass settings)
        {
            calibrationControl.SetCalibrationSettings(settings);
            pressureSensorControl.SetCalibrationSettings(settings);
        }

        /// <summary>
        /// One crimp made from the program: the document's count follows the tool's.
        /// </summary>
        public void IncrementCrimpNumber()
        {
            doc.mSettingsDoc.Crimps_number = (Int32.Parse(doc.mSettingsDoc.Crimps_number) + 1).ToString("0");
            SettingsToForm(null);
        }

        /// <summary>
        /// Reads the tool's identity, settings and history. Returns false, changing nothing, when
        /// the tool gives no settings (USBManager has then told the user).
        /// </summary>
        public bool ReadTool()
        {
            USBManager usb = new USBManager();
            SettingsClass settings = usb.DeviceReadSettings();
            if (settings == null)
                return false;

            // "part|serial|version" as DeviceWriteInfo writes it; a tool never given its identity
            // keeps the chip's serial number.
            string[] info = usb.GetDescription().Split('|');
            if (info.Length == 3)
            {
                doc.mName = info[0];
                doc.mID = info[1];
                doc.mVersion = info[2];
            }
            else
            {
                doc.mName = "-";
                doc.mVersion = "-";
                doc.mID = usb.GetSerialNumber();
            }
            SettingsToForm(settings);
            calibrationControl.ToolSettingsUpdate(doc);

            history = usb.DeviceReadHistory();
            userPageControl.UpdateHistory(history);
            if (history == null)
                history = new HistoryCollection();
            return true;
        }

        /// <summary>
        /// Writes the document's settings to the tool, in the old format for a firmware whose
        /// major version is below 6, as the factory run decides it.
        /// </summary>
        public bool WriteSettings()
        {
            bool old = false;
            try
            {
                old = doc.GetVersionIDs()[0] < 6;
            }
            catch
            {
                // A tool of unknown version ("-") gets the current format.
            }
            return new USBManager().DeviceWriteSettings(doc.mSettingsDoc, toolSettingsControl.updateOnFlash, old);
        }

        public bool OpenDocument(string path)
        {
            DeviceDocument loaded;
            using (FileStream stream = new FileStream(path, FileMode.Open))
                loaded = DeviceDocument.LoadFromXML(stream);
            if (loaded == null)
                return false;
            doc = loaded;
            SettingsToForm(null);
            return true;
        }

        public void SaveDocument(string path)
        {
            using (FileStream stream = new FileStream(path, FileMode.Create))
                doc.SaveAsXML(stream);
        }

        public bool ResetHistory()
        {
            if (!new USBManager().DeviceResetHistory())
                return false;
            history = new HistoryCollection();
            userPageControl.UpdateHistory(null);
            return true;
        }

        /// <summary>
        /// Adds a record of the history read to the history records, for the first worksite of
        /// SettingsWorksite.xml.
        /// </summary>
        public HistoryRecordClass SaveHistoryRecord()
        {
            WorksiteClass worksite = new WorksiteClass("default");
            string path = Properties.Settings.Default.parameterPath;
            try
            {
                using (FileStream stream = new FileStream(path.Insert(path.IndexOf(".xml", 1), "Worksite"), FileMode.Open))
                {
                    WorksiteCollection worksites = WorksiteCollection.LoadFromXML(stream);
                    if (worksites != null && worksites.Count > 0)
                        worksite = worksites[0];
                }
            }
            catch
            {
            }
            HistoryRecordClass record = new HistoryRecordClass(history, doc, worksite, pressureSensorControl.GetRemarks());
            historyRecordControl.AddRecordList(record);
            return record;
        }

        /// <summary>
        /// A connector to the database server through the network options, as the factory run
        /// builds it.
        /// </summary>
        internal SqlNetConnector CreateConnector()
        {
            if (!netOptions.proxyUse)
                return new SqlNetConnector();
            if (netOptions.proxyDefault)
                return new SqlNetConnector(netOptions.Username, netOptions.Password);
            return new SqlNetConnector(netOptions.proxyAddress, netOptions.Username, netOptions.Password);
        }

        /// <summary>
        /// Sends every set of Settings.xml, SettingsCalibration.xml and SettingsFactory.xml to the
        /// server: as a new set when the server holds none of its name, else as a change. Returns
        /// the server's replies, a line each.
        /// </summary>
        internal string SendLocalSets(SqlNetConnector client)
        {
            string path = Properties.Settings.Default.parameterPath;
            System.Collections.Generic.List<string> replies = new System.Collections.Generic.List<string>();
            Action<string> reply = delegate (string text)
            {
                Logger.log("DeviceForm: " + text);
                replies.Add(text);
            };
            SettingsCollection toolSets = (SettingsCollection)client.GetXMLfromSQL("ToolSetCollection");
            using (FileStream stream = new FileStream(path, FileMode.Open))
            {
                foreach (SettingsClass set in SettingsCollection.LoadFromXML(stream))
                {
                    bool held = false;
                    foreach (SettingsClass other in toolSets)
                        held |= other.Parameters_Name == set.Parameters_Name;
                    reply(held ? client.ToolSetChangeSql(set) : client.ToolSetToSql(set));
                }
            }
            CalibrationSetCollection calibrationSets = (CalibrationSetCollection)client.GetXMLfromSQL("CalibrationSetCollection");
            using (FileStream stream = new FileStream(path.Insert(path.IndexOf(".xml", 1), "Calibration"), FileMode.Open))
            {
                foreach (CalibrationSetClass set in CalibrationSetCollection.LoadFromXML(stream))
                {
                    bool held = false;
                    foreach (CalibrationSetClass other in calibrationSets)
                        held |= other.Parameters_Name == set.Parameters_Name;
                    reply(held ? client.CalibrationSetChangeSql(set) : client.CalibrationSetToSql(set));
                }
            }
            FactoryConfigurationCollection factorySets = (FactoryConfigurationCollection)client.GetXMLfromSQL("FactoryConfigurationCollection");
            using (FileStream stream = new FileStream(path.Insert(path.IndexOf(".xml", 1), "Factory"), FileMode.Open))
            {
                foreach (FactoryConfigurationClass set in FactoryConfigurationCollection.LoadFromXML(stream))
                {
                    bool held = false;
                    foreach (FactoryConfigurationClass other in factorySets)
                        held |= other.name == set.name;
                    reply(held ? client.FactorySetChangeSql(set) : client.FactorySetToSql(set));
                }
            }
            return String.Join("\r\n", replies.ToArray());
        }

        /// <summary>
        /// Sends the calibration page's figures with the pressure page's results for the tool's
        /// serial number, the numbers with a decimal comma as the factory run sends them.
        /// </summary>
        internal string ExportCalibrationResults(SqlNetConnector client)
        {
            return client.CalibrationDataToSql(calibrationControl.CalibrationData, doc.mID,
                Convert.ToString(pressureSensorControl.Result_Strength).Replace('.', ','),
                Convert.ToString(pressureSensorControl.Result_Leakage_min).Replace('.', ','),
                Convert.ToString(pressureSensorControl.Result_Leakage_max).Replace('.', ','));
        }

        /// <summary>
        /// Saves the document's settings under name in Settings.xml, replacing a set of that name.
        /// </summary>
        public void SaveSettingsSet(string name)
        {
            doc.mSettingsDoc.Parameters_Name = name;
            string path = Properties.Settings.Default.parameterPath;
            SettingsCollection sets;
            using (FileStream stream = new FileStream(path, FileMode.OpenOrCreate))
                sets = SettingsCollection.LoadFromXML(stream);
            if (sets == null)
                sets = new SettingsCollection();
            for (int i = sets.Count - 1; i >= 0; i--)
            {
                if (sets[i].Parameters_Name == name)
                    sets.RemoveAt(i);
            }
            sets.Add(doc.mSettingsDoc);
            using (FileStream stream = new FileStream(path, FileMode.Create))
                sets.SaveAsXML(stream);
            SettingsToForm(null);
        }
    }
}
