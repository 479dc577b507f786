using System;
using System.Drawing;
using System.Globalization;
using System.IO.Ports;
using System.Reflection;
using System.Windows.Forms;

namespace CrimpControlSoftware
{
    /// <summary>
    /// Final verification of a factory run, after the settings, serial number, firmware,
    /// calibration and pressure steps. It checks that the tool still answers, that its settings
    /// read back complete and consistent, and that its temperature sensor reads a value inside
    /// the calibration set's [calibTempMin, calibTempMax]; the tool is left in normal mode. Each
    /// check is listed with its result, and TestResult is true only when every check passed.
    /// </summary>
    public class DiagnosticControl : UserControl
    {
        #region Attributes

        public delegate void DiagnosticUpdate();

        /// <summary>
        /// Raised once per started verification, on the UI thread, when every check has run.
        /// TestResult holds the outcome by then.
        /// </summary>
        public event DiagnosticUpdate OnDiagnosticUpdate;

        /// <summary>
        /// Outcome of the last verification: true only when every check passed. It is false while
        /// a verification runs.
        /// </summary>
        public bool TestResult;

        private CalibrationSetClass CalibrationSet = new CalibrationSetClass();

        /// <summary>
        /// The checks run from this timer's first tick, so StartIt returns before they start and
        /// the end event is raised on the UI thread.
        /// </summary>
        private System.Windows.Forms.Timer mTimer = new System.Windows.Forms.Timer();
        private bool isRunning;

        private Label titleLabel = new Label();
        private Label resultLabel = new Label();
        private ListView checkList = new ListView();

        // rows of checkList, in the order the checks run
        private const int RowTool = 0;
        private const int RowSettingsRead = 1;
        private const int RowSettingsConsistent = 2;
        private const int RowMaintenance = 3;
        private const int RowTemperature = 4;
        private const int RowNormalMode = 5;

        #endregion

        #region Constructor

