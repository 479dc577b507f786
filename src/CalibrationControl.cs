/*
 * Runs a calibration crimp cycle on a connected tool and grades the result. A start request
 * (button1 click or StartIt) checks that USBManagerFactory reports a port, loads a
 * CalibrationSetClass and tells the oscillo to run for the set's time limit with its three ratios;
 * button1's text then reads "Stop" and serves as run state. When the oscillo raises its cycle-end
 * event, OnCalibrationEnd scales the captured values, stores them in CalibrationData, compares
 * them with the targets shown by ToolSettingsUpdate, lights one LED per check, can pulse an
 * output, and raises OnCalibrationTestEnd. The save methods export CalibrationData and the last
 * captured curve.
 */
using System;
using Airlane.USB.HID;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO.Ports;
using CrimpControlSoftware.Properties;

namespace CrimpControlSoftware {
    public class CalibrationControl : UserControl
    {
        /// <summary>
        /// Disjunct value of the last evaluated cycle, rounded to one decimal in the current
        /// culture; written only by OnCalibrationEnd.
        /// </summary>
        public string CalibrationDisjunct;
        /// <summary>
        /// Count of cycles evaluated by this control since it was created; OnCalibrationEnd
        /// increments it and ToolSettingsUpdate adds it to the tool's stored crimp count.
        /// </summary>
        public int CalibrationCrimpNumber;
        /// <summary>
        /// Verdict of the last cycle: OnCalibrationEnd sets it true, then any failing check sets it
        /// false, so it stays true only when all six checks pass.
        /// </summary>
        public bool CalibrationTestResult;
        /// <summary>
        /// Results of the last cycle as display strings; each OnCalibrationEnd refills it, and
        /// SaveCalibrationDataAsXML writes whatever the latest cycle left.
        /// </summary>
        public CalibrationDataClass CalibrationData = new CalibrationDataClass();
        /// <summary>
        /// Active test parameters (limits, ratios, disjunct offset). It stays the default instance
        /// until SetCalibrationSettings replaces it, and OnCalibrationEnd parses its string fields,
        /// so it must be set before a cycle ends.
        /// </summary>
        CalibrationSetClass CalibrationSet = new CalibrationSetClass();
        UserSettingsCollection userSettings = new UserSettingsCollection();

        /// <summary>
        /// Chosen when a run starts (forced true by StartIt, taken from checkBoxSensor by the
        /// button) and read at cycle end to decide whether to pulse the output.
        /// </summary>
        private bool SensorActive;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Raised at the end of each OnCalibrationEnd, after the LEDs, counters and CalibrationData
        /// are updated, so handlers see the final CalibrationTestResult.
        /// </summary>
        public event CalibrationTestEnd OnCalibrationTestEnd;

        /// <summary>
        /// InitializeComponent must run first, because ClearLeds uses the LED controls and the
        /// subscription below needs oscillo to exist. After the subscription, each cycle end of the
        /// oscillo runs OnCalibrationEnd.
        /// </summary>
        public CalibrationControl()
        {
            this.InitializeComponent();
            this.ClearLeds();
            this.oscillo.OnCycleEnd += new CrimpOscillo.CycleEnd(this.OnCalibrationEnd);
        }

        /// <summary>
        /// Opens the serial port named in settings, reading the name on each call so a changed
        /// setting applies at the next open. After Open it waits 200 ms on the calling thread
        /// before checking IsOpen. Any exception from setting the name or opening (bad name, port
        /// in use, already open) is caught and reported as false, so callers only see a bool.
        /// </summary>
        public bool OpenSensorPort() {
            string portname = Settings.Default.sensorPort;
            Logger.log("CalibrationControl: try in OpenSensorPort");
            try {
                this.serialport.PortName = portname;
                this.serialport.Open();
                System.Threading.Thread.Sleep(200);
                if (this.serialport.IsOpen) {
                    Logger.log("CalibrationControl: serialport.Open ok in OpenSensorPort");
                    return true;
                }
                Logger.log("CalibrationControl: error serialport.Open in OpenSensorPort");
                return false;
            } catch {
                Logger.log("CalibrationControl: error catched unknown in OpenSensorPort");
            }
            return false;
        }

        /// <summary>
        /// Closes the port only when it is open and logs a port that is already closed. Exceptions
        /// from IsOpen or Close are logged and not rethrown.
        /// </summary>
        public void CloseSensorPort() {
            try {
                if (this.serialport.IsOpen) {
                    Logger.log("CalibrationControl: serialport.Close in CloseSensorPort");
                    this.serialport.Close();
                }
                else {
                    Logger.log("CalibrationControl: serialport already closed in CloseSensorPort");
                }
            }
            catch {
                Logger.log("CalibrationControl: error catched unknown in CloseSensorPort");
            }
        }

        /// <summary>
        /// Checks for null before reading IsOpen, so it returns false both for a closed port and
        /// for a port that was never created.
        /// </summary>
        public bool IsSensorOpen() {
            if (this.serialport != null) {
                Logger.log("CalibrationControl: serialport.IsOpen is " + this.serialport.IsOpen.ToString() + " in IsSensorOpen");
                return serialport.IsOpen;
            }
            else {
                Logger.log("CalibrationControl: serialport is null in IsSensorOpen");
                return false;
            }
        }

        /// <summary>
        /// Drives the parent form's pulseControl output high, blocks the calling thread for
        /// pulseWidth milliseconds from settings, then drives it low. Example: pulseWidth 100 holds
        /// the output high for about 100 ms. The control must be hosted in a DeviceForm, because
        /// the cast fails otherwise.
        /// </summary>
        private void PulseOnRts() {
            DeviceForm df = (DeviceForm) this.ParentForm;
            int duration = Settings.Default.pulseWidth;

            Logger.log("PressureSensorControl: SetOutput true in PulseOnRts");
            df.pulseControl.SetOutput(true);

            Logger.log("PressureSensorControl: sleep duration " + duration.ToString() + " in PulseOnRts");
            System.Threading.Thread.Sleep(duration);
            
            Logger.log("PressureSensorControl: SetOutput false in PulseOnRts");
            df.pulseControl.SetOutput(false);
        }

        /// <summary>
        /// button2 click handler: passes display scaling to the oscillo's own settings selection.
        /// </summary>
        private void OnDisplayScale(object sender, EventArgs e)
        {
            this.oscillo.SelectDisplaySettings();
        }

