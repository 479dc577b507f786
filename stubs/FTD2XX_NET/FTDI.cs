// FTD2XX_NET: a stand-in for FTDI's .NET wrapper of the D2XX driver, written for this project.
// It stands for one FT232R with the simulated crimping tool (SimulatedTool) behind it and has only
// the members USBManager and USBManagerFactory call. Each instance keeps the bytes the tool sent it
// until Read takes them; Read returns at once with what is there, up to the count asked.

using System;

namespace FTD2XX_NET
{
    public class FTDI
    {
        public enum FT_STATUS
        {
            FT_OK = 0,
            FT_DEVICE_NOT_FOUND = 2,
            FT_DEVICE_NOT_OPENED = 3
        }

        public enum FT_DEVICE
        {
            FT_DEVICE_232R = 5
        }

        public class FT_DEVICE_INFO_NODE
        {
            public FT_DEVICE Type;
            public string SerialNumber;
        }

        public class FT232R_EEPROM_STRUCTURE
        {
            public string Description;
        }

        public class FT_EXCEPTION : Exception
        {
            public FT_EXCEPTION(string message) : base(message)
            {
            }
        }

        private bool open;
        private string received = "";

        public FT_STATUS GetNumberOfDevices(ref uint devcount)
        {
            devcount = SimulatedTool.Unplugged ? 0u : 1u;
            return FT_STATUS.FT_OK;
        }

        /// <summary>
        /// Fills each slot of the caller's array (which holds nulls) with the one device.
        /// </summary>
        public FT_STATUS GetDeviceList(FT_DEVICE_INFO_NODE[] devicelist)
        {
            if (SimulatedTool.Unplugged)
                return FT_STATUS.FT_DEVICE_NOT_FOUND;
            for (int i = 0; i < devicelist.Length && i < 1; i++)
                devicelist[i] = new FT_DEVICE_INFO_NODE { Type = FT_DEVICE.FT_DEVICE_232R, SerialNumber = SimulatedTool.SerialNumber };
            return FT_STATUS.FT_OK;
        }

        /// <summary>
        /// A second open is accepted: some of the program's paths never close.
        /// </summary>
        public FT_STATUS OpenBySerialNumber(string serialnumber)
        {
            if (SimulatedTool.Unplugged || serialnumber != SimulatedTool.SerialNumber)
                return FT_STATUS.FT_DEVICE_NOT_FOUND;
            open = true;
            received = "";
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS Close()
        {
            open = false;
            received = "";
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS GetCOMPort(out string ComPortName)
        {
            ComPortName = open ? SimulatedTool.ComPort : "";
            return Status();
        }

        public FT_STATUS GetSerialNumber(out string SerialNumber)
        {
            SerialNumber = open ? SimulatedTool.SerialNumber : "";
            return Status();
        }

        public FT_STATUS GetDescription(ref string Description)
        {
            if (open)
                Description = SimulatedTool.Description;
            return Status();
        }

        public FT_STATUS ReadFT232REEPROM(FT232R_EEPROM_STRUCTURE ee232r)
        {
            if (open)
                ee232r.Description = SimulatedTool.Description;
            return Status();
        }

        public FT_STATUS WriteFT232REEPROM(FT232R_EEPROM_STRUCTURE ee232r)
        {
            if (open)
                SimulatedTool.Description = ee232r.Description;
            return Status();
        }

        /// <summary>
        /// Mode 0x20 (CBUS bit-bang) drives the tool's mode pins; other modes are accepted.
        /// </summary>
        public FT_STATUS SetBitMode(byte ucMask, byte ucBitMode)
        {
            if (open && ucBitMode == 0x20)
                SimulatedTool.SetCbus(ucMask);
            return Status();
        }

        public FT_STATUS CyclePort()
        {
            if (open)
                SimulatedTool.Restart();
            return Status();
        }

        public FT_STATUS SetBaudRate(uint BaudRate)
        {
            return Status();
        }

        public FT_STATUS SetDataCharacteristics(byte DataBits, byte StopBits, byte Parity)
        {
            return Status();
        }

        public FT_STATUS SetFlowControl(ushort FlowControl, byte Xon, byte Xoff)
        {
            return Status();
        }

        public FT_STATUS SetLatency(byte Latency)
        {
            return Status();
        }

        public FT_STATUS SetTimeouts(uint ReadTimeout, uint WriteTimeout)
        {
            return Status();
        }

        public FT_STATUS Write(string dataBuffer, int numBytesToWrite, ref uint numBytesWritten)
        {
            if (!open)
                return FT_STATUS.FT_DEVICE_NOT_OPENED;
            string data = dataBuffer.Substring(0, Math.Min(numBytesToWrite, dataBuffer.Length));
            received += SimulatedTool.Command(data);
            numBytesWritten = (uint)data.Length;
            return FT_STATUS.FT_OK;
        }

        /// <summary>
        /// The tool answers as soon as it is written to, so there is never anything to wait for.
        /// </summary>
        public FT_STATUS Read(out string dataBuffer, uint numBytesToRead, ref uint numBytesRead)
        {
            int count = (int)Math.Min(numBytesToRead, (uint)received.Length);
            dataBuffer = received.Substring(0, count);
            received = received.Substring(count);
            numBytesRead = (uint)count;
            return Status();
        }

        private FT_STATUS Status()
        {
            return open ? FT_STATUS.FT_OK : FT_STATUS.FT_DEVICE_NOT_OPENED;
        }
    }
}