        public DiagnosticControl()
        {
            titleLabel.Dock = DockStyle.Top;
            titleLabel.Height = 24;
            titleLabel.TextAlign = ContentAlignment.MiddleLeft;
            titleLabel.Font = new Font(this.Font, FontStyle.Bold);
            titleLabel.Text = "Final verification";

            checkList.Dock = DockStyle.Fill;
            checkList.View = View.Details;
            checkList.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            checkList.MultiSelect = false;
            checkList.Columns.Add("Check", 280);
            checkList.Columns.Add("Result", 640);
            foreach (string name in new string[] { "Tool on USB", "Settings read back", "Settings consistent",
                "Maintenance mode", "Tool temperature", "Back to normal mode" })
            {
                ListViewItem item = new ListViewItem(name);
                item.SubItems.Add("");
                checkList.Items.Add(item);
            }

            resultLabel.Dock = DockStyle.Bottom;
            resultLabel.Height = 24;
            resultLabel.TextAlign = ContentAlignment.MiddleLeft;
            resultLabel.Font = new Font(this.Font, FontStyle.Bold);

            // Docking goes from the last control added to the first, so the list added first
            // fills what the title and result lines leave.
            this.Controls.Add(checkList);
            this.Controls.Add(titleLabel);
            this.Controls.Add(resultLabel);

            mTimer.Enabled = false;
            mTimer.Interval = 100;
            mTimer.Tick += new EventHandler(OnTimerTick);
            TestResult = false;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Starts the verification with the limits of calibObj. It returns false, without starting,
        /// when a verification is already running, calibObj is null or the tool is not found on
        /// USB (its virtual COM port does not open). Otherwise the checks run just after it returns
        /// and OnDiagnosticUpdate tells when they end.
        /// </summary>
        public bool StartIt(CalibrationSetClass calibObj)
        {
            Logger.log("DiagnosticControl: start in StartIt");
            if (isRunning || calibObj == null)
            {
                Logger.log("DiagnosticControl: error already running or no calibration set in StartIt");
                return false;
            }
            TestResult = false;
            ClearResults();
            this.CalibrationSet = calibObj;
            titleLabel.Text = "Final verification : " + calibObj.Parameters_Name;

            // GetPort waits up to 10 s for the tool and gives "" when its port cannot be opened.
            USBManagerFactory factory = new USBManagerFactory();
            string port = factory.GetPort();
            if (port.Equals(""))
            {
                SetResult(RowTool, "Failed: the tool does not reply on USB");
                resultLabel.Text = "Verification not started";
                Logger.log("DiagnosticControl: error port not found in StartIt");
                return false;
            }
            SetResult(RowTool, "OK (" + port + ")");
            Logger.log("DiagnosticControl: port " + port + " found in StartIt");

            isRunning = true;
            resultLabel.Text = "Verification in progress...";
            mTimer.Start();
            return true;
        }

        #endregion

        #region Checks

        /// <summary>
        /// Runs every check once, then raises the end event. A check that cannot run because an
        /// earlier one failed is marked as not run and counts as failed.
        /// </summary>
        private void OnTimerTick(object sender, EventArgs e)
        {
            mTimer.Stop();
            Logger.log("DiagnosticControl: running checks in OnTimerTick");

            bool result = true;
            SettingsClass toolSettings = CheckSettingsRead();
            if (toolSettings == null)
            {
                result = false;
                SetResult(RowSettingsConsistent, "Not run");
            }
            else if (!CheckSettingsConsistent(toolSettings))
            {
                result = false;
            }

            USBManagerFactory factory = new USBManagerFactory();
            if (factory.SwitchToMaintenanceMode())
            {
                SetResult(RowMaintenance, "OK");
                Logger.log("DiagnosticControl: SwitchToMaintenanceMode ok in OnTimerTick");
                if (!CheckTemperature(factory))
                    result = false;
            }
            else
            {
                SetResult(RowMaintenance, "Failed: the tool does not answer \"M\"");
                SetResult(RowTemperature, "Not run");
                Logger.log("DiagnosticControl: error SwitchToMaintenanceMode in OnTimerTick");
                result = false;
            }

            // The tool is put back in normal mode whatever the results, as the scopes do when they
            // close the port.
            if (factory.ResetDevice().Equals("OK"))
            {
                SetResult(RowNormalMode, "OK");
            }
            else
            {
                SetResult(RowNormalMode, "Failed: the tool could not be reset");
                Logger.log("DiagnosticControl: error ResetDevice in OnTimerTick");
                result = false;
            }

            TestResult = result;
            resultLabel.Text = result ? "Verification passed" : "Verification failed";
            resultLabel.ForeColor = result ? Color.Green : Color.Red;
            Logger.log("DiagnosticControl: TestResult is " + result.ToString() + " in OnTimerTick");
            isRunning = false;
            if (OnDiagnosticUpdate != null)
                OnDiagnosticUpdate();
        }

        /// <summary>
        /// Resets the tool, as LoadParameters does before a read-back, then reads its settings. It
        /// returns them, or null when no complete settings frame comes back.
        /// </summary>
        private SettingsClass CheckSettingsRead()
        {
            USBManager usb = new USBManager();
            SettingsClass toolSettings = null;
            if (usb.DeviceReset().Equals("OK"))
            {
                System.Threading.Thread.Sleep(100);
                toolSettings = usb.DeviceReadSettings();
            }
            if (toolSettings == null)
            {
                SetResult(RowSettingsRead, "Failed: no complete settings frame from the tool");
                Logger.log("DiagnosticControl: error DeviceReadSettings in CheckSettingsRead");
                return null;
            }
            SetResult(RowSettingsRead, "OK (" + toolSettings.Crimps_number + " crimps)");
            Logger.log("DiagnosticControl: DeviceReadSettings ok in CheckSettingsRead");
            return toolSettings;
        }

        /// <summary>
        /// The settings read back must keep their limits in order (battery cutoff, low and high
        /// voltages; crimp current below the over-current; minimum temperature below the maximum).
        /// When the parent DeviceForm holds the settings read back after the run wrote them, every
        /// tool field must still be the same, except the crimp counter that the tests advanced.
        /// </summary>
        private bool CheckSettingsConsistent(SettingsClass toolSettings)
        {
            string error = "";
            try
            {
                double cutoff = ToDouble(toolSettings.Battery_U_Cutoff);
                double low = ToDouble(toolSettings.Battery_U_Low);
                double high = ToDouble(toolSettings.Battery_U_High);
                if (!(cutoff <= low && low < high))
                    error = "battery voltages out of order (cutoff " + toolSettings.Battery_U_Cutoff + ", low "
                        + toolSettings.Battery_U_Low + ", high " + toolSettings.Battery_U_High + ")";
                else if (!(ToDouble(toolSettings.Motor_I_High) < ToDouble(toolSettings.Motor_I_Over)))
                    error = "Motor_I_High " + toolSettings.Motor_I_High + " not below Motor_I_Over " + toolSettings.Motor_I_Over;
                else if (!(ToDouble(toolSettings.Temperature_Min) <= ToDouble(toolSettings.Temperature_Max)))
                    error = "Temperature_Min " + toolSettings.Temperature_Min + " above Temperature_Max " + toolSettings.Temperature_Max;
            }
            catch
            {
                error = "a value does not read as a number";
            }

            DeviceForm df = this.ParentForm as DeviceForm;
            if (error == "" && df != null && df.doc != null && df.doc.mSettingsDoc != null)
            {
                // Both sides come from USBManager.DeviceToSettings, so equal values have equal text.
                foreach (FieldInfo field in typeof(SettingsClass).GetFields())
                {
                    if (field.Name == "Parameters_Name" || field.Name == "Crimps_number")
                        continue;
                    object written = field.GetValue(df.doc.mSettingsDoc);
                    object read = field.GetValue(toolSettings);
                    if (!Object.Equals(written, read))
                    {
                        error = field.Name + " is " + Convert.ToString(read) + ", " + Convert.ToString(written) + " expected";
                        break;
                    }
                }
            }

            if (error != "")
            {
                SetResult(RowSettingsConsistent, "Failed: " + error);
                Logger.log("DiagnosticControl: error " + error + " in CheckSettingsConsistent");
                return false;
            }
            SetResult(RowSettingsConsistent, "OK");
            Logger.log("DiagnosticControl: settings consistent in CheckSettingsConsistent");
            return true;
        }

        /// <summary>
        /// With the tool in maintenance mode, asks its temperature with " A " on the virtual COM
        /// port and converts the 4 hex digits of the reply as CrimpOscillo does. The temperature
        /// must lie within [calibTempMin, calibTempMax], both limits included.
        /// </summary>
        private bool CheckTemperature(USBManagerFactory factory)
        {
            double min, max;
            try
            {
                min = ToDouble(CalibrationSet.calibTempMin);
                max = ToDouble(CalibrationSet.calibTempMax);
            }
            catch
            {
                SetResult(RowTemperature, "Failed: temperature limits \"" + CalibrationSet.calibTempMin + "\" / \""
                    + CalibrationSet.calibTempMax + "\" are not numbers");
                Logger.log("DiagnosticControl: error calibTempMin/calibTempMax in CheckTemperature");
                return false;
            }

            int temperature = 0;
            bool measured = false;
            string comport = factory.getSerialPort();
            if (!comport.Equals(""))
            {
                SerialPort port = new SerialPort(comport, factory.baudrate, Parity.None, 8, StopBits.One);
                port.ReadTimeout = 2000;
                try
                {
                    port.Open();
                    // "OK" answers to the last "M" may still come: let them arrive and drop them.
                    System.Threading.Thread.Sleep(200);
                    port.ReadExisting();
                    port.Write(" A ");
                    // Lines left over from maintenance mode are skipped: the reply is the first
                    // line that starts with 4 hex digits.
                    for (int i = 0; i < 3 && !measured; i++)
                    {
                        string line = port.ReadLine().Trim();
                        int raw;
                        if (line.Length >= 4 && int.TryParse(line.Substring(0, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out raw))
                        {
                            temperature = (int)(((raw * 0.01 + 0.5) * 0.95 - 0.5) / 0.01);
                            temperature -= 5;
                            measured = true;
                        }
                    }
                }
                catch
                {
                    Logger.log("DiagnosticControl: error reading temperature on " + comport + " in CheckTemperature");
                }
                finally
                {
                    port.Close();
                }
            }

            string range = CalibrationSet.calibTempMin + " .. " + CalibrationSet.calibTempMax + " °C";
            if (!measured)
            {
                SetResult(RowTemperature, "Failed: no temperature from the tool");
                Logger.log("DiagnosticControl: error no temperature in CheckTemperature");
                return false;
            }
            if (temperature >= min && temperature <= max)
            {
                SetResult(RowTemperature, "OK: " + temperature.ToString() + " °C within " + range);
                Logger.log("DiagnosticControl: temperature " + temperature.ToString() + " ok in CheckTemperature");
                return true;
            }
            SetResult(RowTemperature, "Failed: " + temperature.ToString() + " °C outside " + range);
            Logger.log("DiagnosticControl: temperature " + temperature.ToString() + " out of range in CheckTemperature");
            return false;
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Reads a number written with a comma or a point as decimal separator ("10,5", "-10"),
        /// whatever the culture.
        /// </summary>
        private static double ToDouble(string value)
        {
            return double.Parse(value.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        private void ClearResults()
        {
            foreach (ListViewItem item in checkList.Items)
                item.SubItems[1].Text = "";
            resultLabel.Text = "";
            resultLabel.ForeColor = this.ForeColor;
        }

        /// <summary>
        /// Shows a check's result at once: the checks run on the UI thread without pumping
        /// messages.
        /// </summary>
        private void SetResult(int row, string text)
        {
            checkList.Items[row].SubItems[1].Text = text;
            checkList.Refresh();
        }

        #endregion
    }
}
