/*
 * Runs a factory programming and test cycle for one tool from a user control. The operator picks a
 * factory configuration and types a serial number. Start then loads tool settings and a
 * calibration set from XML files beside the parameter path and writes settings, identity and
 * firmware to the device over USB. Calibration, pressure/leakage and diagnostic tests follow,
 * chained through end events of child controls, and the results are finally exported to a
 * database. The sequence field, the Start/Stop caption of button7 and progress steps of 10 from 0
 * to 100 track how far a run has got. The pressure-test end only raises a flag, which a 500 ms
 * timer polls before it moves on to the diagnostic.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using CrimpControlSoftware.Properties;
using System.Threading;

namespace CrimpControlSoftware
{
    public partial class FactoryControl : UserControl
    {
        #region Constructor

        /// <summary>
        /// Starts with all eight status LEDs off and hooks the end events of the calibration,
        /// pressure and diagnostic child controls. It also prepares the polling timer but does not
        /// start it; the timer is only enabled later, in onCalibrationTestEnd.
        /// </summary>
        public FactoryControl()
        {
            InitializeComponent();

            // The same eight LEDs are switched off again by ClearLedsAndText and
            // StartLoadSequence, so this list must be kept in step with both.
            ledControl1.Enable(false);
            ledControl2.Enable(false);
            ledControl3.Enable(false);
            ledControl4.Enable(false);
            ledControl5.Enable(false);
            ledControl5a.Enable(false);
            ledControl6.Enable(false);
            ledControl20.Enable(false);

            // These three subscriptions are what move a run forward after each child test reports
            // its end; without them, Start stops once the calibration control has been launched.
            pressureSensorControl2.OnPressureTestEnd += new PressureSensorControl.PressureTestEnd(onPressureTestEnd);
            calibrationControl2.OnCalibrationTestEnd += new CalibrationControl.CalibrationTestEnd(onCalibrationTestEnd);
            diagnosticControl2.OnDiagnosticUpdate += new DiagnosticControl.DiagnosticUpdate(onDiagnosticTestEnd);

            // The 500 ms interval is the longest wait between the pressure control raising its end
            // event and GotoDiagnostic running, because FactoryControl_Tick checks the flag once
            // per tick.
            mTimer.Enabled = false;
            mTimer.Interval = 500;
            mTimer.Tick += new EventHandler(FactoryControl_Tick);
            isTestFinished = false;

        }

        #endregion

        #region Attributes
        /// <summary>
        /// Step reached by the current run: 0 idle, 1 configuration loaded, 2 parameters written, 3
        /// serial written, 4 calibration running, 5 pressure test running. OnStartClick reads 4 and
        /// 5 to decide which child control to call when the operator presses Stop.
        /// </summary>
        private int sequence;
        /// <summary>
        /// Selected factory configuration, replaced as a whole by OnSelectClick; its name,
        /// settings, calibration, toolname and firmware fields drive every later step of a run.
        /// </summary>
        public FactoryConfigurationClass factory = new FactoryConfigurationClass();
        /// <summary>
        /// Tool settings matched by name in FillObjectsFromConfiguration. ApplyCalibration edits
        /// its motor current fields, LoadParameters writes it to the device and ExportTool uploads
        /// it.
        /// </summary>
        private SettingsClass settings = new SettingsClass();
        /// <summary>
        /// Calibration set matched by name; it is passed to each child test's StartIt and its name
        /// is shown in several result boxes.
        /// </summary>
        private CalibrationSetClass calibration = new CalibrationSetClass();
        /// <summary>
        /// Copied from textBox8 when a run starts. LoadSerial accepts 1 to 8 characters, and
        /// ExportTool uses the value as the database key.
        /// </summary>
        private String serialNum = "";
        private USBManager usb = new USBManager();
        /// <summary>
        /// Writes the firmware image after usb has switched the device into flash mode;
        /// UpdateFirmware is its only caller.
        /// </summary>
        private R8CFlashClass flasher = new R8CFlashClass();
        /// <summary>
        /// Set true once a run passes the input checks in OnStartClick. ClearLedsAndText clears it,
        /// and the end and failure paths of a run call ClearLedsAndText.
        /// </summary>
        public bool FactoryTestResult;
        private System.Windows.Forms.Timer mTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Flag passed from onPressureTestEnd to the timer tick. It is reset before the pressure
        /// test starts and again when the tick consumes it, so one pressure end leads to at most
        /// one GotoDiagnostic.
        /// </summary>
        private bool isTestFinished;
        #endregion

        #region Utilities

        /// <summary>
        /// Returns the view to its idle look: all LEDs off and every result box emptied. It leaves
        /// textBox1 (configuration name) and textBox8 (serial input) untouched so the operator can
        /// start again with the same choices.
        /// </summary>
        private void ClearLedsAndText()
        {
            ledControl1.Enable(false);
            ledControl2.Enable(false);
            ledControl3.Enable(false);
            ledControl4.Enable(false);
            ledControl5.Enable(false);
            ledControl5a.Enable(false);
            ledControl6.Enable(false);
            ledControl20.Enable(false);

            // Only the read-only result boxes are cleared here; the progress bar is reset
            // separately by each caller.
            this.textBox2.Text = "";
            this.textBox3.Text = "";
            this.textBox4.Text = "";
            this.textBox5.Text = "";
            this.textBox6.Text = "";
            this.textBox6a.Text = "";
            this.textBox7.Text = "";
            this.textBox9.Text = "";
            FactoryTestResult = false;
            // DoEvents processes pending paint messages, so the cleared state is visible before
            // the caller goes on with blocking USB work or a modal message box.
            Application.DoEvents();
            Logger.log("FactoryControl: clearing view in ClearLedsAndText");
        }

        /// <summary>
        /// Finds the tool settings and the calibration set named by the selected factory
        /// configuration, stores them in settings and calibration, and hands the settings to the
        /// calibration control. It returns false with a localized error as soon as either name has
        /// no match.
        /// </summary>
        private bool FillObjectsFromConfiguration()
        {
            // Retrieve SettingsCollection
            System.IO.FileStream document = new System.IO.FileStream(Settings.Default.parameterPath, FileMode.OpenOrCreate);
            // OpenOrCreate creates an empty file when the parameter file is missing instead of
            // throwing. A null result from LoadFromXML is replaced by an empty collection, which
            // then ends in the not-found branch below.
            SettingsCollection parameters = SettingsCollection.LoadFromXML(document);
            if (parameters == null)
            {
                parameters = new SettingsCollection();
            }
            // The stream is closed before any message box, so the file is not held open while the
            // operator reads an error.
            document.Close();

            // Retrieve tool settings object
            bool valid = false;
            if (parameters != null)
            {
                // Matches factory.settings exactly and case-sensitively. Because of the break, the
                // first match wins and later entries with the same name are ignored.
                foreach (SettingsClass pr in parameters)
                {
                    if (pr.Parameters_Name.Equals(factory.settings))
                    {
                        valid = true;
                        this.settings = pr;
                        Logger.log("FactoryControl: found parameters " + pr.Parameters_Name + " in FillObjectsFromConfiguration");
                        break;
                    }
                }
            }

            // The language setting is tested with Contains in the order fr, de, it, es. The first
            // code found picks the message and anything else gets English; the same if/else
            // pattern repeats throughout this class.
            if (!valid)
            {
                if ( CrimpControlSoftware.Properties.Settings.Default.language.Contains("fr"))
                    MessageBox.Show("Les paramètres de la configuration usine sont incorrects.\r\nParamètres outils introuvables!",
                        "Erreur Configuration", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("de"))
                    MessageBox.Show("Die Werkseinstellungen sind falsch.\r\nWerkzeug-Parameter nicht finden können!",
                        "Konfiguration Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("it"))
                    MessageBox.Show("Il configurazione di fabbrica sono corrette.\r\nnon riesce a trovare i parametri Strumento!",
                        "Errore configurazione", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("es"))
                    MessageBox.Show("La configuración de fábrica son correctos.\r\nno puede encontrar los parámetros de la herramienta!",
                        "Error configuración", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                    MessageBox.Show("The settings of the factory configuration are incorrects.\r\nTool settings are not found!",
                        "Configuration Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Returning here leaves the calibration lookup undone, so calibration keeps
                // whatever value it held before.
                Logger.log("FactoryControl: error could not found parameters " + factory.settings + " in FillObjectsFromConfiguration");
                return false;
            }

            // Retrieve CalibrationSetCollection
            string path = Settings.Default.parameterPath;
            // Builds the calibration file name by inserting "Calibration" before the first ".xml"
            // found from index 1. For example, C:\Tools\params.xml becomes
            // C:\Tools\paramsCalibration.xml. If the path has no ".xml" after index 0, IndexOf
            // returns -1 and Insert throws ArgumentOutOfRangeException.
            string calPath = path.Insert(path.IndexOf(".xml", 1), "Calibration");
            document = new System.IO.FileStream(calPath, FileMode.OpenOrCreate);
            CalibrationSetCollection calset = CalibrationSetCollection.LoadFromXML(document);
            if (calset == null)
            {
                calset = new CalibrationSetCollection();
            }
            document.Close();

            // Retrieve Calibration object
            valid = false;
            if (calset != null)
            {
                foreach (CalibrationSetClass cl in calset)
                {
                    // Same first-match, exact-name rule as for the settings, this time against
                    // factory.calibration.
                    if (cl.Parameters_Name.Equals(factory.calibration))
                    {
                        valid = true;
                        this.calibration = cl;
                        Logger.log("FactoryControl: found calibration parameters " + cl.Parameters_Name + " in FillObjectsFromConfiguration");
                        break;
                    }
                }
            }

            // A missing calibration set fails the whole lookup, even though the settings were
            // found and already stored in the settings field.
            if (!valid)
            {
                if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("fr"))
                    MessageBox.Show("Les paramètres de la configuration usine sont incorrects.\r\nParamètres de calibration introuvables!",
                        "Erreur Configuration", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("de"))
                    MessageBox.Show("Die Werkseinstellungen sind falsch.\r\nKalibrierung-Parameter nicht finden können!",
                        "Konfiguration Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("it"))
                    MessageBox.Show("Il configurazione di fabbrica sono corrette.\r\nnon riesce a trovare i parametri calibrazione!",
                        "Errore configurazione", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("es"))
                    MessageBox.Show("La configuración de fábrica son correctos.\r\nno puede encontrar los parámetros de la calibración!",
                        "Error configuración", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                    MessageBox.Show("The settings of the factory configuration are incorrects.\r\nCalibration settings are not found!",
                        "Configuration Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Logger.log("FactoryControl: error could not find calibration parameters " + factory.calibration + " in FillObjectsFromConfiguration");
                return false;
            }
            Logger.log("FactoryControl: setting DeviceDocument with " + factory.settings + " in FillObjectsFromConfiguration");
            // Only the settings part of a new DeviceDocument is filled. The matched calibration
            // set stays in the calibration field, and StartLoadSequence hands it to the child
            // controls.
            DeviceDocument toolDoc = new DeviceDocument();
            toolDoc.mSettingsDoc = this.settings;
            Logger.log("FactoryControl: setting calibration with " + factory.calibration + " in FillObjectsFromConfiguration");
            // The calibration control receives the tool settings here, before StartLoadSequence
            // gives it the calibration set.
            this.calibrationControl2.ToolSettingsUpdate(toolDoc);
            
            return true;
        }

        /// <summary>
        /// Writes the settings field to the tool and reads it back, with up to four attempts. On a
        /// good read-back it shows the device's copy in the parent DeviceForm and returns true;
        /// otherwise it shows one summary error and returns false.
        /// </summary>
        private Boolean LoadParameters(bool oldversion)
        {
            // The device must answer the first reset with exactly "OK". Any other reply skips all
            // write attempts and goes straight to the reset error at the end.
            string tok = usb.DeviceReset();
            if (tok.Equals("OK"))
            {
                // The 300 ms pause after the reset comes before the first write, and each retry
                // reuses it without a new reset.
                Logger.log("FactoryControl: device reset in LoadParameters");
                // wait for 300msec
                Thread.Sleep(300);

                // try 4 times
                int count = 0;
                // Failure code of the latest failed attempt: 1 write refused, 2 read-back null, 3
                // second reset not OK; 0 means no attempt failed without throwing.
                int retval = 0;
                // count++ < 4 compares before incrementing, so the body runs for count 0, 1, 2 and
                // 3, giving four attempts. Only a successful read-back leaves the loop early.
                while (count++ < 4)
                {

                    try
                    {
                        // oldversion is passed straight to the write. Callers set it from the
                        // firmware major number: true below 6, so "5.12" gives true and "6.0"
                        // gives false.
                        if (!usb.DeviceWriteSettings(this.settings, false, oldversion))
                        {
                            retval = 1;
                            Logger.log("FactoryControl: error DeviceWriteSettings in LoadParameters");
                        }
                        else
                        {
                            Logger.log("FactoryControl: DeviceWriteSettings done in LoadParameters");
                            // wait for 100msec
                            Thread.Sleep(100);

                            // A second reset separates writing from reading back; a reply other
                            // than OK makes this attempt fail with code 3.
                            tok = usb.DeviceReset();
                            if (tok.Equals("OK"))
                            {
                                // The read-back is the success test, so a write the device
                                // accepted but cannot return still counts as a failed attempt.
                                SettingsClass p = usb.DeviceReadSettings();
                                if (p == null)
                                {
                                    retval = 2;
                                    Logger.log("FactoryControl: error DeviceReadSettings in LoadParameters");
                                } else
                                {
                                    Logger.log("FactoryControl: DeviceReadSettings done in LoadParameters");
                                    // The settings read back from the device, not the ones
                                    // written, become the parent form's document, so the form
                                    // shows what the tool holds. Because the cast is inside the
                                    // try, a parent form that is not a DeviceForm lands in the
                                    // catch and uses up one attempt.
                                    DeviceForm df = (DeviceForm)this.ParentForm;
                                    df.doc.mSettingsDoc = p;
                                    Logger.log("FactoryControl: SettingsToForm in LoadParameters");
                                    df.SettingsToForm(null);
                                    return true;
                                }
                            }
                            else
                            {
                                retval = 3;
                                Logger.log("FactoryControl: error 2nd DeviceReset in LoadParameters");
                            }
                        }
                    }
                    catch
                    {
                        // An exception in an attempt shows a message right away and the loop goes
                        // on. retval is not changed here, so if all four attempts throw, retval
                        // stays 0 and no summary message follows.
                        if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("fr"))
                            MessageBox.Show("Une erreur est survenue lors de la mise à jour des paramètres.",
                                "Erreur de programmation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("de"))
                            MessageBox.Show("Fehler beim Aktualisieren der Parameter.",
                                "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("it"))
                            MessageBox.Show("Si è verificato un errore durante l'aggiornamento dei parametri.",
                                "Errore", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("es"))
                            MessageBox.Show("Se ha producido un error al actualizar los parámetros.",
                                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        else
                            MessageBox.Show("An error occured during update of the parameters.",
                                "Programming Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Logger.log("FactoryControl: error unknown catched in LoadParameters");
                    }
                }

                // After the loop, one summary message is chosen by the last failure code: 1 write
                // failed, 2 read-back returned null, 3 second reset failed.
                if (retval == 1)
                {
                    if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("fr"))
                        MessageBox.Show("Une erreur est survenue lors de l'écriture des paramètres.", "Erreur de lecture",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("de"))
                        MessageBox.Show("Fehler beim Schreiben von Informationen Tool.", "Schreiben Fehler",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("it"))
                        MessageBox.Show("Si è verificato un errore durante la scrittura strumento di informazione.", "Scrittura Errore",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("es"))
                        MessageBox.Show("Se ha producido un error al escribir herramienta de información.", "Error al escribir",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else
                        MessageBox.Show("An error occured during write of the parameters.", "Read Error",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (retval == 2)
                {
                    if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("fr"))
                        MessageBox.Show("Une erreur est survenue lors de la lecture des paramètres.", "Erreur de lecture",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("de"))
                        MessageBox.Show("Fehler beim Lesen von Informationen Tool.", "Lesen Fehler",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("it"))
                        MessageBox.Show("Si è verificato un errore durante la lettura strumento di informazione.", "Lettura Errore",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("es"))
                        MessageBox.Show("Se ha producido un error al leer herramienta de información.", "Error al leer",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else
                        MessageBox.Show("An error occured during read of the parameters.", "Read Error",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (retval == 3)
                {
                    if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("fr"))
                        MessageBox.Show("Une erreur est survenue lors du reset de l'outil.",
                            "Erreur de programmation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("de"))
                        MessageBox.Show("Ein Fehler ist aufgetreten während Reset-Tool.",
                            "Fehler Reset", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("it"))
                        MessageBox.Show("Si è verificato un errore durante l'attrezzo di risistemazione.",
                            "Errore Reset", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("es"))
                        MessageBox.Show("Se ha producido un error durante la herramienta de reinicio.",
                            "Error Reset", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else
                        MessageBox.Show("Error during the reset of the tool.",
                            "Programming Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("fr"))
                    MessageBox.Show("Une erreur est survenue lors du reset de l'outil.",
                        "Erreur de programmation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("de"))
                    MessageBox.Show("Ein Fehler ist aufgetreten während Reset-Tool.",
                        "Fehler Reset", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("it"))
                    MessageBox.Show("Si è verificato un errore durante l'attrezzo di risistemazione.",
                        "Errore Reset", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("es"))
                    MessageBox.Show("Se ha producido un error durante la herramienta de reinicio.",
                        "Error Reset", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                    MessageBox.Show("Error during the reset of the tool.",
                        "Programming Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Logger.log("FactoryControl: error DeviceReset in LoadParameters");
            }
            // Reached on every path except the successful read-back.
            return false;
        }

        /// <summary>
        /// Writes the tool name, firmware version and serial number as the device identity. When
        /// the device answers OK, it copies them into the parent DeviceForm's labels and document.
        /// </summary>
        private Boolean LoadSerial()
        {
            // Accepts 1 to 8 characters and does not check what they are: "A1" and "12345678"
            // pass, "" and "123456789" fail. Unlike LoadParameters there is no retry, so one
            // non-OK reply fails the step.
            if (this.serialNum != "" && this.serialNum.Length <= 8)
            {
                Logger.log("FactoryControl: serialNum is " + this.serialNum + " in LoadSerial");
                Logger.log("FactoryControl: DeviceWriteInfo with " + factory.toolname + ", " + factory.firmware + ", " + serialNum + " in LoadSerial");
                // The name and version written come from the factory configuration, not from the
                // device.
                string tok = usb.DeviceWriteInfo(factory.toolname, factory.firmware, this.serialNum);
                if (tok.Equals("OK"))
                {
                    Logger.log("FactoryControl: DeviceWriteInfo ok in LoadSerial");
                    DeviceForm df = (DeviceForm)this.ParentForm;
                    // The parent form is updated only after the device answers OK. The cast here
                    // is outside any try, so a parent form that is not a DeviceForm raises an
                    // exception in the caller.
                    df.NameLabel.Text = factory.toolname;
                    df.doc.mName = factory.toolname;
                    df.IDLabel.Text = this.serialNum;
                    df.doc.mID = this.serialNum;
                    return true;
                } 
                else
                {
                    if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("fr"))
                        MessageBox.Show("Une erreur est survenue lors de l'écriture des information.",
                            "Erreur de lecture", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("de"))
                        MessageBox.Show("Fehler beim Schreiben von Informationen Tool.",
                            "Schreiben Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("it"))
                        MessageBox.Show("Si è verificato un errore durante la scrittura strumento di informazione.",
                            "Scrittura Errore", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("es"))
                        MessageBox.Show("Se ha producido un error al escribir herramienta de información.",
                            "Error al escribir", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else
                        MessageBox.Show("An error occured during write of information.",
                            "Read Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Logger.log("FactoryControl: error DeviceWriteInfo in LoadSerial");
                }
            }
            else
            {
                if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("fr"))
                    MessageBox.Show("Veuillez entrer un numéro de série (8 digits maximum).",
                        "Erreur de numéro de série", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("de"))
                    MessageBox.Show("Bitte geben Sie eine Seriennummer (maximal 8 Ziffern).",
                        "Seriennummer Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("it"))
                    MessageBox.Show("Si prega di inserire un numero di serie (massimo 8 cifre).",
                        "Error di numero di serie", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("es"))
                    MessageBox.Show("Por favor, introduzca un número de serie (8 dígitos como máximo).",
                        "Error de número de serie", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                    MessageBox.Show("Please fill in the serial number (8digits maximum).",
                        "Serial Number Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Logger.log("FactoryControl: error serialNumber incorrect in LoadSerial");
            }
            return false;
        }

        /// <summary>
        /// Flashes the file at path: switch to flash mode, flash through the port name usb reports,
        /// record factory.firmware as the version in the parent form, then reset and wait 200 ms.
        /// Returns true only when flash mode, flashing and the final reset all succeed.
        /// </summary>
        private Boolean UpdateFirmware(string path)
        {
            // Flashing is attempted only after the device answers "OK" to the switch into flash
            // mode.
            string tok = usb.SwitchToFlashMode();
            if (tok.Equals("OK"))
            {
                Logger.log("FactoryControl: SwitchToFlashMode ok in UpdateFirmware");
                bool ret = flasher.FlashFile(path, usb.getSerialPort(), 0, false);
                if (!ret)
                {
                    if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("fr"))
                        MessageBox.Show("Une erreur est survenue pendant la programmtion du firmware.",
                            "Erreur de programmation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("de"))
                        MessageBox.Show("Fehler beim Programmieren der Firmware.",
                            "Fehler programmierung", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("it"))
                        MessageBox.Show("Si è verificato un errore durante la programmazione del firmware.",
                            "Errore de programmazione", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("es"))
                        MessageBox.Show("Se ha producido un error durante la programación del firmware.",
                            "Error de programación", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else
                        MessageBox.Show("An error occured during firmware programming.",
                            "Programming Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // A failed flash returns at once with no reset, unlike the flash-mode failure
                    // branch below.
                    Logger.log("FactoryControl: error FlashFile with " + path + " in UpdateFirmware");
                    return false;
                }
                Logger.log("FactoryControl: FlashFile ok with " + path + " in UpdateFirmware");
                DeviceForm df = (DeviceForm) this.ParentForm;
                // The form shows the configured version string, not a version read back from the
                // device.
                df.VersionLabel.Text = factory.firmware;
                df.doc.mVersion = factory.firmware;
                System.Threading.Thread.Sleep(50);
            } else
            {
                if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("fr"))
                    MessageBox.Show("Impossible de programmer l'outil en mode maintenance.",
                        "Erreur de programmation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("de"))
                    MessageBox.Show("Kann das Tool nicht in den Wartungsmodus gesetzt",
                        "Fehler programmierung", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("it"))
                    MessageBox.Show("Impossibile impostare lo strumento in modalità manutenzione.",
                        "Errore de programmazione", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("es"))
                    MessageBox.Show("No se puede establecer la herramienta en modo de mantenimiento.",
                        "Error de programación", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                    MessageBox.Show("Impossible tool programming into maintenance mode.",
                        "Programming Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                Logger.log("FactoryControl: error SwitchToFlashMode in UpdateFirmware");
                // A reset is tried even when flash mode could not be entered; its reply is not
                // checked because the method fails anyway.
                tok = usb.DeviceReset();
                return false;
            }
            // Takes the device out of flash mode after a successful flash. A non-OK reply here
            // fails the whole step even though the image was written.
            tok = usb.DeviceReset();
            if (!tok.Equals("OK"))
            {
                if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("fr"))
                    MessageBox.Show("Une erreur est survenue lors du reset de l'outil.",
                        "Erreur de programmation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("de"))
                    MessageBox.Show("Ein Fehler ist aufgetreten während Reset-Tool.",
                        "Fehler Reset", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("it"))
                    MessageBox.Show("Si è verificato un errore durante l'attrezzo di risistemazione.",
                        "Errore Reset", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("es"))
                    MessageBox.Show("Se ha producido un error durante la herramienta de reinicio.",
                        "Error Reset", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                    MessageBox.Show("Error during reset of the tool.",
                        "Reset Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Logger.log("FactoryControl: error DeviceReset in UpdateFirmware");
                return false;
            }
            // wait for 200msec
            Thread.Sleep(200);
            return true;
        }

        /// <summary>
        /// Finds the firmware image in the directory of the parameter file and passes it to
        /// UpdateFirmware. The parameter file must exist, otherwise the firmware is reported as not
        /// found.
        /// </summary>
        private Boolean LoadFirmware(string version)
        {
            string path = Settings.Default.parameterPath;
            System.IO.FileInfo settingsPath = new System.IO.FileInfo(path);
            if (settingsPath.Exists)
            {
                String fpath = settingsPath.DirectoryName;
                // Drops one leading zero from the version: "06.02" becomes "6.02", and the file
                // looked for is <dir>\Firmware_v6.02.mot. "006.1" loses only its first zero and
                // becomes "06.1".
                if (version.StartsWith("0"))
                    version = version.Remove(0, 1);
                String fn = fpath + @"\Firmware_v" + version + ".mot";
                Logger.log("FactoryControl: looking for file " + fn + " in LoadFirmware");
                System.IO.FileInfo fp = new System.IO.FileInfo(fn);
                // The file name must match exactly, including the .mot extension; no other naming
                // is tried.
                if (fp.Exists)
                {
                    Logger.log("FactoryControl: found file " + fn + " in LoadFirmware");
                    return UpdateFirmware(fn);
                }
                else
                {
                    if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("fr"))
                        MessageBox.Show("Les paramètres de la configuration usine sont incorrects.\r\nFirmware introuvable!",
                            "Erreur Configuration", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("de"))
                        MessageBox.Show("Die Werkseinstellungen sind falsch.\r\nFirmware nicht finden können!",
                            "Konfiguration Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("it"))
                        MessageBox.Show("Il configurazione di fabbrica sono corrette.\r\nnon riesce a trovare i Firmware!",
                            "Errore configurazione", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("es"))
                        MessageBox.Show("La configuración de fábrica son correctos.\r\nno puede encontrar Firmware!",
                            "Error configuración", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else
                        MessageBox.Show("The settings of the factory configuration are incorrects.\r\nFirmware not found!",
                            "Configuration Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Logger.log("FactoryControl: error not found file " + fn + " in LoadFirmware");
                }
            }
            else
            {
                if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("fr"))
                    MessageBox.Show("Les paramètres de la configuration usine sont incorrects.\r\nFirmware introuvable!",
                        "Erreur Configuration", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("de"))
                    MessageBox.Show("Die Werkseinstellungen sind falsch.\r\nFirmware nicht finden können!",
                        "Konfiguration Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("it"))
                    MessageBox.Show("Il configurazione di fabbrica sono corrette.\r\nnon riesce a trovare i Firmware!",
                        "Errore configurazione", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("es"))
                    MessageBox.Show("La configuración de fábrica son correctos.\r\nno puede encontrar Firmware!",
                        "Error configuración", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                    MessageBox.Show("The settings of the factory configuration are incorrects.\r\nFirmware not found!",
                        "Configuration Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Logger.log("FactoryControl: error file definition in LoadFirmware");
            }
            return false;
        }

        /// <summary>
        /// Runs the device-programming half of a run in a fixed order: configuration lookup,
        /// settings write, identity write, firmware flash, then a second settings write and a
        /// restart. Each stage runs only if the one before succeeded. Each success moves the
        /// progress bar and marks its LED, and any failure falls through to return false.
        /// </summary>
        private bool StartLoadSequence()
        {
            this.ledControl1.Enable(false);
            this.ledControl2.Enable(false);
            this.ledControl3.Enable(false);
            this.ledControl4.Enable(false);
            this.ledControl5.Enable(false);
            this.ledControl5a.Enable(false);
            this.ledControl6.Enable(false);
            this.ledControl20.Enable(false);
            // Lets the cleared LEDs paint before the file access and blocking USB calls that
            // follow.
            Application.DoEvents();
            if (FillObjectsFromConfiguration())
            {
                Logger.log("FactoryControl: FillObjectsFromConfiguration ok in StartLoadSequence");
                // Both test controls get the calibration set before anything is written to the
                // device.
                this.calibrationControl2.SetCalibrationSettings(calibration);
                this.pressureSensorControl2.SetCalibrationSettings(calibration);
                this.sequence = 1;

                // Takes the major number of the firmware string: "5.12" gives 5 and the old-format
                // flag true, "6.0" gives 6 and false. A first part that is not an integer makes
                // int.Parse throw, and this method does not catch it.
                int ver = int.Parse(factory.firmware.Split('.')[0]);
                bool old = (ver < 6);
                if (LoadParameters(old))
                {
                    Logger.log("FactoryControl: LoadParameters ok in StartLoadSequence");
                    // Progress 20 and ledControl2 mark the parameter write; textBox3 shows the
                    // name of the settings that were written.
                    this.progressBar2.Value = 20;
                    this.ledControl2.Set(true);
                    this.textBox3.Text = this.factory.settings;
                    this.sequence = 2;
                    Application.DoEvents();
                    if (LoadSerial())
                    {
                        Logger.log("FactoryControl: LoadSerial ok in StartLoadSequence");
                        // Progress 30 and ledControl3 mark the identity write; textBox4 shows the
                        // serial number sent.
                        this.progressBar2.Value = 30;
                        this.ledControl3.Set(true);
                        this.textBox4.Text = this.serialNum;
                        this.sequence = 3;
                        Application.DoEvents();
                        if (LoadFirmware(factory.firmware))
                        {
                            Logger.log("FactoryControl: LoadFirmware ok in StartLoadSequence");
                            // Settings are written again after flashing, with the same old-format
                            // flag. This call's result does not change the outcome of the
                            // sequence.
                            LoadParameters(old);
                            System.Threading.Thread.Sleep(50);
                            usb.DeviceRestart();
                            // wait until the tool is back on a serial port
                            bool portFound = false;
                            // Polls up to 200 times at 100 ms, about 20 seconds, until usb reports
                            // a port name starting with "COM". Exceptions while the device is away
                            // are swallowed. If the port never appears, the loop just ends and the
                            // sequence still reports success.
                            for (int attempt = 0; !portFound && attempt < 200; attempt++)
                            {
                                try
                                {
                                    string port = usb.getSerialPort();
                                    if (port != null && port.StartsWith("COM"))
                                        portFound = true;
                                }
                                catch
                                {
                                }
                                System.Threading.Thread.Sleep(100);
                            }
                            System.Threading.Thread.Sleep(200);
                            // Firmware is the third stage but gets its LED and 40 last, after the
                            // restart wait, so ledControl1 lights only once the tool is back.
                            this.progressBar2.Value = 40;
                            this.ledControl1.Set(true);
                            this.textBox2.Text = this.factory.firmware;
                            return true;
                        }
                        else
                        {
                            Logger.log("FactoryControl: error LoadFirmware in StartLoadSequence");
                            // Set(false) marks the failed stage's LED before the method falls
                            // through to return false.
                            this.ledControl1.Set(false);
                        }
                    }
                    else 
                    {
                        Logger.log("FactoryControl: error LoadSerial in StartLoadSequence");
                        this.ledControl3.Set(false);
                    }
                } 
                else
                {
                    Logger.log("FactoryControl: error LoadParameters in StartLoadSequence");
                    this.ledControl2.Set(false);
                }
            }
            // Reached by every failure, including a failed configuration lookup, for which no LED
            // is changed.
            Logger.log("FactoryControl: error in StartLoadSequence");
            return false;
        }

        /// <summary>
        /// Writes the measured calibration limits into the tool settings and sends them to the
        /// device, using the same major-version rule as StartLoadSequence. The boolean from
        /// LoadParameters is not used; a failed write only shows LoadParameters' own messages and
        /// the run goes on to the pressure test.
        /// </summary>
        public void ApplyCalibration()
        {
            // Three user values from the calibration data and the control's disjunct value
            // overwrite the motor current limits in settings. These edited settings are what
            // LoadParameters writes next and what ExportTool later uploads.
            this.settings.Motor_I_High = calibrationControl2.CalibrationData.dataIuser;
            this.settings.Motor_dI_High = calibrationControl2.CalibrationData.dataDIuser;
            this.settings.Motor_dI_Low = calibrationControl2.CalibrationData.dataD2Iuser;
            this.settings.Motor_I_Over = calibrationControl2.CalibrationDisjunct;
            Application.DoEvents();
            Logger.log("FactoryControl: loadParameters with " + this.settings.Motor_I_High + ", " +
                this.settings.Motor_dI_High + ", " + this.settings.Motor_I_Over + " in ApplyCalibration");
            int ver = int.Parse(factory.firmware.Split('.')[0]);
            bool old = (ver < 6);

            LoadParameters(old);
        }

        /// <summary>
        /// Uploads the run's results under serialNum. It checks connectivity, creates the tool
        /// record after the operator confirms if none exists yet, then sends settings, firmware and
        /// the pressure results. Returns true only when the reply text contains "Success"; any
        /// exception is caught, closes the wait window and returns false.
        /// </summary>
        public bool ExportTool()
        {
            bool ret = false;
            DialogResult result = DialogResult.Yes;

            if (result == DialogResult.Yes)
            {
                Logger.log("FactoryControl: start ExportTool");
                WaitForm wait = null;
                try
                {
                    DeviceForm form = (DeviceForm)this.ParentForm;
                    SqlNetConnector client;
                    // The connector is chosen from the parent form's network options: with a
                    // proxy, either the default proxy with credentials or an explicit proxy
                    // address with credentials; without one, a direct connector.
                    if (form.netOptions.proxyUse)
                    {
                        if (form.netOptions.proxyDefault)
                            client = new SqlNetConnector(form.netOptions.Username, form.netOptions.Password);
                        else
                            client = new SqlNetConnector(form.netOptions.proxyAddress,
                                form.netOptions.Username, form.netOptions.Password);
                    }
                    else
                        client = new SqlNetConnector();

                    // The export goes on only when the connectivity check succeeds; otherwise the
                    // operator sees an internet message and the method returns false.
                    if (client.ConnectionAvailable("http://www.toolmaker.example/"))
                    {
                        Logger.log("FactoryControl: connexion available in ExportTool");
                        string title = "Export";
                        string message = "Export in progress. Please wait...";
                        // Unlike the if/else chains elsewhere, these are separate ifs, so when the
                        // language setting contains several codes the last match wins: es over it
                        // over de over fr.
                        if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("fr"))
                        {
                            title = "Export";
                            message = "Export en cours. Veuillez Patienter...";
                        }
                        if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("de"))
                        {
                            title = "Exportieren";
                            message = "Export läuft. Bitte warten Sie...";
                        }
                        if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("it"))
                        {
                            title = "Esportare";
                            message = "Esportazione in corso. Attendere prego...";
                        }
                        if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("es"))
                        {
                            title = "Exportar";
                            message = "Exportación en curso. Por favor, espere...";
                        }
                        // The wait window is closed on each way out of this block: before the
                        // abort return, after the upload, and in the catch.
                        wait = new WaitForm(title, message);
                        wait.Show();
                        // Only the serial number decides whether a record exists; tool name and
                        // firmware are used only when a new record is created.
                        bool exist = client.SerialExistFromSql(serialNum);
                        if (!exist)
                        {
                            Logger.log("FactoryControl: SerialExistFromSql false with serial " + serialNum + " in ExportTool");
                            string quest = "The tool does not exist in database.\r\nDo you want to create it?";
                            if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("fr"))
                                quest = "L'outil n'existe pas dans la base de donnée.\r\nVoulez vous le créer?";
                            if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("de"))
                                quest = "Das Werkzeug nicht in der Datenbank vorhanden sein.\r\nSoll erstellen?";
                            if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("it"))
                                quest = "Lo strumento non è presente nel database.\r\nSi desidera creare?";
                            if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("es"))
                                quest = "La herramienta no existe en la base de datos.\r\n¿Desea crear?";
                            // Declining creation aborts the export and returns false before any
                            // result data is sent.
                            if (MessageBox.Show(quest, "Database",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                Logger.log("FactoryControl: user ok for NewToolToSql with serial " + factory.toolname + ", " + factory.firmware + ", " + serialNum + " in ExportTool");
                                // The result of NewToolToSql is not checked; the data upload below
                                // runs either way.
                                client.NewToolToSql(serialNum, factory.toolname, factory.firmware);
                            }
                            else
                            {
                                string quest2 = "Synchronization aborted.";
                                if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("fr"))
                                    quest2 = "Synchronisation annulée.";
                                if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("de"))
                                    quest2 = "Synchronisation abgebrochen.";
                                if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("it"))
                                    quest2 = "sincronizzazione annullata.";
                                if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("es"))
                                    quest2 = "Sincronización cancelada.";
                                MessageBox.Show(quest2, "Database", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                Logger.log("FactoryControl: synchronization aborted by user in ExportTool");
                                wait.Close();
                                return false;
                            }
                        }
                        // Values are turned into strings with the current culture, then any dots
                        // are replaced by commas, so 12.5 is sent as "12,5".
                        string strength = Convert.ToString(pressureSensorControl2.Result_Strength).Replace('.', ',');
                        string leaklow = Convert.ToString(pressureSensorControl2.Result_Leakage_min).Replace('.', ',');
                        string leakhigh = Convert.ToString(pressureSensorControl2.Result_Leakage_max).Replace('.', ',');
                        Logger.log("FactoryControl: ToolDataToSql with " + strength + ", " + leaklow + ", " + leakhigh + " in ExportTool");
                        // The upload includes the whole settings object, which ApplyCalibration
                        // has already updated with the measured motor limits.
                        string sql = client.ToolDataToSql(this.settings, this.serialNum,
                            this.factory.firmware, strength, leaklow, leakhigh);
                        wait.Close();

                        string succmsg = "Synchronization OK. Tool data have been exported.";
                        if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("fr"))
                            succmsg = "Synchronisation OK. Les données de l'outil ont été exportées.";
                        if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("de"))
                            succmsg = "Synchronisation OK. Die Werkzeug-Daten exportiert wurden.";
                        if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("it"))
                            succmsg = "Sincronizzazione OK. Sono stati esportati i dati strumento.";
                        if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("es"))
                            succmsg = "Sincronización OK. Se exportaron los datos de la herramienta.";
                        string failmsg = "Synchronization failed : ";
                        if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("fr"))
                            failmsg = "Synchronisation abandonnée : ";
                        if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("de"))
                            failmsg = "Synchronisation fehlgeschlagen : ";
                        if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("it"))
                            failmsg = "Sincronizzazione non riuscita : ";
                        if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("es"))
                            failmsg = "Error en la sincronización : ";
                        // Success is recognised by a substring of the returned text. Anything else
                        // is shown to the operator after the failure prefix.
                        if (sql.Contains("Success"))
                        {
                            MessageBox.Show(succmsg, "Database", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            Logger.log("FactoryControl: synchronization success in ExportTool");
                            ret = true;
                        }
                        else
                        {
                            MessageBox.Show(failmsg + sql, "Database", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            Logger.log("FactoryControl: error synchronization in ExportTool");
                        }
                    }
                    else
                    {
                        string msg = "Internet connection is not available. Try again!";
                        if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("fr"))
                            msg = "La connexion internet n'est pas disponible. Re-essayez!";
                        if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("de"))
                            msg = "Die Internet-Verbindung ist nicht verfügbar. Versuchen Sie es erneut!";
                        if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("it"))
                            msg = "La connessione internet non è disponibile. Prova ancora!";
                        if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("es"))
                            msg = "La conexión a Internet no está disponible. ¡Otra vez!";
                        MessageBox.Show(msg, "Database", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        Logger.log("FactoryControl: error internet connexion in ExportTool");
                    }
                }
                catch
                {
                    // wait is still null when the exception came before the wait window was
                    // created, for example from the cast or the connector setup.
                    if (wait != null)
                        wait.Close();
                    string msg = "Synchronization failed. Try again!";
                    if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("fr"))
                        msg = "Synchronisation échouée. Re-essayez!";
                    if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("de"))
                        msg = "Synchronisation fehlgeschlagen. Versuchen Sie es erneut!";
                    if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("it"))
                        msg = "Sincronizzazione non riuscita. Prova ancora!";
                    if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("es"))
                        msg = "Error en la sincronización. ¡Otra vez!";
                    MessageBox.Show(msg, "Database", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Logger.log("FactoryControl: error unknown catched in ExportTool");
                }
            }
            // Stays false on every path except a reply that contains "Success".
            return ret;
        }

        #endregion

        #region Events

        /// <summary>
        /// Opens the selector on the factory configuration file derived from the parameter path. It
        /// takes the chosen configuration only if its name is not empty; cancelling the dialog
        /// leaves the previous factory and textBox1 unchanged.
        /// </summary>
        private void OnSelectClick(object sender, EventArgs e)
        {
            // retrieve the parameters document
            string path = Settings.Default.parameterPath;
            // Same insert rule as the calibration file: params.xml becomes paramsFactory.xml, and
            // a path without ".xml" after index 0 makes Insert throw.
            string optPath = path.Insert(path.IndexOf(".xml", 1), "Factory");
            FactoryConfigurationSelector fc = new FactoryConfigurationSelector(optPath);
            Logger.log("FactoryControl: user dialog in OnSelectClick");
            if (fc.ShowDialog() == DialogResult.OK)
            {
                if (fc.GetSelectedConfig().name != "")
                {
                    textBox1.Text = fc.GetSelectedConfig().name;
                    // The whole configuration object replaces factory, and its name goes into
                    // textBox1, which OnStartClick checks first.
                    factory = fc.GetSelectedConfig();
                    Logger.log("FactoryControl: user selected " + textBox1.Text + " in OnSelectClick");
                }
                else
                {
                    if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("fr"))
                        MessageBox.Show("Vous n'avez pas complété le nom de la configuration. ",
                            "Erreur Configuration", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("de"))
                        MessageBox.Show("Sie haben nicht den Namen der Konfiguration abgeschlossen. ",
                            "Konfiguration Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("it"))
                        MessageBox.Show("Non hai completato il nome della configurazione. ",
                            "Errore Configurazione", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("es"))
                        MessageBox.Show("Usted no ha completado el nombre de la configuración. ",
                            "Error Configuración", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else
                        MessageBox.Show("You did not complete the name for the configuration. ", "Configuration Error",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// The button's caption also serves as run state: "Start" begins a new run, and any other
        /// caption (set to "Stop" once a run begins) cancels it.
        /// </summary>
        private void OnStartClick(object sender, EventArgs e)
        {
            // check if it is starting by user or by cancel
            if (button7.Text == "Start")
            {
                this.progressBar2.Value = 0;
                // Clearing happens before validation, so a rejected start still leaves an empty
                // view with progress 0.
                ClearLedsAndText();
                // check the configuration name
                if (this.textBox1.Text == "" || factory.name == "" || factory.name.Equals("unknown"))
                {
                    if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("fr"))
                        MessageBox.Show("Vous n'avez pas séléctionné une configuration usine valide. ", "Erreur Configuration",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("de"))
                        MessageBox.Show("Sie haben keine gültige Konfiguration ausgewählt. ", "Konfiguration Fehler",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("it"))
                        MessageBox.Show("Non hai selezionato una configurazione valida. ", "Error Configurazione",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("es"))
                        MessageBox.Show("No ha seleccionado una configuración válida. ", "Error Configuración ",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else
                        MessageBox.Show("You did not select a valid factory configuration. ", "Configuration Error",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Logger.log("FactoryControl: no valid configuration selected in OnStartClick");
                }
                else if (this.textBox8.Text == "")
                {
                    if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("fr"))
                        MessageBox.Show("Vous n'avez pas complété le numéro de série. ", "Erreur Configuration",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("de"))
                        MessageBox.Show("Sie haben nicht den seriennummer abgeschlossen. ", "Konfiguration Fehler",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("it"))
                        MessageBox.Show("Non hai completato il numero di serie. ", "Errore Configurazione",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("es"))
                        MessageBox.Show("Usted no ha completado el numero de serie. ", "Error Configuración",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else
                        MessageBox.Show("You did not fill in the serial number. ", "Configuration Error",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Logger.log("FactoryControl: no valid serial number in OnStartClick");
                }
                else
                {
                    // reset the sequencing variable
                    sequence = 0;
                    // The serial number is fixed when the run starts; editing textBox8 during a
                    // run has no effect until the next Start.
                    this.serialNum = this.textBox8.Text;
                    FactoryTestResult = true;
                    // From here the button acts as Stop. The end and failure paths below and in
                    // the event handlers set the caption back to Start.
                    this.button7.Text = "Stop";
                    this.progressBar2.Value = 10;
                    Application.DoEvents();

                    // start the sequence
                    if (StartLoadSequence())
                    {
                        Logger.log("FactoryControl: StartLoadSequence ok in OnStartClick");
                        // Programming ends at 40 and 50 marks the start of calibration; the
                        // sequence value 4 set below tells the Stop branch that calibration is the
                        // active child.
                        this.progressBar2.Value = 50;
                        this.textBox5.Text = calibration.Parameters_Name;
                        System.Threading.Thread.Sleep(200);
                        this.sequence = 4;
                        // If the calibration control does not start, the run is reset here.
                        // Otherwise the run continues in onCalibrationTestEnd when that control
                        // raises its end event.
                        if (!calibrationControl2.StartIt(calibration, false))
                        {
                            Logger.log("FactoryControl: error calibrationControl2.StartIt in OnStartClick");
                            FactoryTestResult = false;
                            this.button7.Text = "Start";
                            this.progressBar2.Value = 0;
                            ClearLedsAndText();
                        }
                    }
                    else
                    {
                        Logger.log("FactoryControl: error StartLoadSequence in OnStartClick");
                        if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("fr"))
                            MessageBox.Show("Une erreur est survenue lors de la programmation de l'outil. ", "Erreur",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("de"))
                            MessageBox.Show("Fehler beim Programmieren der Werkzeug.", "Fehler programmierung",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("it"))
                            MessageBox.Show("Si è verificato un errore durante la programmazione di Strumento.", "Errore de programmazione",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("es"))
                            MessageBox.Show("Se ha producido un error durante la programación de la Herramienta.", "Error de programación",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        else
                            MessageBox.Show("An error has occured during tool programming. ", "Error",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        FactoryTestResult = false;
                        this.button7.Text = "Start";
                        this.progressBar2.Value = 0;
                        ClearLedsAndText();
                    }
                }
            }
            else
            {
                // Stop calls StartIt on the child that is active at step 4 or 5, with the same
                // arguments as the start call. At any other step only the local reset and a device
                // reset take place.
                if (sequence == 4)
                {
                    Logger.log("FactoryControl: user stop in StartLoadSequence in OnStartClick");
                    calibrationControl2.StartIt(calibration, false);
                }
                else if (sequence == 5)
                {
                    Logger.log("FactoryControl: user stop in StartLoadSequence in OnStartClick");
                    pressureSensorControl2.StartIt(calibration, false);
                }
                sequence = 0;
                this.button7.Text = "Start";
                this.progressBar2.Value = 0;
                this.ClearLedsAndText();
                // The device reset reply is ignored on cancel.
                this.usb.DeviceReset();
            }
        }

        /// <summary>
        /// Runs when the calibration control reports its end. It marks calibration done (60),
        /// writes the new limits to the tool (70), arms the polling timer and starts the pressure
        /// test.
        /// </summary>
        private void onCalibrationTestEnd()
        {
            Logger.log("FactoryControl: entering in onCalibrationTestEnd");
            progressBar2.Value = 60;
            ledControl4.Set(true);
            textBox6.Text = calibration.Parameters_Name;
            textBox6a.Text = calibration.Parameters_Name;
            Application.DoEvents();
            Logger.log("FactoryControl: ApplyCalibration in onCalibrationTestEnd");
            ApplyCalibration();
            this.progressBar2.Value = 70;
            this.sequence = 5;
            // Cleared before StartIt so that a flag left from an earlier run cannot trigger the
            // diagnostic at once. The timer is running before the pressure test starts, so an end
            // that arrives straight away is still picked up.
            this.isTestFinished = false;
            this.mTimer.Enabled = true;
            Logger.log("FactoryControl: starting timer in onCalibrationTestEnd");
            this.mTimer.Start();
            // A pressure test that does not start resets the view and the caption right here;
            // onPressureTestEnd is then not expected.
            if (!pressureSensorControl2.StartIt(calibration, false))
            {
                Logger.log("FactoryControl: error pressureSensorControl2.StartIt in onCalibrationTestEnd");
                FactoryTestResult = false;
                this.button7.Text = "Start";
                this.progressBar2.Value = 0;
                ClearLedsAndText();
                Application.DoEvents();
            } 
        }

        /// <summary>
        /// Only raises the flag. The leakage check and the diagnostic start happen in
        /// FactoryControl_Tick, which runs on the UI thread because mTimer is a Windows Forms
        /// timer.
        /// </summary>
        private void onPressureTestEnd()
        {
            Logger.log("FactoryControl: isTestFinished set true in onPressureTestEnd");
            this.isTestFinished = true;
        }

        /// <summary>
        /// While the flag is false each tick does nothing. The timer is stopped before
        /// GotoDiagnostic, so the diagnostic runs once per pressure end.
        /// </summary>
        void FactoryControl_Tick(object sender, EventArgs e)
        {
            if (this.isTestFinished)
            {
                Logger.log("FactoryControl: isTestFinished true in FactoryControl_Tick");
                // The flag is cleared before GotoDiagnostic, so the step is used up even while
                // GotoDiagnostic waits on a modal message box.
                this.isTestFinished = false;
                this.mTimer.Enabled = false;
                this.mTimer.Stop();
                GotoDiagnostic();
            }           
        }

        /// <summary>
        /// Judges the pressure test by TestLeakageValue. On a pass it lights both leakage LEDs and
        /// starts the diagnostic, whose end is handled by onDiagnosticTestEnd. On a fail, or if the
        /// diagnostic does not start, it shows a message and resets the run.
        /// </summary>
        private void GotoDiagnostic()
        {
            progressBar2.Value = 80;
            // The leakage verdict comes from the pressure control itself; this class sets no
            // limits of its own.
            if (pressureSensorControl2.TestLeakageValue())
            {
                Logger.log("FactoryControl: pressureSensorControl2.TestLeakageValue ok in GotoDiagnostic");
                ledControl5.Set(true);
                ledControl5a.Set(true);
                Application.DoEvents();
                // textBox9 is filled before the diagnostic runs, so it names the calibration set
                // in use rather than showing a result.
                textBox9.Text = calibration.Parameters_Name;
                // Run the diagnostic
                if (!diagnosticControl2.StartIt(calibration))
                {
                    if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("fr"))
                        MessageBox.Show("Echec du test de vérification. ", "Erreur Test",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("de"))
                        MessageBox.Show("Gescheiterte Überprüfungstest. ", "Test Fehler",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("it"))
                        MessageBox.Show("Test di verifica non riuscita. ", "Test Errore",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("es"))
                        MessageBox.Show("Prueba de verificación Error. ", "Prueba Error",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else
                        MessageBox.Show("Verification test has failed. ", "Test Error",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Logger.log("FactoryControl: error diagnosticControl2.StartIt in GotoDiagnostic");
                    // The verification LED is marked failed just before ClearLedsAndText switches
                    // every LED off again.
                    ledControl6.Set(false);
                    FactoryTestResult = false;
                    this.button7.Text = "Start";
                    this.progressBar2.Value = 0;
                    ClearLedsAndText();
                    Application.DoEvents();
                }
            }
            else
            {
                // Leakage test failed
                if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("fr"))
                    MessageBox.Show("Echec du test de fuite. ", "Erreur Test",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("de"))
                    MessageBox.Show("Gescheiterte Dichtheitsprüfung Druck. ", "Test Fehler",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("it"))
                    MessageBox.Show("Test di tenuta di pressione non riuscita. ", "Test Errore",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("es"))
                    MessageBox.Show("Prueba de fugas de presión Error. ", "Prueba Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                    MessageBox.Show("Leakage test has failed. ", "Test Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                Logger.log("FactoryControl: error pressureSensorControl2.TestLeakageValue in GotoDiagnostic");
                // Both leakage LEDs are marked failed, then cleared again a few lines below by
                // ClearLedsAndText.
                FactoryTestResult = false;
                ledControl5.Set(false);
                ledControl5a.Set(false);
                this.button7.Text = "Start";
                this.progressBar2.Value = 0;
                ClearLedsAndText();
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Final step of a run. When the diagnostic passed, it exports the results and shows OK
        /// with ledControl20 and 100; in both outcomes it ends with the same reset to idle after
        /// the operator closes the message box.
        /// </summary>
        private void onDiagnosticTestEnd()
        {
            progressBar2.Value = 90;
            Logger.log("FactoryControl: entering in onDiagnosticTestEnd");
            // Each raise of OnDiagnosticUpdate runs this whole handler, including the export and
            // the final reset.
            if (diagnosticControl2.TestResult)
            {
                Logger.log("FactoryControl: diagnosticControl2.TestResult ok in onDiagnosticTestEnd");
                ledControl6.Set(true);
                Application.DoEvents();
                Logger.log("FactoryControl: ExportTool in onDiagnosticTestEnd");
                // Export runs only after a passed diagnostic; a failed diagnostic sends nothing to
                // the database.
                if (ExportTool())
                {
                    // textBox7 shows OK only when the export succeeded; a failed export leaves it
                    // empty and marks ledControl20 as failed.
                    textBox7.Text = "OK";
                    ledControl20.Set(true);
                    progressBar2.Value = 100;
                    Application.DoEvents();
                    if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("fr"))
                        MessageBox.Show("Terminé avec succès. ", "Fin",
                           MessageBoxButtons.OK, MessageBoxIcon.Information);
                    else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("de"))
                        MessageBox.Show("Erfolgreich abgeschlossen. ", "End",
                           MessageBoxButtons.OK, MessageBoxIcon.Information);
                    else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("it"))
                        MessageBox.Show("Completato con successo. ", "Fine",
                           MessageBoxButtons.OK, MessageBoxIcon.Information);
                    else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("es"))
                        MessageBox.Show("Completado con éxito. ", "End",
                           MessageBoxButtons.OK, MessageBoxIcon.Information);
                    else
                        MessageBox.Show("Finished successfully. ", "End",
                           MessageBoxButtons.OK, MessageBoxIcon.Information);
                    Logger.log("FactoryControl: end test OK in onDiagnosticTestEnd");
                }
                else
                {
                    textBox7.Text = "";
                    ledControl20.Set(false);
                    progressBar2.Value = 100;
                    Application.DoEvents();
                    if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("fr"))
                        MessageBox.Show("Echec de l'exportation des données. ", "Erreur Test",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("de"))
                        MessageBox.Show("Datenexport ist fehlgeschlagen. ", "Export Fehler",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("it"))
                        MessageBox.Show("Esportazione dei dati è Impossibile. ", "Errore Test",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("es"))
                        MessageBox.Show("Exportación de datos ha fallado. ", "Exportación Error",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else
                        MessageBox.Show("Data export has failed. ", "Export Error",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Logger.log("FactoryControl: error ExportTool in onDiagnosticTestEnd");
                }
            } 
            else 
            {
                // A failed diagnostic still takes the bar to 100 before the message, so 100 means
                // the run reached its end rather than that it passed.
                ledControl6.Set(false);
                progressBar2.Value = 100;
                Application.DoEvents();
                if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("fr"))
                    MessageBox.Show("Echec du test de vérification. ", "Erreur Test",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("de"))
                    MessageBox.Show("Gescheiterte Überprüfungstest. ", "Test Fehler",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("it"))
                    MessageBox.Show("Test di verifica non riuscita. ", "Test Errore",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                else if (CrimpControlSoftware.Properties.Settings.Default.language.Contains("es"))
                    MessageBox.Show("Prueba de verificación Error. ", "Prueba Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                    MessageBox.Show("Verification test has failed. ", "Test Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                Logger.log("FactoryControl: diagnosticControl2.TestResult failed in onDiagnosticTestEnd");
            }
            // This reset runs whether the run passed or failed, so the 100 and the lit LEDs stay
            // on screen only while the modal message box above is open.
            this.sequence = 0;
            FactoryTestResult = false;
            this.button7.Text = "Start";
            this.progressBar2.Value = 0;
            ClearLedsAndText();
        }

        /// <summary>
        /// Applies ThemeReader colours when the control loads. Buttons placed directly on this
        /// control become flat with theme colours and no border. Text boxes, labels, check boxes,
        /// numeric fields and combo boxes directly inside a GroupBox on this control get theme
        /// colours.
        /// </summary>
        private void FactoryLoad(object sender, EventArgs e)
        {
            ThemeReader themes = new ThemeReader();
            // Only the direct children of this control are scanned, and a GroupBox's own children
            // only one level deep; other direct children and anything nested deeper keep their
            // designer colours.
            foreach (Control ctrl in this.Controls)
            {
                GroupBox aBox = ctrl as GroupBox;
                if (aBox != null)
                {
                    // A child can match more than one of the type tests below only if it derives
                    // from several of these types; each matching test applies its colours in turn.
                    foreach (Control child in aBox.Controls)
                    {
                        TextBox text = child as TextBox;
                        if (text != null)
                        {
                            text.BackColor = themes.backText;
                            text.ForeColor = themes.foreText;
                        }
                        Label label = child as Label;
                        if (label != null)
                        {
                            label.ForeColor = themes.foreChild;
                        }
                        CheckBox check = child as CheckBox;
                        if (check != null)
                        {
                            check.ForeColor = themes.foreChild;
                        }
                        NumericUpDown numu = child as NumericUpDown;
                        if (numu != null)
                        {
                            numu.BackColor = themes.backPanel;
                            numu.ForeColor = themes.forePanel;
                        }
                        ComboBox combo = child as ComboBox;
                        if (combo != null)
                        {
                            combo.BackColor = themes.backPanel;
                            combo.ForeColor = themes.forePanel;
                        }
                    }
                }
                Button butt = ctrl as Button;
                if (butt != null)
                {
                    butt.BackColor = themes.backButton;
                    // The border colour is set equal to the back colour and its size to 0, so the
                    // flat button shows no outline.
                    butt.FlatAppearance.BorderColor = themes.backButton;
                    butt.FlatAppearance.BorderSize = 0;
                    butt.FlatStyle = FlatStyle.Flat;
                    butt.ForeColor = themes.foreButton;
                }
            }
        }

        #endregion
    }
}
