/*
 * Runs a two-phase pressure test over a serial pressure sensor: a strength phase that averages
 * three crimp cycles, then a leakage phase that compares two readings taken around a timed hold.
 * Each phase starts the embedded scope with RunScope, and its OnCycleEnd event re-enters
 * OnCrimpCycleEnd, which branches on TestType to read the sensor, pulse the tool output, and
 * either repeat or move on. The private events chain the phases, and OnEventLeakageUpdate finally
 * raises OnPressureTestEnd. The port is closed and reopened between steps, and failures show
 * localized message boxes and yield a zero reading instead of throwing.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;

namespace CrimpControlSoftware
{
	/// <summary>
	/// Control running the strength and leakage pressure tests of the tool.
	/// </summary>
	public partial class PressureSensorControl : UserControl
	{
	    /// <summary>
	    /// Calibration set that supplies every limit and duration; each value is read from it at
	    /// the moment a phase starts or a check runs, so replacing it through
	    /// SetCalibrationSettings during a test changes the limits used by the later steps.
	    /// </summary>
	    private CalibrationSetClass       CalibrationSet ;
		
        /// <summary>
        /// Hold timer for the leakage phase; its interval is replaced with testtimeout seconds once
        /// the scope reports the end value, and because no SynchronizingObject is set, its Elapsed
        /// handler runs on a thread-pool thread, not the UI thread.
        /// </summary>
        private System.Timers.Timer   tmRefresh;

        /// <summary>
        /// Count of strength cycles finished so far; OnCrimpCycleEnd increments it first and then
        /// uses it as a one-based index, so it must be 0 before the first cycle and takes the
        /// values 1, 2 and 3 before being reset.
        /// </summary>
        private int        timescounter;
        /// <summary>
        /// Scope duration for each strength cycle, converted from calibTimeMax when a phase starts
        /// and passed as the first RunScope argument for all three cycles.
        /// </summary>
        private int        timemax;
        
        /// <summary>
        /// Leakage bounds parsed from the calibration strings in StartLeakageTest with the
        /// culture-dependent separator swap; leakage_max scales the scope threshold computed there.
        /// </summary>
        private double     leakage_min ;
        private double     leakage_max ;
        
        private int        testtime;
        /// <summary>
        /// Leakage duration in seconds: it is both the scope duration of the leakage cycle and,
        /// multiplied by 1000, the hold-timer interval in milliseconds.
        /// </summary>
        private int        testtimeout;
        /// <summary>
        /// Shared working value: after the strength phase it holds the average of the three
        /// readings, then each leakage read overwrites it, and failure paths set it to 0.
        /// StartLeakageTest divides by it, so it must still hold the strength average when that
        /// method runs.
        /// </summary>
        public  double     pressureResult;

        /// <summary>
        /// Results left for callers once OnPressureTestEnd is raised: the strength average, the
        /// reading when the leakage scope cycle ends, and the reading at the end of the hold.
        /// </summary>
        public double     Result_Strength;
        public double     Result_Leakage_max;
        public double     Result_Leakage_min;

        /// <summary>
        /// The private delegates and events chain the phases; the constructor attaches exactly one
        /// handler to each, and invoking an event runs that handler synchronously on the calling
        /// thread.
        /// </summary>
        private delegate void StrengthUpdate();
        private delegate void LeakageUpdate();
        private event StrengthUpdate OnStrengthUpdate;
        private event LeakageUpdate OnLeakageUpdate;

        /// <summary>
        /// Raised from OnEventLeakageUpdate when the leakage phase is done, after the value is
        /// displayed and checked; OnEventLeakageUpdate invokes it directly, so a handler has to be
        /// attached before any test can reach its end.
        /// </summary>
        public delegate void PressureTestEnd();
        public event PressureTestEnd OnPressureTestEnd;

        /// <summary>
        /// Per-cycle data of the strength phase, indexed 0 to 2 by timescounter minus one: the
        /// sensor reading and the scope's dataIuser value. The currents are averaged in
        /// StartLeakageTest, and all three pressures appear in the leakage failure message.
        /// </summary>
        private double[]   pressureTests = new double[3];
        private int[]      currentTests = new int[3];
        
		/// <summary>
		/// Selects which branch OnCrimpCycleEnd, OnEventStrengthUpdate and OnEventLeakageUpdate
		/// take; StartPressureTest sets Strength and StartLeakageTest sets Leakage, so the value
		/// always describes the phase whose scope cycle is running.
		/// </summary>
		public enum TestTypes
		{
		    Strength,
		    Leakage
		}
		public TestTypes TestType;
		
		/// <summary>
		/// Builds the control and wires its internal event chain; no port is opened here, so the
		/// sensor stays closed until StartTests runs.
		/// </summary>
		public PressureSensorControl()
		{
			// The InitializeComponent() call is required for Windows Forms designer support.
			InitializeComponent();

            //configure the component
            CalibrationSet          = new CalibrationSetClass();

            // The 1000 ms interval is only a placeholder; OnCrimpCycleEnd sets the real hold time
            // before enabling the timer.
            tmRefresh               = new System.Timers.Timer(1000);
            tmRefresh.Enabled       = false;
            
            // Elapsed ends the leakage hold, so the timer must stay disabled until the scope
            // reports that the end value was reached.
            tmRefresh.Elapsed      += new System.Timers.ElapsedEventHandler(this.OnEventEndLeakage);
            // Every finished scope run comes back through OnCrimpCycleEnd, which is the single
            // point where both phases advance.
            this.crimpOscilloSimple1.OnCycleEnd += new CrimpOscilloSimple.CycleEnd(OnCrimpCycleEnd);

            // Routing the phase transitions through events keeps OnCrimpCycleEnd and the timer
            // handler calling the same code paths for display, checks and the next step.
            this.OnStrengthUpdate  += new StrengthUpdate(OnEventStrengthUpdate);
            this.OnLeakageUpdate   += new LeakageUpdate(OnEventLeakageUpdate);

            //turn off all the controls
            this.ledControl1.Enable(false);
            // All three indicators start disabled and are only set once a sensor check or a test
            // result is known.
            this.ledControl2.Enable(false);
            this.ledControl3.Enable(false);

            //size of text box must be 192 chars
            textBox11.MaxLength = 192;

		}
		

		#region sensor management functions
            /// <summary>
            /// Stores the reference as given; StartIt and OnBtnStart call it together with the
            /// parent DeviceForm's own SetCalibrationSettings so both use the same set.
            /// </summary>
            public void SetCalibrationSettings(CalibrationSetClass settings)
            {
                this.CalibrationSet = settings;
            }

            /// <summary>
            /// Open the sensor serial port
            /// </summary>
            public bool OpenSensorPort()
            {
                // The port name is read from settings on every open, so a changed setting takes
                // effect at the next OpenSensorPort call without recreating the control.
                string port = Properties.Settings.Default.sensorPort;
                // Any exception, such as setting PortName while the port is already open or a port
                // that does not exist, is swallowed and reported as false, so callers only see
                // success or failure.
                try{
                    serialport.PortName = port;
                    Logger.log("PressureSensorControl: Open port "+port+" in OpenSensorPort");
                    serialport.Open();
                    // The 200 ms pause after opening precedes the IsOpen check and gives the
                    // device time before the first command is written.
                    System.Threading.Thread.Sleep(200);
                    if(serialport.IsOpen){
                        Logger.log("PressureSensorControl: serialport.IsOpen true in OpenSensorPort");
                        return true;
                    }else{
                        Logger.log("PressureSensorControl: serialport.IsOpen false in OpenSensorPort");
                        return false;
                    }
                }catch{
                    Logger.log("PressureSensorControl: error cathced in OpenSensorPort");
                    return false;
                }
            }

            /// <summary>
            /// Close the sensor serial port
            /// </summary>
            public void CloseSensorPort()
            {
                // Closing is attempted only when the port is open, and any exception is logged and
                // swallowed, so this can be called repeatedly and from any failure path.
                try{
                    if(serialport.IsOpen){
                        Logger.log("PressureSensorControl: Close serialport in OpenSensorPort");
                        serialport.Close();
                    }
                }catch{
                    Logger.log("PressureSensorControl: error catched in CloseSensorPort");
                }
            }

            /// <summary>
            /// Check if the serial port is open.
            /// </summary>
            /// <returns></returns>
            public bool IsSensorOpen()
            {
                // Guards against a missing port object as well as a closed one; most callers test
                // this before writing a command.
                if(serialport==null) return false;
                return (serialport.IsOpen);
            }

            /// <summary>
            /// Pulse the tool output for the configured width.
            /// </summary>
            private void PulseOnRts()
            {
                // Requires the control to be hosted on a DeviceForm; the cast fails with an
                // exception if the parent form is another type. The calling thread is blocked for
                // the whole pulse width from settings, in milliseconds.
                DeviceForm mainform = (DeviceForm) this.ParentForm;
                int duration = Properties.Settings.Default.pulseWidth;
                Logger.log("PressureSensorControl: SetOutput true in PulseOnRts");
                // The output is set true, held for pulseWidth milliseconds, then set false; both
                // strength and leakage reads call this right after ReadValue.
                mainform.pulseControl.SetOutput(true);
                Logger.log("PressureSensorControl: sleep duration "+(duration.ToString())+" in PulseOnRts");
                System.Threading.Thread.Sleep(duration);
                Logger.log("PressureSensorControl: SetOutput false in PulseOnRts");
                mainform.pulseControl.SetOutput(false);
            }

            /// <summary>
            /// Send the escape command to the device
            /// </summary>
            private void SetEscape()
            {
                // Sends one three-byte command and waits 250 ms; a closed port or a write
                // exception shows a localized error instead of throwing, so StartTests always
                // continues after it.
                Logger.log("PressureSensorControl: start in SetEscape");
                try
                {
                    if(IsSensorOpen())
                    {
                        Logger.log("PressureSensorControl: port is open and write 02 00 6E in SetEscape");
                        // Write sends all three bytes starting at offset 0; the same call shape is
                        // used for every sensor command in this control.
                        serialport.Write(new byte[]{0x02,0x00,0x6E},0,3);
                        System.Threading.Thread.Sleep(250);

                    }else{
                        // Language selection checks the setting for "fr", "de", "it" and "es" in
                        // that order with Contains, and falls back to English; the same pattern
                        // repeats for every message in this control.
                        if (Properties.Settings.Default.language.Contains("fr")) {
                            MessageBox.Show("Le port série" + Properties.Settings.Default.sensorPort + " ne fonctionne pas correctement.",
                                           "Erreur port série", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        } else if (Properties.Settings.Default.language.Contains("de")) {
                            MessageBox.Show("Die serielle Schnittstelle " + Properties.Settings.Default.sensorPort + " ist nicht richtig.",
                                           "Serielle Schnittstelle Fehler", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        } else if (Properties.Settings.Default.language.Contains("it")) {
                            MessageBox.Show("La porta seriale " + Properties.Settings.Default.sensorPort + " non funziona correttamente.",
                                       "Errore di Porta Seriale", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        } else if (Properties.Settings.Default.language.Contains("es")) {
                            MessageBox.Show("El puerto serie " + Properties.Settings.Default.sensorPort + " no está funcionando correctamente.",
                                       "Error del puerto serie ", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        } else {
                            MessageBox.Show("The serial port " + Properties.Settings.Default.sensorPort + "does not work properly.",
                                           "Serial port error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        Logger.log("PressureSensorControl: error port not open in SetEscape");
                    }
                }catch{
                    if (Properties.Settings.Default.language.Contains("fr")) {
                        MessageBox.Show("Le port série" + Properties.Settings.Default.sensorPort + " ne fonctionne pas correctement.",
                                       "Erreur port série", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    } else if (Properties.Settings.Default.language.Contains("de")) {
                        MessageBox.Show("Die serielle Schnittstelle " + Properties.Settings.Default.sensorPort + " ist nicht richtig.",
                                       "Serielle Schnittstelle Fehler", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    } else if (Properties.Settings.Default.language.Contains("it")) {
                        MessageBox.Show("La porta seriale " + Properties.Settings.Default.sensorPort + " non funziona correttamente.",
                                       "Errore di Porta Seriale", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    } else if (Properties.Settings.Default.language.Contains("es")) {
                        MessageBox.Show("El puerto serie " + Properties.Settings.Default.sensorPort + " no está funcionando correctamente.",
                                       "Error del puerto serie ", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    } else {
                        MessageBox.Show("The serial port " + Properties.Settings.Default.sensorPort + "does not work properly.",
                                       "Serial port error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    Logger.log("PressureSensorControl: error catched in SetEscape");
                }
            }

            /// <summary>
            /// Send the command to set the sensor in peak mode or mean mode
            /// </summary>
            /// <param name="peak"></param>
            private void SetMeasureMode(bool peak)
            {
                // The peak branch writes five commands, each followed by a one-second pause, so
                // the call blocks for about five seconds; the other branch writes one command and
                // blocks for one second.
                if(peak)
                {
                    Logger.log("PressureSensorControl: start peak in SetMeasureMode");
                    try
                    {
                        if(IsSensorOpen())
                        {

                            Logger.log("PressureSensorControl: port is open and write 02 00 6C in SetMeasureMode");
                            // The order of these five writes and the pauses between them are kept
                            // as a fixed sequence; StartPressureTest runs it once before the first
                            // strength cycle.
                            serialport.Write(new byte[]{0x02,0x00,0x6C},0,3);
                            System.Threading.Thread.Sleep(1000);
                            Logger.log("PressureSensorControl: port is open and write 02 00 6B in SetMeasureMode");
                            serialport.Write(new byte[]{0x02,0x00,0x6B},0,3);
                            System.Threading.Thread.Sleep(1000);
                            Logger.log("PressureSensorControl: port is open and write 02 00 6D in SetMeasureMode");
                            serialport.Write(new byte[]{0x02,0x00,0x6D},0,3);
                            System.Threading.Thread.Sleep(1000);
                            Logger.log("PressureSensorControl: port is open and write 02 00 6B in SetMeasureMode");
                            serialport.Write(new byte[]{0x02,0x00,0x6B},0,3);
                            System.Threading.Thread.Sleep(1000);
                            Logger.log("PressureSensorControl: port is open and write 02 00 6D in SetMeasureMode");
                            serialport.Write(new byte[]{0x02,0x00,0x6D},0,3);
                            System.Threading.Thread.Sleep(1000);

                        }else{
                            if (Properties.Settings.Default.language.Contains("fr")) {
                            MessageBox.Show("Le port série" + Properties.Settings.Default.sensorPort + " ne fonctionne pas correctement.",
                                            "Erreur port série", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            } else if (Properties.Settings.Default.language.Contains("de")) {
                                MessageBox.Show("Die serielle Schnittstelle " + Properties.Settings.Default.sensorPort + " ist nicht richtig.",
                                               "Serielle Schnittstelle Fehler", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            } else if (Properties.Settings.Default.language.Contains("it")) {
                            MessageBox.Show("La porta seriale " + Properties.Settings.Default.sensorPort + " non funziona correttamente.",
                                           "Errore di Porta Seriale", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            } else if (Properties.Settings.Default.language.Contains("es")) {
                            MessageBox.Show("El puerto serie " + Properties.Settings.Default.sensorPort + " no está funcionando correctamente.",
                                           "Error del puerto serie ", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            } else {
                            MessageBox.Show("The serial port " + Properties.Settings.Default.sensorPort + "does not work properly.",
                                           "Serial port error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }
                            Logger.log("PressureSensorControl: error port not open in SetMeasureMode");
                        }
                    }catch{
                        if (Properties.Settings.Default.language.Contains("fr")) {
                        MessageBox.Show("Le port série" + Properties.Settings.Default.sensorPort + " ne fonctionne pas correctement.",
                                       "Erreur port série", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        } else if (Properties.Settings.Default.language.Contains("de")) {
                            MessageBox.Show("Die serielle Schnittstelle " + Properties.Settings.Default.sensorPort + " ist nicht richtig.",
                                           "Serielle Schnittstelle Fehler", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        } else if (Properties.Settings.Default.language.Contains("it")) {
                        MessageBox.Show("La porta seriale " + Properties.Settings.Default.sensorPort + " non funziona correttamente.",
                                       "Errore di Porta Seriale", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        } else if (Properties.Settings.Default.language.Contains("es")) {
                        MessageBox.Show("El puerto serie " + Properties.Settings.Default.sensorPort + " no está funcionando correctamente.",
                                       "Error del puerto serie ", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        } else {
                        MessageBox.Show("The serial port " + Properties.Settings.Default.sensorPort + "does not work properly.",
                                       "Serial port error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        Logger.log("PressureSensorControl: error catched in SetMeasureMode");
                    }
                }else{
                    // OnCrimpCycleEnd uses this branch when the leakage hold starts, inside its
                    // own try block.
                    Logger.log("PressureSensorControl: start not peak in SetMeasureMode");
                    try
                    {
                        if(serialport.IsOpen)
                        {

                            Logger.log("PressureSensorControl: port is open and write 02 00 6D in SetMeasureMode");
                            serialport.Write(new byte[]{0x02,0x00,0x6D},0,3);
                            System.Threading.Thread.Sleep(1000);

                        }else{
                            if (Properties.Settings.Default.language.Contains("fr")) {
                                MessageBox.Show("Le port série" + Properties.Settings.Default.sensorPort + " ne fonctionne pas correctement.",
                                               "Erreur port série", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            } else if (Properties.Settings.Default.language.Contains("de")) {
                                MessageBox.Show("Die serielle Schnittstelle " + Properties.Settings.Default.sensorPort + " ist nicht richtig.",
                                               "Serielle Schnittstelle Fehler", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            } else if (Properties.Settings.Default.language.Contains("it")) {
                            MessageBox.Show("La porta seriale " + Properties.Settings.Default.sensorPort + " non funziona correttamente.",
                                           "Errore di Porta Seriale", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            } else if (Properties.Settings.Default.language.Contains("es")) {
                            MessageBox.Show("El puerto serie " + Properties.Settings.Default.sensorPort + " no está funcionando correctamente.",
                                           "Error del puerto serie ", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            } else {
                            MessageBox.Show("The serial port " + Properties.Settings.Default.sensorPort + "does not work properly.",
                                           "Serial port error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }
                            Logger.log("PressureSensorControl: error port not open in SetMeasureMode");
                        }
                    }catch{
                        if (Properties.Settings.Default.language.Contains("fr")) {
                            MessageBox.Show("Le port série" + Properties.Settings.Default.sensorPort + " ne fonctionne pas correctement.",
                                           "Erreur port série", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        } else if (Properties.Settings.Default.language.Contains("de")) {
                            MessageBox.Show("Die serielle Schnittstelle " + Properties.Settings.Default.sensorPort + " ist nicht richtig.",
                                           "Serielle Schnittstelle Fehler", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        } else if (Properties.Settings.Default.language.Contains("it")) {
                        MessageBox.Show("La porta seriale " + Properties.Settings.Default.sensorPort + " non funziona correttamente.",
                                       "Errore di Porta Seriale", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        } else if (Properties.Settings.Default.language.Contains("es")) {
                        MessageBox.Show("El puerto serie " + Properties.Settings.Default.sensorPort + " no está funcionando correctamente.",
                                       "Error del puerto serie ", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        } else {
                            MessageBox.Show("The serial port " + Properties.Settings.Default.sensorPort + "does not work properly.",
                                           "Serial port error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        Logger.log("PressureSensorControl: error catched in SetMeasureMode");
                    }
                }
            }

            /// <summary>
            /// Wait 750ms for the value on computer pressure port
            /// </summary>
            /// <returns></returns>
            private double ReadValue()
            {
                // Returns the parsed reading, or 0 after showing a message when the port is
                // closed, the reply is shorter than five characters, or any exception occurs, so a
                // 0 result can mean either a zero reading or a failed read.
                Logger.log("PressureSensorControl: start in ReadValue");
                try
                {
                    if(this.serialport.IsOpen)
                    {
                        Logger.log("PressureSensorControl: ReadExisting for flush in ReadValue");
                        // Reading and discarding whatever is already buffered makes sure the reply
                        // parsed below belongs to the command written next.
                        serialport.ReadExisting();
                        Logger.log("PressureSensorControl: write 02 00 6B in ReadValue");
                        serialport.Write(new byte[]{0x02,0x00,0x6B},0,3);
                        // The reply is collected by waiting a fixed 750 ms and then taking
                        // everything buffered, not by waiting for a terminator, so a slower reply
                        // is cut short or missed.
                        System.Threading.Thread.Sleep(750);
                        Logger.log("PressureSensorControl: ReadExisting for value in ReadValue");
                        string strValue = serialport.ReadExisting();
                        if(strValue!=null)
                        {
                          // Five characters is the minimum, because the parse below always takes a
                          // window of exactly five characters.
                          if(strValue.Length>=5)
                          {
                            Logger.log("PressureSensorControl: read value is "+strValue+" in ReadValue");


                            // The loop scans for the first character that parses as a digit. It
                            // stops at the start of the last five positions so that
                            // Substring(i - 1, 5) stays inside the string. The value returned is
                            // the five characters starting at that digit.
                            bool isDigit = false;
                            int i = 0;
                            int result = 0;
                            while ((isDigit == false) && (i <= (strValue.Length - 5)))
                            {
                                // Example: for the reply "P:045.3bar", positions 0 and 1 fail to
                                // parse and the digit at 2 succeeds, leaving i at 3, so
                                // Substring(2, 5) gives "045.3"; readings therefore have to fit in
                                // five characters including the separator.
                                isDigit = int.TryParse(strValue.Substring(i++, 1), out result);
                            }

                            double yourDouble = 1.5;
                            string yourString = Convert.ToString(yourDouble);
                            bool isDot = yourString.Contains(".");
                            if(!isDot)
                            {
                                return Convert.ToDouble(strValue.Substring(i - 1, 5).Replace(".", ","));
                            }else{
                                return Convert.ToDouble(strValue.Substring(i - 1, 5).Replace(",", "."));
                            }
                          }else{
                            if (Properties.Settings.Default.language.Contains("fr")) {
                                    MessageBox.Show("Le capteur de pression ne répond pas correctement sur le port " + Properties.Settings.Default.sensorPort + ".",
                                                   "Erreur port série", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            } else if (Properties.Settings.Default.language.Contains("de")) {
                                MessageBox.Show("Der Drucksensor nicht richtig reagiert, um die serielle Schnittstelle" + Properties.Settings.Default.sensorPort + ".",
                                               "Serielle Schnittstelle Fehler", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            } else if (Properties.Settings.Default.language.Contains("it")) {
                            MessageBox.Show("Il sensore di pressione non risponde correttamente alla porta seriale " + Properties.Settings.Default.sensorPort + ".",
                                           "Errore di Porta Seriale", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            } else if (Properties.Settings.Default.language.Contains("es")) {
                            MessageBox.Show("El sensor de presión no responde correctamente al puerto serie " + Properties.Settings.Default.sensorPort + ".",
                                           "Error del puerto serie ", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            } else {
                                MessageBox.Show("The pressure sensor does not reply properly on serial port " + Properties.Settings.Default.sensorPort + ".",
                                               "Serial port error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }
                            Logger.log("PressureSensorControl: read value is not coherent in ReadValue");
                            // A short reply returns 0 after the message; callers store this as a
                            // reading without distinguishing it from a real value.
                            return 0;
                          }
                        }else{
                            if (Properties.Settings.Default.language.Contains("fr")) {
                                    MessageBox.Show("Le capteur de pression ne répond pas sur le port " + Properties.Settings.Default.sensorPort + ".",
                                                   "Erreur port série", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            } else if (Properties.Settings.Default.language.Contains("de")) {
                                MessageBox.Show("Der Drucksensor nicht reagiert, um die serielle Schnittstelle" + Properties.Settings.Default.sensorPort + ".",
                                               "Serielle Schnittstelle Fehler", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            } else if (Properties.Settings.Default.language.Contains("it")) {
                            MessageBox.Show("Il sensore di pressione non risponde alla porta seriale " + Properties.Settings.Default.sensorPort + ".",
                                           "Errore di Porta Seriale", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            } else if (Properties.Settings.Default.language.Contains("es")) {
                            MessageBox.Show("El sensor de presión no responde al puerto serie " + Properties.Settings.Default.sensorPort + ".",
                                           "Error del puerto serie ", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            } else {
                                MessageBox.Show("The pressure sensor does not reply on serial port " + Properties.Settings.Default.sensorPort + ".",
                                               "Serial port error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }
                            Logger.log("PressureSensorControl: read value is null in ReadValue");
                            return 0;
                        }
                    }else{
                         if (Properties.Settings.Default.language.Contains("fr")) {
                            MessageBox.Show("Le port série" + Properties.Settings.Default.sensorPort + " ne fonctionne pas correctement.",
                                       "Erreur port série", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                         } else if (Properties.Settings.Default.language.Contains("de")) {
                                MessageBox.Show("Die serielle Schnittstelle " + Properties.Settings.Default.sensorPort + " ist nicht richtig.",
                                               "Serielle Schnittstelle Fehler", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                         } else if (Properties.Settings.Default.language.Contains("it")) {
                            MessageBox.Show("La porta seriale " + Properties.Settings.Default.sensorPort + " non funziona correttamente.",
                                           "Errore di Porta Seriale", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                         } else if (Properties.Settings.Default.language.Contains("es")) {
                            MessageBox.Show("El puerto serie " + Properties.Settings.Default.sensorPort + " no está funcionando correctamente.",
                                           "Error del puerto serie ", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                         } else {
                            MessageBox.Show("The serial port " + Properties.Settings.Default.sensorPort + "does not work properly.",
                                           "Serial port error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                         }
                         Logger.log("PressureSensorControl: error port closed in ReadValue");
                         return 0;
                    }
                }catch{
                	if (Properties.Settings.Default.language.Contains("fr")) {
                            MessageBox.Show("Le port série" + Properties.Settings.Default.sensorPort + " ne fonctionne pas correctement.",
                                           "Erreur port série", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    } else if (Properties.Settings.Default.language.Contains("de")) {
                        MessageBox.Show("Die serielle Schnittstelle " + Properties.Settings.Default.sensorPort + " ist nicht richtig.",
                                       "Serielle Schnittstelle Fehler", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    } else if (Properties.Settings.Default.language.Contains("it")) {
                    MessageBox.Show("La porta seriale " + Properties.Settings.Default.sensorPort + " non funziona correttamente.",
                                   "Errore di Porta Seriale", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    } else if (Properties.Settings.Default.language.Contains("es")) {
                    MessageBox.Show("El puerto serie " + Properties.Settings.Default.sensorPort + " no está funcionando correctamente.",
                                   "Error del puerto serie ", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    } else {
                    MessageBox.Show("The serial port " + Properties.Settings.Default.sensorPort + "does not work properly.",
                                   "Serial port error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    Logger.log("PressureSensorControl: error catched in ReadValue");
                    return 0;
                }
            }

            /// <summary>
            /// Wait 2500ms for the sensor version reception
            /// </summary>
            /// <returns></returns>
            private string ReadSensor()
            {
                // Returns the raw reply text, or an empty string on any failure; StartPressureTest
                // treats the empty string as "no sensor reply" and otherwise looks for the
                // calibrated sensor reference inside the text.
                Logger.log("PressureSensorControl: start in ReadSensor");
                try
                {
                    if (this.serialport.IsOpen)
                    {
                        Logger.log("PressureSensorControl: ReadExisting for flush in ReadSensor");
                        // The flush discards stale bytes so that only replies to the two commands
                        // below are read.
                        serialport.ReadExisting();
                        Logger.log("PressureSensorControl: write 02 00 6B in ReadSensor");
                        serialport.Write(new byte[]{0x02,0x00,0x6B},0,3);
                        System.Threading.Thread.Sleep(1000);
                        Logger.log("PressureSensorControl: write 02 00 6B in ReadSensor");
                        serialport.Write(new byte[]{0x02,0x00,0x6B},0,3);
                        // Together with the one-second pause above, the method blocks for two and
                        // a half seconds before checking for a reply.
                        System.Threading.Thread.Sleep(1500);

                        // At least two bytes must be waiting; a single byte or nothing is reported
                        // as the sensor not replying properly.
                        if(serialport.BytesToRead>1){
                            string strValue = serialport.ReadExisting();
                            if(strValue!=null)
                            {
                            	Logger.log("PressureSensorControl: read sensor value is "+strValue+" in ReadSensor");
                                return strValue;
                            }else{
                                if (Properties.Settings.Default.language.Contains("fr")) {
                                    MessageBox.Show("Le capteur de pression ne répond pas correctement sur le port " + Properties.Settings.Default.sensorPort + ".",
                                                   "Erreur port série", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                } else if (Properties.Settings.Default.language.Contains("de")) {
                                    MessageBox.Show("Der Drucksensor nicht richtig reagiert, um die serielle Schnittstelle" + Properties.Settings.Default.sensorPort + ".",
                                                   "Serielle Schnittstelle Fehler", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                } else if (Properties.Settings.Default.language.Contains("it")) {
                                MessageBox.Show("Il sensore di pressione non risponde correttamente alla porta seriale " + Properties.Settings.Default.sensorPort + ".",
                                               "Errore di Porta Seriale", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                } else if (Properties.Settings.Default.language.Contains("es")) {
                                MessageBox.Show("El sensor de presión no responde correctamente al puerto serie " + Properties.Settings.Default.sensorPort + ".",
                                               "Error del puerto serie ", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                } else {
                                    MessageBox.Show("The pressure sensor does not reply properly on serial port " + Properties.Settings.Default.sensorPort + ".",
                                                   "Serial port error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                }
                                Logger.log("PressureSensorControl: error read value sensor not coherent in ReadSensor");
                                 // Every failure path returns the empty string, which the caller
                                 // uses as its only failure signal.
                                 return "";
                            }
                        }else{
                            if (Properties.Settings.Default.language.Contains("fr")) {
                                MessageBox.Show("Le capteur de pression ne répond pas correctement sur le port " + Properties.Settings.Default.sensorPort + ".",
                                               "Erreur port série", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            } else if (Properties.Settings.Default.language.Contains("de")) {
                                MessageBox.Show("Der Drucksensor nicht richtig reagiert, um die serielle Schnittstelle" + Properties.Settings.Default.sensorPort + ".",
                                               "Serielle Schnittstelle Fehler", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            } else if (Properties.Settings.Default.language.Contains("it")) {
                            MessageBox.Show("Il sensore di pressione non risponde correttamente alla porta seriale " + Properties.Settings.Default.sensorPort + ".",
                                           "Errore di Porta Seriale", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            } else if (Properties.Settings.Default.language.Contains("es")) {
                            MessageBox.Show("El sensor de presión no responde correctamente al puerto serie " + Properties.Settings.Default.sensorPort + ".",
                                           "Error del puerto serie ", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            } else {
                                MessageBox.Show("The pressure sensor does not reply properly on serial port " + Properties.Settings.Default.sensorPort + ".",
                                               "Serial port error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }
                            Logger.log("PressureSensorControl: error no data received in ReadSensor");
                            return "";
                        }
                    }
                    else
                    {
                        if (Properties.Settings.Default.language.Contains("fr")) {
                            MessageBox.Show("Le capteur de pression ne répond pas correctement sur le port " + Properties.Settings.Default.sensorPort + ".",
                                           "Erreur port série", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        } else if (Properties.Settings.Default.language.Contains("de")) {
                            MessageBox.Show("Der Drucksensor nicht richtig reagiert, um die serielle Schnittstelle" + Properties.Settings.Default.sensorPort + ".",
                                           "Serielle Schnittstelle Fehler", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        } else if (Properties.Settings.Default.language.Contains("it")) {
                        MessageBox.Show("Il sensore di pressione non risponde correttamente alla porta seriale " + Properties.Settings.Default.sensorPort + ".",
                                       "Errore di Porta Seriale", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        } else if (Properties.Settings.Default.language.Contains("es")) {
                        MessageBox.Show("El sensor de presión no responde correctamente al puerto serie " + Properties.Settings.Default.sensorPort + ".",
                                       "Error del puerto serie ", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        } else {
                        MessageBox.Show("The pressure sensor does not reply properly on serial port " + Properties.Settings.Default.sensorPort + ".",
                                       "Serial port error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        Logger.log("PressureSensorControl: error port closed in ReadSensor");
                        return "";
                    }
                }
                catch
                {
                    if (Properties.Settings.Default.language.Contains("fr")) {
                        MessageBox.Show("Le port série" + Properties.Settings.Default.sensorPort + " ne fonctionne pas correctement.",
                                       "Erreur port série", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    } else if (Properties.Settings.Default.language.Contains("de")) {
                        MessageBox.Show("Die serielle Schnittstelle " + Properties.Settings.Default.sensorPort + " ist nicht richtig.",
                                       "Serielle Schnittstelle Fehler", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    } else if (Properties.Settings.Default.language.Contains("it")) {
                        MessageBox.Show("La porta seriale " + Properties.Settings.Default.sensorPort + " non funziona correttamente.",
                                       "Errore di Porta Seriale", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    } else if (Properties.Settings.Default.language.Contains("es")) {
                        MessageBox.Show("El puerto serie " + Properties.Settings.Default.sensorPort + " no está funcionando correctamente.",
                                       "Error del puerto serie ", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    } else {
                        MessageBox.Show("The serial port " + Properties.Settings.Default.sensorPort + "does not work properly.",
                                       "Serial port error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    Logger.log("PressureSensorControl: error catched in ReadSensor");
                    return "";
                }
            }

            /// <summary>
            /// Start the pressure test
            /// </summary>
            /// <returns></returns>
            public bool StartTests()
            {
                // Doubles as start and stop: with the port open it resets the display and closes
                // the port, and with it closed it opens the port and starts the strength phase.
                // Both outcomes return true; only a failed open returns false.
                if(IsSensorOpen())
                {
                	Logger.log("PressureSensorControl: serialport already open in StartTests");
                    ledControl1.Enable(false) ;
                    ledControl2.Enable(false) ;
                    ledControl3.Enable(false) ;

                    // Clearing the sensor name, remarks, leakage and strength boxes means results
                    // from an earlier run never stay visible next to a new or stopped test.
                    textBox1.Text  = "";
                    textBox11.Text = "";
                    textBox29.Text = "";
                    textBox31.Text = "";
                    SetPressureBtn("Start");
                    Logger.log("PressureSensorControl: closing port in StartTests");
                    // Closing the port here stops sensor access, but the scope is not touched in
                    // this path.
                    this.CloseSensorPort();
                    return true;
                }else{
                	Logger.log("PressureSensorControl: IsSensorOpen false in StartTests");
                    ledControl1.Enable(false) ;
                    ledControl2.Enable(false) ;
                    ledControl3.Enable(false) ;
                    textBox1.Text  = "";
                    textBox11.Text = "";
                    textBox29.Text = "";
                    textBox31.Text = "";
                    // Opening must succeed before the two escape commands and the sensor check in
                    // StartPressureTest, since those write to the port.
                    if (OpenSensorPort())
                    {
                    	Logger.log("PressureSensorControl: opening port in StartTests");
                      	// The escape command is sent twice with 250 ms after each, followed by a
                      	// further 200 ms pause, before the sensor is queried.
                      	SetEscape();
                        SetEscape();
                        System.Threading.Thread.Sleep(200);
                        // The button shows "Stop" while the test runs, because the next click goes
                        // through StartIt or OnBtnStart to stop it.
                        SetPressureBtn("Stop");
                        Logger.log("PressureSensorControl: StartPressureTest in StartTests");
                        // Sensor or port failures inside StartPressureTest are handled there with
                        // messages, so StartTests still returns true once the port opened.
                        StartPressureTest();
                        return true;
                    }else{
                        if (Properties.Settings.Default.language.Contains("fr")) {
                            MessageBox.Show("Le port série " + Properties.Settings.Default.sensorPort + " ne fonctionne pas ou n'est pas connecté. ",
                          	                   "Erreur port série", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        } else if (Properties.Settings.Default.language.Contains("de")) {
                            MessageBox.Show("Die serielle Schnittstelle " + Properties.Settings.Default.sensorPort + " ist nicht richtig.",
                                           "Serielle Schnittstelle Fehler", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        } else if (Properties.Settings.Default.language.Contains("it")) {
                        MessageBox.Show("La porta seriale " + Properties.Settings.Default.sensorPort + " non funziona correttamente.",
                                       "Errore di Porta Seriale", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        } else if (Properties.Settings.Default.language.Contains("es")) {
                        MessageBox.Show("El puerto serie " + Properties.Settings.Default.sensorPort + " no está funcionando correctamente.",
                                       "Error del puerto serie ", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        } else {
                            MessageBox.Show("The serial port " + Properties.Settings.Default.sensorPort + " does not respond or is disconnected. ",
                                            "Serial port error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        Logger.log("PressureSensorControl: error opening serialport in StartTests");
                        // A failed open leaves the indicators disabled and the boxes empty, and
                        // the button text is not changed.
                        return false;
                    }
                }
            }

            /// <summary>
            /// Start pressure test
            /// </summary>
            private void StartPressureTest()
            {
                // Setting the phase before anything else ensures that the scope's cycle end is
                // routed to the strength branch of OnCrimpCycleEnd.
                TestType    = TestTypes.Strength;
                // The time limit is converted again at each phase start, so a calibration change
                // takes effect on the next test.
                timemax     = Convert.ToInt32(CalibrationSet.calibTimeMax);

                try
                {
                    if(serialport.IsOpen)
                    {
                        Logger.log("PressureSensorControl: ReadSensor in StartPressureTest");
                        // This query blocks for about two and a half seconds; its reply decides
                        // whether the test proceeds.
                        string result = ReadSensor();
                        // No reply resets the indicators and button and closes the port, which
                        // ends the attempt before any scope run.
                        if(result == "")
                        {
                            Logger.log("PressureSensorControl: ReadSensor returns empty in StartPressureTest");
                            if (Properties.Settings.Default.language.Contains("fr")) {
                                MessageBox.Show("Le capteur ne répond pas. Vérifier la connexion. ",
                                            	         "Erreur capteur", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            } else if (Properties.Settings.Default.language.Contains("de")) {
                                MessageBox.Show("Der Sensor reagiert nicht. Überprüfen Sie die Verbindung.",
                                               "Sensor Fehler", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            } else if (Properties.Settings.Default.language.Contains("it")) {
                            MessageBox.Show("Il sensore non risponde. Controllare il collegamento.",
                                           "Errore Sensore", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            } else if (Properties.Settings.Default.language.Contains("es")) {
                            MessageBox.Show("El sensor no responde. Compruebe la conexión.",
                                           "Error Sensor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            } else {
                                MessageBox.Show("The sensor does not answer. Verify the connection",
                                                "Sensor Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }
                            ledControl3.Set(false);

                            ledControl1.Enable(false) ;
                            ledControl2.Enable(false) ;
                            SetPressureBtn("Start");
                            this.CloseSensorPort();
                        }
                        else if(result.Contains(CalibrationSet.calibSensorRef))
                        {
                            // The reply only has to contain calibSensorRef as a substring, so
                            // extra characters around the reference are accepted.
                            Logger.log("PressureSensorControl: ReadSensor returns "+result+" in StartPressureTest");
                            // The configured reference, not the raw reply, is shown in the sensor
                            // box; SetSensorName marshals the write to the UI thread when needed.
                            SetSensorName(CalibrationSet.calibSensorRef);
                            ledControl3.Set(true);
                            // Peak mode is configured once, before the first strength cycle; the
                            // two later cycles reuse it after the port is reopened.
                            SetMeasureMode(true);
                            // Resetting the counter is required because OnCrimpCycleEnd uses it as
                            // the array index for the three strength readings.
                            timescounter = 0;
                            Logger.log("PressureSensorControl: write 02 00 6B in StartPressureTest");
                            serialport.Write(new byte[]{0x02,0x00,0x6B},0,3);
                            Logger.log("PressureSensorControl: start scope with duration "+(timemax.ToString())+" in StartPressureTest");
                            // Starting the scope ends this method; the next step happens when the
                            // scope raises OnCycleEnd and OnCrimpCycleEnd runs.
                            this.crimpOscilloSimple1.RunScope(timemax, 90, 50);
                        }
                        else
                        {
                            if (Properties.Settings.Default.language.Contains("fr")) {
                                MessageBox.Show("Le capteur " + result + " connecté est diffiérent de celui défini (" + CalibrationSet.calibSensorRef + "). ",
                                            	         "Erreur capteur", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            } else if (Properties.Settings.Default.language.Contains("de")) {
                                MessageBox.Show("Der Sensor"+result+"  ist mit einem Satz verbunden Diffierent ("+CalibrationSet.calibSensorRef+"). ",
                                               "Sensor Fehler", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            } else if (Properties.Settings.Default.language.Contains("it")) {
                            MessageBox.Show("Il sensore "+result+" è collegato ad un set diffierent ("+CalibrationSet.calibSensorRef+"). ",
                                           "Errore Sensore", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            } else if (Properties.Settings.Default.language.Contains("es")) {
                            MessageBox.Show("El sensor "+result+" está conectado a un conjunto Diffierent ("+CalibrationSet.calibSensorRef+"). ",
                                           "Error Sensor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            } else {
                                MessageBox.Show("The sensor " + result + " connected is diffiérent from the one defined (" + CalibrationSet.calibSensorRef + "). ",
                                                "Sensor Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }
                            Logger.log("PressureSensorControl: error ReadSensor returns unexpected value "+result+" in StartPressureTest");
                            // A sensor that does not match the calibration turns indicator 3 off
                            // and ends the attempt the same way as a missing reply.
                            ledControl3.Set(false);

                            ledControl1.Enable(false) ;
                            ledControl2.Enable(false) ;
                            SetPressureBtn("Start");
                            this.CloseSensorPort();
                        }
                    }
                    else
                    {
                        if (Properties.Settings.Default.language.Contains("fr")) {
                            MessageBox.Show("Le port série" + Properties.Settings.Default.sensorPort + " ne fonctionne pas correctement.",
                                           "Erreur port série", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        } else if (Properties.Settings.Default.language.Contains("de")) {
                            MessageBox.Show("Die serielle Schnittstelle " + Properties.Settings.Default.sensorPort + " ist nicht richtig.",
                                           "Serielle Schnittstelle Fehler", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        } else if (Properties.Settings.Default.language.Contains("it")) {
                        MessageBox.Show("La porta seriale " + Properties.Settings.Default.sensorPort + " non funziona correttamente.",
                                       "Errore di Porta Seriale", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        } else if (Properties.Settings.Default.language.Contains("es")) {
                        MessageBox.Show("El puerto serie " + Properties.Settings.Default.sensorPort + " no está funcionando correctamente.",
                                       "Error del puerto serie ", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        } else {
                            MessageBox.Show("The serial port " + Properties.Settings.Default.sensorPort + "does not work properly.",
                                           "Serial port error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        Logger.log("PressureSensorControl: error opening serialport in StartPressureTest");
                        // Close is called directly even though the port was just found closed.
                        serialport.Close();
                    }
                }
                catch
                {
                	if (Properties.Settings.Default.language.Contains("fr")) {
                            MessageBox.Show("Le port série" + Properties.Settings.Default.sensorPort + " ne fonctionne pas correctement.",
                                           "Erreur port série", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                 } else if (Properties.Settings.Default.language.Contains("de")) {
                    MessageBox.Show("Die serielle Schnittstelle " + Properties.Settings.Default.sensorPort + " ist nicht richtig.",
                                   "Serielle Schnittstelle Fehler", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                 } else if (Properties.Settings.Default.language.Contains("it")) {
                    MessageBox.Show("La porta seriale " + Properties.Settings.Default.sensorPort + " non funziona correttamente.",
                                   "Errore di Porta Seriale", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                 } else if (Properties.Settings.Default.language.Contains("es")) {
                    MessageBox.Show("El puerto serie " + Properties.Settings.Default.sensorPort + " no está funcionando correctamente.",
                                   "Error del puerto serie ", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                 } else {
                    MessageBox.Show("The serial port " + Properties.Settings.Default.sensorPort + "does not work properly.",
                                   "Serial port error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                 }
                 Logger.log("PressureSensorControl: error catched in StartPressureTest");
                 // Any exception in the sequence above, including from the calibration
                 // conversions, shows the port message and closes the port.
                 this.CloseSensorPort();
                }
            }

            /// <summary>
            /// Start pressure leakage control test
            /// </summary>
            private void StartLeakageTest()
            {
                // From here on, cycle ends go to the leakage branch of OnCrimpCycleEnd and
                // OnEventLeakageUpdate accepts its update.
                TestType    = TestTypes.Leakage;
                timemax     = Convert.ToInt32(this.CalibrationSet.calibTimeMax);
                // Both values are converted here even though only testtimeout is used for the
                // scope and hold timer.
                testtimeout = Convert.ToInt32(CalibrationSet.calibLeakageTimeout);
                testtime    = Convert.ToInt32(CalibrationSet.calibLeakageTime);

                double yourDouble = 1.5;
                string yourString = Convert.ToString(yourDouble);
                bool isDot = yourString.Contains(".");
                if(!isDot)
                {
                    // The bounds are text in the calibration set, so the separator is swapped to
                    // match the current culture before parsing, as in ReadValue.
                    leakage_min = Convert.ToDouble(CalibrationSet.calibLeakageMin.Replace(".", ","));
                    leakage_max = Convert.ToDouble(CalibrationSet.calibLeakageMax.Replace(".", ","));
                }else{
                    leakage_min = Convert.ToDouble(CalibrationSet.calibLeakageMin.Replace(",", "."));
                    leakage_max = Convert.ToDouble(CalibrationSet.calibLeakageMax.Replace(",", "."));
                }
               
                if (serialport.IsOpen)
                {
                    Logger.log("PressureSensorControl: port opened and write 02 00 6B in StartLeakageTest");
                    // The command is written once with a one-second pause before the leakage scope
                    // run starts.
                    serialport.Write(new byte[]{0x02,0x00,0x6B},0,3);
                    System.Threading.Thread.Sleep(1000);

                    timescounter    = 0;

                    // Integer division truncates: currents 100, 110 and 121 sum to 331, and 331 /
                    // 3 gives 110.
                    int    meancurrent = (currentTests[0] + currentTests[1] + currentTests[2])/3;
                    // The coefficient relates the leakage upper bound to the strength average held
                    // in pressureResult, which must not have been overwritten yet.
                    double coefPressureToAir = leakage_max/pressureResult;
                    // Example: leakage_max 40 and an average of 80 give 0.5, and 0.5 times a mean
                    // current of 110 gives 55, truncated to an integer as the scope's second
                    // argument.
                    int PtoI = (int)(coefPressureToAir*meancurrent);

                    Logger.log("PressureSensorControl: mean value is "+(meancurrent.ToString())+" in StartLeakageTest");
                    Logger.log("PressureSensorControl: PtoI value is "+(PtoI.ToString())+" in StartLeakageTest");
                    // The leakage scope uses testtimeout as its duration; its end comes back
                    // through OnCrimpCycleEnd, which checks endValueReached.
                    this.crimpOscilloSimple1.RunScope(testtimeout, PtoI);
                }
                else
                {
                    if (Properties.Settings.Default.language.Contains("fr")) {
                        MessageBox.Show("Le port série" + Properties.Settings.Default.sensorPort + " ne fonctionne pas correctement.",
                                       "Erreur port série", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    } else if (Properties.Settings.Default.language.Contains("de")) {
                        MessageBox.Show("Die serielle Schnittstelle " + Properties.Settings.Default.sensorPort + " ist nicht richtig.",
                                       "Serielle Schnittstelle Fehler", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    } else if (Properties.Settings.Default.language.Contains("it")) {
                    MessageBox.Show("La porta seriale " + Properties.Settings.Default.sensorPort + " non funziona correttamente.",
                                   "Errore di Porta Seriale", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    } else if (Properties.Settings.Default.language.Contains("es")) {
                    MessageBox.Show("El puerto serie " + Properties.Settings.Default.sensorPort + " no está funcionando correctamente.",
                                   "Error del puerto serie ", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    } else {
                        MessageBox.Show("The serial port " + Properties.Settings.Default.sensorPort + "does not work properly.",
                                       "Serial port error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    Logger.log("PressureSensorControl: error catched in StartLeakageTest");
                    // With the port already closed, this path shows the message but raises no
                    // update, so the leakage phase does not continue.
                    serialport.Close();
                }
            }
		#endregion
		
            /// <summary>
            /// Advances the test each time the scope finishes a run. In the strength phase it reads
            /// and stores one cycle, then either reruns the scope or, after the third, averages and
            /// starts leakage; in the leakage phase it takes the first leakage reading and either
            /// starts the hold timer or ends the test.
            /// </summary>
            private void OnCrimpCycleEnd()
            {
                if(TestType == TestTypes.Strength)
                {
                    Logger.log("PressureSensorControl: TestType.Strength in OnCrimpCycleEnd");
                    // The counter is incremented before use, so the first cycle stores at index 0
                    // and the third at index 2.
                    timescounter ++;

                    // The third cycle is the last one; the counter never exceeds 3 because it is
                    // reset to 0 right after storing index 2.
                    if (timescounter >= 3)
                    {
                        // The read happens before the pulse and the close, so the sensor value
                        // reflects the cycle that just ended.
                        double result = ReadValue();
                        PulseOnRts();
                        CloseSensorPort();
                        
                        // With timescounter at 3, this stores into the last slot; the reset below
                        // must come after both stores because they use the counter as the index.
                        pressureTests[timescounter - 1] = result;
                        currentTests[timescounter - 1] = this.crimpOscilloSimple1.dataIuser;
                        
                        timescounter = 0;
                        
                        // Example: readings 80.2, 79.8 and 80.6 average to 80.2, which is also
                        // stored in Result_Strength and shown by OnEventStrengthUpdate.
                        pressureResult = (pressureTests[0] + pressureTests[1] + pressureTests[2])/3;

                        //this Invoke completes the strength test and then start the leakage test
                        Result_Strength = pressureResult;
                        // OnEventStrengthUpdate shows the strength, checks it, then reopens the
                        // port and starts the leakage phase. The arrays and pressureResult must be
                        // filled before this call.
                        OnStrengthUpdate();
                    }
                    else
                    {
                        // The same read, pulse and close sequence as the third cycle, for cycles
                        // one and two.
                        double result = ReadValue();
                        PulseOnRts();
                        CloseSensorPort();

                        // Cycle one stores at index 0 and cycle two at index 1; the scope's
                        // current value is captured right after its run.
                        pressureTests[timescounter - 1] = result;
                        currentTests[timescounter - 1] = this.crimpOscilloSimple1.dataIuser;

                        //there is 3 crimp cycle during the strength test
                        //we need to start it again to fill the table
                        if (OpenSensorPort())
                        {
                            Logger.log("PressureSensorControl: OpenSensorPort ok in OnCrimpCycleEnd");
                            if (serialport.IsOpen)
                            {
                                Logger.log("PressureSensorControl: serialport.IsOpen true and write 02 00 6B in OnCrimpCycleEnd");
                                // The port was closed above, so after reopening, the command is
                                // written again with a one-second pause before the next scope run.
                                serialport.Write(new byte[] { 0x02, 0x00, 0x6B }, 0, 3);
                                System.Threading.Thread.Sleep(1000);
                                Logger.log("PressureSensorControl: start scope with duration "+(timemax.ToString())+" in OnCrimpCycleEnd");
                                // Rerunning the scope with the same duration and arguments
                                // triggers this method again, which is how the three strength
                                // cycles are chained.
                                this.crimpOscilloSimple1.RunScope(timemax, 90, 50);
                            }

                        }else{
                            if (Properties.Settings.Default.language.Contains("fr")) {
                                MessageBox.Show("Le port série" + Properties.Settings.Default.sensorPort + " ne fonctionne pas correctement.",
                                               "Erreur port série", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            } else if (Properties.Settings.Default.language.Contains("de")) {
                                MessageBox.Show("Die serielle Schnittstelle " + Properties.Settings.Default.sensorPort + " ist nicht richtig.",
                                               "Serielle Schnittstelle Fehler", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            } else if (Properties.Settings.Default.language.Contains("it")) {
                            MessageBox.Show("La porta seriale " + Properties.Settings.Default.sensorPort + " non funziona correttamente.",
                                           "Errore di Porta Seriale", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            } else if (Properties.Settings.Default.language.Contains("es")) {
                            MessageBox.Show("El puerto serie " + Properties.Settings.Default.sensorPort + " no está funcionando correctamente.",
                                           "Error del puerto serie ", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            } else {
                                MessageBox.Show("The serial port " + Properties.Settings.Default.sensorPort + "does not work properly.",
                                               "Serial port error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }
                            // If the port cannot be reopened, no further scope run is started, and
                            // the strength phase stops with one or two readings stored.
                            Logger.log("PressureSensorControl: error OpenSensorPort in OnCrimpCycleEnd");
                        }
                    }
                    // Returning here keeps a strength cycle from also entering the leakage branch
                    // below, even if TestType were changed during the calls above.
                    return;
                }

                if(TestType == TestTypes.Leakage)
                {
                    Logger.log("PressureSensorControl: TestType.Leakage in OnCrimpCycleEnd");
                    Logger.log("PressureSensorControl: ReadValue in OnCrimpCycleEnd");
                    // This reading is taken while the scope run has just finished and becomes the
                    // leakage maximum, compared later with the reading after the hold.
                    pressureResult = ReadValue();

                    Result_Leakage_max = pressureResult;
                    Logger.log("PressureSensorControl: pressure result is "+(pressureResult.ToString())+" in OnCrimpCycleEnd");

                    // endValueReached comes from the scope; only when it is true is the hold timer
                    // started, otherwise the test ends at once with a zero result.
                    if(this.crimpOscilloSimple1.endValueReached)
                    {
                        Logger.log("PressureSensorControl: endValueReached true in OnCrimpCycleEnd");
                        // if the end value is reached, the leakage timer is started
                        // and the sensor is set to mean mode
                        try
                        {
                            // Example: a testtimeout of 30 sets an interval of 30000 ms; a
                            // testtimeout of 0 makes the Interval setter throw, which the catch
                            // below turns into a zero result and an immediate update.
                            tmRefresh.Interval = testtimeout * 1000;
                            tmRefresh.Enabled = true;
                            tmRefresh.Start();
                            Logger.log("PressureSensorControl: SetMeasureMode in OnCrimpCycleEnd");
                            // The timer is already running while mean mode is set and the command
                            // is written, so these roughly two seconds of blocking count against
                            // the hold time.
                            SetMeasureMode(false);
                            Logger.log("PressureSensorControl: write 02 00 6B in OnCrimpCycleEnd");
                            serialport.Write(new byte[]{0x02,0x00,0x6B},0,3);
                            System.Threading.Thread.Sleep(1000);

                        }
                        catch{
                            if (Properties.Settings.Default.language.Contains("fr")) {
                                MessageBox.Show("Le port série" + Properties.Settings.Default.sensorPort + " ne fonctionne pas correctement.",
                                               "Erreur port série", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            } else if (Properties.Settings.Default.language.Contains("de")) {
                                MessageBox.Show("Die serielle Schnittstelle " + Properties.Settings.Default.sensorPort + " ist nicht richtig.",
                                               "Serielle Schnittstelle Fehler", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            } else if (Properties.Settings.Default.language.Contains("it")) {
                            MessageBox.Show("La porta seriale " + Properties.Settings.Default.sensorPort + " non funziona correttamente.",
                                           "Errore di Porta Seriale", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            } else if (Properties.Settings.Default.language.Contains("es")) {
                            MessageBox.Show("El puerto serie " + Properties.Settings.Default.sensorPort + " no está funcionando correctamente.",
                                           "Error del puerto serie ", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            } else {
                                MessageBox.Show("The serial port " + Properties.Settings.Default.sensorPort + "does not work properly.",
                                               "Serial port error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }
                            // The failure path zeroes the result before raising the update, so the
                            // leakage minimum becomes 0 and TestLeakageValue compares the maximum
                            // against it.
                            pressureResult = 0;
                            Logger.log("PressureSensorControl: error catched in OnCrimpCycleEnd");
                            OnLeakageUpdate();
                        }
                    }
                    else
                    {
                        //if the second value is not reached, no leakage will be done
                        //and the test end immediately
                        Logger.log("PressureSensorControl: endValueReached false in OnCrimpCycleEnd");

                        //display the result as 0 if second value not reached
                        pressureResult = 0;

                        // The port is closed before the update; OnEventLeakageUpdate also checks
                        // and closes it, so the double close is harmless.
                        CloseSensorPort();
                        OnLeakageUpdate();
                    }
                }
            }

            /// <summary>
            /// Ends the leakage hold on the timer thread: takes the second reading, pulses the
            /// output, asks the user to release pressure, then closes the port and raises the
            /// leakage update.
            /// </summary>
            private void OnEventEndLeakage(object sender, System.Timers.ElapsedEventArgs e)
            {
                // Stopping the timer first keeps Elapsed from firing again while this handler is
                // blocked in ReadValue, PulseOnRts or the message box.
                tmRefresh.Enabled = false;
                tmRefresh.Stop();
                Logger.log("PressureSensorControl: start in OnEventEndLeakage");
                try
                {
                    Logger.log("PressureSensorControl: ReadValue in OnEventEndLeakage");
                    // This reading becomes Result_Leakage_min in OnEventLeakageUpdate, and the
                    // drop from Result_Leakage_max decides the leakage check.
                    pressureResult = ReadValue();
                    Logger.log("PressureSensorControl: PulseOnRts in OnEventEndLeakage");
                    PulseOnRts();
                    // The message box blocks this thread until the user closes it, so the port
                    // stays open and the update is delayed until then.
                    if (Properties.Settings.Default.language.Contains("fr")) {
                        MessageBox.Show("Décompresser l'outil.",
                                       		 "Test de fuite", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    } else if (Properties.Settings.Default.language.Contains("de")) {
                        MessageBox.Show("Entpacken Sie das Tool.",
                                       "Dichtheitsprüfung", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    } else if (Properties.Settings.Default.language.Contains("it")) {
                    MessageBox.Show("Decomprimere lo strumento.",
                                   		 "Prova di tenuta", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    } else if (Properties.Settings.Default.language.Contains("es")) {
                    MessageBox.Show("Descomprimir la herramienta.",
                                   	   "Prueba de Fuga", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    } else {
                        MessageBox.Show("Depressurize the tool.",
                                       "Leakage test", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    Logger.log("PressureSensorControl: CloseSensorPort in OnEventEndLeakage");
                    // Closing before the update follows the same order as the other end-of-test
                    // paths.
                    CloseSensorPort();
                    OnLeakageUpdate();
                }
                catch
                {
                    Logger.log("PressureSensorControl: error catched in OnEventEndLeakage");
                    // Any exception still raises the update with a zero result, so the test always
                    // finishes and raises OnPressureTestEnd.
                    pressureResult = 0;
                    OnLeakageUpdate();
                }
                finally
                {
                    // Under Mono the message box leaves this thread-pool thread with a Windows Forms
                    // synchronization context that nothing pumps: later work run on the thread, such
                    // as a network request's continuation, would be posted there and never run.
                    System.Threading.SynchronizationContext.SetSynchronizationContext(null);
                }
            }

            /// <summary>
            /// Programmatic start and stop with a given calibration set. When the scope is idle, it
            /// checks the tool's USB port, applies the set, optionally shows the warning form and
            /// calls StartTests; when the scope runs, it stops it and closes the port. Returns
            /// false for a null set, a declined warning, a missing USB port or a failed start.
            /// </summary>
            public bool StartIt(CalibrationSetClass calibObj, bool warningbox)
            {
                // comport is only read here; the port actually opened comes from the same setting
                // in OpenSensorPort.
                string comport = Properties.Settings.Default.sensorPort;
                Logger.log("PressureSensorControl: start in StartIt");
                // The scope's running state decides between starting a test and stopping the
                // current one.
                if (!crimpOscilloSimple1.isStarted)
                {
                    Logger.log("PressureSensorControl: crimpOscilloSimple1.isStarted true in StartIt");
                    USBManagerFactory usbmanagfact = new USBManagerFactory();
                    // An empty string from GetPort is treated as the tool not being connected,
                    // which shows the USB message and returns false.
                    if(usbmanagfact.GetPort()!="")
                    {
                        Logger.log("PressureSensorControl: port found in StartIt");
                        // A null calibration set skips everything below and falls through to the
                        // final return false without any message.
                        if (calibObj != null)
                        {
                            DeviceForm mainform = (DeviceForm)this.ParentForm;
                            // Both the parent form and this control receive the same set, so the
                            // DeviceForm and the test share one calibration.
                            mainform.SetCalibrationSettings(calibObj);
                            SetCalibrationSettings(calibObj);
                            if (Properties.Settings.Default.language.Contains("fr")) {
                                TestName_label.Text = "Test sélectionné : " + this.CalibrationSet.Parameters_Name;
                            } else if (Properties.Settings.Default.language.Contains("de")) {
                                TestName_label.Text = "Ausgewählte Testberichte : " + this.CalibrationSet.Parameters_Name;
                            } else if (Properties.Settings.Default.language.Contains("it")) {
                            TestName_label.Text = "Test Selezionato : " + this.CalibrationSet.Parameters_Name;
                            } else if (Properties.Settings.Default.language.Contains("es")) {
                            TestName_label.Text = "Prueba Seleccionado : " + this.CalibrationSet.Parameters_Name;
                            } else {
                                TestName_label.Text = "Test selected : " + this.CalibrationSet.Parameters_Name;
                            }
                            
                            Logger.log("PressureSensorControl: Test selected is "+CalibrationSet.Parameters_Name+" in StartIt");
                            // With warningbox false the warning form is skipped entirely and the
                            // test starts directly.
                            if(warningbox)
                            {
                                HumanSecurityWarnForm form = new HumanSecurityWarnForm();
                                form.Focus();
                                if (form.ShowDialog() == DialogResult.OK)
                                {
                                    Logger.log("PressureSensorControl: user warningbox ok in StartIt");
                                    if (StartTests())
                                    {
                                        Logger.log("PressureSensorControl: StartTests ok in StartIt");
                                        return true;
                                    }
                                }else{
                                    // Declining the warning form returns false without opening the
                                    // port.
                                    return false;
                                }
                            }else{
                                if (StartTests())
                                {
                                    Logger.log("PressureSensorControl: StartTests ok in StartIt");
                                    return true;
                                }
                            }
                        }
                    }else{
                        if (Properties.Settings.Default.language.Contains("fr")) {
                            MessageBox.Show("L'outil ne répond pas. Vérifiez que l'outil est connecté au port USB. ",
                                       		 "Erreur USB", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        } else if (Properties.Settings.Default.language.Contains("de")) {
                            MessageBox.Show("Das Tool reagiert nicht. Stellen Sie sicher, dass das Werkzeug, um den USB-Port angeschlossen ist.",
                                           "USB Fehler", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        } else if (Properties.Settings.Default.language.Contains("it")) {
                            MessageBox.Show("Lo strumento non risponde. Assicurarsi che lo strumento sia collegato alla porta USB.",
                                       		 "Errore USB", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        } else if (Properties.Settings.Default.language.Contains("es")) {
                            MessageBox.Show("La herramienta no responde. Asegúrese de que la herramienta se conecta al puerto USB.",
                                       		 "Error USB", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        } else {
                            MessageBox.Show("The tool does not reply. Check the tool is connected on USB port. ",
                                           "USB error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        Logger.log("PressureSensorControl: error port not found in StartIt");
                    }
                    
                }else{
                    Logger.log("PressureSensorControl: crimpOscilloSimple1.isStarted false in StartIt");
                    Logger.log("PressureSensorControl: scope stop in StartIt");
                    // This RunScope call with fixed arguments is the stop path used here and in
                    // OnBtnStart.
                    crimpOscilloSimple1.RunScope(1,50,50);
                    if(IsSensorOpen())
                    {
                        Logger.log("PressureSensorControl: IsSensorOpen true in StartIt");
                        ledControl1.Enable(false) ;
                        ledControl2.Enable(false) ;
                        ledControl3.Enable(false) ;
                        SetPressureBtn("Start");
                        Logger.log("PressureSensorControl: CloseSensorPort in StartIt");
                        CloseSensorPort();
                        // Stopping returns true only when the port was open; if it was already
                        // closed, the method returns false even though the scope call was made.
                        return true;
                    }
                }
                // Reached when the set is null, StartTests fails, or the stop path finds the port
                // closed.
                return false;
            }

            /// <summary>
            /// Click handler for the Start/Stop button: when the scope is idle it builds the
            /// calibration file path, lets the user pick a set, shows the warning form and starts;
            /// when the scope runs it stops it and resets the display.
            /// </summary>
            public void OnBtnStart(object sender, EventArgs e)
			{
            	string comport = Properties.Settings.Default.sensorPort;
                Logger.log("PressureSensorControl: start with comport "+comport+" in OnBtnStart");
                if (!crimpOscilloSimple1.isStarted)
                {
                    Logger.log("PressureSensorControl: crimpOscilloSimple1.isStarted true in OnBtnStart");
                    USBManagerFactory usbmanag = new USBManagerFactory();
                    if(usbmanag.GetPort()!="")
                    {
                        Logger.log("PressureSensorControl: port found in OnBtnStart");
                        string testpath = Properties.Settings.Default.parameterPath;
                        // The calibration file is named by inserting "Calibration" before the
                        // first ".xml" found after index 0; for example "params.xml" becomes
                        // "paramsCalibration.xml". A path with no such ".xml" makes IndexOf return
                        // -1 and Insert throw.
                        string CalibrationFile = testpath.Insert(testpath.IndexOf(".xml", 1), "Calibration");
                        // Unlike StartIt, the calibration set here always comes from the user's
                        // choice in the selector dialog.
                        CalibrationSettingsSelector calibSelector = new CalibrationSettingsSelector(CalibrationFile);

                        //ShowDialog display it modal, new is as basic window
                        if (calibSelector.ShowDialog() == DialogResult.OK)
                        {
                            DeviceForm mainform = (DeviceForm)this.ParentForm;

                            // The selected set goes to both the parent DeviceForm and this
                            // control, as in StartIt.
                            mainform.SetCalibrationSettings(calibSelector.GetSelectedSettings());
                            this.SetCalibrationSettings(calibSelector.GetSelectedSettings());
                            if (Properties.Settings.Default.language.Contains("fr")) {
                                TestName_label.Text = "Test sélectionné : " + this.CalibrationSet.Parameters_Name;
                            } else if (Properties.Settings.Default.language.Contains("de")) {
                                TestName_label.Text = "Ausgewählte Testberichte : " + this.CalibrationSet.Parameters_Name;
                            } else if (Properties.Settings.Default.language.Contains("it")) {
                            TestName_label.Text = "Test Selezionato : " + this.CalibrationSet.Parameters_Name;
                            } else if (Properties.Settings.Default.language.Contains("es")) {
                            TestName_label.Text = "Prueba Seleccionado : " + this.CalibrationSet.Parameters_Name;
                            } else {
                                TestName_label.Text = "Test selected : " + this.CalibrationSet.Parameters_Name;
                            }
                            Logger.log("PressureSensorControl: Test selected is "+CalibrationSet.Parameters_Name+" in OnBtnStart");
                            HumanSecurityWarnForm form = new HumanSecurityWarnForm();
                            // Both dialogs are modal; cancelling either one leaves the test
                            // unstarted and the port closed.
                            if (form.ShowDialog() == DialogResult.OK)
                            {
                                Logger.log("PressureSensorControl: StartTests in OnBtnStart");
                                StartTests();
                            }
                        }
                    }else{
                        if (Properties.Settings.Default.language.Contains("fr")) {
                            MessageBox.Show("L'outil ne répond pas. Vérifiez que l'outil est connecté au port USB. ",
                                       		 "Erreur USB", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        } else if (Properties.Settings.Default.language.Contains("de")) {
                            MessageBox.Show("Das Tool reagiert nicht. Stellen Sie sicher, dass das Werkzeug, um den USB-Port angeschlossen ist.",
                                           "USB Fehler", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        } else if (Properties.Settings.Default.language.Contains("it")) {
                            MessageBox.Show("Lo strumento non risponde. Assicurarsi che lo strumento sia collegato alla porta USB.",
                                       		 "Errore USB", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        } else if (Properties.Settings.Default.language.Contains("es")) {
                            MessageBox.Show("La herramienta no responde. Asegúrese de que la herramienta se conecta al puerto USB.",
                                       		 "Error USB", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        } else {
                            MessageBox.Show("The tool does not reply. Check the tool is connected on USB port. ",
                                           "USB error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        Logger.log("PressureSensorControl: error port not found in OnBtnStart");
                    }

                }else{
                    Logger.log("PressureSensorControl: crimpOscilloSimple1.isStarted false in OnBtnStart");
                    // Stops the scope with the same fixed arguments as StartIt, then resets the
                    // display only if the port was open.
                    crimpOscilloSimple1.RunScope(1, 50, 50);
                    if (IsSensorOpen())
                    {
                        Logger.log("PressureSensorControl: IsSensorOpen true in OnBtnStart");
                        ledControl1.Enable(false);
                        ledControl2.Enable(false);
                        ledControl3.Enable(false);
                        SetPressureBtn("Start");
                        Logger.log("PressureSensorControl: CloseSensorPort in OnBtnStart");
                        CloseSensorPort();
                    }
                }
            }
		
            /// <summary>
            /// Handles the end of the strength phase: shows the average, sets indicator 1 by the
            /// strength limits, then cycles the port and starts the leakage phase. The TestType
            /// guard stops it from acting if raised outside the strength phase.
            /// </summary>
            private void OnEventStrengthUpdate()
            {
                if (TestType == TestTypes.Strength)
                {
                    Logger.log("PressureSensorControl: TestType.Strength with result "+ Convert.ToString(pressureResult) +"in OnEventStrengthUpdate");
                    // SetPressureValue writes on the UI thread when needed; the value is formatted
                    // with the current culture.
                    SetPressureValue(Convert.ToString(pressureResult));
                    Logger.log("PressureSensorControl: TestStrengthValue in OnEventStrengthUpdate");
                    TestStrengthValue(pressureResult);

                    // OnCrimpCycleEnd already closed the port after the third read, so this close
                    // normally does nothing; it makes sure OpenSensorPort below does not act on an
                    // open port.
                    if (IsSensorOpen())
                    {
                    	Logger.log("PressureSensorControl: IsSensorOpen true and CloseSensorPort in OnEventStrengthUpdate");
                        CloseSensorPort();
                    }
                    // StartLeakageTest must run after the port is open, because it writes a
                    // command and starts the scope only on an open port.
                    if (OpenSensorPort())
                    {
                        Logger.log("PressureSensorControl: OpenSensorPort true and StartLeakageTest in OnEventStrengthUpdate");
                        StartLeakageTest();
                    }
                    else
                    {
                        if (Properties.Settings.Default.language.Contains("fr")) {
                            MessageBox.Show("Le port série" + Properties.Settings.Default.sensorPort + " ne fonctionne pas correctement.",
                                           "Erreur port série", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        } else if (Properties.Settings.Default.language.Contains("de")) {
                            MessageBox.Show("Die serielle Schnittstelle " + Properties.Settings.Default.sensorPort + " ist nicht richtig.",
                                           "Serielle Schnittstelle Fehler", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        } else if (Properties.Settings.Default.language.Contains("it")) {
                        MessageBox.Show("La porta seriale " + Properties.Settings.Default.sensorPort + " non funziona correttamente.",
                                       "Errore di Porta Seriale", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        } else if (Properties.Settings.Default.language.Contains("es")) {
                        MessageBox.Show("El puerto serie " + Properties.Settings.Default.sensorPort + " no está funcionando correctamente.",
                                       "Error del puerto serie ", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        } else {
                            MessageBox.Show("The serial port " + Properties.Settings.Default.sensorPort + "does not work properly.",
                                           "Serial port error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        Logger.log("PressureSensorControl: error OpenSensorPort in OnEventStrengthUpdate");
                    }
                }
            }

            /// <summary>
            /// Finishes the leakage phase, whether reached from the timer, from a zero result, or
            /// from a failure: it stops the hold timer, closes the port, records and shows the
            /// second reading, checks it and raises OnPressureTestEnd.
            /// </summary>
            private void OnEventLeakageUpdate()
            {
                // Stopping the timer here covers the paths that do not come from Elapsed, so no
                // late Elapsed can start another read after the test has ended.
                tmRefresh.Enabled = false;
                tmRefresh.Stop();

                if (IsSensorOpen())
                {
                    Logger.log("PressureSensorControl: IsSensorOpen true and CloseSensorPort in OnEventStengthUpdate");
                    CloseSensorPort();
                }
                if (TestType == TestTypes.Leakage)
                {
                    Logger.log("PressureSensorControl: TestType.Leakage with result "+ string.Format("{0:00.00}", pressureResult) +" in OnEventStengthUpdate");
                    // pressureResult at this point is the reading after the hold, or 0 on any
                    // failure path.
                    Result_Leakage_min = pressureResult;
                    
                    // The "00.00" format pads to two integer digits and rounds to two decimals, so
                    // 7.456 is shown as "07.46".
                    SetLeakageValue(string.Format("{0:00.00}",pressureResult));
                    Logger.log("PressureSensorControl: TestLeakageValue in OnEventStengthUpdate");
                    TestLeakageValue();
                    SetPressureBtn("Start");
                    Logger.log("PressureSensorControl: OnPressureTestEnd in OnEventStengthUpdate");
                    // Raised only in the leakage phase and only after the check, so subscribers
                    // can read all three Result fields.
                    OnPressureTestEnd();
                }
            }

            /// <summary>
            /// Single-string callback type used to re-enter each setter below on the UI thread
            /// through Invoke.
            /// </summary>
            private delegate void SetTextCallback(string text);

            /// <summary>
            /// Sets the Start/Stop button text from any thread. In a French setting, any text
            /// containing "Start" is replaced with "Démarrer"; other languages keep the English
            /// words.
            /// </summary>
            private void SetPressureBtn(string text)
            {
                if (Properties.Settings.Default.language.Contains("fr") && text.Contains("Start")) {
                    text = "Démarrer";
                }
                // When called off the UI thread, Invoke runs this method again on the UI thread
                // and blocks until it finishes; the translated text no longer contains "Start", so
                // it is not translated twice.
                if (this.buttonStart.InvokeRequired)
                {
                    SetTextCallback d = new SetTextCallback(SetPressureBtn);
                    this.Invoke(d, new object[] { text });
                }
                else
                {
                    this.buttonStart.Text = text;
                }
            }

            /// <summary>
            /// Writes the strength result box, marshalling to the UI thread when needed;
            /// OnEventStrengthUpdate relies on this when the chain was started from a background
            /// event.
            /// </summary>
            private void SetPressureValue(string text)
            {
                if (this.textBox31.InvokeRequired)
                {
                    SetTextCallback d = new SetTextCallback(SetPressureValue);
                    this.Invoke(d, new object[] { text });
                }
                else
                {
                    this.textBox31.Text = text;
                }
            }

            /// <summary>
            /// Writes the leakage result box the same way; OnEventLeakageUpdate calls it from the
            /// timer thread when the hold ends normally.
            /// </summary>
            private void SetLeakageValue(string text)
            {
                if (this.textBox29.InvokeRequired)
                {
                    SetTextCallback d = new SetTextCallback(SetLeakageValue);
                    this.Invoke(d, new object[] { text });
                }
                else
                {
                    this.textBox29.Text = text;
                }
            }

            /// <summary>
            /// Writes the sensor name box the same way, from StartPressureTest once the sensor
            /// reference matches.
            /// </summary>
            private void SetSensorName(string text)
            {
                if (this.textBox1.InvokeRequired)
                {
                    SetTextCallback d = new SetTextCallback(SetSensorName);
                    this.Invoke(d, new object[] { text });
                }
                else
                {
                    this.textBox1.Text = text;
                }
            }

            /// <summary>
            /// Sets indicator 1 on when the strength lies within the calibrated bounds, both ends
            /// included; the bounds are text and are parsed with the culture-dependent separator
            /// swap.
            /// </summary>
            private void TestStrengthValue(double strength)
            {
                double yourDouble = 1.5;
                string yourString = Convert.ToString(yourDouble);
                bool isDot = yourString.Contains(".");
                double min = 0;
                double max = 0;

                if (!isDot)
                {
                    max = Convert.ToDouble(CalibrationSet.calibStrengthMax.Replace(".", ","));
                    min = Convert.ToDouble(CalibrationSet.calibStrengthMin.Replace(".", ","));
                }else{
                    max = Convert.ToDouble(CalibrationSet.calibStrengthMax.Replace(",", "."));
                    min = Convert.ToDouble(CalibrationSet.calibStrengthMin.Replace(",", "."));
                }

                // Example: bounds 78 and 82 with an average of 80.2 turn the indicator on; exactly
                // 82 passes as well, while 82.01 fails.
                if ((strength >= min) && (strength <= max))
                {
                    Logger.log("PressureSensorControl: Test true with strength:"+strength+" in TestStrengthValue");
                    ledControl1.Set(true);
                }
                else
                {
                    Logger.log("PressureSensorControl: Test false with strength:"+strength+" in TestStrengthValue");
                    ledControl1.Set(false);
                }
            }

            /// <summary>
            /// Checks the pressure drop during the hold against the width of the calibrated leakage
            /// band, sets indicator 2, and on failure shows the three strength readings and both
            /// leakage values; returns the outcome.
            /// </summary>
            public bool TestLeakageValue()
            {
                double yourDouble = 1.5;
                string yourString = Convert.ToString(yourDouble);
                bool isDot = yourString.Contains(".");
                double min = 0;
                double max = 0;
                if(!isDot)
                {
                    min = Convert.ToDouble(CalibrationSet.calibLeakageMin.Replace(".", ","));
                    max = Convert.ToDouble(CalibrationSet.calibLeakageMax.Replace(".", ","));
                }else{
                    min = Convert.ToDouble(CalibrationSet.calibLeakageMin.Replace(",", "."));
                    max = Convert.ToDouble(CalibrationSet.calibLeakageMax.Replace(",", "."));
                }
                // Example: a maximum of 45.0 and a minimum of 43.5 give a drop of 1.5; bounds 40
                // and 42 give a band of 2, so 1.5 passes. A zero minimum from a failed read gives
                // a drop equal to the full first reading.
                if (Result_Leakage_max-Result_Leakage_min <= max-min )
                {
                    Logger.log("PressureSensorControl: Test true in TestLeakageValue");
                	Logger.log("PressureSensorControl: max:"+Result_Leakage_max+" in TestLeakageValue");
                	Logger.log("PressureSensorControl: min:"+Result_Leakage_min+" in TestLeakageValue");
                    ledControl2.Set(true);
                    return true;
                }
                else
                {
                    Logger.log("PressureSensorControl: Test false in TestLeakageValue");
                    ledControl2.Set(false);
                    // The report uses the stored values formatted with the current culture, and
                    // the same labels in every language; only the caption and introduction are
                    // localized.
                    string err = "Pression 1 = " + pressureTests[0].ToString()
                                + "\r\nPression 2 = " + pressureTests[1].ToString()
                                + "\r\nPression 3 = " + pressureTests[2].ToString()
                                + "\r\nPression m = " + Result_Strength.ToString()
                                + "\r\nLeakage Min = " + Result_Leakage_min.ToString()
                                + "\r\nLeakage Max = " + Result_Leakage_max.ToString() + "\r\n";
                    if (Properties.Settings.Default.language.Contains("fr")) {
                        MessageBox.Show("Erreur lors du test de fuite:\r\n" + err,
                                       "Erreur test fuite", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    } else if (Properties.Settings.Default.language.Contains("de")) {
                        MessageBox.Show("Fehler Austrittsprüfung:\r\n" + err,
                                       "Test Fehler", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    } else if (Properties.Settings.Default.language.Contains("it")) {
                    MessageBox.Show("Errore test di volo di prova di tenuta:\r\n" + err,
                                   "Errore Prova", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    } else if (Properties.Settings.Default.language.Contains("es")) {
                    MessageBox.Show("Error vuelo de prueba fuite:\r\n" + err,
                                   "Error prueba", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    } else {
                        MessageBox.Show("Error during leakage test:\r\n" + err,
                                       "Leakage test error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    Logger.log("PressureSensorControl: "+ err +" in TestLeakageValue");
                    return false;
                }
            }

            /// <summary>
            /// Reflows the remarks box into lines of at most 32 characters, writes the result back
            /// into the box, pads it to at least six lines and returns its lines. With the
            /// constructor's 192-character limit, the text fits six full 32-character lines.
            /// </summary>
            public string[] GetRemarks()
            {
                string[] remarkLines = textBox11.Lines;
                string lines="";

                // Each original line is split separately, so a line break typed by the user always
                // starts a new chunk.
                for(int j = 0;j<remarkLines.Length;j++)
                {
                    int lineLength = remarkLines[j].Length;
                    int z=0;
                    // Example: a 70-character line gives 70 / 32 = 2 full chunks covering
                    // characters 0 to 63, leaving z at 2 for the remainder check below.
                    for(z=0;z<(lineLength/32);z++)
                    {
                        lines +=   remarkLines[j].Substring(z*32,32) + "\r\n";
                    }
                    // The 70-character line has 6 characters left past 64 and gets a third chunk;
                    // a line of exactly 64 has none. An empty line has no chunks and no remainder,
                    // so empty lines are dropped.
                    if(remarkLines[j].Length>(z*32))
                    {
                        lines +=   remarkLines[j].Substring(z*32,remarkLines[j].Length-(z*32)) + "\r\n";
                    }
                }
                // The box is overwritten with the reflowed text, so calling this changes what the
                // user sees as well as what is returned.
                textBox11.Text = lines ;

                // Blank lines are appended until the box reports at least six lines, so the caller
                // always receives six or more entries.
                while(textBox11.Lines.Length < 6)
                {
                    textBox11.Text +=  "\r\n";
                }

                return textBox11.Lines;
            }

            /// <summary>
            /// Applies the ThemeReader colours when the control loads. Only direct Button children
            /// and the children of direct GroupBox children are recoloured; controls nested deeper,
            /// or textboxes placed directly on this control, keep their designer colours.
            /// </summary>
            private void PressureControlLoad(object sender, EventArgs e)
            {
                ThemeReader th = new ThemeReader();
                // The loop walks only this control's own Controls collection, not the whole tree
                // of child controls.
                foreach (Control ctrl in this.Controls)
                {
                    // Inside a GroupBox, textboxes take the text colours, labels and checkboxes
                    // the child foreground, and numeric and combo boxes the panel colours.
                    if (ctrl is GroupBox)
                    {
                        foreach (Control child in ((GroupBox)ctrl).Controls)
                        {
                            if (child is TextBox)
                            {
                                ((TextBox)child).BackColor = th.backText;
                                ((TextBox)child).ForeColor = th.foreText;
                            }
                            if (child is Label)
                            {
                                ((Label)child).ForeColor = th.foreChild;
                            }
                            if (child is CheckBox)
                            {
                                ((CheckBox)child).ForeColor = th.foreChild;
                            }
                            if (child is NumericUpDown)
                            {
                                ((NumericUpDown)child).BackColor = th.backPanel;
                                ((NumericUpDown)child).ForeColor = th.forePanel;
                            }
                            if (child is ComboBox)
                            {
                                ((ComboBox)child).BackColor = th.backPanel;
                                ((ComboBox)child).ForeColor = th.forePanel;
                            }
                        }
                    }
                    // Buttons are switched to a flat style with a border in the same colour as the
                    // background and zero width, so no visible border remains.
                    if (ctrl is Button)
                    {
                        ((Button)ctrl).BackColor = th.backButton;
                        ((Button)ctrl).FlatAppearance.BorderColor = th.backButton;
                        ((Button)ctrl).FlatAppearance.BorderSize = 0;
                        ((Button)ctrl).FlatStyle = FlatStyle.Flat;
                        ((Button)ctrl).ForeColor = th.foreButton;
                    }
                }
            }
	}
}