        /// <summary>
        /// Shows the tool's name, ID and stored targets. OnCalibrationEnd later parses these text
        /// boxes with Double.Parse in the current culture, so their decimal separator must match
        /// that culture. Parse errors, such as a non-integer Crimps_number, are caught and logged,
        /// which can leave some fields updated and others stale.
        /// </summary>
        public void ToolSettingsUpdate(DeviceDocument devdoc)
        {
            Logger.log("CalibrationControl: update with " + devdoc.mName + " in ToolSettingsUpdate");
            this.Calib_NameLabel.Text = devdoc.mName;
            this.Calib_IDLabel.Text = devdoc.mID;
            try
            {
                // Formats 1.5 in the current culture to find its decimal separator. In a comma
                // culture "1,5" gives false and the stored text is copied unchanged. In a period
                // culture a stored "2,5" becomes "2.5", so later parsing reads 2.5 and not 25.
                bool res = Convert.ToString(1.5).Contains(".");

                if (res == false)
                {
                    this.Calib_Imem.Text = (devdoc.mSettingsDoc.Motor_I_High);
                    this.Calib_DImem.Text = (devdoc.mSettingsDoc.Motor_dI_High);
                    this.Calib_D2Imem.Text = (devdoc.mSettingsDoc.Motor_dI_Low);
                    this.Calib_IDisjMem.Text = (devdoc.mSettingsDoc.Motor_I_Over);
                    // The crimp number shown is the tool's stored count plus the cycles run here:
                    // a stored "40" with 2 local cycles shows 42.
                    this.Calib_Crimp_Number_Label.Text = ((Int32.Parse(devdoc.mSettingsDoc.Crimps_number) + this.CalibrationCrimpNumber)).ToString();
                }
                else
                {
                    this.Calib_Imem.Text = (devdoc.mSettingsDoc.Motor_I_High.Replace(",", "."));
                    this.Calib_DImem.Text = (devdoc.mSettingsDoc.Motor_dI_High.Replace(",", "."));
                    this.Calib_D2Imem.Text = (devdoc.mSettingsDoc.Motor_dI_Low.Replace(",", "."));
                    this.Calib_IDisjMem.Text = (devdoc.mSettingsDoc.Motor_I_Over.Replace(",", "."));
                    this.Calib_Crimp_Number_Label.Text = ((Int32.Parse(devdoc.mSettingsDoc.Crimps_number) + this.CalibrationCrimpNumber)).ToString(); 
                }
            }
            catch
            {
                Logger.log("CalibrationControl: error catched while update with " + devdoc.mName + " in ToolSettingsUpdate");
            }
        }

        /// <summary>
        /// Replaces the parameter set read by StartIt and by the next OnCalibrationEnd.
        /// </summary>
        public void SetCalibrationSettings(CalibrationSetClass settings)
        {
            this.CalibrationSet = settings;
        }

        /// <summary>
        /// Turns all seven LEDs off. It runs at construction and before each new run, so the LEDs
        /// from the previous cycle do not stay lit.
        /// </summary>
        private void ClearLeds()
        {
            Logger.log("CalibrationControl: in ClearLeds");
            this.ledControl1.Enable(false);
            this.ledControl2.Enable(false);
            this.ledControl3.Enable(false);
            this.ledControl4.Enable(false);
            this.ledControl5.Enable(false);
            this.ledControl6.Enable(false);
            this.ledControl7.Enable(false);
        }

