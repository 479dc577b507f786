using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;

namespace CrimpControlSoftware
{
    public class CrimpOscilloSimple : UserControl
    {
        private System.ComponentModel.IContainer components;
        private HScrollBar hScrollBar1;
        private PictureBox pbWaveOsci;

        /// <summary>
        /// Created once in the constructor over pbWaveOsci.Image, so every grid and trace drawn
        /// with it lands in the same bitmap.
        /// </summary>
        Graphics Gr;
        /// <summary>
        /// Raw capture buffer with one "hex;hex" line per sample, the first field giving current
        /// and the second its derivative.
        /// </summary>
        string valstr = "";
        long valcounter = 0;
        int timescale = 5;
        int oscilloTicker = 0;
        int ratioI = 50;
        int ratiodI = 50;
        public bool isStarted = false;
        public int[] I;
        public int[] dI;
        public int dataImax;
        public int dataImean;
        public int dataIuser;
        public int dataDImax;
        public int dataDIuser;
        public int dataCycleN;
        public int dataTemperatue;
        public bool CycleState;
        private System.Windows.Forms.Timer tmRefresh;
        public double gain = 1.0;
        /// <summary>
        /// Chooses how OnDataReceived reads the next line: 0 for sample lines, 1 for the single
        /// temperature line asked for after a cycle ends.
        /// </summary>
        int datatype = 0;
        bool endByValue = false;
        int endValue = 0;
        public bool endValueReached = false;
        private System.IO.Ports.SerialPort serialPort1;
        private ToolTip toolTip1;
        string logText = "";

        /// <summary>
        /// Raised from the timer tick after the port is closed and the results are stored, so
        /// handlers can read dataImax and the other fields.
        /// </summary>
        public event CycleEnd OnCycleEnd;
        public delegate void CycleEnd();
        
        public CrimpOscilloSimple()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
            // The timer stays off until RunScope starts a capture.
            tmRefresh.Enabled = false;
            tmRefresh.Stop();
            // Graphic
            int oscilloWidth = pbWaveOsci.Width;
            int oscilloHeight = pbWaveOsci.Height;
            // The bitmap is sized to the picture box, so each screen column holds one sample.
            Bitmap image = new Bitmap(oscilloWidth, oscilloHeight);
            pbWaveOsci.Image = image;
            Gr = Graphics.FromImage(pbWaveOsci.Image);
            Rectangle src = new Rectangle(0, 0, oscilloWidth, oscilloHeight);
            Bitmap bmp = new Bitmap(oscilloWidth, oscilloHeight);
            Gr.DrawImage(bmp, 0, 0, src, GraphicsUnit.Pixel);
            CreateGrid(Gr);
            pbWaveOsci.Invalidate();
            // bar H
            hScrollBar1.SmallChange = 1;
            hScrollBar1.Maximum = 0;
            hScrollBar1.Value = 0;
            hScrollBar1.ValueChanged += hScrollBar1_ValueChanged;
            // Scrolling only makes sense after a finished cycle has filled I, so the bar stays
            // disabled until the tick sets its range.
            hScrollBar1.Enabled = false;
        }

        private void hScrollBar1_ValueChanged(object sender, EventArgs e)
        {
            // Value 0 maps to the largest offset, so the bar starts showing the end of the
            // recording; e.g. with Maximum 498 and Value 0, samples 498 to 997 are drawn.
            scrollDraw(hScrollBar1.Maximum - hScrollBar1.Value);
        }

