using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Threading;

namespace CrimpControlSoftware
{
    /// <summary>
    /// The tool's firmware loader: programs a Motorola S-record file into the R8C through its
    /// standard serial I/O boot mode (the tool must already be in that mode, see
    /// USBManager.SwitchToFlashMode), at 9600 baud 8N1. Every block of BlockSize the image touches
    /// is erased before any page is programmed, so a device with larger blocks is erased whole too.
    /// </summary>
    public class R8CFlashClass
    {
        /// <summary>
        /// Smallest erase block of the R8C/2x (its data flash blocks): the erase granularity used.
        /// </summary>
        public const int BlockSize = 0x400;

        public const int PageSize = 256;

        private const int BaudRate = 9600;
        private const int SyncGapMs = 20;
        private const int ReadTimeoutMs = 1000;
        private const int EraseTimeoutMs = 3000;
        private const int ProgramTimeoutMs = 1000;

        // boot mode commands
        private const byte Sync = 0xB0;
        private const byte ReadStatus = 0x70;
        private const byte ClearStatus = 0x50;
        private const byte IdCheck = 0xF5;
        private const byte BlockErase = 0x20;
        private const byte EraseConfirm = 0xD0;
        private const byte PageProgram = 0x41;
        private const byte PageRead = 0xFF;

        // status bits: SRD ready and errors (erase, program), SRD1 ID check result
        private const int Ready = 0x80;
        private const int Errors = 0x30;
        private const int IdVerified = 0x0C;


        public R8CFlashClass()
        {
        }

        /// <summary>
        /// Programs motFile into the tool on portName and returns true when every page is
        /// programmed (and, with verify, read back equal). idCode gives the ID the boot loader
        /// asks for: its 4 bytes, low first, as ID1 to ID4, then ID5 to ID7 zero (0: all zeros).
        /// verify reads every programmed page back and compares it. False for a missing,
        /// unreadable or malformed file, a port that does not open or answer, a refused ID or an
        /// error status. The port is closed before it returns.
        /// </summary>
        public bool FlashFile(string motFile, string portName, int idCode, bool verify)
        {
            SortedDictionary<int, byte> image = ReadMotFile(motFile);
            if (image == null)
            {
                Logger.log("R8CFlashClass: error reading " + motFile + " in FlashFile");
                return false;
            }

            // the image cut into 256-byte pages, unprogrammed bytes 0xFF
            SortedDictionary<int, byte[]> pages = new SortedDictionary<int, byte[]>();
            foreach (KeyValuePair<int, byte> b in image)
            {
                byte[] page;
                if (!pages.TryGetValue(b.Key & ~(PageSize - 1), out page))
                {
                    page = new byte[PageSize];
                    for (int i = 0; i < PageSize; i++)
                        page[i] = 0xFF;
                    pages.Add(b.Key & ~(PageSize - 1), page);
                }
                page[b.Key & (PageSize - 1)] = b.Value;
            }
            SortedSet<int> blocks = new SortedSet<int>();
            foreach (int address in pages.Keys)
                blocks.Add(address & ~(BlockSize - 1));

            // 0xF5, the address of the first ID byte (0x00FFDF; then 0xFFE3, ... 0xFFFB), 7, the ID
            byte[] idCheck = { IdCheck, 0xDF, 0xFF, 0x00, 7, 0, 0, 0, 0, 0, 0, 0 };
            for (int i = 0; i < 4; i++)
                idCheck[5 + i] = (byte)(idCode >> (8 * i));

            SerialPort port = null;
            string step = "open";
            try
            {
                port = new SerialPort(portName, BaudRate, Parity.None, 8, StopBits.One);
                port.ReadTimeout = ReadTimeoutMs;
                port.Open();

                // synchronise: 16 x 0x00, then 0xB0 answered by 0xB0
                step = "sync";
                for (int i = 0; i < 16; i++)
                {
                    Send(port, 0x00);
                    Thread.Sleep(SyncGapMs);
                }
                port.DiscardInBuffer();
                if (Exchange(port, 1, Sync)[0] != Sync)
                    return Failed(step, portName);

                step = "ID check";
                Send(port, ClearStatus);
                Send(port, idCheck);
                if ((Exchange(port, 2, ReadStatus)[1] & IdVerified) != IdVerified)
                    return Failed(step, portName);

                foreach (int address in blocks)
                {
                    step = "erase " + address.ToString("X6");
                    Send(port, BlockErase, (byte)(address >> 8), (byte)(address >> 16), EraseConfirm);
                    if (!WaitReady(port, EraseTimeoutMs))
                        return Failed(step, portName);
                }

                foreach (KeyValuePair<int, byte[]> page in pages)
                {
                    step = "program " + page.Key.ToString("X6");
                    Send(port, PageProgram, (byte)(page.Key >> 8), (byte)(page.Key >> 16));
                    port.Write(page.Value, 0, PageSize);
                    if (!WaitReady(port, ProgramTimeoutMs))
                        return Failed(step, portName);
                }

                if (verify)
                    foreach (KeyValuePair<int, byte[]> page in pages)
                    {
                        step = "verify " + page.Key.ToString("X6");
                        byte[] read = Exchange(port, PageSize, PageRead, (byte)(page.Key >> 8), (byte)(page.Key >> 16));
                        for (int i = 0; i < PageSize; i++)
                            if (read[i] != page.Value[i])
                                return Failed(step, portName);
                    }

                Logger.log("R8CFlashClass: " + image.Count + " bytes in " + pages.Count + " pages programmed on " + portName + " in FlashFile");
                return true;
            }
            catch (Exception ex)
            {
                Logger.log("R8CFlashClass: " + ex.GetType().Name + " at " + step + " on " + portName + " in FlashFile");
                return false;
            }
            finally
            {
                if (port != null)
                    port.Close();
            }
        }