        /// <summary>
        /// Cycle-end handler. It converts the oscillo's raw counts to display values, copies them
        /// into CalibrationData and runs six checks, each of which drives one LED and can clear
        /// CalibrationTestResult. It then raises the crimp counters, can pulse the output and
        /// raises OnCalibrationTestEnd. The checks parse the target boxes filled by
        /// ToolSettingsUpdate and the string fields of CalibrationSet, so a value that does not
        /// parse throws out of this method before the event is raised.
        /// </summary>
        private void OnCalibrationEnd()
        {
            Logger.log("CalibrationControl: in OnCalibrationEnd");
            // Starts as a pass. Each failing check below sets it false, and no later step sets it
            // back.
            CalibrationTestResult = true;

            // Resets the button label because the run is over; any language other than French gets
            // "Start".
            if (Properties.Settings.Default.language.Contains("fr"))
            {
                this.button1.Text = "Démarrer";
            }
            else
            {
                this.button1.Text = "Start";
            }

            // Raw values are in tenths, so 123 shows as 12.3. Formatting uses the current culture,
            // which keeps these strings readable by the Double.Parse calls further down.
            this.Calib_Imax.Text = string.Format("{0:0.0}", this.oscillo.dataImax * 0.1);
            this.Calib_Ihigh.Text = string.Format("{0:0.0}", this.oscillo.dataIuser * 0.1);
            this.Calib_DImax.Text = string.Format("{0:0.0}", this.oscillo.dataDImax * 0.1);
            this.Calib_DIhigh.Text = string.Format("{0:0.0}", this.oscillo.dataDIuser * 0.1);
            this.Calib_D2Imin.Text = string.Format("{0:0.0}", this.oscillo.dataD2Imin * 0.1);
            this.Calib_DIlow.Text = string.Format("{0:0.0}", this.oscillo.dataD2Iuser * 0.1);
            // Each cycle count is worth 0.02, so dataCycleN 150 shows as 3.0.
            this.CDuration.Text = string.Format("{0:0.0}", this.oscillo.dataCycleN * 0.02);
            this.CTemp.Text = string.Format("{0:0}", this.oscillo.dataTemperatue);
            // The disjunct value is the measured peak plus the configured offset, stored with a
            // comma ("10,5"). Example: raw Imax 123 with an offset of 1.5 gives 13.8.
            this.Calib_IDisj.Text = string.Format("{0:0.0}", (this.oscillo.dataImax * 0.1) + double.Parse(this.CalibrationSet.calibIDisjAbove.Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture));

            this.CalibrationData.dataDImax = this.Calib_DImax.Text;
            this.CalibrationData.dataDIuser = this.Calib_DIhigh.Text;
            this.CalibrationData.dataD2Imin = this.Calib_D2Imin.Text;
            this.CalibrationData.dataD2Iuser = this.Calib_DIlow.Text;
            // The stored duration adds 5.0 and rounds to a whole number: dataCycleN 150 gives 3.0
            // + 5.0 = "8".
            this.CalibrationData.dataDuration = string.Format("{0:0}", this.oscillo.dataCycleN * 0.02 + 5.0);
            this.CalibrationData.dataImax = this.Calib_Imax.Text;
            this.CalibrationData.dataIuser = this.Calib_Ihigh.Text;
            this.CalibrationData.dataTemperatue = this.CTemp.Text;
            // Parses the displayed disjunct back and reformats it. Both steps use the current
            // culture, so the text round-trips, and "13.8" stays "13.8".
            CalibrationDisjunct = string.Format("{0:0.0}", double.Parse(this.Calib_IDisj.Text));
            //increase crimp number

            CalibrationCrimpNumber++;
            
            // Temperature check, inclusive at both ends: with min "15" and max "35", readings from
            // 15 through 35 light ledControl1. Both limits must be integer strings, because
            // Int32.Parse rejects "15.5".
            if (this.oscillo.dataTemperatue >= Int32.Parse(CalibrationSet.calibAmbTempMin) && this.oscillo.dataTemperatue <= Int32.Parse(CalibrationSet.calibAmbTempMax)) {
                Logger.log("CalibrationControl: test dataTemperatue OK in OnCalibrationEnd");
                this.ledControl1.Set(true);
             } else {
                Logger.log("CalibrationControl: test dataTemperatue NOK in OnCalibrationEnd");
                this.ledControl1.Set(false);
                CalibrationTestResult = false;
             }
            // The tolerance is ±3 raw counts, which is ±0.3 in displayed units: a target of 12.5
            // becomes 125 and accepts dataIuser from 122 to 128. The dataDIuser and dataD2Iuser
            // checks below use the same band for ledControl4 and ledControl7.
            if (this.oscillo.dataIuser >= (10 * Double.Parse(this.Calib_Imem.Text)) - 3 && this.oscillo.dataIuser <= (10 * Double.Parse(this.Calib_Imem.Text)) + 3) {
                Logger.log("CalibrationControl: test dataIuser OK in OnCalibrationEnd");
                this.ledControl3.Set(true);
            } else {
                Logger.log("CalibrationControl: test dataIuser NOK in OnCalibrationEnd");
                this.ledControl3.Set(false);
                CalibrationTestResult = false;
            }
            if (this.oscillo.dataDIuser >= (10 * Double.Parse(this.Calib_DImem.Text)) - 3 && this.oscillo.dataDIuser <= (10 * Double.Parse(this.Calib_DImem.Text)) + 3) {
                Logger.log("CalibrationControl: test dataDIuser OK in OnCalibrationEnd");
                this.ledControl4.Set(true);
            } else {
                Logger.log("CalibrationControl: test dataDIuser NOK in OnCalibrationEnd");
                this.ledControl4.Set(false);
                CalibrationTestResult = false;
            }
            if (this.oscillo.dataD2Iuser >= (10 * Double.Parse(this.Calib_D2Imem.Text)) - 3 && this.oscillo.dataD2Iuser <= (10 * Double.Parse(this.Calib_D2Imem.Text)) + 3) {
                Logger.log("CalibrationControl: test dataD2Iuser OK in OnCalibrationEnd");
                this.ledControl7.Set(true);
            } else {
                Logger.log("CalibrationControl: test dataD2Iuser NOK in OnCalibrationEnd");
                this.ledControl7.Set(false);
                CalibrationTestResult = false;
            }
            // The disjunct is compared in displayed units with a ±0.3 band: a target of 13.5
            // accepts 13.3 or 13.7 but not 13.9.
            if (double.Parse(this.Calib_IDisj.Text) >= double.Parse(Calib_IDisjMem.Text) - 0.3 && double.Parse(this.Calib_IDisj.Text) <= double.Parse(Calib_IDisjMem.Text) + 0.3) {
                Logger.log("CalibrationControl: test IDisjunct OK in OnCalibrationEnd");
                this.ledControl5.Set(true);
            } else {
                Logger.log("CalibrationControl: test IDisjunct NOK in OnCalibrationEnd");
                this.ledControl5.Set(false);
                CalibrationTestResult = false;
            }
            // The label is incremented from its own text, not recomputed, and the parent form
            // keeps its own count through IncrementCrimpNumber. ledControl2 is lit on every cycle
            // that reaches this point, with no condition.
            this.Calib_Crimp_Number_Label.Text = ((Int32.Parse(this.Calib_Crimp_Number_Label.Text)) + 1).ToString();
            DeviceForm df = (DeviceForm)this.ParentForm;
            df.IncrementCrimpNumber();
            this.ledControl2.Set(true);
           
            // The duration is truncated to an integer before a strict comparison. With
            // calibTimeMax "5", dataCycleN 249 gives 4.98, which truncates to 4 and passes, while
            // 250 gives 5 and fails.
            if ((int)(this.oscillo.dataCycleN * 0.02) < Int32.Parse(this.CalibrationSet.calibTimeMax)) {
                Logger.log("CalibrationControl: test dataCycleN OK in OnCalibrationEnd");
                this.ledControl6.Set(true);
             } else {
                Logger.log("CalibrationControl: test dataCycleN NOK in OnCalibrationEnd");
                this.ledControl6.Set(false);
                CalibrationTestResult = false;
            }

            // A port left open is closed first, so OpenSensorPort starts from a closed port. After
            // a successful open the output is pulsed and the port is closed again. A failed open
            // shows a localized message box and skips the pulse, and the event below is still
            // raised.
            if (SensorActive == true) {
                Logger.log("CalibrationControl: SensorActive true in OnCalibrationEnd");
                if (this.IsSensorOpen()) {
                    this.CloseSensorPort();
                }                  
                if (this.OpenSensorPort()) {
                    Logger.log("CalibrationControl: OpenSensorPort ok in OnCalibrationEnd");
                    PulseOnRts();
                    this.CloseSensorPort();
                }
                else {
                    if (Properties.Settings.Default.language.Contains("fr")) {
                        MessageBox.Show("Le port série " + Properties.Settings.Default.sensorPort + " ne fonctionne pas ou n'est pas connecté. ", "Erreur port série", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    else if (Properties.Settings.Default.language.Contains("de")) {
                        MessageBox.Show("Die serielle Schnittstelle " + Properties.Settings.Default.sensorPort + " ist nicht richtig.", "Serielle Schnittstelle Fehler", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    else if (Properties.Settings.Default.language.Contains("it")) {
                        MessageBox.Show("La porta seriale " + Properties.Settings.Default.sensorPort + " non funziona correttamente.", "Errore di Porta Seriale", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    else if (Properties.Settings.Default.language.Contains("es")) {
                        MessageBox.Show("El puerto serie " + Properties.Settings.Default.sensorPort + " no está funcionando correctamente.", "Error del puerto serie ", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    else {
                        MessageBox.Show("The serial port " + Properties.Settings.Default.sensorPort + " does not respond or is disconnected. ", "Serial port error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    Logger.log("CalibrationControl: error OpenSensorPort in OnCalibrationEnd");
                }
            }
            Logger.log("CalibrationControl: generate event OnCalibrationTestEnd in OnCalibrationEnd");
            this.OnCalibrationTestEnd();
        }

        public void SaveCalibrationDataAsXML()
        {
            // Wraps the single latest CalibrationData in a collection for SaveAsXML. Nothing is
            // written if the dialog is cancelled. An existing file is opened with Truncate so no
            // old bytes remain after shorter output, and a new file is created with OpenOrCreate.
            CalibrationDataCollection caldata = new CalibrationDataCollection();
            caldata.Add(this.CalibrationData);
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "XML data|*.xml";
            sfd.DefaultExt = ".xml";
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                System.IO.FileStream fs;
                if (System.IO.File.Exists(sfd.FileName))
                {
                    fs = new System.IO.FileStream(sfd.FileName, System.IO.FileMode.Truncate);
                }
                else
                {
                    fs = new System.IO.FileStream(sfd.FileName, System.IO.FileMode.OpenOrCreate);
                }
                if (fs != null)
                {
                    Logger.log("CalibrationControl: saving to file " + sfd.FileName + " in SaveCalibrationDataAsXML");
                    caldata.SaveAsXML(fs);
                    fs.Close();
                }
            }

        }

        public void SaveCalibrationCurveAsText()
        {
            if (this.oscillo.I != null)
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = "Table data|*.csv";
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    Logger.log("CalibrationControl: saving to file " + sfd.FileName + " in SaveCalibrationCurveAsText");
                    System.IO.StreamWriter sw = System.IO.File.CreateText(sfd.FileName);
                    string str = "Current(A);1st Derivative(A/s);2nd Derivative(A/s/s);";
                    sw.WriteLine(str);
                    for (int i = 0; i < (this.oscillo.I.Length - 1); i++)
                    {
                        str = (this.oscillo.I[i] * 0.1) + ";" + (this.oscillo.dI[i] * 0.1) + ";" + (this.oscillo.d2I[i] * 0.1);
                        sw.WriteLine(str);
                    }
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// The oscillo writes the image itself; the .jpg filter and default extension only affect
        /// the file name the user picks.
        /// </summary>
        public void SaveCalibrationCurveAsImage()
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "Image |*.jpg";
            sfd.DefaultExt = ".jpg";
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                Logger.log("CalibrationControl: saving to file " + sfd.FileName + " in SaveCalibrationCurveAsImage");
                this.oscillo.SaveAsImage(sfd.FileName);
            }
        }

        /// <summary>
        /// Starts or stops a run without the button, using the parameter set passed in, with the
        /// output pulse always enabled. Returns true when a run starts or when a running scope is
        /// stopped. Returns false when no USB port is found or the warning is cancelled. It also
        /// returns false when button1 still reads "Stop" while the scope is idle; in that case the
        /// scope gets the stop call and the button is reset.
        /// </summary>
        public bool StartIt(CalibrationSetClass calibObj, bool warningbox) {
            if (this.oscillo.isStarted == false) {
                Logger.log("CalibrationControl: oscillo.isStarted true in StartIt");

                // Set before the port check, so it stays true even when this call returns false.
                SensorActive = true;
                USBManagerFactory factory = new USBManagerFactory();

                // An empty port string means no tool was found. The same localized message box as
                // in the button path is shown.
                if (factory.GetPort() != "") {
                    if (this.button1.Text == "Stop") {
                        Logger.log("CalibrationControl: button stop in StartIt");
                        if (Properties.Settings.Default.language.Contains("fr"))
                        {
                            this.button1.Text = "Démarrer";
                        }
                        else
                        {
                            this.button1.Text = "Start";
                        }
                        // RunScope(1, 50, 50, 50) is the call that every stop path in this control
                        // uses.
                        this.oscillo.RunScope(1, 50, 50, 50);
                    }
                    else {
                        Logger.log("CalibrationControl: button start in StartIt");

                        DeviceForm df = (DeviceForm)this.ParentForm;
                        df.SetCalibrationSettings(calibObj);
                        this.SetCalibrationSettings(calibObj);
                        // The same calibTimeMax is the run length here and the pass limit in the
                        // duration check of OnCalibrationEnd.
                        int ratio_I = Convert.ToInt32(this.CalibrationSet.calibRatioI);
                        int ratio_dI = Convert.ToInt32(this.CalibrationSet.calibRatiodI);
                        int ratio_d2I = Convert.ToInt32(this.CalibrationSet.calibRatiod2I);
                        int Duration = Convert.ToInt32(this.CalibrationSet.calibTimeMax);

                        if (Properties.Settings.Default.language.Contains("fr"))
                        {
                            TestName_label.Text = "Test sélectionné : " + this.CalibrationSet.Parameters_Name;
                        }
                        else if (Properties.Settings.Default.language.Contains("de"))
                        {
                            TestName_label.Text = "Ausgewählte Testberichte : " + this.CalibrationSet.Parameters_Name;
                        }
                        else if (Properties.Settings.Default.language.Contains("it"))
                        {
                            TestName_label.Text = "Test Selezionato : " + this.CalibrationSet.Parameters_Name;
                        }
                        else if (Properties.Settings.Default.language.Contains("es"))
                        {
                            TestName_label.Text = "Prueba Seleccionado : " + this.CalibrationSet.Parameters_Name;
                        }
                        else
                        {
                            TestName_label.Text = "Test selected : " + this.CalibrationSet.Parameters_Name;
                        }
                        Logger.log("CalibrationControl: test selected is " + this.CalibrationSet.Parameters_Name + " in StartIt");
                        // With warningbox true, the operator must confirm the
                        // HumanSecurityWarnForm before anything is cleared or started. Cancelling
                        // leaves the previous results on screen.
                        if (warningbox == true) {
                            Logger.log("CalibrationControl: show WarningBox in StartIt");
                            HumanSecurityWarnForm HumanSecurityWarn = new HumanSecurityWarnForm();
                            HumanSecurityWarn.Focus();
                            if (DialogResult.OK == HumanSecurityWarn.ShowDialog()) {
                                Logger.log("CalibrationControl: user WarningBox ok in StartIt");
                                this.ClearLeds();
                                this.Calib_Imax.Text = "";
                                this.Calib_Ihigh.Text = "";
                                this.Calib_DImax.Text = "";
                                this.Calib_DIhigh.Text = "";
                                this.CDuration.Text = "";
                                this.CTemp.Text = "";
                                this.Calib_IDisj.Text = "";
                                Logger.log("CalibrationControl: running scope RunScope with duration" + Duration.ToString()+ " in StartIt");
                                this.oscillo.RunScope(Duration, ratio_I, ratio_dI, ratio_d2I);
                                // button1's text records the running state next to
                                // oscillo.isStarted; OnCalibrationEnd and the stop paths set it
                                // back to "Start" or "Démarrer".
                                this.button1.Text = "Stop";
                                return true;
                            }
                            else {
                                Logger.log("CalibrationControl: user WarningBox canceled in StartIt");
                                return false;
                            }
                        }
                        else {
                            this.ClearLeds();
                            this.Calib_Imax.Text = "";
                            this.Calib_Ihigh.Text = "";
                            this.Calib_DImax.Text = "";
                            this.Calib_DIhigh.Text = "";
                            this.CDuration.Text = "";
                            this.CTemp.Text = "";
                            this.Calib_IDisj.Text = "";
                            Logger.log("CalibrationControl: running scope RunScope with duration" + Duration.ToString() + " in StartIt");
                            this.oscillo.RunScope(Duration, ratio_I, ratio_dI, ratio_d2I);
                            this.button1.Text = "Stop";
                            return true;
                        }
                    }
                    return false;
                }
                else {
                    if (Properties.Settings.Default.language.Contains("fr"))
                    {
                        MessageBox.Show("L'outil ne répond pas. Vérifiez que l'outil est connecté au port USB. ", "Erreur USB", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    else if (Properties.Settings.Default.language.Contains("de"))
                    {
                        MessageBox.Show("Das Tool reagiert nicht. Stellen Sie sicher, dass das Werkzeug, um den USB-Port angeschlossen ist.", "USB Fehler", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    else if (Properties.Settings.Default.language.Contains("it"))
                    {
                        MessageBox.Show("Lo strumento non risponde. Assicurarsi che lo strumento sia collegato alla porta USB.", "Errore USB", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    else if (Properties.Settings.Default.language.Contains("es"))
                    {
                        MessageBox.Show("La herramienta no responde. Asegúrese de que la herramienta se conecta al puerto USB.", "Error USB", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    else
                    {
                        MessageBox.Show("The tool does not reply. Check the tool is connected on USB port. ", "USB error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    Logger.log("CalibrationControl: error tool do not reply in StartIt");
                    return false;
                }
            }
            else {
                // The scope is already running: it is stopped, the button is reset, and the call
                // reports success.
                Logger.log("CalibrationControl: stop scope in StartIt");
                this.oscillo.RunScope(1, 50, 50, 50);
                if (Properties.Settings.Default.language.Contains("fr"))
                {
                    this.button1.Text = "Démarrer";
                }
                else
                {
                    this.button1.Text = "Start";
                }
                return true;
            }
        }

        /// <summary>
        /// button1 click handler. It follows the same flow as StartIt, except that SensorActive
        /// follows checkBoxSensor, the parameter set is picked in a CalibrationSettingsSelector
        /// dialog, and the safety warning is always shown. Cancelling either dialog leaves the run
        /// idle.
        /// </summary>
        private void OnCalibrationStart(object sender, EventArgs e){
            if(this.oscillo.isStarted == false) {
                Logger.log("CalibrationControl: oscillo.isStarted true in OnCalibrationStart");

                SensorActive = checkBoxSensor.Checked;
                USBManagerFactory factory = new USBManagerFactory();

                if(factory.GetPort() != "") {
                    if(this.button1.Text == "Stop") {
                        Logger.log("CalibrationControl: button stop in OnCalibrationStart");
                        if(Properties.Settings.Default.language.Contains("fr")) {
                            this.button1.Text = "Démarrer";
                        }
                        else {
                            this.button1.Text = "Start";
                        }
                        this.oscillo.RunScope(1, 50, 50, 50);
                    }
                    else {
                        Logger.log("CalibrationControl: button start in OnCalibrationStart");

                        string curFile = Properties.Settings.Default.parameterPath;
                        // Derives the calibration file from the parameter file by inserting
                        // "Calibration" before ".xml", so "tool.xml" becomes
                        // "toolCalibration.xml". The search starts at index 1; if ".xml" is not
                        // found, IndexOf returns -1 and Insert throws.
                        string calibfile = curFile.Insert(curFile.IndexOf(".xml", 1), "Calibration");

                        CalibrationSettingsSelector calibSelector = new CalibrationSettingsSelector(calibfile);
                        if(calibSelector.ShowDialog() == DialogResult.OK) {
                            DeviceForm df = (DeviceForm)this.ParentForm;
                            // Both the parent form and this control get the selected set;
                            // GetSelectedSettings is called once for each.
                            df.SetCalibrationSettings(calibSelector.GetSelectedSettings());
                            this.SetCalibrationSettings(calibSelector.GetSelectedSettings());
                            int ratio_I = Convert.ToInt32(this.CalibrationSet.calibRatioI);
                            int ratio_dI = Convert.ToInt32(this.CalibrationSet.calibRatiodI);
                            int ratio_d2I = Convert.ToInt32(this.CalibrationSet.calibRatiod2I);
                            int Duration = Convert.ToInt32(this.CalibrationSet.calibTimeMax);

                            if (Properties.Settings.Default.language.Contains("fr"))
                            {
                                TestName_label.Text = "Test sélectionné : " + this.CalibrationSet.Parameters_Name;
                            }
                            else if (Properties.Settings.Default.language.Contains("de"))
                            {
                                TestName_label.Text = "Ausgewählte Testberichte : " + this.CalibrationSet.Parameters_Name;
                            }
                            else if (Properties.Settings.Default.language.Contains("it"))
                            {
                                TestName_label.Text = "Test Selezionato : " + this.CalibrationSet.Parameters_Name;
                            }
                            else if (Properties.Settings.Default.language.Contains("es"))
                            {
                                TestName_label.Text = "Prueba Seleccionado : " + this.CalibrationSet.Parameters_Name;
                            }
                            else
                            {
                                TestName_label.Text = "Test selected : " + this.CalibrationSet.Parameters_Name;
                            }
                        
                            Logger.log("CalibrationControl: test selected is " + this.CalibrationSet.Parameters_Name + " in OnCalibrationStart");

                            //display warning
                            HumanSecurityWarnForm HumanSecurityWarn = new HumanSecurityWarnForm();
                            Logger.log("CalibrationControl: show WarningBox in OnCalibrationStart");
                            if(DialogResult.OK == HumanSecurityWarn.ShowDialog()) {
                                Logger.log("CalibrationControl: user WarningBox ok in OnCalibrationStart");
                                this.ClearLeds();
                                this.Calib_Imax.Text = "";
                                this.Calib_Ihigh.Text = "";
                                this.Calib_DImax.Text = "";
                                this.Calib_DIhigh.Text = "";
                                this.CDuration.Text = "";
                                this.CTemp.Text = "";
                                this.Calib_IDisj.Text = "";
                                Logger.log("CalibrationControl: running scope RunScope with duration" + Duration.ToString() + " in OnCalibrationStart");
                                this.oscillo.RunScope(Duration, ratio_I, ratio_dI, ratio_d2I);
                                this.button1.Text = "Stop";
                                return;
                            }
                        }
                    }
                }
                else {
                    if(Properties.Settings.Default.language.Contains("fr")) {
                        MessageBox.Show("L'outil ne répond pas. Vérifiez que l'outil est connecté au port USB. ", "Erreur USB", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    else if (Properties.Settings.Default.language.Contains("de"))
                    {
                        MessageBox.Show("Das Tool reagiert nicht. Stellen Sie sicher, dass das Werkzeug, um den USB-Port angeschlossen ist.", "USB Fehler", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    else if (Properties.Settings.Default.language.Contains("it"))
                    {
                        MessageBox.Show("Lo strumento non risponde. Assicurarsi che lo strumento sia collegato alla porta USB.", "Errore USB", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    else if (Properties.Settings.Default.language.Contains("es"))
                    {
                        MessageBox.Show("La herramienta no responde. Asegúrese de que la herramienta se conecta al puerto USB.", "Error USB", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    else
                    {
                        MessageBox.Show("The tool does not reply. Check the tool is connected on USB port. ", "USB error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    Logger.log("CalibrationControl: error tool do not reply in OnCalibrationStart");
                    return;
                }
            }
            else {
                Logger.log("CalibrationControl: stop scope in OnCalibrationStart");
                this.oscillo.RunScope(1, 50, 50, 50);
                // In French the label becomes "Démarrer" and the method returns; any other
                // language falls through to "Start".
                if(Properties.Settings.Default.language.Contains("fr")) {
                    this.button1.Text = "Démarrer";
                    return;
                }
                this.button1.Text = "Start";
            }
        }
       
        /// <summary>
        /// Load handler that applies ThemeReader colors. Text boxes, labels, check boxes, numeric
        /// spinners and combo boxes are themed only when they sit inside a GroupBox one level down,
        /// and buttons only when they are direct children. InitializeComponent adds every control
        /// directly and adds no GroupBox, so only button1 and button2 change here.
        /// </summary>
        private void CalibrationControlLoad(object sender, EventArgs e)
        {
            ThemeReader reader = new ThemeReader();
            foreach (Control c in this.Controls)
            {
                GroupBox gb = c as GroupBox;
                if (gb != null)
                {
                    foreach (Control control in gb.Controls)
                    {
                        TextBox tb = control as TextBox;
                        if (tb != null)
                        {
                            tb.BackColor = reader.backText;
                            tb.ForeColor = reader.foreText;
                        }
                    }
                    foreach (Control control in gb.Controls)
                    {
                        Label lb = control as Label;
                        if (lb != null)
                        {
                            lb.ForeColor = reader.foreChild;
                        }
                    }
                    foreach (Control control in gb.Controls)
                    {
                        CheckBox cb = control as CheckBox;
                        if (cb != null)
                        {
                            cb.ForeColor = reader.foreChild;
                        }
                    }
                    foreach (Control control in gb.Controls)
                    {
                        NumericUpDown nud = control as NumericUpDown;
                        if (nud != null)
                        {
                            nud.BackColor = reader.backPanel;
                            nud.ForeColor = reader.forePanel;
                        }
                    }
                    foreach (Control control in gb.Controls)
                    {
                        ComboBox cb = control as ComboBox;
                        if (cb != null)
                        {
                            cb.BackColor = reader.backPanel;
                            cb.ForeColor = reader.forePanel;
                        }
                    }
                }
                Button bt = c as Button;
                if (bt != null)
                {
                    // The border color equals the background and the border width is zero, so the
                    // flat buttons show no visible frame.
                    bt.BackColor = reader.backButton;
                    bt.FlatAppearance.BorderColor = reader.backButton;
                    bt.FlatAppearance.BorderSize = 0;
                    bt.FlatStyle = FlatStyle.Flat;
                    bt.ForeColor = reader.foreButton;
                }
            }
        }

        /// <summary>
        /// Disposing components also disposes serialport, because the port was created with that
        /// container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the child controls and applies their localized text and layout from the resource
        /// file through ApplyResources. It wires button1 to OnCalibrationStart, button2 to
        /// OnDisplayScale and Load to CalibrationControlLoad. The target and result boxes are
        /// read-only, so only code fills them.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalibrationControl));
            this.label111 = new System.Windows.Forms.Label();
            this.Calib_Imax = new System.Windows.Forms.TextBox();
            this.label109 = new System.Windows.Forms.Label();
            this.Calib_DImax = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.Calib_IDLabel = new System.Windows.Forms.TextBox();
            this.Calib_NameLabel = new System.Windows.Forms.TextBox();
            this.label53 = new System.Windows.Forms.Label();
            this.label54 = new System.Windows.Forms.Label();
            this.label52 = new System.Windows.Forms.Label();
            this.CDuration = new System.Windows.Forms.TextBox();
            this.label49 = new System.Windows.Forms.Label();
            this.Calib_IDisj = new System.Windows.Forms.TextBox();
            this.label50 = new System.Windows.Forms.Label();
            this.Calib_IDisjMem = new System.Windows.Forms.TextBox();
            this.label51 = new System.Windows.Forms.Label();
            this.label45 = new System.Windows.Forms.Label();
            this.Calib_DIhigh = new System.Windows.Forms.TextBox();
            this.label47 = new System.Windows.Forms.Label();
            this.Calib_DImem = new System.Windows.Forms.TextBox();
            this.label48 = new System.Windows.Forms.Label();
            this.label44 = new System.Windows.Forms.Label();
            this.Calib_Ihigh = new System.Windows.Forms.TextBox();
            this.label32 = new System.Windows.Forms.Label();
            this.Calib_Imem = new System.Windows.Forms.TextBox();
            this.label29 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.Calib_Crimp_Number_Label = new System.Windows.Forms.TextBox();
            this.CTemp = new System.Windows.Forms.TextBox();
            this.TestName_label = new System.Windows.Forms.Label();
            this.oscillo = new CrimpControlSoftware.CrimpOscillo();
            this.ledControl6 = new CrimpControlSoftware.LedControl();
            this.ledControl5 = new CrimpControlSoftware.LedControl();
            this.ledControl4 = new CrimpControlSoftware.LedControl();
            this.ledControl3 = new CrimpControlSoftware.LedControl();
            this.ledControl2 = new CrimpControlSoftware.LedControl();
            this.ledControl1 = new CrimpControlSoftware.LedControl();
            this.serialport = new System.IO.Ports.SerialPort(this.components);
            this.checkBoxSensor = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.Calib_D2Imin = new System.Windows.Forms.TextBox();
            this.Calib_DIlow = new System.Windows.Forms.TextBox();
            this.Calib_D2Imem = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.ledControl7 = new CrimpControlSoftware.LedControl();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.button2 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label111
            // 
            resources.ApplyResources(this.label111, "label111");
            this.label111.Name = "label111";
            // 
            // Calib_Imax
            // 
            resources.ApplyResources(this.Calib_Imax, "Calib_Imax");
            this.Calib_Imax.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Calib_Imax.Name = "Calib_Imax";
            this.Calib_Imax.ReadOnly = true;
            // 
            // label109
            // 
            resources.ApplyResources(this.label109, "label109");
            this.label109.Name = "label109";
            // 
            // Calib_DImax
            // 
            resources.ApplyResources(this.Calib_DImax, "Calib_DImax");
            this.Calib_DImax.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Calib_DImax.Name = "Calib_DImax";
            this.Calib_DImax.ReadOnly = true;
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.OnCalibrationStart);
            // 
            // Calib_IDLabel
            // 
            resources.ApplyResources(this.Calib_IDLabel, "Calib_IDLabel");
            this.Calib_IDLabel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Calib_IDLabel.Name = "Calib_IDLabel";
            this.Calib_IDLabel.ReadOnly = true;
            // 
            // Calib_NameLabel
            // 
            resources.ApplyResources(this.Calib_NameLabel, "Calib_NameLabel");
            this.Calib_NameLabel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Calib_NameLabel.Name = "Calib_NameLabel";
            this.Calib_NameLabel.ReadOnly = true;
            // 
            // label53
            // 
            resources.ApplyResources(this.label53, "label53");
            this.label53.Name = "label53";
            // 
            // label54
            // 
            resources.ApplyResources(this.label54, "label54");
            this.label54.Name = "label54";
            // 
            // label52
            // 
            resources.ApplyResources(this.label52, "label52");
            this.label52.Name = "label52";
            // 
            // CDuration
            // 
            resources.ApplyResources(this.CDuration, "CDuration");
            this.CDuration.BackColor = System.Drawing.Color.WhiteSmoke;
            this.CDuration.Name = "CDuration";
            this.CDuration.ReadOnly = true;
            // 
            // label49
            // 
            resources.ApplyResources(this.label49, "label49");
            this.label49.BackColor = System.Drawing.Color.Transparent;
            this.label49.Name = "label49";
            // 
            // Calib_IDisj
            // 
            resources.ApplyResources(this.Calib_IDisj, "Calib_IDisj");
            this.Calib_IDisj.BackColor = System.Drawing.Color.Lavender;
            this.Calib_IDisj.Name = "Calib_IDisj";
            this.Calib_IDisj.ReadOnly = true;
            // 
            // label50
            // 
            resources.ApplyResources(this.label50, "label50");
            this.label50.Name = "label50";
            // 
            // Calib_IDisjMem
            // 
            resources.ApplyResources(this.Calib_IDisjMem, "Calib_IDisjMem");
            this.Calib_IDisjMem.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Calib_IDisjMem.Name = "Calib_IDisjMem";
            this.Calib_IDisjMem.ReadOnly = true;
            // 
            // label51
            // 
            resources.ApplyResources(this.label51, "label51");
            this.label51.Name = "label51";
            // 
            // label45
            // 
            resources.ApplyResources(this.label45, "label45");
            this.label45.Name = "label45";
            // 
            // Calib_DIhigh
            // 
            resources.ApplyResources(this.Calib_DIhigh, "Calib_DIhigh");
            this.Calib_DIhigh.BackColor = System.Drawing.Color.Lavender;
            this.Calib_DIhigh.Name = "Calib_DIhigh";
            this.Calib_DIhigh.ReadOnly = true;
            // 
            // label47
            // 
            resources.ApplyResources(this.label47, "label47");
            this.label47.Name = "label47";
            // 
            // Calib_DImem
            // 
            resources.ApplyResources(this.Calib_DImem, "Calib_DImem");
            this.Calib_DImem.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Calib_DImem.Name = "Calib_DImem";
            this.Calib_DImem.ReadOnly = true;
            // 
            // label48
            // 
            resources.ApplyResources(this.label48, "label48");
            this.label48.Name = "label48";
            // 
            // label44
            // 
            resources.ApplyResources(this.label44, "label44");
            this.label44.BackColor = System.Drawing.Color.Transparent;
            this.label44.Name = "label44";
            // 
            // Calib_Ihigh
            // 
            resources.ApplyResources(this.Calib_Ihigh, "Calib_Ihigh");
            this.Calib_Ihigh.BackColor = System.Drawing.Color.Lavender;
            this.Calib_Ihigh.Name = "Calib_Ihigh";
            this.Calib_Ihigh.ReadOnly = true;
            // 
            // label32
            // 
            resources.ApplyResources(this.label32, "label32");
            this.label32.Name = "label32";
            // 
            // Calib_Imem
            // 
            resources.ApplyResources(this.Calib_Imem, "Calib_Imem");
            this.Calib_Imem.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Calib_Imem.Name = "Calib_Imem";
            this.Calib_Imem.ReadOnly = true;
            // 
            // label29
            // 
            resources.ApplyResources(this.label29, "label29");
            this.label29.Name = "label29";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // Calib_Crimp_Number_Label
            // 
            resources.ApplyResources(this.Calib_Crimp_Number_Label, "Calib_Crimp_Number_Label");
            this.Calib_Crimp_Number_Label.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Calib_Crimp_Number_Label.Name = "Calib_Crimp_Number_Label";
            this.Calib_Crimp_Number_Label.ReadOnly = true;
            // 
            // CTemp
            // 
            resources.ApplyResources(this.CTemp, "CTemp");
            this.CTemp.BackColor = System.Drawing.Color.WhiteSmoke;
            this.CTemp.Name = "CTemp";
            this.CTemp.ReadOnly = true;
            // 
            // TestName_label
            // 
            resources.ApplyResources(this.TestName_label, "TestName_label");
            this.TestName_label.Name = "TestName_label";
            // 
            // oscillo
            // 
            resources.ApplyResources(this.oscillo, "oscillo");
            this.oscillo.Name = "oscillo";
            // 
            // ledControl6
            // 
            resources.ApplyResources(this.ledControl6, "ledControl6");
            this.ledControl6.BackColor = System.Drawing.Color.Transparent;
            this.ledControl6.Name = "ledControl6";
            // 
            // ledControl5
            // 
            resources.ApplyResources(this.ledControl5, "ledControl5");
            this.ledControl5.BackColor = System.Drawing.Color.Transparent;
            this.ledControl5.Name = "ledControl5";
            // 
            // ledControl4
            // 
            resources.ApplyResources(this.ledControl4, "ledControl4");
            this.ledControl4.BackColor = System.Drawing.Color.Transparent;
            this.ledControl4.Name = "ledControl4";
            // 
            // ledControl3
            // 
            resources.ApplyResources(this.ledControl3, "ledControl3");
            this.ledControl3.BackColor = System.Drawing.Color.Transparent;
            this.ledControl3.Name = "ledControl3";
            // 
            // ledControl2
            // 
            resources.ApplyResources(this.ledControl2, "ledControl2");
            this.ledControl2.BackColor = System.Drawing.Color.Transparent;
            this.ledControl2.Name = "ledControl2";
            // 
            // ledControl1
            // 
            resources.ApplyResources(this.ledControl1, "ledControl1");
            this.ledControl1.BackColor = System.Drawing.Color.Transparent;
            this.ledControl1.Name = "ledControl1";
            // 
            // checkBoxSensor
            // 
            resources.ApplyResources(this.checkBoxSensor, "checkBoxSensor");
            this.checkBoxSensor.Name = "checkBoxSensor";
            this.checkBoxSensor.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // Calib_D2Imin
            // 
            resources.ApplyResources(this.Calib_D2Imin, "Calib_D2Imin");
            this.Calib_D2Imin.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Calib_D2Imin.Name = "Calib_D2Imin";
            this.Calib_D2Imin.ReadOnly = true;
            // 
            // Calib_DIlow
            // 
            resources.ApplyResources(this.Calib_DIlow, "Calib_DIlow");
            this.Calib_DIlow.BackColor = System.Drawing.Color.Lavender;
            this.Calib_DIlow.Name = "Calib_DIlow";
            this.Calib_DIlow.ReadOnly = true;
            // 
            // Calib_D2Imem
            // 
            resources.ApplyResources(this.Calib_D2Imem, "Calib_D2Imem");
            this.Calib_D2Imem.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Calib_D2Imem.Name = "Calib_D2Imem";
            this.Calib_D2Imem.ReadOnly = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // ledControl7
            // 
            resources.ApplyResources(this.ledControl7, "ledControl7");
            this.ledControl7.BackColor = System.Drawing.Color.Transparent;
            this.ledControl7.Name = "ledControl7";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.OnDisplayScale);
            // 
            // CalibrationControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.button2);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Calib_D2Imin);
            this.Controls.Add(this.Calib_DIlow);
            this.Controls.Add(this.Calib_D2Imem);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.ledControl7);
            this.Controls.Add(this.checkBoxSensor);
            this.Controls.Add(this.TestName_label);
            this.Controls.Add(this.label111);
            this.Controls.Add(this.Calib_Imax);
            this.Controls.Add(this.label109);
            this.Controls.Add(this.Calib_DImax);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.Calib_IDLabel);
            this.Controls.Add(this.Calib_NameLabel);
            this.Controls.Add(this.label53);
            this.Controls.Add(this.label54);
            this.Controls.Add(this.label52);
            this.Controls.Add(this.CDuration);
            this.Controls.Add(this.label49);
            this.Controls.Add(this.Calib_IDisj);
            this.Controls.Add(this.label50);
            this.Controls.Add(this.Calib_IDisjMem);
            this.Controls.Add(this.label51);
            this.Controls.Add(this.label45);
            this.Controls.Add(this.Calib_DIhigh);
            this.Controls.Add(this.label47);
            this.Controls.Add(this.Calib_DImem);
            this.Controls.Add(this.label48);
            this.Controls.Add(this.label44);
            this.Controls.Add(this.Calib_Ihigh);
            this.Controls.Add(this.label32);
            this.Controls.Add(this.Calib_Imem);
            this.Controls.Add(this.label29);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.Calib_Crimp_Number_Label);
            this.Controls.Add(this.CTemp);
            this.Controls.Add(this.oscillo);
            this.Controls.Add(this.ledControl6);
            this.Controls.Add(this.ledControl5);
            this.Controls.Add(this.ledControl4);
            this.Controls.Add(this.ledControl3);
            this.Controls.Add(this.ledControl2);
            this.Controls.Add(this.ledControl1);
            this.Name = "CalibrationControl";
            this.Load += new System.EventHandler(this.CalibrationControlLoad);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private LedControl ledControl7;
        private Label label4;
        private TextBox Calib_D2Imem;
        private Label label3;
        private TextBox Calib_DIlow;
        private Label label2;
        private TextBox Calib_D2Imin;
        private Label label1;
        private CheckBox checkBoxSensor;
        /// <summary>
        /// Used only around the output pulse in OnCalibrationEnd; its name is read from settings at
        /// each open.
        /// </summary>
        private SerialPort serialport;
        private Button button2;
        private Label label111;
        private TextBox Calib_Imax;
        private Label label109;
        private TextBox Calib_DImax;
        /// <summary>
        /// Start/stop button whose text, "Stop" while running, is compared in StartIt and
        /// OnCalibrationStart.
        /// </summary>
        private Button button1;
        private TextBox Calib_IDLabel;
        private TextBox Calib_NameLabel;
        private Label label53;
        private Label label54;
        private Label label52;
        private TextBox CDuration;
        private Label label49;
        private TextBox Calib_IDisj;
        private Label label50;
        private TextBox Calib_IDisjMem;
        private Label label51;
        private Label label45;
        private TextBox Calib_DIhigh;
        private Label label47;
        private TextBox Calib_DImem;
        private Label label48;
        private Label label44;
        private TextBox Calib_Ihigh;
        private Label label32;
        /// <summary>
        /// Target filled by ToolSettingsUpdate; OnCalibrationEnd parses it and multiplies it by 10
        /// to compare it with the raw dataIuser.
        /// </summary>
        private TextBox Calib_Imem;
        private Label label29;
        private Label label9;
        private Label label5;
        /// <summary>
        /// OnCalibrationEnd parses and increments this text, so it must already hold an integer.
        /// </summary>
        private TextBox Calib_Crimp_Number_Label;
        private TextBox CTemp;
        /// <summary>
        /// Captures each cycle. Its raw fields, in tenths, and its OnCycleEnd event drive every
        /// result in this control.
        /// </summary>
        private CrimpOscillo oscillo;
        private LedControl ledControl6;
        private LedControl ledControl5;
        private LedControl ledControl4;
        private LedControl ledControl3;
        private LedControl ledControl2;
        /// <summary>
        /// As set in OnCalibrationEnd: ledControl1 temperature, 2 cycle done, 3 dataIuser, 4
        /// dataDIuser, 5 disjunct, 6 duration, 7 dataD2Iuser.
        /// </summary>
        private LedControl ledControl1;
        private Label TestName_label;

        /// <summary>
        /// Parameterless signature: handlers read CalibrationTestResult, CalibrationData and
        /// CalibrationDisjunct from the control itself.
        /// </summary>
        public delegate void CalibrationTestEnd();

    }
}