        private void OpenDevice()
        {
            USBManagerFactory usb = new USBManagerFactory();
            usb.SwitchToMaintenanceMode();
            string portName = usb.getSerialPort();
            // An empty port name means the tool was not found; the port stays closed and the
            // language setting picks the message text, so callers must check IsOpen afterwards.
            if (portName.Equals(""))
            {
                if (Properties.Settings.Default.language.Contains("fr"))
                {
                    MessageBox.Show("L'outil ne répond pas. Vérifiez que l'outil est connecté au port USB. ", "Erreur USB", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else
                {
                    MessageBox.Show("The tool does not reply. Check the tool is connected on USB port. ", "USB error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                return;
            }
            serialPort1.PortName = portName;
            serialPort1.Open();
        }

        private void CloseDevice()
        {
            // Does nothing when the port is not open; otherwise it sends the stop command "T",
            // waits 200 ms for it to go out, then closes the port and resets the device.
            if (serialPort1.IsOpen)
            {
                serialPort1.Write("T");
                System.Threading.Thread.Sleep(200);
                serialPort1.Close();

                USBManagerFactory usb = new USBManagerFactory();
                usb.ResetDevice();

                isStarted = false;
            }
        }

        private void MainFrm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Gr is released first and set to null, and any error from closing the device is
            // swallowed so that closing still goes ahead.
            if (Gr != null)
            {
                Gr.Dispose();
                Gr = null;
            }
            try
            {
                CloseDevice();
            }
            catch
            {
                // nothing to do
            }
        }

        private void tmRefresh_Tick(object sender, EventArgs e)
        {
            string dataStr;
            int val;

            int m = 0; // previous value for curve drawing
            if (valstr != null)
            {
                System.IO.StringReader reader = new System.IO.StringReader(valstr);
                long indx = 0;
                int printindx = 0;

                // Only the newest samples fit on screen; e.g. with 620 samples and a 500-pixel
                // width, 120 lines are skipped and the grid is shifted by 120 so its vertical
                // lines move with the data.
                if (valcounter > pbWaveOsci.Width)
                {
                    while (indx++ < (valcounter - pbWaveOsci.Width))
                    {
                        reader.ReadLine();
                        printindx++;
                    }
                }

                CreateGrid(Gr, printindx);
                for (int idx1 = 0; idx1 < pbWaveOsci.Width; idx1++)
                {
                    dataStr = reader.ReadLine();
                    if (dataStr != null)
                    {
                        try
                        {
                            // Parses the first hex field as the current and scales it by gain for
                            // display.
                            val = (int)((Convert.ToInt32(dataStr.Substring(0, dataStr.IndexOf(";")), 16)) * gain);
                            // A value reaching the top halves gain for every later sample and grid
                            // line, while this value is only halved once, so it can still be
                            // taller than the box.
                            if (val >= pbWaveOsci.Height)
                            {
                                gain = gain / 2;
                                val = val / 2;
                            }
                            // The first column has no previous point, so the segment starts at the
                            // same height.
                            if (idx1 == 0)
                            {
                                m = val;
                            }
                            using (Pen pen = new Pen(Color.Red, 2))
                                Gr.DrawLine(pen, idx1, (pbWaveOsci.Height - (m)), idx1 + 1, (pbWaveOsci.Height - (val)));
                            m = val;
                        }
                        catch
                        {
                        }
                    }
                }

                oscilloTicker++;
                // A capture ends when OnDataReceived sets endValueReached, or when at least
                // timescale*10 ticks have passed and timescale*50 samples have arrived; e.g. a
                // duration of 5 needs 50 ticks and 250 samples.
                if (endValueReached || (oscilloTicker >= timescale * 10 && valcounter >= timescale * 50))
                {
                    oscilloTicker = 0;
                    tmRefresh.Enabled = false;
                    tmRefresh.Stop();
                    // Stops the stream and waits 500 ms before reading the buffer.
                    serialPort1.Write("T");
                    System.Threading.Thread.Sleep(500);

                    CycleState = true;

                    // Results are computed only for a duration-based capture.
                    if (!endByValue)
                    {
                        ComputeData();
                    }
                    // Switches the receiver to temperature mode before sending " A ", so the next
                    // line received is read as a temperature.
                    datatype = 1;
                    serialPort1.Write(" A ");
                    System.Threading.Thread.Sleep(500);
                    System.Threading.Thread.Sleep(500);
                    CloseDevice();

                    OnCycleEnd();
                    hScrollBar1.Minimum = 0;
                    hScrollBar1.Value = 0;
                    // The range lets scrollDraw show a full screen of samples; e.g. 999 samples on
                    // a 500-pixel box give Maximum 498.
                    if (I.Length > pbWaveOsci.Width)
                    {
                        hScrollBar1.Maximum = I.Length - (pbWaveOsci.Width) - 1;
                        hScrollBar1.Enabled = true;
                    }
                    else
                    {
                        hScrollBar1.Maximum = 0;
                    }
                }
            }
            logText = valstr;

            pbWaveOsci.Invalidate();
        }

        private void scrollDraw(int xscroll)
        {
            int val;

            int m = 0;
            if (I != null)
            {
                CreateGrid(Gr, xscroll);
                for (int idx1 = 0; idx1 < pbWaveOsci.Width; idx1++)
                {
                    // Columns are drawn only while a full screen of samples past xscroll exists in
                    // I; otherwise this pass draws only the grid.
                    if ((xscroll + pbWaveOsci.Width) < I.Length)
                    {
                        val = (int)(I[idx1 + xscroll] * gain);
                        if (val >= pbWaveOsci.Height)
                        {
                            gain = gain / 2;
                            val = val / 2;
                        }
                        if (idx1 == 0)
                        {
                            m = val;
                        }
                        using (Pen pen = new Pen(Color.Red, 2))
                            Gr.DrawLine(pen, idx1, (pbWaveOsci.Height - (m)), idx1 + 1, (pbWaveOsci.Height - (val)));
                        m = val;
                    }
                }
            }
            logText = valstr;

            pbWaveOsci.Invalidate();
        }


        /// <summary>
        /// SerialPort raises this on a secondary thread; it reads one line per call and parses it
        /// by datatype.
        /// </summary>
        void OnDataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
        {
            if(datatype == 0)
            {
                try
                {
                    string str = serialPort1.ReadLine();

                    // A line without a ";" or with bad hex throws here and is dropped by the empty
                    // catch before it is stored or counted.
                    int dataval = Convert.ToInt32(str.Substring(0, str.IndexOf(";")), 16);
                    // Only a line that parses is kept, so valstr holds valcounter lines.
                    valstr += str + "\r\n";
                    // In end-by-value mode the first 40 samples are ignored, then a current at or
                    // above endValue ends the capture only if the second field is between 1 and
                    // 49.
                    if (endByValue && valcounter >= 40 && dataval >= endValue)
                    {
                        int dataval2 = Convert.ToInt32(str.Substring(str.IndexOf(";") + 1), 16);
                        if (dataval2 > 0 && dataval2 < 50)
                        {
                            endValueReached = true;
                            serialPort1.Write("T");
                            // Pushes the tick counter past its limit so the next tick closes the
                            // cycle.
                            oscilloTicker = timescale * 10 + 10;
                        }
                    }
                    valcounter++;
                }
                catch
                {
                }
            }
            else if (datatype == 1)
            {
                try
                {
                    string str = serialPort1.ReadLine();
                    // Only the first four hex characters of the reply are used.
                    dataTemperatue = Convert.ToInt32(str.Substring(0, 4), 16);
                    // calculate temperature
                    dataTemperatue = (int)((((dataTemperatue * 0.01 + 0.5) * (0.95) - 0.5) / 0.01));
                    dataTemperatue = dataTemperatue - 5;
                    // Goes back to sample mode after one temperature line.
                    datatype = 0;
                }
                catch
                {
                }
            }
        }

        private void CreateGrid(Graphics gfx)
        {
            CreateGrid(gfx, 0);
        }

        /// <summary>
        /// Clears the bitmap and draws the grid; start is the sample index of the first column, so
        /// vertical lines follow the sample index and not the screen position.
        /// </summary>
        private void CreateGrid(Graphics gfx, int start)
        {
            gfx.Clear(Color.Black);

            int width = pbWaveOsci.Width;
            int height = pbWaveOsci.Height;

            for (int idx1 = 0; idx1 < width; idx1++)
            {
                // A vertical line every 50 samples, which is one second at the 0.02 s per sample
                // used by the tooltip.
                if (((idx1 + start) % 50) == 0)
                {
                    using (Pen pen = new Pen(Color.Gray, 1.0F))
                        gfx.DrawLine(pen, idx1, 0, idx1, height);
                }
            }

            for (int idx2 = height; idx2 > 0; idx2--)
            {
                // Horizontal lines scale with gain: at gain 1 a gray line every 100 pixels and a
                // dark green one every 10; at gain 0.5 every 50 and every 5.
                if ((idx2 % (100 * (gain))) == 0)
                {
                    using (Pen pen = new Pen(Color.Gray, 1.0F))
                        gfx.DrawLine(pen, 0, (height - idx2), width, (height - idx2));
                }
                else if ((idx2 % (10 * (gain))) == 0)
                {
                    using (Pen pen = new Pen(Color.DarkGreen, 0.2F))
                        gfx.DrawLine(pen, 0, (height - idx2), width, (height - idx2));
                }
            }
        }

        /// <summary>
        /// Toggles a duration-based capture: when the timer is idle it clears the buffer and sends
        /// "G", and when a capture is running the same call stops it and closes the device.
        /// </summary>
        public void RunScope(int duration, int percentI, int percentdI)
        {
            endByValue = false;
            endValueReached = false;
            if (!serialPort1.IsOpen)
            {
                OpenDevice();
            }
            if(serialPort1.IsOpen)
            {
                if (!tmRefresh.Enabled)
                {
                    valstr = "";
                    valcounter = 0;
                    CycleState = false;
                    hScrollBar1.Enabled = false;
                    hScrollBar1.Maximum = 0;
                    hScrollBar1.Value = 0;

                    ratioI = percentI;
                    ratiodI = percentdI;
                    // Duration also sets the stop limits in the tick and the sample count read by
                    // get_Imotor and get_DImotor.
                    timescale = duration;
                    oscilloTicker = 0;

                    datatype = 0;
                    serialPort1.Write("G");

                    tmRefresh.Enabled = true;
                    tmRefresh.Start();
                    isStarted = true;
                }
                else
                {
                    CycleState = true;
                    tmRefresh.Enabled = false;
                    tmRefresh.Stop();

                    CloseDevice();
                }
            }
        }


        /// <summary>
        /// Same start/stop toggle as the other overload, but the capture may end early when the
        /// current reaches value; threshold ratios are fixed at 50 % and timeout bounds the length.
        /// </summary>
        public void RunScope(int timeout, int value)
        {
            endByValue = true;
            endValueReached = false;
            if (!serialPort1.IsOpen)
            {
                OpenDevice();
            }
            if (serialPort1.IsOpen)
            {
                if (!tmRefresh.Enabled)
                {
                    valstr = "";
                    valcounter = 0;
                    CycleState = false;
                    hScrollBar1.Enabled = false;
                    hScrollBar1.Maximum = 0;
                    hScrollBar1.Value = 0;

                    ratioI = 50;
                    ratiodI = 50;
                    endValue = value;
                    timescale = timeout;
                    oscilloTicker = 0;

                    datatype = 0;
                    serialPort1.Write("G");

                    tmRefresh.Enabled = true;
                    tmRefresh.Start();
                    isStarted = true;
                }
                else
                {
                    CycleState = true;
                    tmRefresh.Enabled = false;
                    tmRefresh.Stop();

                    CloseDevice();
                }
            }
        }


        public int[] get_Imotor()
        {
            // A duration of 5 gives 249 samples; slots past the number of lines received stay 0.
            int samples = (timescale * 50) - 1;
            int[] I = new int[samples];
            System.IO.StringReader reader = new System.IO.StringReader(valstr);
            for (int idx = 0; idx < samples; idx++)
            {
                string str = reader.ReadLine();
                if (str != null)
                {
                    I[idx] = Convert.ToInt32(str.Substring(0, str.IndexOf(";")), 16);
                }
            }
            return I;
        }

        /// <summary>
        /// Reads the second field of each line as a signed 16-bit derivative value.
        /// </summary>
        public int[] get_DImotor()
        {
            int samples = (timescale * 50) - 1;
            int[] dIsamples = new int[samples];
            System.IO.StringReader reader = new System.IO.StringReader(valstr);
            for (int idx = 0; idx < samples; idx++)
            {
                string str = reader.ReadLine();
                if (str != null)
                {
                    try
                    {
                        int val = Convert.ToInt32(str.Substring(str.IndexOf(";") + 1), 16);
                        // Two's-complement decoding: e.g. 0xFFFE becomes 65534 - 65536 = -2.
                        if (val >= 0x8000)
                        {
                            dIsamples[idx] = val - 0x10000;
                        }
                        else
                        {
                            dIsamples[idx] = val;
                        }
                    }
                    catch
                    {
                    }
                }
            }
            return dIsamples;
        }

        /// <summary>
        /// Returns the index of the first largest positive sample, or 0 when no sample is above 0.
        /// </summary>
        private int GetXImax()
        {
            int imax = 0;
            int ximax = 0;

            for (int i = 0; i < I.Length; i++)
                if (I[i] > imax)
                {
                    imax = I[i];
                    ximax = i;
                }
            return ximax;
        }

        private int GetXdImax()
        {
            int dimax = 0;
            int xdimax = 0;

            for (int i = 0; i < dI.Length; i++)
                if (dI[i] > dimax)
                {
                    dimax = dI[i];
                    xdimax = i;
                }
            return xdimax;
        }

        private int GetImedian()
        {
            int samples = 0;
            long sum = 0;
            int Ximax = GetXImax();

            for (int i = 3; i < Ximax; i++)
            {
                if (dI[i] == 0)
                {
                    sum += I[i];
                    samples++;
                }
            }
            if (samples == 0)
                return 0;
            else
                return (int)(sum / samples);
        }

        /// <summary>
        /// Finds the first index after startindex where dI crosses Yvalue, comparing the neighbours
        /// on each side; 0 means no crossing, and a real result is never 0 since the search starts
        /// at startindex+1.
        /// </summary>
        private int GetFirstXfromDI(int Yvalue, int startindex)
        {
            for (int i = (startindex + 1); i < (dI.Length - 1); i++)
                if (dI[i - 1] <= Yvalue && dI[i + 1] > Yvalue)
                {
                    return i;
                }
            return 0;
        }

        /// <summary>
        /// Same crossing search as GetFirstXfromDI, applied to I.
        /// </summary>
        private int GetFirstXfromI(int Yvalue, int startindex)
        {
            for (int i = (startindex + 1); i < (I.Length - 1); i++)
                if (I[i - 1] <= Yvalue && I[i + 1] > Yvalue)
                {
                    return i;
                }
            return 0;
        }

        /// <summary>
        /// Looks after the derivative peak for two non-positive samples followed by two
        /// non-negative ones and returns the index of the last of the four; with no match the loop
        /// ends at dI.Length-4, giving dI.Length-1.
        /// </summary>
        private int FindXdInegtopos()
        {
            int Xdimax = GetXdImax();
            int i = 0;

            // find negative to positive transition of derivative current after Idi max
            for (i = Xdimax; i < dI.Length - 4; i++)
            {
                if ((dI[i] <= 0) && (dI[i + 1] <= 0) && (dI[i + 2] >= 0) && (dI[i + 3] >= 0))
                {
                    break;
                }
            }
            return i + 3;
        }

        /// <summary>
        /// Returns the first index after the derivative peak that starts three zeros in a row, or
        /// dI.Length-3 when there is none.
        /// </summary>
        private int FindXdInull()
        {
            int Xdimax = GetXdImax();
            int i = 0;

            // find three null values of derivative current after Idi max
            for (i = Xdimax; i < dI.Length - 3; i++)
            {
                if ((dI[i] == 0) && (dI[i + 1] == 0) && (dI[i + 2] == 0))
                {
                    break;
                }
            }
            return i;
        }

        /// <summary>
        /// Returns the first index at or after xIthreshold where the derivative drops below -1, or
        /// dI.Length-3 when there is none.
        /// </summary>
        private int FindXdIEnd(int xIthreshold)
        {
            int i = 0;

            // find first negative derivative current after the threshold index
            for (i = xIthreshold; i < dI.Length - 3; i++)
            {
                if (dI[i] < -1)
                {
                    break;
                }
            }
            return i;
        }

        public void ComputeData()
        {

            I = get_Imotor();
            dI = get_DImotor();

            int Xmax = GetXImax();
            int IImean = 0;
            // With the mean fixed at 0 this is ratioI percent of the peak; e.g. 50 % of 400 gives
            // 200.
            int IIthreshold = (ratioI * (I[Xmax] - IImean) / 100) + IImean;
            int Xdmax = GetXdImax();
            int dIIthreshold = (ratiodI * dI[Xdmax] / 100);
            int Xnullend = FindXdInegtopos();

            int XI = GetFirstXfromI(IIthreshold, Xnullend);

            // No crossing found: the peaks are reported, while the user thresholds and the cycle
            // index are set to 0.
            if (XI == 0)
            {
                dataImax = I[Xmax];
                dataImean = IImean;
                dataIuser = 0;
                dataDImax = dI[Xdmax];
                dataDIuser = 0;
                dataCycleN = 0;
            }
            else
            {
                // The reported cycle index is moved on from the crossing to the first clearly
                // falling derivative sample.
                XI = FindXdIEnd(XI);

                dataImax = I[Xmax];
                dataImean = IImean;
                dataIuser = IIthreshold;
                dataDImax = dI[Xdmax];
                dataDIuser = dIIthreshold;
                dataCycleN = XI;
            }
        }

        public void SaveAsImage(string filename)
        {
            // Drops the extension and adds "I.jpg"; e.g. "run.csv" becomes "runI.jpg".
            string imagefile = filename.Substring(0, filename.LastIndexOf("."));
            pbWaveOsci.Image.Save(imagefile + "I" + ".jpg", System.Drawing.Imaging.ImageFormat.Jpeg);
        }

        private void onMouseMove(object sender, MouseEventArgs e)
        {
            PictureBox pb = (PictureBox)sender;
            // Uses the same offset as scrollDraw so the pointer column maps to the sample drawn
            // there.
            int xscroll = hScrollBar1.Maximum - hScrollBar1.Value;
            if (pb.Name == "pbWaveOsci")
            {
                if (I != null && (e.X + xscroll) < I.Length)
                {
                    // The tooltip changes only when the pointer is within 2 pixels of the plotted
                    // trace at that column.
                    if (e.Y >= (pbWaveOsci.Height - (int)(I[e.X + xscroll] * gain) - 2) &&
                        e.Y <= (pbWaveOsci.Height - (int)(I[e.X + xscroll] * gain) + 2))
                    {
                        string tooltipMessage = "";

                        if ((e.X + xscroll) < I.Length)
                        {
                            // Converts the sample index to seconds at 0.02 s per sample and the
                            // raw current to amperes at 0.1 A per unit.
                            tooltipMessage = "X=" + (0.02 * (e.X + xscroll)).ToString() + "s ; I=" + (I[(e.X + xscroll)] * 0.1).ToString() + "A";
                        }
                        else
                        {
                            tooltipMessage = "X=" + (0.02 * (I.Length - 1)).ToString() + "s ; I=" + (I[I.Length - 1] * 0.1).ToString() + "A";
                        }
                        toolTip1.SetToolTip(this.pbWaveOsci, tooltipMessage);
                    }
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns the timer, serial port and tooltip created in InitializeComponent,
            // so disposing it releases them as well.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
    {
            this.components = new System.ComponentModel.Container();
            this.hScrollBar1 = new System.Windows.Forms.HScrollBar();
            this.pbWaveOsci = new System.Windows.Forms.PictureBox();
            this.tmRefresh = new System.Windows.Forms.Timer(this.components);
            this.serialPort1 = new System.IO.Ports.SerialPort(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pbWaveOsci)).BeginInit();
            this.SuspendLayout();
            // 
            // hScrollBar1
            // 
            this.hScrollBar1.LargeChange = 1;
            this.hScrollBar1.Location = new System.Drawing.Point(6, 255);
            this.hScrollBar1.Name = "hScrollBar1";
            this.hScrollBar1.Size = new System.Drawing.Size(500, 16);
            this.hScrollBar1.TabIndex = 10;
            // 
            // pbWaveOsci
            // 
            this.pbWaveOsci.BackColor = System.Drawing.Color.Black;
            this.pbWaveOsci.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pbWaveOsci.Location = new System.Drawing.Point(6, 9);
            this.pbWaveOsci.Name = "pbWaveOsci";
            this.pbWaveOsci.Size = new System.Drawing.Size(500, 240);
            this.pbWaveOsci.TabIndex = 8;
            this.pbWaveOsci.TabStop = false;
            this.pbWaveOsci.MouseMove += new System.Windows.Forms.MouseEventHandler(this.onMouseMove);
            // 
            // tmRefresh
            // 
            this.tmRefresh.Tick += new System.EventHandler(this.tmRefresh_Tick);
            // 
            // serialPort1
            // 
            this.serialPort1.BaudRate = 19200;
            this.serialPort1.ReadTimeout = 5000;
            this.serialPort1.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(this.OnDataReceived);
            // 
            // toolTip1
            // 
            this.toolTip1.AutomaticDelay = 50;
            // 
            // CrimpOscilloSimple
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.hScrollBar1);
            this.Controls.Add(this.pbWaveOsci);
            this.Name = "CrimpOscilloSimple";
            this.Size = new System.Drawing.Size(513, 278);
            ((System.ComponentModel.ISupportInitialize)(this.pbWaveOsci)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
