/*
 * Talks to a tool attached through a single FTDI USB serial chip, using the FTD2XX_NET wrapper to
 * find it, query it, drive its pins and exchange short text commands. Every device method
 * enumerates the FTDI devices and opens only the first one by its serial number. It then acts only
 * when that chip is an FT232R, and closes the handle before returning, so no connection is kept
 * between calls. The settings path runs WaitPort, then getSerialPort, then the command methods:
 * DeviceRead and DeviceReadCrimp feed DeviceToSettings, and SettingsToDevice feeds DeviceErase
 * followed by DeviceWrite. Failures come back as strings containing "Failed", as empty strings, as
 * null or as false, depending on the method.
 */
using System.Threading;
using System.IO.Ports;
using System;
using System.Windows.Forms;
using FTD2XX_NET;

namespace CrimpControlSoftware
{
    /// <summary>
    /// Wraps the tool's USB link. Its only state is two fields. baudrate (19200) is applied to the
    /// port by every command method before any bytes are sent. flashsize (105) is both the number
    /// of characters DeviceRead asks for and the exact length DeviceReadSettings requires of the
    /// settings frame. Because each method opens and closes its own handle, calls do not share a
    /// port. They still follow one another in time, and several callers sleep between them so the
    /// tool can answer.
    /// </summary>
    public class USBManager
    {

        // serial config
        private uint baudrate = 19200;

        // device data config
        private uint flashsize = 105; 


        /// <summary>
        /// Sets nothing up; the two fields keep their initial values, and no device is opened until
        /// a method is called.
        /// </summary>
        public USBManager()
        {
            
        }

        /// <summary>
        /// Returns the COM port name Windows gave the first FTDI device, such as "COM3". On any
        /// failure it returns a message containing "Failed", which WaitPort checks for with
        /// Contains. Exceptions raised by the wrapper are not caught here; WaitPort catches them
        /// around each call.
        /// </summary>
        public string getSerialPort()
        {

            Logger.log("USBManager: entering getSerialPort");

            uint numDevices = 0;
            FTDI.FT_STATUS ftStatus = FTDI.FT_STATUS.FT_OK;

            // A fresh wrapper object per call; the enumeration calls below work on it before any
            // device is open.
            FTDI myFtdiDevice = new FTDI();

            // Determine the number of FTDI devices connected to the machine
            ftStatus = myFtdiDevice.GetNumberOfDevices(ref numDevices);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error GetNumberOfDevices in getSerialPort");
                // The status enum's name is embedded in the message, so callers see which driver
                // call failed while still matching on "Failed".
                return ("Failed to get number of devices (error " + ftStatus.ToString() + ")");
            }

            Logger.log("USBManager: found " + Convert.ToString(numDevices) + "devices GetNumberOfDevices in getSerialPort");

            // Check if at least one device is connected
            if (numDevices == 0)
            {
                Logger.log("USBManager: no device found in GetNumberOfDevices in getSerialPort");
                // Zero devices is reported before the device list is allocated, so a zero-length
                // array is never created or indexed.
                return ("Failed. No Devices found.");
            }

            // Allocate storage for device info list
            FTDI.FT_DEVICE_INFO_NODE[] ftdiDeviceList = new FTDI.FT_DEVICE_INFO_NODE[numDevices];

            // Populate our device list
            ftStatus = myFtdiDevice.GetDeviceList(ftdiDeviceList);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error GetDeviceList in getSerialPort");
                return ("Failed to get device list (error " + ftStatus.ToString() + ")");
            }
            

