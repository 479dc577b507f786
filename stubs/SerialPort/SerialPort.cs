// A stand-in for System.IO.Ports.SerialPort, written for this project and compiled into the
// program on non-Windows builds only: Mono's class can open no pseudo-terminal and never raises
// DataReceived. It has only the members the program calls. A port reaches the simulated device of
// its name in-process (FTD2XX_NET.SimulatedLink: the tool's virtual COM port, the pressure sensor);
// any other name fails to open as a missing port does, and a port already open elsewhere is
// refused as in use. DataReceived is raised, with null event args, from the thread that brought the
// bytes, one event per delivery (a line of the tool's stream, a reply), one event at a time.
// Bytes are chars 0-255 one for one.

using System.ComponentModel;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using FTD2XX_NET;

namespace System.IO.Ports
{
    public class SerialPort : Component
    {
        public const int InfiniteTimeout = -1;

        private static readonly HashSet<string> openPorts = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        private readonly StringBuilder input = new StringBuilder();
        private readonly object eventLock = new object();
        private SimulatedLink link;
        private string portName = "COM1";

        public SerialPort(IContainer container)
        {
            container.Add(this);
        }

        public SerialPort(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
        {
            this.portName = portName;
            BaudRate = baudRate;
        }

        public event SerialDataReceivedEventHandler DataReceived;

        public string PortName
        {
            get { return portName; }
            set
            {
                if (IsOpen)
                    throw new InvalidOperationException("The port is already open.");
                portName = value;
            }
        }

        public int BaudRate { get; set; } = 9600;

        public int ReadTimeout { get; set; } = InfiniteTimeout;

        public bool IsOpen
        {
            get { return link != null; }
        }

        public int BytesToRead
        {
            get
            {
                CheckOpen();
                lock (input)
                    return input.Length;
            }
        }

        public void Open()
        {
            if (IsOpen)
                throw new InvalidOperationException("The port is already open.");
            lock (openPorts)
            {
                if (openPorts.Contains(portName))
                    throw new UnauthorizedAccessException("Access to the port '" + portName + "' is denied.");
                link = SimulatedLink.Open(portName, Receive);
                if (link == null)
                    throw new IOException("The port '" + portName + "' does not exist.");
                openPorts.Add(portName);
            }
        }

        public void Close()
        {
            if (link == null)
                return;
            link.Close();
            link = null;
            lock (openPorts)
                openPorts.Remove(portName);
            lock (input)
            {
                input.Length = 0;
                Monitor.PulseAll(input);
            }
        }

        public void Write(string text)
        {
            CheckOpen();
            link.Receive(text);
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            CheckOpen();
            char[] chars = new char[count];
            for (int i = 0; i < count; i++)
                chars[i] = (char)buffer[offset + i];
            link.Receive(new string(chars));
        }

        public string ReadExisting()
        {
            CheckOpen();
            lock (input)
            {
                string text = input.ToString();
                input.Length = 0;
                return text;
            }
        }

        public void DiscardInBuffer()
        {
            CheckOpen();
            lock (input)
                input.Length = 0;
        }

        /// <summary>
        /// Waits, up to ReadTimeout, for at least one byte, and takes up to count of them.
        /// </summary>
        public int Read(byte[] buffer, int offset, int count)
        {
            if (count <= 0)
                return 0;
            string text = Read(have => Math.Min(have.Length, count));
            for (int i = 0; i < text.Length; i++)
                buffer[offset + i] = (byte)text[i];
            return text.Length;
        }

        public int ReadChar()
        {
            return Read(text => text.Length > 0 ? 1 : 0)[0];
        }

        public string ReadLine()
        {
            string line = Read(text => text.IndexOf('\n') + 1);
            return line.Substring(0, line.Length - 1);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Close();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Waits, up to ReadTimeout, until length gives how many chars to take (0: not yet), and
        /// takes them.
        /// </summary>
        private string Read(Func<string, int> length)
        {
            DateTime end = ReadTimeout < 0 ? DateTime.MaxValue : DateTime.Now.AddMilliseconds(ReadTimeout);
            lock (input)
            {
                while (true)
                {
                    CheckOpen();
                    string text = input.ToString();
                    int count = length(text);
                    if (count > 0)
                    {
                        input.Remove(0, count);
                        return text.Substring(0, count);
                    }
                    TimeSpan left = end - DateTime.Now;
                    if (left <= TimeSpan.Zero)
                        throw new TimeoutException("The operation has timed out.");
                    Monitor.Wait(input, left < TimeSpan.FromSeconds(1) ? left : TimeSpan.FromSeconds(1));
                }
            }
        }

        /// <summary>
        /// What the device sends: kept for the reads, then announced.
        /// </summary>
        private void Receive(string text)
        {
            lock (input)
            {
                input.Append(text);
                Monitor.PulseAll(input);
            }
            SerialDataReceivedEventHandler handler = DataReceived;
            if (handler != null)
                lock (eventLock)
                    handler(this, null);
        }

        private void CheckOpen()
        {
            if (link == null)
                throw new InvalidOperationException("The port is closed.");
        }
    }
}
