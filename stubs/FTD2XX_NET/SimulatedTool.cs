// FTD2XX_NET.SimulatedTool: the crimping tool behind the FT232R, a stand-in written for this
// project (the tool is not here). For the life of the process it keeps its 105-digit settings
// frame, its live crimp counter, its cycle history and the chip's EEPROM description. Through
// FTDI.Write/Read it answers "R " (the frame), "C " (the live counter, 5 digits), "S " (clears the
// history, "DONE"), "E " (clears the live counter, "DONE"), "W" + 105 characters (the new frame; the
// live counter is cleared) and "H " (the history, one "crimp number;0 or 1\n" a cycle). On its
// virtual COM port (ComPort) it answers "M" with "OK" (MaintenanceAnswer), streams one crimp
// cycle on "G" until "T", answers " A " with the temperature line "001D\n" (20 degrees) and
// takes " D ".
// CRIMP_TOOL_UNPLUGGED=1 in the environment unplugs it (no device, no COM port).
//
// The cycle, one line "IIII;DDDD\n" every 20 ms, the first 60 ms after "G" (I: motor current in
// 0.1 A, D: 10 x the change of I from the previous line, 16-bit two's complement, both hex):
// lines 0-2 idle, 3-12 the motor-start rise to 150 (D 150, the run's largest), 13-23 the decay
// to the free-running 40 (D -100), 24-39 free running, 40-139 the crimp ramp from 40 up to the
// cycle's peak (D 10 or 20), from 140 the drop back to 0 (D -150) that ends the cycle, then 0
// until "T". Everything stays inside CrimpOscillo's default display ranges (I up to 22.0 A, D and
// its 4-sample difference within +-360), so the scope never rescales. The peaks follow Peaks, one
// cycle after the other. Each cycle counts one crimp and adds a history line: 0 (conform) when its
// highest current lies in [Motor_I_High, Motor_I_Over) of the frame, else 1; a cycle stopped by "T"
// after its start counts with the highest current it reached. The pressure follows the current on
// the crimp ramp (PressurePerCount bar a count, none before the ramp and from the drop on); a cycle
// stopped on the ramp holds its pressure, which leaks away by LeakPerSecond of it a second.
//
// Boot mode: after SwitchToFlashMode's CBUS sequence (InBootMode) the MCU runs the R8C standard
// serial I/O boot loader, which answers on the virtual COM port instead of the commands above,
// until DeviceReset's sequence or CyclePort (each boot mode entry starts a new session; the baud
// rate is not modelled). It waits for 16 x 0x00 then 0xB0 (answered 0xB0); then: 0xB0 (answered
// 0xB0), 0x70 read status (SRD: bit 7 ready, bit 5 erase error, bit 4 program error, both for a
// bad command sequence; SRD1: bits 3-2 ID check, 00 none, 01 refused, 11 verified), 0x50 clear
// status, 0xFB version (8 bytes, BootVersion), 0xF5 L M H n + n ID bytes (verified when the
// address is 0x00FFDF, n 7 and the bytes equal the flash's ID code at 0xFFDF, 0xFFE3, 0xFFEB,
// 0xFFEF, 0xFFF3, 0xFFF7, 0xFFFB; any ID is verified while the reset vector 0xFFFC-0xFFFE is
// erased), and once the ID is verified: 0x20 M H 0xD0 block erase, 0x41 M H + 256 bytes page
// program (a bit can only be programmed from 1 to 0: else program error), 0xFF M H page read (256
// bytes). Commands before the ID check passes are swallowed; 0x00 is ignored. The flash is
// R8C/2x-like: FlashStart 0x4000 up to FlashEnd 0xFFFF in 1 KB blocks (FlashBlockSize), erased
// 0xFF; an erase or program outside it sets the error bit. An erase keeps the MCU busy (SRD bit 7
// clear) for EraseMs, a page program for ProgramMs. The flash lasts until Reset.

using System;
using System.Diagnostics;
using System.Text;
using System.Threading;

namespace FTD2XX_NET
{
    public static class SimulatedTool
    {
        public const string SerialNumber = "FT000001";
        public const string ComPort = "COM7";

        /// <summary>
        /// The FT232R's own description: a tool never given its identity (no "part|serial|version").
        /// </summary>
        public const string ChipDescription = "FT232R USB UART";

        /// <summary>
        /// The frame that USBManager's SettingsToDevice makes of new SettingsClass().
        /// </summary>
        public const string DefaultFrame = "01400150011000800200010008000000050000520000000100000301002001001000010000"
            + "0002000050005000505107003000020";

        public const int FrameLength = 105;

        public const int FlashStart = 0x4000;
        public const int FlashEnd = 0x10000;
        public const int FlashBlockSize = 0x400;
        public const int FlashPageSize = 256;
        public const string BootVersion = "VER.1.00";