            // open the detected port
            Logger.log("USBManager: opening " + ftdiDeviceList[0].SerialNumber + " in getSerialPort");
            // Only the first entry of the list is opened; with two FTDI devices plugged in, the
            // order returned by GetDeviceList decides which one is used.
            ftStatus = myFtdiDevice.OpenBySerialNumber(ftdiDeviceList[0].SerialNumber);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error OpenBySerialNumber in getSerialPort");
                // The open failed, so there is no handle to close and the method returns straight
                // away.
                return ("Failed to open device (error " + ftStatus.ToString() + ")");
            }

            // set default
            string comport = "Failed";

            // find the COM port if device is FT232
            if (ftdiDeviceList[0].Type == FTDI.FT_DEVICE.FT_DEVICE_232R)
            {

                // GetCOMPort needs an open handle, which is why the device is opened above even
                // though nothing is written to it.
                ftStatus = myFtdiDevice.GetCOMPort(out comport);

                // Check status
                if (ftStatus != FTDI.FT_STATUS.FT_OK)
                {
                    myFtdiDevice.Close();
                    Logger.log("USBManager: error GetCOMPort in getSerialPort");
                    // The handle is closed before this return because it was opened successfully;
                    // the message text repeats the device-list wording although the COM port
                    // lookup is what failed.
                    return ("Failed to get device list (error " + ftStatus.ToString() + ")");
                }

                Logger.log("USBManager: found port " + comport + " GetNumberOfDevices in getSerialPort");

            }

            // close the port
            myFtdiDevice.Close();

            // For a chip other than FT232R no lookup is done and the default "Failed" comes back,
            // which WaitPort treats the same as a missing device.
            return comport;
        }


        /// <summary>
        /// Looks for the tool. If the first lookup finds no port or throws, it polls again every
        /// 200 ms for up to 100 tries, about 20 seconds, while showing a progress dialog. When no
        /// port is found it shows a message in the language from the settings. This method returns
        /// nothing; callers call getSerialPort again afterwards.
        /// </summary>
        public void WaitPort() {

            Logger.log("USBManager: start WaitPort");

            string detectedPort = "";

            // try to find the FTDI port right off
            try
            {
                // A first attempt without a dialog, so a tool that is already connected is found
                // with no visible delay.
                detectedPort = getSerialPort();
            }
            catch
            {
                detectedPort = "";
            }

            // if FTDI not found, try to wait for the port to be detected during 20 seconds
            if (detectedPort.Equals("") || detectedPort.Contains("Failed"))
            {
                // The dialog is created only when the first attempt failed, and the finally block
                // below always closes it, even if a retry throws.
                ProgressForm progressForm = new ProgressForm();

                string message = "Tool search in progress...";
                // These tests are separate ifs rather than else-ifs, so when a language setting
                // contains more than one of the codes, the last match in the order fr, de, it, es
                // decides the text; with none of them the English default stays.
                if (Properties.Settings.Default.language.Contains("fr"))
                {
                    message = "Recherche de l'outil en cours...";
                }
                if (Properties.Settings.Default.language.Contains("de"))
                {
                    message = "Suchfunktion im Gange...";
                }
                if (Properties.Settings.Default.language.Contains("it"))
                {
                    message = "Cerca strumento in corso...";
                }
                if (Properties.Settings.Default.language.Contains("es"))
                {
                    message = "Herramienta de búsqueda en curso...";
                }
                // The dialog is shown before the polling loop starts, and the loop blocks this
                // thread with Sleep between tries, so the progress updates come from the same
                // thread.
                progressForm.SetupAndShow(null, message, true, true);

                try
                {

                    // iRetry counts tries, from 0 to 99; nbSeconds turns the count into whole
                    // seconds at five tries per second, matching the 200 ms sleep below.
                    int iRetry = 0;
                    int nbSeconds = 0;
                    // The loop stops as soon as a port name without "Failed" arrives, or after 100
                    // tries, about 20 seconds of sleeping plus the time spent in getSerialPort.
                    while ((detectedPort.Equals("") || detectedPort.Contains("Failed")) && (iRetry < 100))
                    {
                        try
                        {
                            // Exceptions from the driver wrapper are swallowed and count as "not
                            // found", so an unplug during enumeration only costs one try.
                            detectedPort = getSerialPort();
                        }
                        catch
                        {
                            detectedPort = "";
                        }

                        // Integer division: tries 0–4 give 0, tries 5–9 give 1, and the last try,
                        // 99, gives 19.
                        nbSeconds = iRetry / 5;
                        // The first argument is seconds divided by 10, so it reaches 1.0 at try 50
                        // and 1.9 at try 99; the label reads "0 sec." up to "19 sec.".
                        progressForm.ShowProgress(nbSeconds / 10.0, nbSeconds + " sec.");

                        iRetry++;
                        // The sleep also runs after a successful try, so a found port costs one
                        // extra 200 ms before the loop exits.
                        System.Threading.Thread.Sleep(200);
                        Logger.log("USBManager: portname is " + detectedPort + "try= " + Convert.ToString(iRetry) + " in WaitPort");
                    }
                }
                finally{
                   // Closes the progress dialog whether the loop ended by finding the port, by
                   // running out of tries or by an exception.
                   progressForm.Finish();
                }
                
            }


            // if FTDI not found, display error and reset portname
            if (detectedPort.Equals("") || detectedPort.Contains("Failed"))
            {
                // Clears the failure text, though the local is not used afterwards; the
                // user-visible result is the message box below.
                detectedPort = "";

                // tell the user the tool is not connected
                if (Properties.Settings.Default.language.Contains("fr"))
                {
                    // The error dialog uses an else-if chain, so here the first match in the order
                    // fr, de, it, es wins and English is the fallback.
                    MessageBox.Show("L'outil ne répond pas. Vérifiez que l'outil est connecté au port USB.", "Erreur USB", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (Properties.Settings.Default.language.Contains("de"))
                {
                    MessageBox.Show("Das Tool reagiert nicht. Stellen Sie sicher, dass das Werkzeug, um den USB-Port angeschlossen ist.", "USB Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (Properties.Settings.Default.language.Contains("it"))
                {
                    MessageBox.Show("Lo strumento non risponde. Assicurarsi che lo strumento sia collegato alla porta USB.", "Errore USB", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (Properties.Settings.Default.language.Contains("es"))
                {
                    MessageBox.Show("La herramienta no responde. Asegúrese de que la herramienta se conecta al puerto USB.", "Error USB", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    MessageBox.Show("The tool does not reply. Check the tool is connected on USB port. ", "USB error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                Logger.log("USBManager: port not found in WaitPort");
            }
        }


        /// <summary>
        /// Returns the serial number of the first FTDI device, following the same
        /// enumerate-open-check pattern as getSerialPort. Every failure string contains "Failed",
        /// and a chip other than FT232R yields the default "Failed".
        /// </summary>
        public string GetSerialNumber()
        {
            uint numDevices = 0;
            FTDI.FT_STATUS ftStatus = FTDI.FT_STATUS.FT_OK;

            FTDI myFtdiDevice = new FTDI();

            // Determine the number of FTDI devices connected to the machine
            ftStatus = myFtdiDevice.GetNumberOfDevices(ref numDevices);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error GetNumberOfDevices in GetSerialNumber");
                return ("Failed to get number of devices (error " + ftStatus.ToString() + ")");
            }

            // Check if at least one device is connected
            if (numDevices == 0)
            {
                Logger.log("USBManager: no device found in GetNumberOfDevices in GetSerialNumber");
                return ("Failed. No Devices found.");
            }

            // Allocate storage for device info list
            FTDI.FT_DEVICE_INFO_NODE[] ftdiDeviceList = new FTDI.FT_DEVICE_INFO_NODE[numDevices];

            // Populate our device list
            ftStatus = myFtdiDevice.GetDeviceList(ftdiDeviceList);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error GetDeviceList in GetSerialNumber");
                return ("Failed to get device list (error " + ftStatus.ToString() + ")");
            }
            
            // open the detected port
            Logger.log("USBManager: opening " + ftdiDeviceList[0].SerialNumber + " in GetSerialNumber");
            ftStatus = myFtdiDevice.OpenBySerialNumber(ftdiDeviceList[0].SerialNumber);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error OpenBySerialNumber in GetSerialNumber");
                return ("Failed to open device (error " + ftStatus.ToString() + ")");
            }

            // set default
            string serial = "Failed";

            // get serial number if device is FT232
            if (ftdiDeviceList[0].Type == FTDI.FT_DEVICE.FT_DEVICE_232R)
            {
                // Reads the serial number through the open handle; the enumeration entry already
                // holds one, and this call fetches it again from the device.
                ftStatus = myFtdiDevice.GetSerialNumber(out serial);
                if (ftStatus != FTDI.FT_STATUS.FT_OK)
                {
                    myFtdiDevice.Close();
                    return ("Failed to get device list (error " + ftStatus.ToString() + ")");

                }
            }

            // close the de vice
            myFtdiDevice.Close();

            // The handle is closed above on every path that opened it and reaches here.
            return serial;
        }

        /// <summary>
        /// Returns the description string of the first FTDI device, the same field DeviceWriteInfo
        /// rewrites as partName|serialID|version. Errors and a chip other than FT232R return text
        /// containing "Failed".
        /// </summary>
        public string GetDescription()
        {
            uint numDevices = 0;
            FTDI.FT_STATUS ftStatus = FTDI.FT_STATUS.FT_OK;

            FTDI myFtdiDevice = new FTDI();

            // Determine the number of FTDI devices connected to the machine
            ftStatus = myFtdiDevice.GetNumberOfDevices(ref numDevices);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error GetNumberOfDevices in GetDescription");
                return ("Failed to get number of devices (error " + ftStatus.ToString() + ")");
            }

            // Check if at least one device is connected
            if (numDevices == 0)
            {
                Logger.log("USBManager: no device found in GetNumberOfDevices in GetDescription");
                return ("Failed. No Devices found.");
            }

            // Allocate storage for device info list
            FTDI.FT_DEVICE_INFO_NODE[] ftdiDeviceList = new FTDI.FT_DEVICE_INFO_NODE[numDevices];

            // Populate our device list
            ftStatus = myFtdiDevice.GetDeviceList(ftdiDeviceList);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error GetDeviceList in GetDescription");
                return ("Failed to get device list (error " + ftStatus.ToString() + ")");
            }

            // open the detected port
            Logger.log("USBManager: opening " + ftdiDeviceList[0].SerialNumber + " in GetDescription");
            ftStatus = myFtdiDevice.OpenBySerialNumber(ftdiDeviceList[0].SerialNumber);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error OpenBySerialNumber in GetDescription");
                return ("Failed to open device (error " + ftStatus.ToString() + ")");
            }

            // set default
            string description = "Failed";

            // get description if device is FT232
            if (ftdiDeviceList[0].Type == FTDI.FT_DEVICE.FT_DEVICE_232R)
            {
                // GetDescription fills the string through a ref argument, overwriting the "Failed"
                // default only when the call succeeds.
                ftStatus = myFtdiDevice.GetDescription(ref description);
                if (ftStatus != FTDI.FT_STATUS.FT_OK)
                {
                    myFtdiDevice.Close();
                    return ("Failed to get device list (error " + ftStatus.ToString() + ")");

                }
            }

            // close the de vice
            myFtdiDevice.Close();

            // After DeviceWriteInfo has stored "A|B|C", this returns "A|B|C", and callers can
            // split it on '|'.
            return description;
        }



        /// <summary>
        /// Drives the chip's CBUS pins in bit-bang mode through three fixed pin patterns with
        /// pauses, leaving them in a final pattern. It returns "OK" on success; any failed step
        /// closes the device and returns a "Failed" message. DeviceReset runs the same three-step
        /// shape with a different middle pattern and shorter pauses.
        /// </summary>
        public string SwitchToFlashMode()
        {

            // open port
            uint numDevices = 0;
            FTDI.FT_STATUS ftStatus = FTDI.FT_STATUS.FT_OK;

            FTDI myFtdiDevice = new FTDI();

            // Determine the number of FTDI devices connected to the machine
            ftStatus = myFtdiDevice.GetNumberOfDevices(ref numDevices);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error GetNumberOfDevices in SwitchToFlashMode");
                return ("Failed to get number of devices (error " + ftStatus.ToString() + ")");
            }

            // Check if at least one device is connected
            if (numDevices == 0)
            {
                Logger.log("USBManager: no device found in GetNumberOfDevices in SwitchToFlashMode");
                return ("Failed. No Devices found.");
            }

            // Allocate storage for device info list
            FTDI.FT_DEVICE_INFO_NODE[] ftdiDeviceList = new FTDI.FT_DEVICE_INFO_NODE[numDevices];

            // Populate our device list
            ftStatus = myFtdiDevice.GetDeviceList(ftdiDeviceList);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error GetDeviceList in SwitchToFlash");
                return ("Failed to get device list (error " + ftStatus.ToString() + ")");
            }
            

            // open the detected port
            Logger.log("USBManager: opening " + ftdiDeviceList[0].SerialNumber + " in SwitchToFlashMode");
            ftStatus = myFtdiDevice.OpenBySerialNumber(ftdiDeviceList[0].SerialNumber);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error OpenBySerialNumber in SwitchToFlashMode");
                return ("Failed to open device (error " + ftStatus.ToString() + ")");
            }


            // bitbang procedure
            if (ftdiDeviceList[0].Type == FTDI.FT_DEVICE.FT_DEVICE_232R)
            {
                // A short pause right after opening, before the first pin change.
                Thread.Sleep(50);
                // Mode argument 0x20 selects CBUS bit-bang in the FTDI wrapper, and the first
                // argument is the pin pattern; the three patterns must be applied in this order.
                ftStatus = myFtdiDevice.SetBitMode(0xFF,0x20);
                if (ftStatus != FTDI.FT_STATUS.FT_OK)
                {
                    myFtdiDevice.Close();
                    Logger.log("USBManager: error BitBang CBUS 0xFF in SwitchToFlashMode");
                    return ("Failed to set BitBang CBUS (error " + ftStatus.ToString() + ")");
                }
                // Each pattern is held for 200 ms before the next, so the whole sequence takes at
                // least 650 ms.
                Thread.Sleep(200);

                // Only the middle pattern differs from DeviceReset, where 0xF8 is used instead.
                ftStatus = myFtdiDevice.SetBitMode(0xF2, 0x20);
                if (ftStatus != FTDI.FT_STATUS.FT_OK)
                {
                    myFtdiDevice.Close();
                    Logger.log("USBManager: error BitBang CBUS 0xF2 in SwitchToFlashMode");
                    return ("Failed to set BitBang CBUS (error " + ftStatus.ToString() + ")");
                }
                Thread.Sleep(200);

                // Both sequences end on the same final pattern 0xF0.
                ftStatus = myFtdiDevice.SetBitMode(0xF0, 0x20);
                if (ftStatus != FTDI.FT_STATUS.FT_OK)
                {
                    myFtdiDevice.Close();
                    Logger.log("USBManager: error BitBang CBUS 0xF0 in SwitchToFlashMode");
                    return ("Failed to set BitBang CBUS (error " + ftStatus.ToString() + ")");
                }
                // The last pause happens while the handle is still open, so the final pattern is
                // in place for at least 200 ms before Close.
                Thread.Sleep(200);
            }
            else
            {
                myFtdiDevice.Close();
                // A chip other than FT232R is rejected outright here, unlike getSerialPort, which
                // only falls back to the "Failed" default.
                return ("Failed Device connected is not FT232R - Device is not compatible");
            }
            
            myFtdiDevice.Close();
            // "OK" is the only success value; callers can compare it exactly.
            return ("OK");
        }

        /// <summary>
        /// Runs the three-step CBUS bit-bang sequence 0xFF, 0xF8, 0xF0 with 100, 100 and 200 ms
        /// pauses. It shares the enumerate-open pattern and the "OK" or "Failed" results of
        /// SwitchToFlashMode, and differs only in the middle pattern and the timing.
        /// </summary>
        public string DeviceReset()
        {

            // open port
            uint numDevices = 0;
            FTDI.FT_STATUS ftStatus = FTDI.FT_STATUS.FT_OK;

            FTDI myFtdiDevice = new FTDI();

            // Determine the number of FTDI devices connected to the machine
            ftStatus = myFtdiDevice.GetNumberOfDevices(ref numDevices);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error GetNumberOfDevices in DeviceReset");
                return ("Failed to get number of devices (error " + ftStatus.ToString() + ")");
            }

            // Check if at least one device is connected
            if (numDevices == 0)
            {
                Logger.log("USBManager: no device found in GetNumberOfDevices in DeviceReset");
                return ("Failed. No Devices found.");
            }

            // Allocate storage for device info list
            FTDI.FT_DEVICE_INFO_NODE[] ftdiDeviceList = new FTDI.FT_DEVICE_INFO_NODE[numDevices];

            // Populate our device list
            ftStatus = myFtdiDevice.GetDeviceList(ftdiDeviceList);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error GetDeviceList in DeviceReset");
                return ("Failed to get device list (error " + ftStatus.ToString() + ")");
            }


            // open the detected port
            Logger.log("USBManager: opening " + ftdiDeviceList[0].SerialNumber + " in DeviceReset");
            ftStatus = myFtdiDevice.OpenBySerialNumber(ftdiDeviceList[0].SerialNumber);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error OpenBySerialNumber in DeviceReset");
                return ("Failed to open device (error " + ftStatus.ToString() + ")");
            }


            // bitbang procedure
            if (ftdiDeviceList[0].Type == FTDI.FT_DEVICE.FT_DEVICE_232R)
            {
                Thread.Sleep(50);
                ftStatus = myFtdiDevice.SetBitMode(0xFF, 0x20);
                if (ftStatus != FTDI.FT_STATUS.FT_OK)
                {
                    myFtdiDevice.Close();
                    Logger.log("USBManager: error BitBang CBUS 0xFF in DeviceReset");
                    return ("Failed to set BitBang CBUS (error " + ftStatus.ToString() + ")");
                }
                Thread.Sleep(100);

                // The middle pattern is what sets this sequence apart from the one in
                // SwitchToFlashMode.
                ftStatus = myFtdiDevice.SetBitMode(0xF8, 0x20);
                if (ftStatus != FTDI.FT_STATUS.FT_OK)
                {
                    myFtdiDevice.Close();
                    Logger.log("USBManager: error BitBang CBUS 0xF8 in DeviceReset");
                    return ("Failed to set BitBang CBUS (error " + ftStatus.ToString() + ")");
                }
                Thread.Sleep(100);

                ftStatus = myFtdiDevice.SetBitMode(0xF0, 0x20);
                if (ftStatus != FTDI.FT_STATUS.FT_OK)
                {
                    myFtdiDevice.Close();
                    Logger.log("USBManager: error BitBang CBUS 0xF0 in DeviceReset");
                    return ("Failed to set BitBang CBUS (error " + ftStatus.ToString() + ")");
                }
                // The final hold is 200 ms, as in SwitchToFlashMode, while the first two holds are
                // 100 ms.
                Thread.Sleep(200);
            }
            else
            {
                myFtdiDevice.Close();
                // The message starts "Failed." with a period, unlike SwitchToFlashMode's "Failed
                // Device", so callers should test with Contains("Failed") rather than an exact
                // prefix.
                return ("Failed. Device connected is not FT232R - Device is not compatible");
            }
            
            myFtdiDevice.Close();
            return ("OK");
        }

        /// <summary>
        /// Asks the driver to cycle the USB port of the first FTDI device, which makes it drop off
        /// the bus and re-enumerate. It returns "OK" or a "Failed" message.
        /// </summary>
        public string DeviceRestart()
        {

            // open port
            uint numDevices = 0;
            FTDI.FT_STATUS ftStatus = FTDI.FT_STATUS.FT_OK;

            FTDI myFtdiDevice = new FTDI();

            // Determine the number of FTDI devices connected to the machine
            ftStatus = myFtdiDevice.GetNumberOfDevices(ref numDevices);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error GetNumberOfDevices in DeviceRestart");
                return ("Failed to get number of devices (error " + ftStatus.ToString() + ")");
            }

            // Check if at least one device is connected
            if (numDevices == 0)
            {
                Logger.log("USBManager: no device found in GetNumberOfDevices in DeviceRestart");
                return ("Failed. No Devices found.");
            }

            // Allocate storage for device info list
            FTDI.FT_DEVICE_INFO_NODE[] ftdiDeviceList = new FTDI.FT_DEVICE_INFO_NODE[numDevices];

            // Populate our device list
            ftStatus = myFtdiDevice.GetDeviceList(ftdiDeviceList);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error GetDeviceList in DeviceRestart");
                return ("Failed to get device list (error " + ftStatus.ToString() + ")");
            }


            // open the detected port
            Logger.log("USBManager: opening " + ftdiDeviceList[0].SerialNumber + " in DeviceRestart");
            ftStatus = myFtdiDevice.OpenBySerialNumber(ftdiDeviceList[0].SerialNumber);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error OpenBySerialNumber in DeviceRestart");
                return ("Failed to open device (error " + ftStatus.ToString() + ")");
            }


            // Only an FT232R is cycled; any other chip skips the cycle yet still reaches the "OK"
            // return below.
            if (ftdiDeviceList[0].Type == FTDI.FT_DEVICE.FT_DEVICE_232R)
            {
                // restart
                ftStatus = myFtdiDevice.CyclePort();
                if (ftStatus != FTDI.FT_STATUS.FT_OK)
                {
                    myFtdiDevice.Close();
                    Logger.log("USBManager: error CyclePort in DeviceRestart");
                    return ("Failed to restart device (error " + ftStatus.ToString() + ")");
                }
            }

            // Close runs after CyclePort, so it acts on a handle whose device has just been
            // cycled.
            myFtdiDevice.Close();
            return ("OK");
        }

        /// <summary>
        /// Accepts a frame only if it is made of decimal digits, so that the Convert calls in
        /// DeviceToSettings can parse every field. A 105-digit frame is far beyond int range, so
        /// TryParse fails and the character loop makes the decision.
        /// </summary>
        private bool checkDeviceData(string deviceFlash)
        {
            // check if contains only digits
            int parsedValue; 
            bool isInt = false;
            // Succeeds only for short strings that fit an int; for the normal 105-character frame
            // it returns false and the loop below runs.
            isInt = int.TryParse(deviceFlash, out parsedValue);
            if (!isInt) {
                // Returns false at the first character outside '0'..'9'; for example "12A4" stops
                // at index 2. An empty string runs no iterations and reaches true.
                for (int i = 0; i < deviceFlash.Length; i++)
                {
                    if (deviceFlash[i] < '0' || deviceFlash[i] > '9')
                    {
                        return false;
                    }
                }
            }
            // Reached either when TryParse succeeded or when every character was a digit.
            return true;

        }

        /// <summary>
        /// Maps a character position in the 105-character settings frame to the field name stored
        /// there, followed by CRLF, using the same offsets DeviceToSettings reads. For example,
        /// index 44 falls in 43..48 and yields "Time_Measure\r\n". An index of 105 or more matches
        /// no branch and returns just "\r\n".
        /// </summary>
        private string messageErrorFrame(int index)
        {
            string msg = "";
            // The tests run in ascending order, so each branch covers from the previous bound up
            // to one below its own; a negative index also lands in this first branch.
            if (index < 3)
            {
                msg = ("Battery_U_Nominal");
            }
            else if (index < 8)
            {
               msg=("Battery_U_High");
            }
            else if (index < 12)
            {
                msg=("Battery_U_Low");
            }
            else if (index < 16)
            {
                msg=("Battery_U_Cutoff");
            }
            else if (index < 20)
            {
                msg=("Motor_I_High");
            }
            else if (index < 24)
            {
                msg=("Motor_dI_High");
            }
            else if (index < 28)
            {
                msg=("Motor_I_Over");
            }
            else if (index < 33)
            {
                // Five-character fields start here: the crimp counters occupy 28..42 in three
                // blocks of five.
                msg = ("Crimps_number");
            }
            else if (index < 38)
            {
                msg = ("Crimps_servicing");
            }
            else if (index < 43)
            {
                msg=("Crimps_blocking");
            }
            else if (index < 49)
            {
                msg=("Time_Measure");
            }
            else if (index < 55)
            {
                msg =("Time_OverProtection");
            }
            else if (index < 56)
            {
                // Single-character flag and type fields (55, 56, 61, 62, 69, 70) each get a branch
                // whose bound is one above the previous one.
                msg =("Pressure_Enable");
            }
            else if (index < 57)
            {
                msg = ("Pressure_Type");
            }
            else if (index < 61)
            {
                msg = ("Pressure");
            }
            else if (index < 62)
            {
                msg = ("Decompression_Enable");
            }
            else if (index < 63)
            {
                msg = ("Decompression_Type");
            }
            else if (index < 69)
            {
                msg = ("Decompression_Time");
            }
            else if (index < 70)
            {
                msg = ("ReedSensor_Enable");
            }
            else if (index < 71)
            {
                msg = ("ReedSensor_Type");
            }
            else if (index < 75)
            {
                msg = ("ReedSensor");
            }
            else if (index < 79)
            {
                msg = ("Time_Disjunction");
            }
            else if (index < 83)
            {
                msg = ("Time_Cycle_Start");
            }
            else if (index < 87)
            {
                msg = ("Time_Crimp_Start");
            }
            else if (index < 91)
            {
                msg=("Time_Cycle_End");
            }
            else if (index < 93)
            {
                msg=("Time_Led");
            }
            else if (index < 95)
            {
                // This name carries a trailing space before the CRLF, unlike the others.
                msg = ("Temperature_Min ");
            }
            else if (index < 97)
            {
                msg=("Temperature_Max");
            }
            else if (index < 101)
            {
                msg=("Time_Shutdown");
            }
            else if (index < 105)
            {
                msg=("Motor_dI_Low");
            }

            // CRLF is appended so that several results can be concatenated into a multi-line
            // message.
            return (msg+"\r\n");
        }

        /// <summary>
        /// Parses the 105-digit frame from DeviceRead into a SettingsClass of display strings. Each
        /// field is cut at a fixed offset and width, turned into a number, and formatted back using
        /// the decimal separator of the user's culture. crimpcounter, the five digits from
        /// DeviceReadCrimp, is added to the stored crimp count. A non-digit in a numeric slice
        /// makes Convert throw, which DeviceReadSettings catches.
        /// </summary>
        private SettingsClass DeviceToSettings(string deviceFlash, string crimpcounter)
        {
            // split the device frame
            SettingsClass setDoc = new SettingsClass();
            
            // convert number regarding user computer
            double tmpdouble = 1.5;
            string dotString = Convert.ToString(tmpdouble);
            bool isDot = dotString.Contains(".");
            if (isDot==false)
            {
                // A culture that does not print '.' is assumed to use ','; any other separator is
                // not handled separately.
                dotString = ",";
            }
            else
            {
                dotString = ".";
            } 
            
            // DeviceRead
            // 105 char + CR + LF = 107 char
            setDoc.Battery_U_Nominal = (Convert.ToDouble(deviceFlash.Substring(0, 3) + dotString + deviceFlash.Substring(3, 1))).ToString("0.0").Replace(".", dotString); //4 char  3 digits + 1 decimal
            // Digits 4..7 "0245" become "024" + sep + "5", parse as 24.5 and format as "24.5" or
            // "24,5"; ToString("0.0") drops leading zeros, and the Replace only changes text when
            // the culture uses '.'.
            setDoc.Battery_U_High = (Convert.ToDouble(deviceFlash.Substring(4, 3) + dotString + deviceFlash.Substring(7, 1))).ToString("0.0").Replace(".", dotString); //4 char 3 digits + 1 decimal
            setDoc.Battery_U_Low = (Convert.ToDouble(deviceFlash.Substring(8, 3) + dotString + deviceFlash.Substring(11, 1))).ToString("0.0").Replace(".", dotString); //4 char 3 digits + 1 decimal
            setDoc.Battery_U_Cutoff = (Convert.ToDouble(deviceFlash.Substring(12, 3) + dotString + deviceFlash.Substring(15, 1))).ToString("0.0").Replace(".", dotString); //4 char  3 digits + 1 decimal
            setDoc.Motor_I_High = (Convert.ToDouble(deviceFlash.Substring(16, 3) + dotString + deviceFlash.Substring(19, 1))).ToString("0.0").Replace(".", dotString); //4 char 3 digits + 1 decimal
            setDoc.Motor_dI_High= (Convert.ToDouble(deviceFlash.Substring(20, 3) + dotString + deviceFlash.Substring(23, 1))).ToString("0.0").Replace(".", dotString); //4 char  3 digits + 1 decimal
            setDoc.Motor_I_Over= (Convert.ToDouble(deviceFlash.Substring(24, 3) + dotString + deviceFlash.Substring(27, 1))).ToString("0.0").Replace(".", dotString); //4 char  3 digits + 1 decimal
            // The stored count is added to the live counter: frame "00150" plus crimpcounter
            // "00020" gives "170"; a non-numeric crimpcounter throws.
            setDoc.Crimps_number = (Convert.ToInt32(deviceFlash.Substring(28, 5)) + Convert.ToInt32(crimpcounter)).ToString("0");//5 digit
            setDoc.Crimps_servicing = (Convert.ToInt32(deviceFlash.Substring(33, 5))).ToString("0");//5 digit
            setDoc.Crimps_blocking = (Convert.ToInt32(deviceFlash.Substring(38, 5))).ToString("0");//5 digit
            setDoc.Time_Measure = (Convert.ToInt32(deviceFlash.Substring(43, 6))).ToString("0");//6 digit
            setDoc.Time_OverProtection  = (Convert.ToInt32(deviceFlash.Substring(49, 6))).ToString("0");//6 digit
            // A flag digit of "0" means enabled, so "0" gives true and any other digit false;
            // SettingsToDevice writes the same inverted coding back.
            setDoc.Pressure_Enable = (deviceFlash.Substring(55, 1)=="0");//1 digit
            setDoc.Pressure_Type = (deviceFlash.Substring(56, 1));//1 digit
            // Pressure has two integer and two decimal digits: "1234" parses as 12.34 and is shown
            // with one decimal as "12.3" or "12,3".
            setDoc.Pressure = (Convert.ToDouble(deviceFlash.Substring(57, 2) + dotString + deviceFlash.Substring(59, 2))).ToString("0.0").Replace(".", dotString);//4char 2 digit +1 decimal
            setDoc.Decompression_Enable = (deviceFlash.Substring(61, 1) == "0");//1 digit
            setDoc.Decompression_Type= (deviceFlash.Substring(62, 1));//1 digit
            setDoc.Decompression_Time = (Convert.ToInt32(deviceFlash.Substring(63, 6))).ToString();//6 digit
            setDoc.ReedSensor_Enable = (deviceFlash.Substring(69, 1) == "0");//1 digit
            setDoc.ReedSensor_Type = (deviceFlash.Substring(70, 1));//1 digit
            setDoc.ReedSensor = (Convert.ToDouble(deviceFlash.Substring(71, 2) + dotString + deviceFlash.Substring(73, 2))).ToString("0.0").Replace(".", dotString);//4char 2 digit +1 decimal
            setDoc.Time_Disjunction = (Convert.ToInt32(deviceFlash.Substring(75, 4))).ToString("0");//4 digit
            setDoc.Time_Cycle_Start = (Convert.ToInt32(deviceFlash.Substring(79, 4))).ToString("0");//4 digit
            setDoc.Time_Crimp_Start = (Convert.ToInt32(deviceFlash.Substring(83, 4))).ToString("0");//4 digit
            setDoc.Time_Cycle_End = (Convert.ToInt32(deviceFlash.Substring(87, 4))).ToString("0");//4 digit
            setDoc.Time_Led = (Convert.ToInt32(deviceFlash.Substring(91, 2))).ToString("0");//2 digit
            // The frame holds the minimum temperature without its sign; "10" is read as -10, and
            // SettingsToDevice negates it again before writing.
            setDoc.Temperature_Min = (Convert.ToInt32("-"+deviceFlash.Substring(93, 2))).ToString("0");//2 digit
            setDoc.Temperature_Max = (Convert.ToInt32(deviceFlash.Substring(95, 2))).ToString("0");//2 digit
            setDoc.Time_Shutdown = (Convert.ToInt32(deviceFlash.Substring(97, 4))).ToString("0");//4 digit
            // Also stored unsigned: "0125" becomes "-012" + sep + "5", which is -12.5, shown as
            // "-12.5" or "-12,5".
            setDoc.Motor_dI_Low = (Convert.ToDouble("-"+deviceFlash.Substring(101, 3) + dotString + deviceFlash.Substring(104, 1))).ToString("0.0").Replace(".", dotString); //4 char  3 digits + 1 decimal



            // Every field of setDoc is assigned above; the object is new, so nothing from earlier
            // reads carries over.
            return setDoc;
        }

        /// <summary>
        /// Builds the 105-character frame that DeviceWrite sends, the inverse of DeviceToSettings:
        /// decimal values are scaled to integers and zero-padded to fixed widths, flags become "0"
        /// when enabled, and the two unsigned fields are negated back. Widths add up to 105: seven
        /// 4-digit values (28), three 5-digit counters (43), two 6-digit times (55), and so on to
        /// 105. A value too wide for its format makes the frame longer than 105.
        /// </summary>
        private string SettingsToDevice(SettingsClass settingsDoc)
        {
            // return flash frame to write
            string flashContent = "";

            // convert number regarding user computer
            double tmpdouble = 1.5;
            // Same culture probe as DeviceToSettings; the two branches below differ only in
            // whether commas are replaced before parsing.
            string dotString = Convert.ToString(tmpdouble);
            bool isDot = dotString.Contains(".");
            if (isDot == false)
            {
                // Comma-decimal culture: the text is parsed as typed, so "24,5" times 10 is 245,
                // padded to "0245"; ToString("0000") rounds, so 24,56 would give "0246".
                flashContent = flashContent + ((Convert.ToDouble(settingsDoc.Battery_U_Nominal)) * 10).ToString("0000");//4 char  3 digits + 1 decimal
                flashContent = flashContent + ((Convert.ToDouble(settingsDoc.Battery_U_High)) * 10).ToString("0000");//4 char  3 digits + 1 decimal
                flashContent = flashContent + (Convert.ToDouble(settingsDoc.Battery_U_Low) * 10).ToString("0000");//4 char  3 digits + 1 decimal
                flashContent = flashContent + (Convert.ToDouble(settingsDoc.Battery_U_Cutoff) * 10).ToString("0000");//4 char  3 digits + 1 decimal
                flashContent = flashContent + (Convert.ToDouble(settingsDoc.Motor_I_High) * 10).ToString("0000");//4 char  3 digits + 1 decimal
                flashContent = flashContent + (Convert.ToDouble(settingsDoc.Motor_dI_High) * 10).ToString("0000");//4 char  3 digits + 1 decimal
                flashContent = flashContent + (Convert.ToDouble(settingsDoc.Motor_I_Over) * 10).ToString("0000");//4 char  3 digits + 1 decimal
                flashContent = flashContent + Convert.ToInt32(settingsDoc.Crimps_number).ToString("00000");//5 digit
                flashContent = flashContent + Convert.ToInt32(settingsDoc.Crimps_servicing).ToString("00000");//5 digit
                flashContent = flashContent + Convert.ToInt32(settingsDoc.Crimps_blocking).ToString("00000");//5 digit
                flashContent = flashContent + Convert.ToInt32(settingsDoc.Time_Measure).ToString("000000");//6 digit
                flashContent = flashContent + Convert.ToInt32(settingsDoc.Time_OverProtection).ToString("000000");//6 digit
                // Enabled writes "0" and disabled "1", matching the == "0" test used when reading.
                if (settingsDoc.Pressure_Enable)
                {
                    flashContent = flashContent + "0";//1 digit
                }
                else
                {
                    flashContent = flashContent + "1";//1 digit
                }
                flashContent = flashContent + Convert.ToInt32(settingsDoc.Pressure_Type).ToString("0");//1 digit
                // Pressure is scaled by 100 instead of 10: "12,3" gives 1230, written as "1230"
                // into the four characters at offset 57.
                flashContent = flashContent + (Convert.ToDouble(settingsDoc.Pressure) * 100).ToString("0000");//4char 2 digit +1 decimal
                if (settingsDoc.Decompression_Enable)
                {
                    flashContent = flashContent + "0";//1 digit
                }
                else
                {
                    flashContent = flashContent + "1";//1 digit
                }
                flashContent = flashContent + Convert.ToInt32(settingsDoc.Decompression_Type).ToString("0");//1 digit
                flashContent = flashContent + Convert.ToInt32(settingsDoc.Decompression_Time).ToString("000000");//6 digit
                if (settingsDoc.ReedSensor_Enable)
                {
                    flashContent = flashContent + "0";//1 digit

                }
                else
                {
                    flashContent = flashContent + "1";//1 digit
                }
                flashContent = flashContent + Convert.ToInt32(settingsDoc.ReedSensor_Type).ToString("0");//1 digit
                flashContent = flashContent + (Convert.ToDouble(settingsDoc.ReedSensor) * 100).ToString("0000");//4char 2 digit +1 decimal
                flashContent = flashContent + Convert.ToInt32(settingsDoc.Time_Disjunction).ToString("0000");//4 digit
                flashContent = flashContent + Convert.ToInt32(settingsDoc.Time_Cycle_Start).ToString("0000");//4 digit
                flashContent = flashContent + Convert.ToInt32(settingsDoc.Time_Crimp_Start).ToString("0000");//4 digit
                flashContent = flashContent + Convert.ToInt32(settingsDoc.Time_Cycle_End).ToString("0000");//4 digit
                flashContent = flashContent + Convert.ToInt32(settingsDoc.Time_Led).ToString("00");//2 digit
                // The minimum temperature is held negative in settings and written without a sign:
                // -10 becomes "10"; a value below -99 would need three characters.
                flashContent = flashContent + (-Convert.ToInt32(settingsDoc.Temperature_Min)).ToString("00");//2 digit
                flashContent = flashContent + Convert.ToInt32(settingsDoc.Temperature_Max).ToString("00");//2 digit
                flashContent = flashContent + Convert.ToInt32(settingsDoc.Time_Shutdown).ToString("0000");//4 digit
                // Subtracting from zero flips the sign: -12,5 becomes 12,5, times 10 is 125,
                // written "0125".
                flashContent = flashContent + ((0 - Convert.ToDouble(settingsDoc.Motor_dI_Low)) * 10).ToString("0000");//4 char  3 digits + 1 decimal
            }
            else
            {
                // Dot-decimal culture: commas are replaced by dots first, so a value typed with
                // either mark, such as "24,5", parses as 24.5 and is written "0245".
                flashContent = flashContent + ((Convert.ToDouble(settingsDoc.Battery_U_Nominal.Replace(",", "."))) * 10).ToString("0000");//4 char  3 digits + 1 decimal
                flashContent = flashContent + ((Convert.ToDouble(settingsDoc.Battery_U_High.Replace(",", "."))) * 10).ToString("0000");//4 char  3 digits + 1 decimal
                flashContent = flashContent + (Convert.ToDouble(settingsDoc.Battery_U_Low.Replace(",", ".")) * 10).ToString("0000");//4 char  3 digits + 1 decimal
                flashContent = flashContent + (Convert.ToDouble(settingsDoc.Battery_U_Cutoff.Replace(",", ".")) * 10).ToString("0000");//4 char  3 digits + 1 decimal
                flashContent = flashContent + (Convert.ToDouble(settingsDoc.Motor_I_High.Replace(",", ".")) * 10).ToString("0000");//4 char  3 digits + 1 decimal
                flashContent = flashContent + (Convert.ToDouble(settingsDoc.Motor_dI_High.Replace(",", ".")) * 10).ToString("0000");//4 char  3 digits + 1 decimal
                flashContent = flashContent + (Convert.ToDouble(settingsDoc.Motor_I_Over.Replace(",", ".")) * 10).ToString("0000");//4 char  3 digits + 1 decimal
                flashContent = flashContent + Convert.ToInt32(settingsDoc.Crimps_number).ToString("00000");//5 digit
                flashContent = flashContent + Convert.ToInt32(settingsDoc.Crimps_servicing).ToString("00000");//5 digit
                flashContent = flashContent + Convert.ToInt32(settingsDoc.Crimps_blocking).ToString("00000");//5 digit
                flashContent = flashContent + Convert.ToInt32(settingsDoc.Time_Measure).ToString("000000");//6 digit
                flashContent = flashContent + Convert.ToInt32(settingsDoc.Time_OverProtection).ToString("000000");//6 digit
                if (settingsDoc.Pressure_Enable)
                {
                    flashContent = flashContent + "0";//1 digit
                }
                else
                {
                    flashContent = flashContent + "1";//1 digit
                }
                flashContent = flashContent + Convert.ToInt32(settingsDoc.Pressure_Type).ToString("0");//1 digit
                // Same x100 scaling as in the comma branch, after the comma-to-dot replacement.
                flashContent = flashContent + (Convert.ToDouble(settingsDoc.Pressure.Replace(",", ".")) * 100).ToString("0000");//4char 2 digit +1 decimal
                if (settingsDoc.Decompression_Enable)
                {
                    flashContent = flashContent + "0";//1 digit

                }
                else
                {
                    flashContent = flashContent + "1";//1 digit 
                }
                flashContent = flashContent + Convert.ToInt32(settingsDoc.Decompression_Type).ToString("0");//1 digit 
                flashContent = flashContent + Convert.ToInt32(settingsDoc.Decompression_Time).ToString("000000");//6 digit 
                if (settingsDoc.ReedSensor_Enable)
                {
                    flashContent = flashContent + "0";//1 digit

                }
                else
                {
                    flashContent = flashContent + "1";//1 digit 
                }
                flashContent = flashContent + Convert.ToInt32(settingsDoc.ReedSensor_Type).ToString("0");//1 digit
                flashContent = flashContent + (Convert.ToDouble(settingsDoc.ReedSensor.Replace(",", ".")) * 100).ToString("0000");//4char 2 digit +1 decimal
                flashContent = flashContent + Convert.ToInt32(settingsDoc.Time_Disjunction).ToString("0000");//4 digit
                flashContent = flashContent + Convert.ToInt32(settingsDoc.Time_Cycle_Start).ToString("0000");//4 digit
                flashContent = flashContent + Convert.ToInt32(settingsDoc.Time_Crimp_Start).ToString("0000");//4 digit
                flashContent = flashContent + Convert.ToInt32(settingsDoc.Time_Cycle_End).ToString("0000");//4 digit
                flashContent = flashContent + Convert.ToInt32(settingsDoc.Time_Led).ToString("00");//2 digit
                flashContent = flashContent + (-Convert.ToInt32(settingsDoc.Temperature_Min)).ToString("00");//2 digit
                flashContent = flashContent + Convert.ToInt32(settingsDoc.Temperature_Max).ToString("00");//2 digit
                flashContent = flashContent + Convert.ToInt32(settingsDoc.Time_Shutdown).ToString("0000");//4 digit
                // Same sign flip as in the comma branch, after replacing commas.
                flashContent = flashContent + ((0 - Convert.ToDouble(settingsDoc.Motor_dI_Low.Replace(",", "."))) * 10).ToString("0000");//4 char  3 digits + 1 decimal
            }
            
            // A complete frame is exactly flashsize characters; DeviceWrite sends whatever length
            // it is given.
            return flashContent;
        }

        /// <summary>
        /// Reads the tool's settings and crimp counter and converts them, returning null if the
        /// port is not found, a read is short, the frame has a non-digit, or anything throws. The
        /// order is fixed: WaitPort may block for up to about 20 seconds, then the frame is read,
        /// then the counter, then both are checked before parsing.
        /// </summary>
        public SettingsClass DeviceReadSettings()
        {
            string bufferIn="";
            string crimpcounterIn = "";

            // read port
            WaitPort();

            // open port
            if (!getSerialPort().Equals(""))
            {
                try{
                    bufferIn = "";
                    crimpcounterIn = "";

                    // DeviceRead returns "" on any failure, which fails the length test below
                    // without throwing.
                    bufferIn = DeviceRead();
                    // The frame must be exactly flashsize (105) characters, because
                    // DeviceToSettings cuts substrings up to offset 104.
                    if (bufferIn.Length == flashsize)
                    {
                        // Gives the tool 100 ms between the "R " answer and the "C " command.
                        Thread.Sleep(100);
                        crimpcounterIn = DeviceReadCrimp();
                        // Both parts are validated before parsing: the frame must be all digits
                        // and the counter exactly five characters; the counter's digits are not
                        // checked here, so a bad one throws in Convert and is caught below.
                        if (checkDeviceData(bufferIn) && (crimpcounterIn.Length == 5))
                        {
                            return (DeviceToSettings(bufferIn, crimpcounterIn));
                        }
                    }
                }catch{
                }  
            }
                
            // null is the single failure signal, whether the port was missing, the data was
            // malformed or an exception occurred.
            return null;
        }

        /// <summary>
        /// Erases the tool's settings area and writes a new frame built from settingsDoc. When
        /// oldversion is set it also sends the crimp-reset command. Returns true only when the
        /// erase answered DONE and every byte was written; exceptions are caught and give false.
        /// The erase must come before the write, and the pauses between steps give the tool time to
        /// finish each one.
        /// </summary>
        public bool DeviceWriteSettings(SettingsClass settingsDoc, bool resetCrimpNumber, bool oldversion)
        {
            // read port
            WaitPort();

            // open port
            if (!getSerialPort().Equals(""))
            {
                try
                {
                    // erase
                    if (DeviceErase())
                    {
                        // eventually reset number of crimps
                        if (resetCrimpNumber)
                        {
                            // Changes the caller's object, so after this call
                            // settingsDoc.Crimps_number stays "00000" even if the write then
                            // fails.
                            settingsDoc.Crimps_number = "00000";
                        }

                        // write
                        Thread.Sleep(200);
                        // SettingsToDevice runs inside the try, so an unparsable field throws, is
                        // caught, and the method returns false after the erase has already
                        // happened.
                        if (DeviceWrite(SettingsToDevice(settingsDoc)))
                        {
                            // The crimp-reset step runs only after a successful write.
                            if (oldversion)
                            {
                                // eventual reset the crimp number for old versions tools
                                Thread.Sleep(50);
                                // The result of the reset only decides whether the extra 100 ms
                                // pause happens; both paths return true.
                                if (DeviceResetCrimp())
                                {
                                    Thread.Sleep(100);
                                    return true;
                                }
                            }
                            // Reached after a successful write, whether or not the crimp reset
                            // answered DONE.
                            return true;
                        }
                    }
                }catch{}
                // Reached when the erase or the write failed, or when something threw.
                return false;
            }
            return false;
        }

        /// <summary>
        /// Rewrites the description field in the FT232R's EEPROM as partName|serialID|version,
        /// keeping every other EEPROM field as read. For example, ("P1", "2.0", "S9") stores
        /// "P1|S9|2.0"; note that serialID sits in the middle. Returns "OK" or a message containing
        /// "Failed"; a chip other than FT232R is left unchanged and still gets "OK".
        /// </summary>
        public string DeviceWriteInfo(string partName, string version, string serialID)
        {
            uint numDevices = 0;
            FTDI.FT_STATUS ftStatus = FTDI.FT_STATUS.FT_OK;

            FTDI myFtdiDevice = new FTDI();

            // Determine the number of FTDI devices connected to the machine
            ftStatus = myFtdiDevice.GetNumberOfDevices(ref numDevices);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error GetNumberOfDevices in DeviceWriteInfo");
                return ("Failed to get number of devices (error " + ftStatus.ToString() + ")");
            }

            // Check if at least one device is connected
            if (numDevices == 0)
            {
                Logger.log("USBManager: no device found in GetNumberOfDevices in DeviceWriteInfo");
                return ("Failed. No Devices found.");
            }

            // Allocate storage for device info list
            FTDI.FT_DEVICE_INFO_NODE[] ftdiDeviceList = new FTDI.FT_DEVICE_INFO_NODE[numDevices];

            // Populate our device list
            ftStatus = myFtdiDevice.GetDeviceList(ftdiDeviceList);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error GetDeviceList in DeviceWriteInfo");
                return ("Failed to get device list (error " + ftStatus.ToString() + ")");
            }



            // open the detected port
            ftStatus = myFtdiDevice.OpenBySerialNumber(ftdiDeviceList[0].SerialNumber);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error OpenBySerialNumber in DeviceWriteInfo");
                return ("Failed to open device (error " + ftStatus.ToString() + ")");
            }

            // write data to EEPROM
            if (ftdiDeviceList[0].Type == FTDI.FT_DEVICE.FT_DEVICE_232R)
            {
                // Set up the EEPROM structure specifically for FT232R devices
                FTDI.FT232R_EEPROM_STRUCTURE eepromData = new FTDI.FT232R_EEPROM_STRUCTURE();

                // read existing data
                try
                {
                    // Reading first fills every field of the structure, so the write below puts
                    // the current values back and changes only Description.
                    ftStatus = myFtdiDevice.ReadFT232REEPROM(eepromData);
                }
                catch (FTDI.FT_EXCEPTION)
                {
                    Logger.log("USBManager: error ReadFT232REEPROM in DeviceWriteInfo");
                    return ("Failed. Exception thrown when calling ReadFT232REEPROM");
                }
                if (ftStatus != FTDI.FT_STATUS.FT_OK)
                {
                    myFtdiDevice.Close();
                    Logger.log("USBManager: error Failed to read device EEPROM in DeviceWriteInfo");
                    return ("Failed to read device EEPROM (error " + ftStatus.ToString() + ")");
                }



                // The separators and order define how GetDescription's result can be split: part
                // name, then serial ID, then version.
                eepromData.Description = partName+"|"+ serialID +"|"+ version;


                // write all data to eeprom
                try
                {
                    // Writes the whole structure back in one call; a wrapper exception is logged
                    // and turned into a "Failed" message.
                    ftStatus = myFtdiDevice.WriteFT232REEPROM(eepromData);
                }
                catch (FTDI.FT_EXCEPTION)
                {
                    Logger.log("USBManager: error WriteFT232REEPROM in DeviceWriteInfo");
                    return ("Failed. Exception thrown when calling WriteFT232REEPROM");
                }
                if (ftStatus != FTDI.FT_STATUS.FT_OK)
                {
                    myFtdiDevice.Close();
                    Logger.log("USBManager: error Failed to write device EEPROM in DeviceWriteInfo");
                    return ("Failed to write device EEPROM (error " + ftStatus.ToString() + ")");
                }

            }

            myFtdiDevice.Close();
            // Reached both after a successful EEPROM write and when the chip is not an FT232R.
            return ("OK");
        }

        /// <summary>
        /// Sends the read command "R " and returns up to flashsize characters of the settings
        /// frame, or "" on any failure or when the chip is not an FT232R. The read waits up to 3
        /// seconds, so a slow or silent tool gives a shorter string instead of an error, and
        /// DeviceReadSettings checks the length.
        /// </summary>
        public string DeviceRead()
        {
            string readResult = "";

            // open port
            uint numDevices = 0;
            FTDI.FT_STATUS ftStatus = FTDI.FT_STATUS.FT_OK;

            FTDI myFtdiDevice = new FTDI();

            // Determine the number of FTDI devices connected to the machine
            ftStatus = myFtdiDevice.GetNumberOfDevices(ref numDevices);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error GetNumberOfDevices in DeviceRead");
                return ("");
            }

            // Check if at least one device is connected
            if (numDevices == 0)
            {
                Logger.log("USBManager: no device found in GetNumberOfDevices in DeviceRead");
                return ("");
            }

            // Allocate storage for device info list
            FTDI.FT_DEVICE_INFO_NODE[] ftdiDeviceList = new FTDI.FT_DEVICE_INFO_NODE[numDevices];

            // Populate our device list
            ftStatus = myFtdiDevice.GetDeviceList(ftdiDeviceList);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error GetDeviceList in DeviceRead");
                return ("");
            }


            // open the detected port
            ftStatus = myFtdiDevice.OpenBySerialNumber(ftdiDeviceList[0].SerialNumber);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error OpenBySerialNumber in DeviceRead");
                return ("");
            }

            // read data
            if (ftdiDeviceList[0].Type == FTDI.FT_DEVICE.FT_DEVICE_232R)
            {
                // The line is set to 19200 baud, 8 data bits, no parity, one stop bit and no flow
                // control; the tool must use the same settings.
                myFtdiDevice.SetBaudRate(this.baudrate);
                myFtdiDevice.SetDataCharacteristics(8, 0, 0);
                myFtdiDevice.SetFlowControl(0, 0, 0);
                myFtdiDevice.SetLatency(100);
                // Read timeout 3000 ms and write timeout 500 ms; the long read timeout covers the
                // tool sending the full frame.
                myFtdiDevice.SetTimeouts(3000, 500);

                // write command
                uint bytesWritten = 0;
                // Two bytes, the command letter followed by a space, are sent; the other
                // single-letter commands in this class use the same form, except DeviceWrite.
                ftStatus = myFtdiDevice.Write("R ", 2, ref bytesWritten);

                // Check status
                if (ftStatus != FTDI.FT_STATUS.FT_OK)
                {
                    Logger.log("USBManager: error write in Write in DeviceRead");
                    myFtdiDevice.Close();
                    return ("");
                }

                uint bytesRead = 0;
                // Asks for exactly 105 characters; with a timeout the status can still be OK while
                // fewer characters arrive, which is why the caller checks the length.
                ftStatus = myFtdiDevice.Read(out readResult, flashsize, ref bytesRead);

                // Check status
                if (ftStatus != FTDI.FT_STATUS.FT_OK)
                {
                    Logger.log("USBManager: error read in Read in DeviceRead");
                    myFtdiDevice.Close();
                    return ("");
                }
            }
            else
            {
                myFtdiDevice.Close();
                return ("");
            }

            myFtdiDevice.Close();
            // Returned as received; any trailing CR/LF from the tool beyond 105 characters is not
            // read here.
            return readResult;
        }

        /// <summary>
        /// Sends "C " and returns up to five characters holding the tool's live crimp counter, or
        /// "" on failure. DeviceReadSettings adds this value to the stored count in the frame.
        /// </summary>
        public string DeviceReadCrimp()
        {
            string readResult = "";

            // open port
            uint numDevices = 0;
            FTDI.FT_STATUS ftStatus = FTDI.FT_STATUS.FT_OK;

            FTDI myFtdiDevice = new FTDI();

            // Determine the number of FTDI devices connected to the machine
            ftStatus = myFtdiDevice.GetNumberOfDevices(ref numDevices);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error GetNumberOfDevices in DeviceReadCrimp");
                return ("");
            }

            // Check if at least one device is connected
            if (numDevices == 0)
            {
                Logger.log("USBManager: no device found in GetNumberOfDevices in DeviceReadCrimp");
                return ("");
            }

            // Allocate storage for device info list
            FTDI.FT_DEVICE_INFO_NODE[] ftdiDeviceList = new FTDI.FT_DEVICE_INFO_NODE[numDevices];

            // Populate our device list
            ftStatus = myFtdiDevice.GetDeviceList(ftdiDeviceList);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error GetDeviceList in DeviceReadCrimp");
                return ("");
            }


            // open the detected port
            ftStatus = myFtdiDevice.OpenBySerialNumber(ftdiDeviceList[0].SerialNumber);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error OpenBySerialNumber in DeviceReadCrimp");
                return ("");
            }

            // read data
            if (ftdiDeviceList[0].Type == FTDI.FT_DEVICE.FT_DEVICE_232R)
            {
                myFtdiDevice.SetBaudRate(this.baudrate);
                myFtdiDevice.SetDataCharacteristics(8, 0, 0);
                myFtdiDevice.SetFlowControl(0, 0, 0);
                myFtdiDevice.SetLatency(100);
                // A 1-second read timeout, shorter than DeviceRead's, since only five characters
                // are expected.
                myFtdiDevice.SetTimeouts(1000, 500);

                // write command
                uint bytesWritten = 0;
                // Same two-byte command form as DeviceRead, using the letter C.
                ftStatus = myFtdiDevice.Write("C ", 2, ref bytesWritten);

                // Check status
                if (ftStatus != FTDI.FT_STATUS.FT_OK)
                {
                    Logger.log("USBManager: error write in Write in DeviceReadCrimp");
                    myFtdiDevice.Close();
                    return ("");
                }


                uint bytesRead = 0;

                // Reads five characters; DeviceReadSettings rejects any other length.
                ftStatus = myFtdiDevice.Read(out readResult, 5, ref bytesRead);

                // Check status
                if (ftStatus != FTDI.FT_STATUS.FT_OK)
                {
                    Logger.log("USBManager: error read in Read in DeviceReadCrimp");
                    myFtdiDevice.Close();
                    return ("");
                }
            }
            else
            {
                myFtdiDevice.Close();
                return ("");
            }

            myFtdiDevice.Close();
            return readResult;
        }


        /// <summary>
        /// Sends "S " and returns true only if the tool answers exactly "DONE". DeviceWriteSettings
        /// calls it when oldversion is set, to reset the crimp counter. DeviceResetHistory sends
        /// the same "S " command.
        /// </summary>
        public bool DeviceResetCrimp()
        {

            string readResult = "";

            // open port
            uint numDevices = 0;
            FTDI.FT_STATUS ftStatus = FTDI.FT_STATUS.FT_OK;

            FTDI myFtdiDevice = new FTDI();

            // Determine the number of FTDI devices connected to the machine
            ftStatus = myFtdiDevice.GetNumberOfDevices(ref numDevices);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error GetNumberOfDevices in DeviceResetCrimp");
                return false;
            }

            // Check if at least one device is connected
            if (numDevices == 0)
            {
                Logger.log("USBManager: no device found in GetNumberOfDevices in DeviceResetCrimp");
                return false;
            }

            // Allocate storage for device info list
            FTDI.FT_DEVICE_INFO_NODE[] ftdiDeviceList = new FTDI.FT_DEVICE_INFO_NODE[numDevices];

            // Populate our device list
            ftStatus = myFtdiDevice.GetDeviceList(ftdiDeviceList);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error GetDeviceList in DeviceResetCrimp");
                return false;
            }


            // open the detected port
            ftStatus = myFtdiDevice.OpenBySerialNumber(ftdiDeviceList[0].SerialNumber);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error OpenBySerialNumber in DeviceResetCrimp");
                return false;
            }

            // read data
            if (ftdiDeviceList[0].Type == FTDI.FT_DEVICE.FT_DEVICE_232R)
            {
                myFtdiDevice.SetBaudRate(this.baudrate);
                myFtdiDevice.SetDataCharacteristics(8, 0, 0);
                myFtdiDevice.SetFlowControl(0, 0, 0);
                // Unlike the read methods, no latency timer is set here, so the driver's current
                // value applies.
                myFtdiDevice.SetTimeouts(500, 500);

                // write command
                uint bytesWritten = 0;
                // The same command bytes as in DeviceResetHistory, so calling either one sends the
                // tool the same request.
                ftStatus = myFtdiDevice.Write("S ", 2, ref bytesWritten);

                // Check status
                if (ftStatus != FTDI.FT_STATUS.FT_OK)
                {
                    Logger.log("USBManager: error write in Write in DeviceResetCrimp");
                    myFtdiDevice.Close();
                    return false;
                }

                uint bytesRead = 0;

                // Waits half a second before reading, so the tool can finish the reset and queue
                // its reply.
                Thread.Sleep(500);
                // Reads four characters, the length of "DONE"; a shorter or different reply makes
                // the result false.
                ftStatus = myFtdiDevice.Read(out readResult, 4, ref bytesRead);

                // Check status
                if (ftStatus != FTDI.FT_STATUS.FT_OK)
                {
                    Logger.log("USBManager: error read in Read in DeviceResetCrimp");
                    myFtdiDevice.Close();
                    return false;
                }
            }
            else
            {
                myFtdiDevice.Close();
                return false;
            }

            myFtdiDevice.Close();
            // An exact match is required; "DONE\r" or "done" would give false.
            return readResult.Equals("DONE");
        }

        /// <summary>
        /// Sends "W" and then strToWrite one character at a time with a 20 ms pause before each,
        /// returning true when every write call reports OK. No reply is read, so success means only
        /// that the driver accepted the bytes. A 105-character frame takes about 2.1 seconds of
        /// pauses. DeviceWriteSettings calls DeviceErase before this.
        /// </summary>
        public bool DeviceWrite(string strToWrite)
        {
            // open port
            uint numDevices = 0;
            FTDI.FT_STATUS ftStatus = FTDI.FT_STATUS.FT_OK;

            FTDI myFtdiDevice = new FTDI();

            // Determine the number of FTDI devices connected to the machine
            ftStatus = myFtdiDevice.GetNumberOfDevices(ref numDevices);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error GetNumberOfDevices in DeviceWrite");
                return false;
            }

            // Check if at least one device is connected
            if (numDevices == 0)
            {
                Logger.log("USBManager: no device found in GetNumberOfDevices in DeviceWrite");
                return false;
            }

            // Allocate storage for device info list
            FTDI.FT_DEVICE_INFO_NODE[] ftdiDeviceList = new FTDI.FT_DEVICE_INFO_NODE[numDevices];

            // Populate our device list
            ftStatus = myFtdiDevice.GetDeviceList(ftdiDeviceList);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error GetDeviceList in DeviceWrite");
                return false;
            }


            // open the detected port
            ftStatus = myFtdiDevice.OpenBySerialNumber(ftdiDeviceList[0].SerialNumber);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error OpenBySerialNumber in DeviceWrite");
                return false;
            }

            // configure port
            myFtdiDevice.SetBaudRate(this.baudrate);
            myFtdiDevice.SetDataCharacteristics(8, 0, 0);
            myFtdiDevice.SetFlowControl(0, 0, 0);
            // A 10 ms latency timer, lower than the 100 ms used when reading.
            myFtdiDevice.SetLatency(10);
            // Read timeout 500 ms and write timeout 2000 ms, since this method only writes.
            myFtdiDevice.SetTimeouts(500, 2000);

            if (ftdiDeviceList[0].Type == FTDI.FT_DEVICE.FT_DEVICE_232R)
            {

                // write order to go in receive mode
                uint bytesWritten = 0;
                // A single "W" without the trailing space the other commands use; the data bytes
                // follow directly.
                ftStatus = myFtdiDevice.Write("W", 1, ref bytesWritten);

                // Check status
                if (ftStatus != FTDI.FT_STATUS.FT_OK)
                {
                    Logger.log("USBManager: error write in Write in DeviceWrite");
                    myFtdiDevice.Close();
                    return false;
                }

                // write one byte at a time, with delay not to overflow the micro controller
                bytesWritten = 0;
                // Each character is sent as its own one-byte write; a failure part way through
                // closes the device and returns false with the frame only partly sent.
                for (int strindex = 0; strindex < strToWrite.Length; strindex++)
                {
                    // The 20 ms pause comes before every byte, including the first, and it paces
                    // the stream for the tool's microcontroller.
                    Thread.Sleep(20);
                    ftStatus = myFtdiDevice.Write(strToWrite.Substring(strindex, 1), 1, ref bytesWritten);

                    // Check status
                    if (ftStatus != FTDI.FT_STATUS.FT_OK)
                    {
                        Logger.log("USBManager: error write in Write in DeviceWrite");
                        myFtdiDevice.Close();
                        return false;
                    }
                }

            }
            else
            {
                myFtdiDevice.Close();
                return false;
            }

            myFtdiDevice.Close();
            // true means every byte was handed to the driver; the tool's acceptance is not
            // confirmed.
            return true;
        }

        /// <summary>
        /// Sends "E " to erase the tool's settings area and returns true only if the four-character
        /// reply is "DONE". A reply not starting with "DONE" is logged and fails early. The
        /// 2-second read timeout gives the erase time to finish before the reply is read.
        /// </summary>
        public bool DeviceErase()
        {
            // read result
            string readResult = "";

            // open port
            uint numDevices = 0;
            FTDI.FT_STATUS ftStatus = FTDI.FT_STATUS.FT_OK;

            FTDI myFtdiDevice = new FTDI();

            // Determine the number of FTDI devices connected to the machine
            ftStatus = myFtdiDevice.GetNumberOfDevices(ref numDevices);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error GetNumberOfDevices in DeviceErase");
                return false;
            }

            // Check if at least one device is connected
            if (numDevices == 0)
            {
                Logger.log("USBManager: no device found in GetNumberOfDevices in DeviceErase");
                return false;
            }

            // Allocate storage for device info list
            FTDI.FT_DEVICE_INFO_NODE[] ftdiDeviceList = new FTDI.FT_DEVICE_INFO_NODE[numDevices];

            // Populate our device list
            ftStatus = myFtdiDevice.GetDeviceList(ftdiDeviceList);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error GetDeviceList in DeviceErase");
                return false;
            }


            // open the detected port
            ftStatus = myFtdiDevice.OpenBySerialNumber(ftdiDeviceList[0].SerialNumber);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error OpenBySerialNumber in DeviceErase");
                return false;
            }

            // configure port
            myFtdiDevice.SetBaudRate(this.baudrate);
            myFtdiDevice.SetDataCharacteristics(8, 0, 0);
            myFtdiDevice.SetFlowControl(0, 0, 0);
            // Read timeout 2000 ms, long enough for the erase to complete and the reply to arrive.
            myFtdiDevice.SetTimeouts(2000, 500);

            if (ftdiDeviceList[0].Type == FTDI.FT_DEVICE.FT_DEVICE_232R)
            {

                // write command
                uint bytesWritten = 0;
                // The erase command; DeviceWriteSettings sends nothing else before it and writes
                // only if this returns true.
                ftStatus = myFtdiDevice.Write("E ", 2, ref bytesWritten);

                // Check status
                if (ftStatus != FTDI.FT_STATUS.FT_OK)
                {
                    Logger.log("USBManager: error write in Write in DeviceErase");
                    myFtdiDevice.Close();
                    return false;
                }

                uint bytesRead = 0;

                // Four characters are read, enough for "DONE".
                ftStatus = myFtdiDevice.Read(out readResult, 4, ref bytesRead);

                // Check status
                if (ftStatus != FTDI.FT_STATUS.FT_OK || (!readResult.StartsWith("DONE")))
                {
                    Logger.log("USBManager: error erase in Read in DeviceErase");
                    myFtdiDevice.Close();
                    return false;
                }
            }
            else
            {
                myFtdiDevice.Close();
                return false;
            }

            myFtdiDevice.Close();
            // Having passed the StartsWith check with a four-character read, this exact comparison
            // is true for the normal "DONE" reply.
            return readResult.Equals("DONE");
        }

        /// <summary>
        /// Sends "H " and reads up to 5000 characters of newline-separated lines, returning them
        /// without the piece after the final '\n'. It returns null on any failure, when the chip is
        /// not an FT232R, or when the reply holds no '\n' at all. The read stops after 3 seconds,
        /// so a longer history is returned cut at whatever had arrived.
        /// </summary>
        public string[] DeviceReadWorksiteStrings()
        {
            // read result
            string readResult = "";

            // open port
            uint numDevices = 0;
            FTDI.FT_STATUS ftStatus = FTDI.FT_STATUS.FT_OK;

            FTDI myFtdiDevice = new FTDI();

            // Determine the number of FTDI devices connected to the machine
            ftStatus = myFtdiDevice.GetNumberOfDevices(ref numDevices);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error GetNumberOfDevices in DeviceReadWorksiteStrings");
                return null;
            }

            // Check if at least one device is connected
            if (numDevices == 0)
            {
                Logger.log("USBManager: no device found in GetNumberOfDevices in DeviceReadWorksiteStrings");
                return null;
            }

            // Allocate storage for device info list
            FTDI.FT_DEVICE_INFO_NODE[] ftdiDeviceList = new FTDI.FT_DEVICE_INFO_NODE[numDevices];

            // Populate our device list
            ftStatus = myFtdiDevice.GetDeviceList(ftdiDeviceList);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error GetDeviceList in DeviceReadWorksiteStrings");
                return null;
            }


            // open the detected port
            ftStatus = myFtdiDevice.OpenBySerialNumber(ftdiDeviceList[0].SerialNumber);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error OpenBySerialNumber in DeviceReadWorksiteStrings");
                return null;
            }

            // read data
            myFtdiDevice.SetBaudRate(this.baudrate);
            myFtdiDevice.SetDataCharacteristics(8, 0, 0);
            myFtdiDevice.SetFlowControl(0, 0, 0);
            // Three-second read timeout; the read below returns what arrived by then, up to 5000
            // characters.
            myFtdiDevice.SetTimeouts(3000, 500);

            if (ftdiDeviceList[0].Type == FTDI.FT_DEVICE.FT_DEVICE_232R)
            {

                // write command
                uint bytesWritten = 0;
                // History command, same two-byte form as the other commands.
                ftStatus = myFtdiDevice.Write("H ", 2, ref bytesWritten);

                // Check status
                if (ftStatus != FTDI.FT_STATUS.FT_OK)
                {
                    Logger.log("USBManager: error write in Write in DeviceReadWorksiteStrings");
                    myFtdiDevice.Close();
                    return null;
                }

                uint bytesRead = 0;

                // 5000 is the upper limit of characters per call; a reply longer than that is not
                // read.
                ftStatus = myFtdiDevice.Read(out readResult, 5000, ref bytesRead);

                // Check status
                if (ftStatus != FTDI.FT_STATUS.FT_OK)
                {
                    Logger.log("USBManager: error read in Read in DeviceReadWorksiteStrings");
                    myFtdiDevice.Close();
                    return null;
                }
                // Closed before parsing, since the rest of the method only handles the string
                // already read.
                myFtdiDevice.Close();

                // For "a;b\nc;d\n" the split gives three entries, "a;b", "c;d" and "".
                string[] splittedLines = readResult.Split('\n');
                // One entry means no '\n' was received, which includes an empty reply; that case
                // returns null rather than an empty array.
                if (splittedLines.Length > 1)
                {
                    // remove last empty line
                    string[] correctSplittedLines = new string[splittedLines.Length - 1];
                    // Copies every entry except the last, dropping the empty piece after the final
                    // newline; if the reply did not end with '\n', the dropped piece is an
                    // unfinished line.
                    for (int i = 0; i < correctSplittedLines.Length; i++)
                    {
                        correctSplittedLines[i] = splittedLines[i];
                    }
                    // return all lines
                    return correctSplittedLines;
                }
                else
                {
                    // return null
                    return null;
                }
            }
            else
            {
                myFtdiDevice.Close();
                return null;
            }
        }

        /// <summary>
        /// Reads the history lines through DeviceReadWorksiteStrings and turns each into a
        /// HistoryClass built from its ';'-separated fields, collected in order. Returns null when
        /// the read returned null, and otherwise a collection with one entry per line.
        /// </summary>
        public HistoryCollection DeviceReadHistory()
        {
            // read result
            string[] splittedLines = DeviceReadWorksiteStrings();

            // if not null
            if (splittedLines != null)
            {
                // Every line becomes one entry, with no check on how many fields it splits into;
                // HistoryClass receives the raw field array.
                HistoryCollection histCol = new HistoryCollection();

                // read line by line
                for (int iLine = 0; iLine < splittedLines.Length; iLine++)
                {

                    // split
                    string[] linesplit = splittedLines[iLine].Split(';');

                    // write into new object
                    HistoryClass ho = new HistoryClass(linesplit);

                    // add object to list
                    histCol.Add(ho);
                }

                // return
                return histCol;
            }
            // null passes the read failure through to the caller, as distinct from an empty
            // collection.
            return null;


        }


        /// <summary>
        /// Sends "S " and returns true only when the four characters read back equal "DONE". The
        /// command bytes are the same as DeviceResetCrimp's, but here the reply is read right away
        /// with a 2-second timeout instead of after a 500 ms pause.
        /// </summary>
        public bool DeviceResetHistory()
        {
            // read result
            string readResult = "";

            // open port
            uint numDevices = 0;
            FTDI.FT_STATUS ftStatus = FTDI.FT_STATUS.FT_OK;

            FTDI myFtdiDevice = new FTDI();

            // Determine the number of FTDI devices connected to the machine
            ftStatus = myFtdiDevice.GetNumberOfDevices(ref numDevices);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error GetNumberOfDevices in DeviceEraseWorksite");
                return false;
            }

            // Check if at least one device is connected
            if (numDevices == 0)
            {
                Logger.log("USBManager: no device found in GetNumberOfDevices in DeviceEraseWorksite");
                return false;
            }

            // Allocate storage for device info list
            FTDI.FT_DEVICE_INFO_NODE[] ftdiDeviceList = new FTDI.FT_DEVICE_INFO_NODE[numDevices];

            // Populate our device list
            ftStatus = myFtdiDevice.GetDeviceList(ftdiDeviceList);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error GetDeviceList in DeviceEraseWorksite");
                return false;
            }


            // open the detected port
            ftStatus = myFtdiDevice.OpenBySerialNumber(ftdiDeviceList[0].SerialNumber);

            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                Logger.log("USBManager: error OpenBySerialNumber in DeviceEraseWorksite");
                return false;
            }

            // configure port
            myFtdiDevice.SetBaudRate(this.baudrate);
            myFtdiDevice.SetDataCharacteristics(8, 0, 0);
            myFtdiDevice.SetFlowControl(0, 0, 0);
            myFtdiDevice.SetTimeouts(2000, 500);

            if (ftdiDeviceList[0].Type == FTDI.FT_DEVICE.FT_DEVICE_232R)
            {

                // write command
                uint bytesWritten = 0;
                // Identical command to DeviceResetCrimp, so it has the same effect on the tool.
                ftStatus = myFtdiDevice.Write("S ", 2, ref bytesWritten);

                // Check status
                if (ftStatus != FTDI.FT_STATUS.FT_OK)
                {
                    Logger.log("USBManager: error write in Write in DeviceEraseWorksite");
                    myFtdiDevice.Close();
                    return false;
                }

                uint bytesRead = 0;

                // Read immediately after the write, relying on the 2-second timeout for the tool
                // to answer.
                ftStatus = myFtdiDevice.Read(out readResult, 4, ref bytesRead);

                // Check status
                if (ftStatus != FTDI.FT_STATUS.FT_OK)
                {
                    Logger.log("USBManager: error read in Read in DeviceEraseWorksite");
                    myFtdiDevice.Close();
                    return false;
                }
            }
            else
            {
                myFtdiDevice.Close();
                return false;
            }

            myFtdiDevice.Close();
            // An exact "DONE" is needed; a failed read returns false above, and a timed-out
            // partial reply fails here.
            return readResult.Equals("DONE");
        }


    }
}