        /// <summary>
        /// The data of a Motorola S-record file, by address (S0 header, S1/S2/S3 data with 16/24/32
        /// bit addresses, S5/S6 counts, S7/S8/S9 end; every checksum checked). Null when the file
        /// is missing or unreadable, a record is malformed, an address lies beyond 24 bits (the
        /// boot mode's reach), there is no data or no end record.
        /// </summary>
        public static SortedDictionary<int, byte> ReadMotFile(string motFile)
        {
            string[] lines;
            try
            {
                lines = File.ReadAllLines(motFile);
            }
            catch (Exception)
            {
                return null;
            }

            SortedDictionary<int, byte> image = new SortedDictionary<int, byte>();
            bool end = false;
            foreach (string raw in lines)
            {
                string line = raw.Trim();
                if (line.Length == 0)
                    continue;
                if (end || line.Length < 4 || line[0] != 'S' || line.Length % 2 != 0)
                    return null;
                byte[] record = new byte[line.Length / 2 - 1];
                for (int i = 0; i < record.Length; i++)
                    if (!byte.TryParse(line.Substring(2 + 2 * i, 2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out record[i]))
                        return null;

                // record[0] counts the address, data and checksum bytes; the sum of all is 0xFF
                int sum = 0;
                foreach (byte b in record)
                    sum += b;
                if (record[0] != record.Length - 1 || (sum & 0xFF) != 0xFF)
                    return null;

                char type = line[1];
                int width = type == '0' || type == '1' || type == '5' || type == '9' ? 2
                    : type == '2' || type == '6' || type == '8' ? 3
                    : type == '3' || type == '7' ? 4 : 0;
                if (width == 0 || record.Length < width + 2)
                    return null;
                long address = 0;
                for (int i = 1; i <= width; i++)
                    address = (address << 8) | record[i];

                if (type == '1' || type == '2' || type == '3')
                {
                    int count = record.Length - width - 2;
                    if (address + count > 0x1000000)
                        return null;
                    for (int i = 0; i < count; i++)
                        image[(int)address + i] = record[width + 1 + i];
                }
                else if (type >= '7')
                    end = true;
            }
            return end && image.Count > 0 ? image : null;
        }

        private static bool Failed(string step, string portName)
        {
            Logger.log("R8CFlashClass: error at " + step + " on " + portName + " in FlashFile");
            return false;
        }

        private static void Send(SerialPort port, params byte[] bytes)
        {
            port.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Sends a command and reads its answer of length bytes (TimeoutException when it does
        /// not come).
        /// </summary>
        private static byte[] Exchange(SerialPort port, int length, params byte[] command)
        {
            Send(port, command);
            byte[] answer = new byte[length];
            for (int got = 0; got < length; )
                got += port.Read(answer, got, length - got);
            return answer;
        }

        /// <summary>
        /// Polls the status until ready; true when no erase or program error is set.
        /// </summary>
        private static bool WaitReady(SerialPort port, int timeoutMs)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (true)
            {
                byte[] status = Exchange(port, 2, ReadStatus);
                if ((status[0] & Ready) != 0)
                    return (status[0] & Errors) == 0;
                if (DateTime.Now > end)
                    return false;
                Thread.Sleep(1);
            }
        }
    }
}
