/*
 * Finds the tool's serial port and drives the first FTDI device through mode changes. GetPort
 * keeps calling getSerialPort once a second behind a progress window until it gets a usable port
 * name. SwitchToFlashMode and ResetDevice each open the first listed FTDI device and, only for an
 * FT232R, write three SetBitMode values in a row with pauses between them. Both return "OK" or a
 * message that starts with "Failed". SwitchToMaintenanceMode needs ResetDevice to return exactly
 * "OK", then sends "M" on the found port until the tool answers "OK".
 */
using System.Windows.Forms;
using System.IO.Ports;
using Microsoft.Win32;

namespace CrimpControlSoftware {
    public class USBManagerFactory {

        /// <summary>
        /// Serial speed used both to test-open ports in getSerialPort and to open the port in
        /// SwitchToMaintenanceMode, so changing it affects both.
        /// </summary>
        public int baudrate = 19200;

        /// <summary>
        /// Returns the found port name, or "" after about ten seconds without a usable port;
        /// callers should treat "" as no tool found.
        /// </summary>
        public string GetPort() {
            // The first scan happens before the progress window opens, so a tool that is already
            // connected skips the wait loop.
            string findPort = getSerialPort();

            Logger.log("USBManagerFactory: loading ProgressForm in GetPort");

            ProgressForm progress = new ProgressForm();

            // Each language check overwrites the message, so a setting that contains more than one
            // code ends with the last match, with Spanish checked last.
            string message = "Tool search in progress...";
            if (Properties.Settings.Default.language.Contains("fr")) {
                message = "Recherche de l'outil en cours...";
            }
            if (Properties.Settings.Default.language.Contains("de")) {
                message = "Suchfunktion im Gange...";
            }
            if (Properties.Settings.Default.language.Contains("it")) {
                message = "Cerca strumento in corso...";
            }
            if (Properties.Settings.Default.language.Contains("es")) {
                message = "Herramienta de búsqueda en curso...";
            }
            progress.SetupAndShow(null, message, true, true);
            try {
                int progressMem = 0;
                // At most ten retries follow the first scan, each one second apart. A result
                // containing "Failed" counts as not found, just like "".
                while ((findPort.Equals("")||findPort.Contains("Failed")) && progressMem < 10) {
                    System.Threading.Thread.Sleep(1000);
                    findPort = getSerialPort();

                    // The counter goes up before the division, so the third retry shows 0.3 and "3
                    // sec.", and the tenth shows 1.0.
                    progress.ShowProgress(++progressMem / 10.0, System.Convert.ToString(progressMem) + " sec.");
                    Logger.log("USBManagerFactory: looping result " + findPort + " try=" + System.Convert.ToString(progressMem) + " ProgressForm in GetPort");
                }
            } finally {
                // Runs even if a scan throws, so the progress window never stays open.
                progress.Finish();
            }

            // Collapses both failure forms to "" so callers only need to test for an empty string.
            if (findPort.Equals("") || findPort.Contains("Failed")) {
                findPort = "";
            }

            Logger.log("USBManagerFactory: returns " + findPort + " in GetPort");

            return findPort;
        }

        /// <summary>
        /// Returns the value of the last registry entry whose name contains "VCP", or "" when the
        /// registry lists no serial port. If any such port cannot be opened, it returns "" at once,
        /// even if an earlier port was fine.
        /// </summary>
        public string getSerialPort() {
            RegistryKey rk = Registry.LocalMachine.OpenSubKey("HARDWARE\\DEVICEMAP\\SERIALCOMM");
            // A machine with no serial port has no such key.
            if (rk == null) {
                return "";
            }
            string[] valueNames = rk.GetValueNames();
            // Stays "" when no value name contains "VCP", which gives the empty return described
            // above.
            string portname = "";

            Logger.log("USBManagerFactory: list ports ");
            foreach (string s in valueNames) {
                Logger.log("USBManagerFactory: check port " + s + " in getSerialPort");
                if (s.Contains("VCP")) {
                    portname = (string)rk.GetValue(s);

                    // check if port is free
                    SerialPort portScan = new SerialPort(portname, baudrate, Parity.None, 8, StopBits.One);
                    // Opening and at once closing the port checks that no other program holds it;
                    // the open port is not kept.
                    try {
                        Logger.log("USBManagerFactory: opening port " + s + " in getSerialPort");
                        portScan.Open();
                        Logger.log("USBManagerFactory: closing port " + s + " in getSerialPort");
                        portScan.Close();
                    }
                    catch {
                        Logger.log("USBManagerFactory: error checking port " + s + " in getSerialPort");
                        // The key is closed on this early return as well as on the normal one.
                        rk.Close();
                        return "";
                    }
                }
            }

            rk.Close();
            return portname;
        }

