// FTD2XX_NET.SimulatedPressureSensor: the external pressure sensor on its serial port (ComPort,
// the default of the program's sensorPort setting), a stand-in written for this project. Each
// command is 3 bytes 0x02 0x00 cmd: 'n' escape, 'k' send a reading, 'l' 'k' 'm' 'k' 'm' peak mode,
// 'm' mean mode (the mode at power-up). A reading, sent 100 ms after 'k', is
// "\x02 ddd.d bar SIM-PS100\r\n": in peak mode the highest pressure of the last cycle the tool
// streamed (SimulatedTool.PeakPressure), in mean mode the pressure the tool holds now
// (SimulatedTool.Pressure). A test may have it send another text in place of each reading (Reply).

using System;
using System.Globalization;

namespace FTD2XX_NET
{
    public static class SimulatedPressureSensor
    {
        public const string ComPort = "COM8";

        /// <summary>
        /// The sensor's own reference text, in every reading after the value.
        /// </summary>
        public const string Reference = "SIM-PS100";

        private const string PeakKeys = "lkmkm";
        private const int ReplyMs = 100;

        private static readonly object sync = new object();
        private static bool peakMode;
        private static int keys;
        private static string reply;

        public static bool PeakMode
        {
            get { lock (sync) return peakMode; }
        }

        /// <summary>
        /// null: the sensor sends its reading; else the text it sends in place of each reading, as
        /// a sensor that words it otherwise does. Reset gives null back.
        /// </summary>
        public static string Reply
        {
            get { lock (sync) return reply; }
            set { lock (sync) reply = value; }
        }

        public static void Reset()
        {
            lock (sync)
            {
                peakMode = false;
                keys = 0;
                reply = null;
            }
        }

        /// <summary>
        /// What a reading taken now says.
        /// </summary>
        public static string Reading()
        {
            double bar = PeakMode ? SimulatedTool.PeakPressure : SimulatedTool.Pressure;
            return "\x02 " + bar.ToString("000.0", CultureInfo.InvariantCulture) + " bar " + Reference + "\r\n";
        }

        /// <summary>
        /// Applies one command; true when it asks for a reading.
        /// </summary>
        private static bool Command(char cmd)
        {
            lock (sync)
            {
                if (keys > 0 && cmd == PeakKeys[keys])
                {
                    if (++keys == PeakKeys.Length)
                    {
                        peakMode = true;
                        keys = 0;
                    }
                    return false;
                }
                keys = cmd == 'l' ? 1 : 0;
                if (cmd == 'm')
                    peakMode = false;
                return cmd == 'k';
            }
        }

        internal sealed class Link : SimulatedLink
        {
            private string pending = "";

            public Link(Action<string> toHost) : base(toHost)
            {
            }

            public override void Receive(string data)
            {
                lock (this)
                {
                    pending += data;
                    while (pending.Length >= 3)
                    {
                        if (pending[0] == '\x02' && pending[1] == '\0')
                        {
                            if (Command(pending[2]))
                                Send(Reply ?? Reading(), ReplyMs);
                            pending = pending.Substring(3);
                        }
                        else
                            pending = pending.Substring(1);
                    }
                }
            }
        }
    }
}
