// Part of the stand-in devices written for this project: the serial line between a host port
// (the SerialPort stand-in in stubs/SerialPort) and a simulated device. The tool's virtual COM port
// is SimulatedTool.ComPort, the pressure sensor's SimulatedPressureSensor.ComPort.

using System;
using System.Threading;

namespace FTD2XX_NET
{
    public abstract class SimulatedLink
    {
        private readonly Action<string> toHost;
        private volatile bool closed;

        protected SimulatedLink(Action<string> toHost)
        {
            this.toHost = toHost;
        }

        /// <summary>
        /// The device on the port named portName, or null when no device answers there.
        /// toHost receives what the device sends (one char per byte), from a background thread.
        /// </summary>
        public static SimulatedLink Open(string portName, Action<string> toHost)
        {
            if (string.Equals(portName, SimulatedTool.ComPort, StringComparison.OrdinalIgnoreCase) && !SimulatedTool.Unplugged)
                return new SimulatedTool.Link(toHost);
            if (string.Equals(portName, SimulatedPressureSensor.ComPort, StringComparison.OrdinalIgnoreCase))
                return new SimulatedPressureSensor.Link(toHost);
            return null;
        }

        /// <summary>
        /// What the host writes, one char per byte.
        /// </summary>
        public abstract void Receive(string data);

        public virtual void Close()
        {
            closed = true;
        }

        protected bool IsClosed
        {
            get { return closed; }
        }

        /// <summary>
        /// Hands text to the host after delayMs, from a thread-pool thread.
        /// </summary>
        protected void Send(string text, int delayMs)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                Thread.Sleep(delayMs);
                Deliver(text);
            });
        }

        /// <summary>
        /// Hands text to the host now, on the calling thread.
        /// </summary>
        protected void Deliver(string text)
        {
            if (!closed)
                toHost(text);
        }
    }
}