        /// <summary>
        /// Returns "OK" on success. Every failure path returns a message beginning "Failed", and
        /// the step that failed is also logged.
        /// </summary>
        public string SwitchToFlashMode() {

            uint dwCount = 0;
            FTD2XX_NET.FTDI.FT_STATUS ftStatus 
                = FTD2XX_NET.FTDI.FT_STATUS.FT_OK;
            FTD2XX_NET.FTDI ftdi = new FTD2XX_NET.FTDI();

            // The device count sizes the info array, so the list is fetched only after a
            // successful nonzero count.
            ftStatus = ftdi.GetNumberOfDevices(ref dwCount);

            if (ftStatus != FTD2XX_NET.FTDI.FT_STATUS.FT_OK) {
                Logger.log("USBManager: error GetNumberOfDevices in SwitchToFlashMode");
                return "Failed to get number of devices (error " + ftStatus.ToString() + ")";
            }

            if (dwCount == 0) {
                Logger.log("USBManager: no device found in GetNumberOfDevices in SwitchToFlashMode");

                return "Failed. No Devices found.";
            }

            // Setup the device info list
            FTD2XX_NET.FTDI.FT_DEVICE_INFO_NODE[] deviceList 
                = new FTD2XX_NET.FTDI.FT_DEVICE_INFO_NODE[dwCount];
            ftStatus = ftdi.GetDeviceList(deviceList);
            if (ftStatus != FTD2XX_NET.FTDI.FT_STATUS.FT_OK) {
                Logger.log("USBManager: error GetDeviceList in SwitchToFlash");
                return "Failed to get device list (error " + ftStatus.ToString() + ")";
            } 

            // Open the first device
            Logger.log("USBManager: opening " + deviceList[0].SerialNumber + " in SwitchToFlashMode");
            // Only the first device in the list is used, even when several FTDI devices are
            // connected.
            ftStatus = ftdi.OpenBySerialNumber(deviceList[0].SerialNumber);
            if (ftStatus != FTD2XX_NET.FTDI.FT_STATUS.FT_OK) {
                Logger.log("USBManager: error OpenBySerialNumber in SwitchToFlashMode");
                return "Failed to open device (error " + ftStatus.ToString() + ")";
            }

            // Only an FT232R gets the three bit-mode writes; any other type is closed and
            // rejected.
            if (deviceList[0].Type == FTD2XX_NET.FTDI.FT_DEVICE.FT_DEVICE_232R) {
                System.Threading.Thread.Sleep(100);
                // The log messages call this CBUS bit-bang mode. The three masks are written in a
                // fixed order with 100 ms sleeps between them, and a failed write closes the
                // device before it returns.
                ftStatus = ftdi.SetBitMode(0xFF, 0x20);

                if (ftStatus != FTD2XX_NET.FTDI.FT_STATUS.FT_OK) {
                    ftdi.Close();
                    Logger.log("USBManager: error BitBang CBUS 0xFF in SwitchToFlashMode");
                    return "Failed to set BitBang CBUS (error " + ftStatus.ToString() + ")";
                }

                System.Threading.Thread.Sleep(100);
                // Second of the three writes; this middle value is where this sequence differs
                // from ResetDevice.
                ftStatus = ftdi.SetBitMode(0xF2, 0x20);

                if (ftStatus != FTD2XX_NET.FTDI.FT_STATUS.FT_OK) {
                    ftdi.Close();
                    Logger.log("USBManager: error BitBang CBUS 0xF2 in SwitchToFlashMode");
                    return "Failed to set BitBang CBUS (error " + ftStatus.ToString() + ")";
                }

                System.Threading.Thread.Sleep(100);
                ftStatus = ftdi.SetBitMode(0xF0, 0x20);

                if (ftStatus != FTD2XX_NET.FTDI.FT_STATUS.FT_OK) {
                    ftdi.Close();
                    Logger.log("USBManager: error BitBang CBUS 0xF0 in SwitchToFlashMode");
                    return "Failed to set BitBang CBUS (error " + ftStatus.ToString() + ")";
                }
            } else {
                ftdi.Close();
                return "Failed Device connected is not FT232R - Device is not compatible";
            }
            // The device is closed before "OK" is returned, so the serial port can then be opened
            // by other code.
            ftdi.Close();
            return "OK";
        }

