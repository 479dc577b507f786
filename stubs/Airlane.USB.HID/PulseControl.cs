// Airlane.USB.HID: a stand-in for the pulse output device (a USB HID output that releases the
// tool), written for this project. The program calls only SetOutput(bool), also from a timer
// thread; the stand-in records the output's state and counts the times it was switched on.

namespace Airlane.USB.HID
{
    public class PulseControl
    {
        private readonly object sync = new object();
        private bool output;
        private int pulses;

        public bool Output
        {
            get { lock (sync) return output; }
        }

        /// <summary>
        /// How many times the output went from off to on.
        /// </summary>
        public int Pulses
        {
            get { lock (sync) return pulses; }
        }

        public void SetOutput(bool state)
        {
            lock (sync)
            {
                if (state && !output)
                    pulses++;
                output = state;
            }
        }
    }
}