        public static readonly int[] Peaks = { 210, 215, 180 };
        public const double PressurePerCount = 3.0;
        public const double LeakPerSecond = 0.002;

        private const int Spike = 150;
        private const int FreeRunning = 40;
        private const int SpikeAt = 3;
        private const int RampFrom = 40;
        private const int DropAt = 140;
        private const int FirstLineMs = 60;
        private const int EraseMs = 3;
        private const int ProgramMs = 1;
        private static readonly int[] IdAddresses = { 0xFFDF, 0xFFE3, 0xFFEB, 0xFFEF, 0xFFF3, 0xFFF7, 0xFFFB };

        private static readonly object sync = new object();
        private static string frame;
        private static string description;
        private static int live;
        private static int cycles;
        private static StringBuilder history;
        private static StringBuilder frameIn;
        private static int cbus;
        private static bool inBootMode;
        private static string maintenanceAnswer;

        // the cycle being streamed (streamer is null when none is)
        private static Link streamer;
        private static int generation;
        private static int sample;
        private static int peak;
        private static int lastCurrent;
        private static int highestCurrent;
        private static bool counted;
        private static double pressure;
        private static double peakPressure;
        private static double heldPressure;
        private static DateTime heldSince;

        // boot mode: the flash (the whole 64 KB address space, only FlashStart-FlashEnd programmable)
        // and the boot loader's session
        private static readonly byte[] flash = new byte[0x10000];
        private static readonly Stopwatch clock = Stopwatch.StartNew();
        private static bool synced;
        private static int zeros;
        private static int idState;
        private static int errors;
        private static long busyUntil;

        static SimulatedTool()
        {
            Reset();
        }

        public static bool Unplugged
        {
            get { return Environment.GetEnvironmentVariable("CRIMP_TOOL_UNPLUGGED") == "1"; }
        }

        public static string Frame
        {
            get { lock (sync) return frame; }
        }

        public static int LiveCounter
        {
            get { lock (sync) return live; }
        }

        public static string History
        {
            get { lock (sync) return history.ToString(); }
        }

        /// <summary>
        /// Cycles streamed since the start (or Reset).
        /// </summary>
        public static int Cycles
        {
            get { lock (sync) return cycles; }
        }

        public static string Description
        {
            get { lock (sync) return description; }
            internal set { lock (sync) description = value; }
        }

        /// <summary>
        /// What the tool answers each "M" with on its virtual COM port: "OK", or for a test another
        /// text or "" (no answer). Reset gives "OK" back.
        /// </summary>
        public static string MaintenanceAnswer
        {
            get { lock (sync) return maintenanceAnswer; }
            set { lock (sync) maintenanceAnswer = value; }
        }

        /// <summary>
        /// Set by SwitchToFlashMode's CBUS sequence 0xFF, 0xF2, 0xF0; cleared by 0xFF, 0xF8, 0xF0
        /// and by CyclePort.
        /// </summary>
        public static bool InBootMode
        {
            get { lock (sync) return inBootMode; }
        }

        /// <summary>
        /// A copy of the flash, indexed by address (0x0000-0xFFFF); erased bytes are 0xFF.
        /// </summary>
        public static byte[] Flash
        {
            get { lock (sync) return (byte[])flash.Clone(); }
        }

        /// <summary>
        /// How many bytes of the flash hold something else than the erased 0xFF.
        /// </summary>
        public static int ProgrammedBytes
        {
            get
            {
                lock (sync)
                {
                    int count = 0;
                    foreach (byte b in flash)
                        if (b != 0xFF)
                            count++;
                    return count;
                }
            }
        }

        /// <summary>
        /// The pressure in the tool now, in bar: the streamed one during a cycle, then the one held.
        /// </summary>
        public static double Pressure
        {
            get
            {
                lock (sync)
                {
                    if (streamer != null)
                        return pressure;
                    double kept = 1 - LeakPerSecond * (DateTime.Now - heldSince).TotalSeconds;
                    return heldPressure * Math.Max(0, kept);
                }
            }
        }

        /// <summary>
        /// The highest pressure of the last (or current) cycle streamed, in bar.
        /// </summary>
        public static double PeakPressure
        {
            get { lock (sync) return peakPressure; }
        }

        /// <summary>
        /// Back to the state at start: default frame, no crimps, no history, the chip's description.
        /// </summary>
        public static void Reset()
        {
            lock (sync)
            {
                frame = DefaultFrame;
                description = ChipDescription;
                live = 0;
                cycles = 0;
                history = new StringBuilder();
                frameIn = null;
                cbus = 0;
                inBootMode = false;
                maintenanceAnswer = "OK";
                streamer = null;
                generation++;
                pressure = 0;
                peakPressure = 0;
                heldPressure = 0;
                for (int i = 0; i < flash.Length; i++)
                    flash[i] = 0xFF;
                NewBootSession();
            }
        }