        /// <summary>
        /// Returns true only if the reset worked, a port was found and the tool replied "OK" to
        /// "M".
        /// </summary>
        public bool SwitchToMaintenanceMode() {
            // Any reset result other than exactly "OK", including every "Failed" message, stops
            // here.
            if (!ResetDevice().Equals("OK")) {
                return false;
            }

            if (!getSerialPort().Equals("")) {
                // getSerialPort runs again here, so the ports are rescanned and test-opened a
                // second time before this one is opened.
                SerialPort port = new SerialPort(getSerialPort(), baudrate, Parity.None, 8, StopBits.One);
                // ReadChar in the loop below waits at most one second for each reply byte.
                port.ReadTimeout = 1000;

                try {
                    port.Open();
                    // The first "M" is sent before the loop, and the loop sends another one before
                    // each read.
                    port.Write("M");

                    string readBuffer = "";
                    int i = 0;
                    // The replies are appended one char at a time and must form exactly "OK". Any
                    // other leading char means the loop runs all 30 tries and the switch failed.
                    while ( !readBuffer.Equals("OK") && i++ < 30) {
                        port.Write("M");
                        System.Threading.Thread.Sleep(100);
                        // ReadChar waits up to ReadTimeout for a byte. A read failure or a tool
                        // that does not answer goes to the catch and yields false.
                        readBuffer += (char)port.ReadChar();
                    }

                    port.Close();
                    // The loop also ends after 30 tries, so the result is checked once more
                    // instead of assuming success.
                    return readBuffer.Equals("OK");
                } catch {
                    port.Close();
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Follows the same steps and result strings as SwitchToFlashMode, but uses a different
        /// middle mask and busy loops instead of Sleep.
        /// </summary>
        public string ResetDevice() {
            uint dwCount = 0;
            FTD2XX_NET.FTDI.FT_STATUS ftStatus 
                = FTD2XX_NET.FTDI.FT_STATUS.FT_OK;
            FTD2XX_NET.FTDI ftdi = new FTD2XX_NET.FTDI();

            // A nonzero count is needed before the device list can be sized and read.
            ftStatus = ftdi.GetNumberOfDevices(ref dwCount);

            if (ftStatus != FTD2XX_NET.FTDI.FT_STATUS.FT_OK) {
                Logger.log("USBManager: error GetNumberOfDevices in ResetDevice");
                return "Failed to get number of devices (error " + ftStatus.ToString() + ")";
            }

            if (dwCount == 0) {
                Logger.log("USBManager: no device found in GetNumberOfDevices in ResetDevice");
                return "Failed. No Devices found.";
            }
            
            FTD2XX_NET.FTDI.FT_DEVICE_INFO_NODE[] deviceList 
                = new FTD2XX_NET.FTDI.FT_DEVICE_INFO_NODE[dwCount];
            ftStatus = ftdi.GetDeviceList(deviceList);
            if (ftStatus != FTD2XX_NET.FTDI.FT_STATUS.FT_OK) {
                Logger.log("USBManager: error GetDeviceList in ResetDevice");
                return "Failed to get device list (error " + ftStatus.ToString() + ")";
            } 

            // Open the first device
            Logger.log("USBManager: opening " + deviceList[0].SerialNumber + " in ResetDevice");
            ftStatus = ftdi.OpenBySerialNumber(deviceList[0].SerialNumber);

            if (ftStatus != FTD2XX_NET.FTDI.FT_STATUS.FT_OK) {
                Logger.log("USBManager: error OpenBySerialNumber in ResetDevice");
                return "Failed to open device (error " + ftStatus.ToString() + ")";
            }

            // Any device type other than FT232R is closed and rejected without any bit-mode
            // writes.
            if (deviceList[0].Type == FTD2XX_NET.FTDI.FT_DEVICE.FT_DEVICE_232R) {
                // These busy loops stand in for the Sleep pauses used in SwitchToFlashMode. Their
                // length depends on CPU speed rather than a fixed time. The inner counter starts
                // again on each outer pass.
                int cycle=0;
                int wait = 0;
                // Both loops run 10000 times, so each pause is 100,000,000 empty inner passes.
                for (; cycle++ < 10000; ) {
                    for (wait = 0; wait++ < 10000; ) {
                        ;
                    }
                }
                
                ftStatus = ftdi.SetBitMode(0xFF, 0x20);

                if (ftStatus != FTD2XX_NET.FTDI.FT_STATUS.FT_OK) {
                    ftdi.Close();
                    Logger.log("USBManager: error BitBang CBUS 0xFF in ResetDevice");
                    return "Failed to set BitBang CBUS (error " + ftStatus.ToString() + ")";
                }

                // Both counters are reset so the second pause is as long as the first.
                cycle=wait = 0;
                for (; cycle++ < 10000; ) {
                    for (wait = 0; wait++ < 10000; ) {
                        ;
                    }
                }
                // Middle mask of the reset sequence. It is the only write that differs from
                // SwitchToFlashMode, which uses 0xF2 at this step.
                ftStatus = ftdi.SetBitMode(0xF8, 0x20);

                if (ftStatus != FTD2XX_NET.FTDI.FT_STATUS.FT_OK) {
                    ftdi.Close();
                    Logger.log("USBManager: error BitBang CBUS 0xF8 in ResetDevice");
                    return "Failed to set BitBang CBUS (error " + ftStatus.ToString() + ")";
                }

                // Third pause, the same length as the first two.
                cycle = wait = 0;
                for (; cycle++ < 10000; ) {
                    for (wait = 0; wait++ < 10000; ) {
                        ;
                    }
                }
                // Final write, the same value SwitchToFlashMode ends with.
                ftStatus = ftdi.SetBitMode(0xF0, 0x20);

                if (ftStatus != FTD2XX_NET.FTDI.FT_STATUS.FT_OK) {
                    ftdi.Close();
                    Logger.log("USBManager: error BitBang CBUS 0xF0 in ResetDevice");
                    return "Failed to set BitBang CBUS (error " + ftStatus.ToString() + ")";
                }
            } else {
                ftdi.Close();
                return "Failed. Device connected is not FT232R - Device is not compatible";
            }
            // The device is closed before "OK" is returned, which lets SwitchToMaintenanceMode
            // open the serial port next.
            ftdi.Close();
            return "OK";
        }
    }
}