        /// <summary>
        /// Bytes written through D2XX; returns the tool's answer.
        /// </summary>
        internal static string Command(string data)
        {
            lock (sync)
            {
                StringBuilder reply = new StringBuilder();
                foreach (char ch in data)
                {
                    if (frameIn != null)
                    {
                        frameIn.Append(ch);
                        if (frameIn.Length == FrameLength)
                        {
                            frame = frameIn.ToString();
                            frameIn = null;
                            live = 0;
                        }
                    }
                    else if (ch == 'R')
                        reply.Append(frame);
                    else if (ch == 'C')
                        reply.Append(live.ToString("00000"));
                    else if (ch == 'S')
                    {
                        history.Length = 0;
                        reply.Append("DONE");
                    }
                    else if (ch == 'E')
                    {
                        live = 0;
                        reply.Append("DONE");
                    }
                    else if (ch == 'W')
                        frameIn = new StringBuilder();
                    else if (ch == 'H')
                        reply.Append(history);
                }
                return reply.ToString();
            }
        }

        internal static void SetCbus(byte mask)
        {
            lock (sync)
            {
                cbus = ((cbus << 8) | mask) & 0xFFFFFF;
                if (cbus == 0xFFF2F0)
                {
                    inBootMode = true;
                    NewBootSession();
                }
                else if (cbus == 0xFFF8F0)
                    inBootMode = false;
            }
        }

        internal static void Restart()
        {
            lock (sync)
            {
                cbus = 0;
                inBootMode = false;
            }
        }

        private static void NewBootSession()
        {
            synced = false;
            zeros = 0;
            idState = 0;
            errors = 0;
            busyUntil = 0;
        }

        /// <summary>
        /// Takes the complete boot mode commands at the head of pending (what the host wrote, one
        /// char per byte) and returns the boot loader's answer.
        /// </summary>
        private static string BootCommands(StringBuilder pending)
        {
            lock (sync)
            {
                StringBuilder reply = new StringBuilder();
                while (pending.Length > 0)
                {
                    int cmd = pending[0];
                    if (!synced)
                    {
                        if (cmd == 0xB0 && zeros >= 16)
                        {
                            synced = true;
                            reply.Append('\xB0');
                        }
                        zeros = cmd == 0 ? zeros + 1 : 0;
                        pending.Remove(0, 1);
                        continue;
                    }
                    int length = cmd == 0x20 ? 4 : cmd == 0x41 ? 3 + FlashPageSize : cmd == 0xFF ? 3
                        : cmd == 0xF5 ? (pending.Length < 5 ? int.MaxValue : 5 + pending[4]) : 1;
                    if (pending.Length < length)
                        break;
                    string command = pending.ToString(0, length);
                    pending.Remove(0, length);
                    reply.Append(BootCommand(command));
                }
                return reply.ToString();
            }
        }

        private static string BootCommand(string command)
        {
            int cmd = command[0];
            int address = command.Length >= 3 ? (command[1] << 8) | (command[2] << 16) : 0;
            if (cmd == 0xB0)
                return "\xB0";
            if (cmd == 0x70)
            {
                int srd = (clock.ElapsedMilliseconds >= busyUntil ? 0x80 : 0) | errors;
                return new string(new[] { (char)srd, (char)(idState << 2) });
            }
            if (cmd == 0x50)
                errors = 0;
            else if (cmd == 0xFB)
                return BootVersion;
            else if (cmd == 0xF5)
            {
                bool blank = flash[0xFFFC] == 0xFF && flash[0xFFFD] == 0xFF && flash[0xFFFE] == 0xFF;
                bool match = command[1] == 0xDF && command[2] == 0xFF && command[3] == 0 && command[4] == 7;
                for (int i = 0; match && i < 7; i++)
                    match = command[5 + i] == flash[IdAddresses[i]];
                idState = match || blank ? 3 : 1;
            }
            else if (idState != 3)
                return "";
            else if (cmd == 0x20)
            {
                if (command[3] != 0xD0)
                    errors |= 0x30;
                else if (address < FlashStart || address >= FlashEnd)
                    errors |= 0x20;
                else
                {
                    int block = address & ~(FlashBlockSize - 1);
                    for (int i = 0; i < FlashBlockSize; i++)
                        flash[block + i] = 0xFF;
                    busyUntil = clock.ElapsedMilliseconds + EraseMs;
                }
            }
            else if (cmd == 0x41)
            {
                if (address < FlashStart || address >= FlashEnd)
                    errors |= 0x10;
                else
                {
                    for (int i = 0; i < FlashPageSize; i++)
                    {
                        byte data = (byte)command[3 + i];
                        if ((flash[address + i] & data) != data)
                            errors |= 0x10;
                        flash[address + i] &= data;
                    }
                    busyUntil = clock.ElapsedMilliseconds + ProgramMs;
                }
            }
            else if (cmd == 0xFF)
            {
                char[] page = new char[FlashPageSize];
                for (int i = 0; i < FlashPageSize; i++)
                    page[i] = (char)(address + i < flash.Length ? flash[address + i] : 0xFF);
                return new string(page);
            }
            return "";
        }

        private static int Current(int n)
        {
            if (n < SpikeAt)
                return 0;
            if (n < SpikeAt + 10)
                return Spike * (n - SpikeAt + 1) / 10;
            if (n < SpikeAt + 21)
                return Spike - (Spike - FreeRunning) * (n - SpikeAt - 9) / 11;
            if (n < RampFrom)
                return FreeRunning;
            if (n < DropAt)
                return FreeRunning + (peak - FreeRunning) * (n - RampFrom + 1) / (DropAt - RampFrom);
            return Math.Max(0, peak - 15 * (n - DropAt + 1));
        }

        private static int FrameNumber(int offset, int width)
        {
            int value;
            return int.TryParse(frame.Substring(offset, width), out value) ? value : 0;
        }

        /// <summary>
        /// Counts the cycle being streamed, once, with the tool's verdict.
        /// </summary>
        private static void CountCycle()
        {
            if (counted)
                return;
            counted = true;
            cycles++;
            live++;
            bool conform = highestCurrent >= FrameNumber(16, 4) && highestCurrent < FrameNumber(24, 4);
            history.Append(FrameNumber(28, 5) + live).Append(conform ? ";0\n" : ";1\n");
        }

        private static int StartStream(Link link)
        {
            lock (sync)
            {
                if (streamer != null)
                    return -1;
                streamer = link;
                sample = 0;
                peak = Peaks[cycles % Peaks.Length];
                lastCurrent = 0;
                highestCurrent = 0;
                counted = false;
                pressure = 0;
                peakPressure = 0;
                heldPressure = 0;
                return ++generation;
            }
        }

        private static void StopStream(Link link)
        {
            lock (sync)
            {
                if (streamer != link)
                    return;
                streamer = null;
                if (sample > SpikeAt)
                    CountCycle();
                heldPressure = pressure;
                heldSince = DateTime.Now;
            }
        }

        /// <summary>
        /// The next line of the stream numbered gen, or null once that stream has stopped.
        /// </summary>
        private static string NextSample(int gen)
        {
            lock (sync)
            {
                if (streamer == null || gen != generation)
                    return null;
                int n = sample++;
                int current = Current(n);
                int change = 10 * (current - lastCurrent);
                lastCurrent = current;
                bool crimping = n >= RampFrom && n < DropAt;
                pressure = crimping ? PressurePerCount * current : 0;
                peakPressure = Math.Max(peakPressure, pressure);
                if (crimping)
                    highestCurrent = Math.Max(highestCurrent, current);
                if (n == DropAt)
                    CountCycle();
                return current.ToString("X4") + ";" + ((ushort)change).ToString("X4") + "\n";
            }
        }

        /// <summary>
        /// The tool's end of its virtual COM port.
        /// </summary>
        internal sealed class Link : SimulatedLink
        {
            private readonly StringBuilder boot = new StringBuilder();

            public Link(Action<string> toHost) : base(toHost)
            {
            }

            public override void Receive(string data)
            {
                if (InBootMode)
                {
                    string reply;
                    lock (boot)
                    {
                        boot.Append(data);
                        reply = BootCommands(boot);
                    }
                    if (reply.Length > 0)
                        Deliver(reply);
                    return;
                }
                foreach (char ch in data)
                {
                    if (ch == 'M' && MaintenanceAnswer.Length > 0)
                        Send(MaintenanceAnswer, 5);
                    else if (ch == 'G')
                    {
                        int gen = StartStream(this);
                        if (gen >= 0)
                            new Thread(() => Stream(gen)) { IsBackground = true }.Start();
                    }
                    else if (ch == 'T')
                        StopStream(this);
                    else if (ch == 'A')
                        Send("001D\n", 20);
                }
            }

            public override void Close()
            {
                StopStream(this);
                base.Close();
            }

            private void Stream(int gen)
            {
                Stopwatch clock = Stopwatch.StartNew();
                for (int n = 0; ; n++)
                {
                    int wait = FirstLineMs + 20 * n - (int)clock.ElapsedMilliseconds;
                    if (wait > 0)
                        Thread.Sleep(wait);
                    string line = NextSample(gen);
                    if (line == null)
                        return;
                    Deliver(line);
                }
            }
        }
    }
}
