/*
 * A user control that records one crimp cycle from a tool on a serial port and plots the current
 * and its rate of change on two black picture boxes, one above the other. RunScope opens the port,
 * makes new sample lists, sends "G" and starts the background worker. OnDataReceived, on the
 * port's own thread, parses each "current;rate" hex line into Imotor and dImotor and derives
 * d2Imotor. The worker has each new sample drawn on the UI thread until time or samples run out.
 * OnDisplayCompleted then stops the tool, runs ComputeData, draws the threshold and cycle-end
 * markers, asks for the temperature, raises OnCycleEnd and sets up the scroll bar. The datatype
 * field decides how received lines are read, and ReScale sets the gains and origins that the grid,
 * the traces and the tooltips all share.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.IO.Ports;
using sharpPDF;
using sharpPDF.Tables;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using System.Threading;
using System.Collections.Generic;
using CrimpControlSoftware.Properties;

namespace CrimpControlSoftware
{
	public partial class CrimpOscillo : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Raised with no arguments at the end of OnDisplayCompleted, after ComputeData has filled
        /// the public data fields. Handlers read their results from those fields.
        /// </summary>
        public delegate void CycleEnd();
        public event CycleEnd OnCycleEnd;
        
        #region Property
        /// <summary>
        /// Gr draws on the bitmap of pbWaveOsci (current) and Gr2 on the bitmap of pbWaveDerived
        /// (rate and its difference). InitGraphics replaces both on each call.
        /// </summary>
        private Graphics Gr;
        private Graphics Gr2;

        /// <summary>
        /// Seconds the worker loop may run. RunScope sets it to the requested time plus 3, and the
        /// worker also stops after timescale * 50 samples.
        /// </summary>
        private int timescale = 5;
        /// <summary>
        /// Counts parsed sample lines. RunScope resets it to 0.
        /// </summary>
        private long valcounter;

        /// <summary>
        /// X and Y are the pixel width and height of pbWaveOsci. They are used for both boxes,
        /// since both are 500 by 240.
        /// </summary>
        private int X;
        private int Y;
        /// <summary>
        /// Pixel offset of the signal zero below the vertical centre of its box. A raw value v is
        /// drawn at y = Y/2 + origin - v * gain. ReScale computes it.
        /// </summary>
        private int XI_origin;
        private int XdI_origin;
        /// <summary>
        /// Samples per pixel column. Above 1, each column shows the average of gainX samples. Below
        /// 1, it is the reciprocal of a whole number and one sample spans several columns.
        /// </summary>
        private double gainX = 1;
        /// <summary>
        /// Pixels per raw unit. A raw unit is 0.1 A for current, as the tooltip shows. ReScale
        /// recomputes these gains from the min and max limits.
        /// </summary>
        private double gain_i = 1;
        private double gain_di = 1;
        private double majorTickX = 10;
        private double minorTickX = 1;
        private double majorTick_i = 10;
        private double minorTick_i = 1;
        private double majorTick_di = 10;
        private double minorTick_di = 1;
        /// <summary>
        /// Display limits in amperes, or A/s for the rate. The defaults here are replaced by
        /// InitDisplaySettings, and the worker raises them when a trace runs off the box.
        /// </summary>
        private double i_min = -2;
        private double i_max = 23;
        private double di_min = -10;
        private double di_max = 10;
        /// <summary>
        /// Seconds of signal that fit across the box width. ReScale turns this into gainX at 50
        /// samples per second.
        /// </summary>
        private double t_max = 10;

        /// <summary>
        /// Set by SetGain, which makes the worker skip one drawing step and clear the flag.
        /// OnDataReceived also clears it for each sample line it parses.
        /// </summary>
        private bool needRefresh;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private HScrollBar hScrollBar1;
        private PictureBox pbWaveDerived;
        private PictureBox pbWaveOsci;
        private SerialPort serialPort1;
        private ToolTip toolTip1;
        /// <summary>
        /// Tick, limit and time settings edited in the dialog. They are loaded from and saved to
        /// DisplaySettings.xml next to the executable.
        /// </summary>
        private UserSettingsClass displaySettings = new UserSettingsClass();

        /// <summary>
        /// Set by RunScope right after "G" and cleared by CloseDevice. The worker loop runs only
        /// while it is true, and redraws after settings changes happen only while it is false.
        /// </summary>
        public bool isStarted;

        /// <summary>
        /// Fixed array copies of the three lists, made by ComputeData. The cycle analysis and the
        /// tooltips read these, not the live lists.
        /// </summary>
        public int[] I;
        public int[] dI;
        public int[] d2I;
        /// <summary>
        /// Live sample lists, filled by OnDataReceived on the serial thread and read by the
        /// worker's drawing step on the UI thread. RunScope replaces them with new lists before
        /// each run.
        /// </summary>
        public List<int> Imotor;
        public List<int> dImotor;
        public List<int> d2Imotor;
        /// <summary>
        /// Holds the latest rate samples used to form d2Imotor. d2window cycles 0 to 3, so only the
        /// first four slots are written.
        /// </summary>
        private int[] d2i = new int[8];
        private int d2window=0;
        
        // data extracted in Imotor after calculation
        public int dataImax;
        /// <summary>
        /// Mean current, which ComputeData sets to its local Imean.
        /// </summary>
        public int dataImean;
        /// <summary>
        /// Threshold current, ratioI percent of the peak. It is drawn as the yellow line on the
        /// current box.
        /// </summary>
        public int dataIuser;
        public int dataDImax;
        /// <summary>
        /// Most negative d2I value near the cycle end. dataD2Iuser is ratiod2I percent of it.
        /// </summary>
        public int dataD2Imin;
        public int dataDIuser;
        public int dataD2Iuser;
        /// <summary>
        /// Sample index of the detected cycle end, marked by the blue vertical line.
        /// </summary>
        public int dataCycleN;
        /// <summary>
        /// Set from the tool's temperature reply in OnDataReceived when datatype is 1.
        /// </summary>
        public int dataTemperatue;
        // user criteria
        private int ratioI = 50;
        private int ratiodI = 50;
        private int ratiod2I = 50;

        // cycle computing flag
        public bool CycleState;

        // type data
        private int datatype;
        private IContainer components;
        #endregion

        public double gain = 1;

        #region Init procedure
        /// <summary>
        /// Only builds the designer controls. Bitmaps and settings wait for the Load event, when
        /// the picture boxes have their final size.
        /// </summary>
        public CrimpOscillo()
		{
            InitializeComponent();
		}

        /// <summary>
        /// Settings must be loaded first, because InitGraphics calls InitDisplaySettings, which
        /// reads displaySettings.
        /// </summary>
        private void OnOscilloLoad(object sender, EventArgs e)
        {
            LoadDisplayOptions();
            InitGraphics();

            this.hScrollBar1.SmallChange = 1;
            this.hScrollBar1.Maximum = 0;
            this.hScrollBar1.Value = 0;
            // The handler is attached only after Maximum and Value are set, so this setup does not
            // trigger a redraw.
            this.hScrollBar1.ValueChanged += new EventHandler(hScrollBar1_ValueChanged);
             
            // The bar stays disabled until OnDisplayCompleted finds a recording longer than one
            // box width.
            this.hScrollBar1.Enabled = false;
        }

        /// <summary>
        /// Creates new bitmaps for both boxes and draws empty grids on them. InitDisplaySettings
        /// runs first, so ReScale has set the gains and origins that CreateGrid uses.
        /// </summary>
        public void InitGraphics()
        {
            this.X = this.pbWaveOsci.Width;
            Y = this.pbWaveOsci.Height;

            InitDisplaySettings();
            
            Bitmap b3 = new Bitmap(this.X, this.Y);
            Bitmap b4 = new Bitmap(this.X, this.Y);

            // The previous run's bitmaps and their Graphics are released.
            if (Gr != null)
            {
                Gr.Dispose();
                Gr2.Dispose();
                // The old images are disposed before new ones are assigned, since each run would
                // otherwise leave two bitmaps behind.
                this.pbWaveOsci.Image.Dispose();
                this.pbWaveDerived.Image.Dispose();
            }

            this.pbWaveOsci.Image = b3;
            Gr = Graphics.FromImage(this.pbWaveOsci.Image);
            using (Bitmap blank = new Bitmap(this.X, this.Y))
                Gr.DrawImage(blank, 0, 0, new Rectangle(0, 0, this.X, this.Y), GraphicsUnit.Pixel);
            
            CreateGrid(Gr, XI_origin, gain_i, majorTick_i, minorTick_i);

            this.pbWaveDerived.Image = b4;
            Gr2 = Graphics.FromImage(this.pbWaveDerived.Image);
            using (Bitmap blank = new Bitmap(this.X, this.Y))
                Gr2.DrawImage(blank, 0, 0, new Rectangle(0, 0, this.X, this.Y), GraphicsUnit.Pixel);
            
            CreateGrid(Gr2, XdI_origin, gain_di, majorTick_di, minorTick_di);
        }

        /// <summary>
        /// Called by RunScope before each recording to start on fresh, empty grids.
        /// </summary>
        public void ClearGraphics()
        {
            InitGraphics();
            InitDisplaySettings();
            
            // Clear pic1
            CreateGrid(Gr, XI_origin, gain_i, majorTick_i, minorTick_i);

            // Clear pic2
            CreateGrid(Gr2, XdI_origin, gain_di, majorTick_di, minorTick_di);
        }
        #endregion

        #region Display Settings 

        /// <summary>
        /// Reads the first entry of DisplaySettings.xml beside the executable. If the file is
        /// missing, it writes one containing the default settings. On any error it shows a message
        /// and goes on with the defaults, because displayOptions starts as a new default instance.
        /// </summary>
        private void LoadDisplayOptions()
        {
            DisplaySettingsClass displayOptions = new DisplaySettingsClass();

            try
            {
                // The folder is taken from the first module of the running assembly, so the file
                // lives beside the executable.
                string file_path = System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName;
                string folder_path = Path.GetDirectoryName(file_path);
                string file_pathname = folder_path + @"\DisplaySettings.xml";

                FileInfo fi = new FileInfo(file_pathname);
                if (!fi.Exists)
                {
                    DisplaySettingsCollection dispSetCol = new DisplaySettingsCollection();
                    dispSetCol.Add(displayOptions);
                    // CreateNew throws if the file exists by now. The outer catch handles that
                    // like any other error.
                    FileStream fs = new FileStream(file_pathname, FileMode.CreateNew);
                    dispSetCol.SaveAsXML(fs);
                    fs.Close();
                }
                else
                {
                    DisplaySettingsCollection dispSetCol = new DisplaySettingsCollection();
                    using (FileStream fs = new FileStream(file_pathname, FileMode.Open))
                    {
                        // Only entry 0 is used. Any other entries in the file are ignored.
                        dispSetCol = DisplaySettingsCollection.LoadFromXML(fs);
                        displayOptions = dispSetCol[0];
                    }
                }
            }
            catch
            {
                MessageBox.Show("Error loading calibration display settings", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            displaySettings = new UserSettingsClass();
            displaySettings.LoadFromDisplayClass(displayOptions);  
        }

        /// <summary>
        /// Writes the current settings as a one-entry collection. It has no try block, so I/O
        /// errors reach the caller, SelectDisplaySettings.
        /// </summary>
        private void SaveDisplayOptions()
        {
            string file_path = System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName;
            string folder_path = Path.GetDirectoryName(file_path);
            string file_pathname = folder_path + @"\DisplaySettings.xml";

            FileInfo fi = new FileInfo(file_pathname);

            if (!fi.Exists)
            {
                DisplaySettingsCollection dispSetCol = new DisplaySettingsCollection();
                dispSetCol.Add(displaySettings.ConvertToDisplayClass());

                FileStream fs = new FileStream(file_pathname, FileMode.CreateNew);
                dispSetCol.SaveAsXML(fs);
                fs.Close();
            }
            else
            {
                DisplaySettingsCollection dispSetCol = new DisplaySettingsCollection();
                dispSetCol.Add(displaySettings.ConvertToDisplayClass());

                // Truncate empties the existing file first, so no bytes from a longer older
                // version remain after the new XML.
                FileStream fs = new FileStream(file_pathname, FileMode.Truncate);
                dispSetCol.SaveAsXML(fs);
                fs.Close();
            }
        }

        /// <summary>
        /// Shows the settings dialog and, on OK, saves and applies the result. The redraw happens
        /// only when no recording is running, because during a run the worker owns the drawing.
        /// </summary>
        public void SelectDisplaySettings()
        { 
            UserSettingsDialog dlg = new UserSettingsDialog(displaySettings);  

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                displaySettings = dlg.userset;
                SaveDisplayOptions();
               
                this.InitDisplaySettings();
                if (!this.isStarted)
                    this.ReDrawScope();
            }        
        }

        /// <summary>
        /// The scroll value is a sample index, the first sample shown. OnDisplayCompleted sets this
        /// up.
        /// </summary>
        private void hScrollBar1_ValueChanged(object sender, System.EventArgs e)
        {
            this.ReDrawScope(this.hScrollBar1.Value);
        }

        #endregion

        #region Device init procedure 

        /// <summary>
        /// Asks the USB factory to switch the tool to maintenance mode and to name its serial port.
        /// An empty name shows an error in French or English, depending on the language setting,
        /// and leaves the port closed. RunScope checks IsOpen afterwards.
        /// </summary>
        private void OpenDevice()
        {
            USBManagerFactory ftdi = new USBManagerFactory();
            ftdi.SwitchToMaintenanceMode();
            string comport = ftdi.getSerialPort();

            if (comport.Equals(""))
            {
                if (Settings.Default.language.Contains("fr"))
                {
                    MessageBox.Show("L'outil ne répond pas. Vérifiez que l'outil est connecté au port USB. ", "Erreur USB", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    MessageBox.Show("The tool does not reply. Check the tool is connected on USB port. ", "USB error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return;
            }

            serialPort1.PortName = comport;
            serialPort1.Open();
        }

        /// <summary>
        /// Does nothing when the port is closed. Otherwise it sends "T", waits 200 ms before
        /// closing so the command can go out, resets the device and clears isStarted, which also
        /// ends the worker loop.
        /// </summary>
        private void CloseDevice()
        {
            if (serialPort1.IsOpen)
            {
                this.serialPort1.Write("T");
                System.Threading.Thread.Sleep(200);
                this.serialPort1.Close();
                USBManagerFactory ftdi = new USBManagerFactory();
                ftdi.ResetDevice();
                this.isStarted = false;
            }
        }

        /// <summary>
        /// Disposes both Graphics objects and closes the device. Any exception from closing is
        /// swallowed.
        /// </summary>
        private void MainFrm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // free memory
            if (Gr != null)
            {
                Gr.Dispose();
                Gr = null;
            }
            if (Gr2 != null)
            {
                Gr2.Dispose();
                Gr2 = null;
            }
            try
            {
                this.CloseDevice();
            }
            catch
            {
            }
        }
        #endregion

        #region Main scope procedure
        /// <summary>
        /// Runs on the worker thread and has the live trace drawn, one sample step per 10 ms, on the
        /// UI thread. It stops on cancel, on stop, once timescale seconds have passed, or after
        /// timescale * 50 points, which is the 50 samples per second rate.
        /// </summary>
        private void OnDisplayDoWork(object sender, DoWorkEventArgs e)
        {
            // i1, i2 and d2i2 are the current averaged pixel heights. The temp_ values keep the
            // previous heights, and each step draws a one-pixel segment from the previous height
            // to the current one.
            int i1 = 0;
            int temp_i1 = 0;

            int i2 = 0;
            int temp_i2 = 0;
            int d2i2 = 0;

            int temp_d2i2 = 0;

            int x0 = 0;
            int pointcounter = 0;
            int page = 0;

            // ts starts at zero or slightly below, so the first time test of the loop passes.
            DateTime start = DateTime.Now;
            TimeSpan ts = start - DateTime.Now;

            try
            {
                while (this.serialPort1 != null && this.isStarted && !this.backgroundWorker1.CancellationPending
                    && ts.TotalSeconds < timescale && pointcounter < (timescale * 50))
                {
                    Thread.Sleep(10);
                    ts = DateTime.Now - start;
                    
                    if (!this.needRefresh)
                    {
                        // pointcounter is only advanced while it is below Count - 1. When the
                        // drawing catches up with the received data, the loop just sleeps and
                        // waits.
                        if (Imotor != null && dImotor != null && Imotor.Count > 0 && pointcounter < Imotor.Count-1)
                        {
                            try
                            {
                                pointcounter++;

                                // The step is drawn on the UI thread, which owns the boxes and
                                // paints the bitmaps that Gr and Gr2 draw on.
                                this.Invoke((MethodInvoker)delegate
                                {
                                    // When the sample count passes the end of the current page,
                                    // the page number goes up and both grids are cleared and
                                    // redrawn. For example, with gainX 1 and width 500, the page
                                    // turns at sample 500.
                                    if ((int)(pointcounter / (this.pbWaveOsci.Width * this.gainX)) > page)
                                    {
                                        page++;
                                        this.CreateGrid(Gr, this.XI_origin, this.gain_i, this.majorTick_i, this.minorTick_i);
                                        this.CreateGrid(Gr2, this.XdI_origin, this.gain_di, this.majorTick_di, this.minorTick_di);
                                    }

                                    temp_i1 = i1;
                                    temp_i2 = i2;
                                    temp_d2i2 = d2i2;

                                    // Averages the gainX samples that end at pointcounter - 1,
                                    // with each sample scaled to pixels. For example, gainX 2 at
                                    // pointcounter 5 averages samples 3 and 4. With gainX below 1,
                                    // the window is the single sample at pointcounter and Ceiling
                                    // gives a divisor of 1.
                                    if (pointcounter > this.gainX)
                                    {
                                        i1 = 0;
                                        i2 = 0;
                                        d2i2 = 0;
                                        for (int k = 0; k < this.gainX; k++)
                                        {
                                            i1 += (int)(Imotor[pointcounter - (int)this.gainX + k] * 1f * this.gain_i);
                                            i2 += (int)(dImotor[pointcounter - (int)this.gainX + k] * 1f * this.gain_di);
                                            d2i2 += (int)(d2Imotor[pointcounter - (int)this.gainX + k] * 1f * this.gain_di);
                                        }

                                        i1 = (int)(i1 / Math.Ceiling(this.gainX));
                                        i2 = (int)(i2 / Math.Ceiling(this.gainX));
                                        d2i2 = (int)(d2i2 / Math.Ceiling(this.gainX));
                                    }

                                    // Pixel column within the current page. For example, gainX = 1,
                                    // width 500, pointcounter 620, page = 1 gives x0 = 120.
                                    x0 = (int)(pointcounter / this.gainX) - page * (this.pbWaveOsci.Width);

                                    if (x0 == 0 && pointcounter == 0)
                                    {
                                        temp_i1 = i1;
                                        temp_i2 = i2;
                                        temp_d2i2 = d2i2;
                                    }

                                    // A value above Y/2 + origin would be drawn above the top
                                    // edge. The limit is then set to the last raw sample in
                                    // amperes plus 5. For example, raw 250 gives 25 A and an i_max
                                    // of 30.
                                    if (pointcounter > this.gainX)
                                    {
                                        bool rescale = false;

                                        if (i1 > (this.Y / 2 + this.XI_origin))
                                        {
                                            this.i_max = Imotor[pointcounter - 1] * 0.1 + 5;
                                            rescale = true;
                                        }

                                        if (i2 > (this.Y / 2 + this.XdI_origin) ||
                                            d2i2 > (this.Y / 2 + this.XdI_origin))
                                        {
                                            if (i2 > (this.Y / 2 + this.XdI_origin))
                                                this.di_max = dImotor[pointcounter - 1] * 0.1 + 5;
                                            else
                                                this.di_max = d2Imotor[pointcounter - 1] * 0.1 + 5;

                                            rescale = true;
                                        }

                                        // A value below origin - Y/2 would be drawn below the
                                        // bottom edge, so the lower rate limit moves to the last
                                        // value minus 5.
                                        if (i2 < (this.XdI_origin - this.Y / 2) ||
                                            d2i2 < (this.XdI_origin - this.Y / 2))
                                        {
                                            if (i2 < (this.XdI_origin - this.Y / 2))
                                                this.di_min = dImotor[pointcounter - 1] * 0.1 - 5;
                                            else
                                                this.di_min = d2Imotor[pointcounter - 1] * 0.1 - 5;

                                            rescale = true;
                                        }

                                        // ReScale recomputes the gains and origins from the new
                                        // limits, and the page is redrawn from its first sample at
                                        // the new scale.
                                        if (rescale)
                                        {
                                            // The scroll overload takes a sample index: the first
                                            // sample of the page.
                                            this.ReScale();
                                            this.ReDrawScope((int)(page * this.X * this.gainX));
                                        }
                                        else
                                        {
                                            using (Pen pen = new Pen(Color.Red, 2))
                                                Gr.DrawLine(pen, x0, this.Y / 2 + this.XI_origin - temp_i1, x0 + 1, this.Y / 2 + this.XI_origin - i1);
                                            using (Pen pen = new Pen(Color.Red, 2))
                                                Gr2.DrawLine(pen, x0, this.Y / 2 + this.XdI_origin - temp_i2, x0 + 1, this.Y / 2 + this.XdI_origin - i2);
                                            using (Pen pen = new Pen(Color.Pink, 2))
                                                Gr2.DrawLine(pen, x0, this.Y / 2 + this.XdI_origin - temp_d2i2, x0 + 1, this.Y / 2 + this.XdI_origin - d2i2);
                                        }
                                    }

                                    // Repaints the control so that the bitmap changes appear in
                                    // the boxes.
                                    this.Refresh();
                                });
                            }
                            catch
                            {
                                // An exception in one step, including one thrown inside the
                                // invoked delegate and passed back by Invoke, shows a message and
                                // the loop goes on with the next sample.
                                MessageBox.Show("error in scope worker", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                    }
                    else
                    {
                        this.needRefresh = false;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Runs after the worker ends. The order is: stop the tool, analyse the recording, draw the
        /// markers, read the temperature, raise OnCycleEnd, then set up the scroll bar.
        /// </summary>
        private void OnDisplayCompleted(object sender, RunWorkerCompletedEventArgs e)
        {           
            if (this.serialPort1.IsOpen)
            {
                this.serialPort1.Write("T");
                System.Threading.Thread.Sleep(500);
                this.CycleState = true;
            }

            // Must come first, because it fills I, dI, d2I and the data fields that the markers,
            // the scroll bar, the tooltips and the OnCycleEnd handlers use.
            this.ComputeData();
            
            // The yellow horizontal lines show the current threshold and the d2I user level,
            // scaled with the same formula as the traces.
            int y = (int)(this.dataIuser * 1f * this.gain_i);
            int y2 = (int)(this.dataD2Iuser * 1f * this.gain_di);

            using (Pen pen = new Pen(Color.Yellow, 2))
                Gr.DrawLine(pen, 0, this.Y / 2 + this.XI_origin - y, this.X, this.Y / 2 + this.XI_origin - y);
            using (Pen pen = new Pen(Color.Yellow, 2))
                Gr2.DrawLine(pen, 0, this.Y / 2 + this.XdI_origin - y2, this.X, this.Y / 2 + this.XdI_origin - y2);

            // The cycle-end marker is placed relative to the page that holds the last sample. For
            // example, with X 500, gainX 1, 620 samples and dataCycleN 560: page 1, x0 = 60.
            int page = (int)(Imotor.Count / (this.X * this.gainX));
            int x0 = (int)(this.dataCycleN / this.gainX) - page * (this.X);

            using (Pen pen = new Pen(Color.Blue, 0.5f))
                Gr.DrawLine(pen, x0, 0, x0, this.pbWaveOsci.Height);
            using (Pen pen = new Pen(Color.Blue, 0.5f))
                Gr2.DrawLine(pen, x0, 0, x0, this.pbWaveDerived.Height);

            // get temperature
            this.datatype = 1;
            try
            {
                if (this.serialPort1.IsOpen)
                {
                    // ReadExisting throws away pending input, so leftover sample data is not taken
                    // for the temperature reply.
                    this.serialPort1.ReadExisting();
                    this.serialPort1.Write(" A ");
                    System.Threading.Thread.Sleep(500);
                    this.serialPort1.Write(" A ");
                    System.Threading.Thread.Sleep(500);
                    this.datatype = 2;
                    this.serialPort1.ReadExisting();
                    this.serialPort1.Write(" D ");
                    System.Threading.Thread.Sleep(500);
                    this.CloseDevice();
                }
            }
            catch { }

            OnCycleEnd();

            // Value is reset before Maximum changes. For a recording longer than one page, Maximum
            // becomes the first sample of the last page. Setting Value to it fires ValueChanged,
            // which redraws that page with the scroll overload. LargeChange 1 lets the user scroll
            // all the way to Maximum.
            this.hScrollBar1.Minimum = 0;
            this.hScrollBar1.Value = 0;
            if (this.I.Length > this.X * this.gainX)
            {
                this.hScrollBar1.Maximum = (int)(page * this.X * this.gainX);
                this.hScrollBar1.Value = this.hScrollBar1.Maximum;
                this.hScrollBar1.Enabled = true;
            }
            else
            {
                this.hScrollBar1.Maximum = 0;
            }
            
            this.Refresh();
        }

        /// <summary>
        /// SerialPort raises this event on a worker thread, not the UI thread. The action depends
        /// on datatype.
        /// </summary>
        private void OnDataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            if (this.datatype == 0)
            {
                // get data
                try
                {
                    // ReadLine waits up to the 5000 ms ReadTimeout. Parse or timeout errors are
                    // swallowed, and the line is lost.
                    string line = this.serialPort1.ReadLine();
                    // A sample line is expected as two hex fields separated by a single ';',
                    // current first, then rate.
                    if (line != null && (line.Contains(";") && line.Length >= 3))
                    {
                        string[] results = line.Split(';');
                        if (results != null && results.Length == 2)
                        {
                            int i1 = System.Convert.ToInt32(results[0], 16);
                            this.Imotor.Add(i1);

                            int i2 = System.Convert.ToInt32(results[1], 16);
                            // The rate field arrives unsigned in 16 bits, two's complement: values
                            // above 32767 are shifted down by 65536 to read as negative. For
                            // example, 0xFFFF = 65535 becomes -1.
                            if (i2 > 32767)
                                i2 -= 65536;

                            this.dImotor.Add(i2);
                            // The stored value is the newest rate minus the rate three samples
                            // earlier in the four-slot cycle. For example, rates 10, 12, 15, 20 in
                            // slots 0 to 3 give 20 - 10 = 10 at the fourth sample. The first three
                            // samples subtract the initial zeros.
                            this.d2i[d2window] = i2;
                            this.d2window++;

                            int i3 = 0;

                            if (this.d2window >= 4)
                            {
                                this.d2window = 0;
                                i3 = this.d2i[3] - this.d2i[0];
                            }
                            else
                                i3 = this.d2i[this.d2window-1] - this.d2i[this.d2window];
                            

                            this.d2Imotor.Add(i3);

                            // Clearing the flag here cancels a pending skip step in the worker.
                            this.needRefresh = false;
                            // for monitoring data packets number
                            this.valcounter++;
                        }
                    }
                }
                catch
                { }
            }
            else if (datatype == 1)
            {
                try
                {
                    string line = this.serialPort1.ReadLine();
                    // The first four characters are read as hex. The scaling then works like this,
                    // for example: raw 2000 gives 20.5, then 19.475, then 18.975, then 1897 after
                    // the int cast, then 1892 after subtracting 5.
                    this.dataTemperatue = System.Convert.ToInt32(line.Substring(0, 4), 16);
                    this.dataTemperatue = (int)(((this.dataTemperatue * 0.01 + 0.5) * 0.95 - 0.5) / 0.01);
                    this.dataTemperatue -= 5;
                    // The mode returns to 0 only after a successful parse. A failed parse leaves
                    // it at 1 for the next line.
                    datatype = 0;
                }
                catch
                { }
            }
        }
        
        /// <summary>
        /// Clears the box and draws the grid. Vertical lines are placed every 50 * tick samples,
        /// which is tick seconds, converted to pixels by gainX. Horizontal lines are placed at
        /// offsets from the signal zero, every 10 * tick * gain pixels, which is tick units. A tick
        /// spacing below one pixel draws no lines.
        /// </summary>
        private void CreateGrid(Graphics gfx, int origin, double gain, double majortick, double minortick)
        {
            gfx.Clear(Color.Black);
            
            // x runs in samples. A minor line every 50 * minorTickX samples is drawn at pixel i /
            // gainX. For example, gainX 1 and minorTickX 1 give a line every 50 pixels.
            for (double i = 0; i < this.X * this.gainX; i += 50 * this.minorTickX)
            {
                using (Pen pen = new Pen(Color.Gray, 1))
                    gfx.DrawLine(pen, (float)(i / this.gainX), 0, (float)(i / this.gainX), this.Y);
            }
            
            for (double j = 0; j < this.X * this.gainX; j += 50 * this.majorTickX)
            {
                using (Pen pen = new Pen(Color.DarkGreen, 1))
                    gfx.DrawLine(pen, (float)(j / this.gainX), 0, (float)(j / this.gainX), this.Y);
            }          
            
			// k is the offset from the box centre, drawn at y = Y/2 - k. The zero line falls at k
			// = -origin, where a raw value of 0 lands. For example, gain 1 and majortick 10 give
			// major lines every 100 pixels from zero.
			for (double k = -this.Y / 2 ; k < this.Y / 2; k++)
            {
                if (k == -origin)
                {
                    using (Pen pen = new Pen(Color.LightGray, 1))
                        gfx.DrawLine(pen, 0, this.Y / 2f - (float)k, this.X, this.Y / 2f - (float)k);
                    continue;
                }
				else if ((int)(10 * majortick * gain) > 0 && ((int)(k + origin) % (int)(10 * majortick * gain)) == 0)
                {
                    using (Pen pen = new Pen(Color.DarkGreen, 1))
                        gfx.DrawLine(pen, 0, this.Y / 2f - (float)k, this.X, this.Y / 2f - (float)k);
                    continue;
                }
				else if ((int)(10 * minortick * gain) > 0 && ((int)(k + origin) % (int)(10 * minortick * gain)) == 0)
                    using (Pen pen = new Pen(Color.Gray, 0.2f))
                        gfx.DrawLine(pen, 0, this.Y / 2f - (float)k, this.X, this.Y / 2f - (float)k);
            }
        }

        /// <summary>
        /// Redraws the page that holds the last sample, from its first sample to the end. For
        /// example, with 620 samples, X 500 and gainX 1: page 1, j = 500, and samples 500 to 619
        /// are drawn at x 0 to 119.
        /// </summary>
        public void ReDrawScope()
        {
            int yi1 = 0;
            int yi1b = 0;

            int yi2 = 0;
            int yi2b = 0;

            int d2yi2 = 0;
            int d2yi2a = 0;

            int j = 0;
            int page = 0;
            int pointcounter = 0;

            this.CreateGrid(Gr, this.XI_origin, this.gain_i, this.majorTick_i, this.minorTick_i);
            this.CreateGrid(Gr2, this.XdI_origin, this.gain_di, this.majorTick_di, this.minorTick_di);

            if (Imotor != null && dImotor != null && Imotor.Count > 0)
            {
                page = (int)(Imotor.Count / (this.X * this.gainX));
                j = (int)(page * this.X * this.gainX);

                for (pointcounter = j; pointcounter < Imotor.Count; pointcounter++)
                {
                    try
                    {
                        yi1b = yi1;
                        yi2b = yi2;
                        d2yi2a = d2yi2;

                        // Uses the same averaging window as the worker step, so the redrawn trace
                        // matches the live trace.
                        if (pointcounter > this.gainX)
                        {
                            // init vector
                            yi1 = 0;
                            yi2 = 0;
                            d2yi2 = 0;
                            for (int i = 0; i < this.gainX; i++)
                            {
                                yi1 += (int)(this.Imotor[pointcounter - (int)this.gainX + i] * 1f * this.gain_i);
                                yi2 += (int)(this.dImotor[pointcounter - (int)this.gainX + i] * 1f * this.gain_di);
                                d2yi2 += (int)(this.d2Imotor[pointcounter - (int)this.gainX + i] * 1f * this.gain_di);
                            }

                            yi1 = (int)(yi1 / Math.Ceiling(this.gainX));
                            yi2 = (int)(yi2 / Math.Ceiling(this.gainX));
                            d2yi2 = (int)(d2yi2 / Math.Ceiling(this.gainX));
                        }

                        int x0 = (int)(pointcounter / this.gainX) - page * (this.pbWaveOsci.Width);

                        using (Pen pen = new Pen(Color.Red, 2))
                            Gr.DrawLine(pen, x0, this.Y / 2 + this.XI_origin - yi1b, x0 + 1, this.Y / 2 + this.XI_origin - yi1);
                        using (Pen pen = new Pen(Color.Red, 2))
                            Gr2.DrawLine(pen, x0, this.Y / 2 + this.XdI_origin - yi2b, x0 + 1, this.Y / 2 + this.XdI_origin - yi2);
                        using (Pen pen = new Pen(Color.Pink, 2))
                            Gr2.DrawLine(pen, x0, this.Y / 2 + this.XdI_origin - d2yi2a, x0 + 1, this.Y / 2 + this.XdI_origin - d2yi2);
                    }
                    catch { }
                }
            }
            this.Refresh();
        }

        /// <summary>
        /// Redraws one box width, X * gainX samples, starting at sample index scroll. The start is
        /// clamped to Count - gainX - 1 and the end to Count. For example, with Count 620, gainX 1
        /// and scroll 400, samples 400 to 619 are drawn from x 0.
        /// </summary>
        public void ReDrawScope(int scroll)
        {
            int yi1 = 0;
            int yi1b = 0;

            int yi2 = 0;
            int yi2b = 0;

            int d2yi2 = 0;
            int d2yi2a = 0;
            int pointcounter = 0;

            this.CreateGrid(Gr, this.XI_origin, this.gain_i, this.majorTick_i, this.minorTick_i);
            this.CreateGrid(Gr2, this.XdI_origin, this.gain_di, this.majorTick_di, this.minorTick_di);

            if (Imotor != null && dImotor != null && Imotor.Count > 0)
            {
                int j = scroll;

                if (j >= Imotor.Count - this.gainX)
                    j = (int)(Imotor.Count - this.gainX) - 1;

                int end = (int)(j + this.X * this.gainX);

                if (end >= Imotor.Count)
                    end = Imotor.Count;

                for (pointcounter = j; pointcounter < end; pointcounter++)
                {
                    try
                    {
                        yi1b = yi1;
                        yi2b = yi2;
                        d2yi2a = d2yi2;

                        if (pointcounter > this.gainX)
                        {
                            // init vector
                            yi1 = 0;
                            yi2 = 0;
                            d2yi2 = 0;
                            for (int i = 0; i < this.gainX; i++)
                            {
                                yi1 += (int)(this.Imotor[pointcounter - (int)this.gainX + i] * 1f * this.gain_i);
                                yi2 += (int)(this.dImotor[pointcounter - (int)this.gainX + i] * 1f * this.gain_di);
                                d2yi2 += (int)(this.d2Imotor[pointcounter - (int)this.gainX + i] * 1f * this.gain_di);
                            }

                            yi1 = (int)(yi1 / Math.Ceiling(this.gainX));
                            yi2 = (int)(yi2 / Math.Ceiling(this.gainX));
                            d2yi2 = (int)(d2yi2 / Math.Ceiling(this.gainX));
                        }

                        // x is measured from the window start j, not from a page boundary.
                        int x0 = (int)((pointcounter - j) / this.gainX);

                        using (Pen pen = new Pen(Color.Red, 2))
                            Gr.DrawLine(pen, x0, this.Y / 2 + this.XI_origin - yi1b, x0 + 1, this.Y / 2 + this.XI_origin - yi1);
                        using (Pen pen = new Pen(Color.Red, 2))
                            Gr2.DrawLine(pen, x0, this.Y / 2 + this.XdI_origin - yi2b, x0 + 1, this.Y / 2 + this.XdI_origin - yi2);
                        using (Pen pen = new Pen(Color.Pink, 2))
                            Gr2.DrawLine(pen, x0, this.Y / 2 + this.XdI_origin - d2yi2a, x0 + 1, this.Y / 2 + this.XdI_origin - d2yi2);
                    }
                    catch { }
                }
            }
            this.Refresh();
        }

        /// <summary>
        /// Sets the gains directly, without ReScale. The next InitDisplaySettings or ReScale call
        /// overwrites them. needRefresh makes a running worker skip one step, and when idle the
        /// last page is redrawn at once.
        /// </summary>
        public void SetGain(double gi, double gdi)
        {
            this.gain_i = gi;
            this.gain_di = gdi;
            this.needRefresh = true;

            if (!this.isStarted) this.ReDrawScope();
        }

        /// <summary>
        /// Copies the dialog values into the working fields and then rescales, so the gains and
        /// origins always follow the latest limits.
        /// </summary>
        public void InitDisplaySettings()
        {
            this.majorTickX = displaySettings.majorX;
            this.minorTickX = displaySettings.minorX;
            this.majorTick_i = displaySettings.major_i;
            this.minorTick_i = displaySettings.minor_i;
            this.majorTick_di = displaySettings.major_di;
            this.minorTick_di = displaySettings.minor_di;
            this.i_min = displaySettings.imin;
            this.i_max = displaySettings.imax;
            this.di_min = displaySettings.dimin;
            this.di_max = displaySettings.dimax;
            this.t_max = displaySettings.tmax;
            this.ReScale();
        }

        /// <summary>
        /// Fits the limit range into the box height and rounds each gain to a whole number or to
        /// the reciprocal of one. For example, Y 240, i_min -2, i_max 23: 24/26 = 0.923, which
        /// rounds to 1. The origin is 10 * 21 / 2 * 1 = 105, which centres 10.5 A in the box.
        /// </summary>
        public void ReScale()
        {
            this.gain_i = (this.Y * 0.1 / (this.i_max - this.i_min + 1));
            this.gain_di = (this.Y * 0.1 / (this.di_max - this.di_min + 1));

            if (this.gain_i >= 1)
                this.gain_i = Math.Round(this.gain_i, 0);
            else
                this.gain_i = 1.0 / Math.Round((1.0 / this.gain_i), 0);

            if (this.gain_di >= 1)
                this.gain_di = Math.Round(this.gain_di, 0);
            else
                this.gain_di = 1.0 / Math.Round((1.0 / this.gain_di), 0);

            this.XI_origin = (int)(10 * (this.i_max + this.i_min) / 2 * this.gain_i);
            this.XdI_origin = (int)(10 * (this.di_max + this.di_min) / 2 * this.gain_di);

            // At 50 samples per second, t_max 10 over 500 pixels gives 1 sample per column. t_max
            // 5 gives 0.5, which stays 1/2.
            this.gainX = (50 * (this.t_max / this.X));

            if (this.gainX >= 1)
                this.gainX = Math.Round(this.gainX, 0);
            else
                this.gainX = 1.0 / Math.Round((1.0 / this.gainX), 0);
        }

        /// <summary>
        /// Works as a toggle. When the worker is idle it starts a run. When a run is active it
        /// cancels the run and closes the device. The port is opened first if needed, and nothing
        /// happens if it still isn't open.
        /// </summary>
        public void RunScope(int sec, int percentI, int percentdI, int percentd2I)
        {
            if (!this.serialPort1.IsOpen)
                OpenDevice();

            if (this.serialPort1.IsOpen)
            {
                if (!this.backgroundWorker1.IsBusy)
                {
                    this.valcounter = 0;
                    this.CycleState = false;                    

                    this.hScrollBar1.Enabled = false;
                    this.hScrollBar1.Maximum = 0;
                    this.hScrollBar1.Value = 0;

                    this.ratioI = percentI;
                    this.ratiodI = percentdI;
                    this.ratiod2I = percentd2I;
                    // Three seconds are added to the requested time for the worker loop limit.
                    this.timescale = sec + 3;
                    this.datatype = 0;

                    ClearGraphics();

                    // The lists are made new before "G", so DataReceived adds every sample of
                    // this run to them. The port is flushed right after "G".
                    this.Imotor = new List<int>();
                    this.dImotor = new List<int>();
                    this.d2Imotor = new List<int>();
                    this.serialPort1.Write("G");
                    // isStarted must be true before the worker starts, or its loop condition fails
                    // at once.
                    this.isStarted = true;
                    this.serialPort1.ReadExisting();
                    this.backgroundWorker1.RunWorkerAsync();
                }
                else
                {
                    // CloseDevice sends "T" and clears isStarted, which also ends the worker loop
                    // if the cancel is not seen first.
                    this.CycleState = true;
                    this.backgroundWorker1.CancelAsync();
                    
                    CloseDevice();                    
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns a copy made by ToArray, or null before the first run. The getters below work the
        /// same way.
        /// </summary>
        public int[] get_Imotor()
        {
            if (Imotor != null)
                return Imotor.ToArray();
            else
                return null;
        }

        public int[] get_DImotor()
        {
            if (dImotor != null)
                return dImotor.ToArray();
            else
                return null;
        }

        public int[] get_D2Imotor()
        {
            if (d2Imotor != null)
                return d2Imotor.ToArray();
            else
                return null;
        }

        /// <summary>
        /// Starts from 0 and keeps only lower values, so the result is never positive. An
        /// all-positive range gives 0.
        /// </summary>
        private int GetMinD2IfromXmax(int xstart)
        {
            int minD2I = 0;
            for (int i = xstart; i < d2I.Length; i++)
            {
                if (minD2I > d2I[i])
                    minD2I = d2I[i];
            }
            return minD2I;
        }

        /// <summary>
        /// Returns the index of the first occurrence of the largest positive value, since the
        /// compare is strict. If no value is above 0, it returns 0.
        /// </summary>
        private int GetXImax()
        {
            int Imax = 0;
            int Ximax = 0;
            for (int i = 0; i < I.Length; i++)
            {
                if (I[i] > Imax)
                {
                    Imax = I[i];
                    Ximax = i;
                }
            }
            return Ximax;
        }

        private int GetXdImax()
        {
            int dImax = 0;
            int dImaxX = 0;
            for (int i = 0; i < dI.Length; i++)
            {
                if (dI[i] > dImax)
                {
                    dImax = dI[i];
                    dImaxX = i;
                }
            }
            return dImaxX;
        }

        private int GetImedian()
        {
            int n = 0;
            long TrueSum = 0;

            for (int i = 3; i < GetXImax(); i++)                    //user define index
            {
                if (dI[i] == 0)
                {
                    TrueSum += I[i];
                    n++;
                }
            }
            if (n == 0) return 0;
            return (int)(TrueSum / n);
        }

        /// <summary>
        /// Returns the first index after startindex whose neighbours straddle Yvalue going up,
        /// meaning the previous is at or below it and the next is above it. If there is none, it
        /// returns 0.
        /// </summary>
        private int GetFirstXfromDI(int Yvalue, int startindex)
        {
            for (int i = startindex + 1; i < dI.Length - 1; i++)
            {
                if (dI[i - 1] <= Yvalue && dI[i + 1] > Yvalue)
                    return i;
            }
            return 0;
        }

        private int GetFirstXfromI(int Yvalue, int startindex)
        {
            for (int i = startindex + 1; i < I.Length - 1; i++)
            {
                if (I[i - 1] <= Yvalue && I[i + 1] > Yvalue)
                    return i;
            }
            return 0;
        }

        /// <summary>
        /// From the rate peak, it looks for two non-positive samples followed by two non-negative
        /// ones and returns the index of the second non-negative sample. If none is found before
        /// the last four samples, the loop runs out and the result is dI.Length - 1.
        /// </summary>
        private int FindXdInegtopos()
        {
            int i = GetXdImax();
            for (; i < dI.Length - 4; i++)
            {
                if (dI[i] <= 0 && dI[i + 1] <= 0 &&
                    dI[i + 2] >= 0 && dI[i + 3] >= 0)
                    break;
            }
            return i + 3;
        }

        /// <summary>
        /// Returns the start of the first run of three zero rates after the rate peak, or dI.Length
        /// - 3 if there is none.
        /// </summary>
        private int FindXdInull()
        {
            int i = GetXdImax();
            for (; i < dI.Length - 3; i++)
            {
                if (dI[i] == 0 && dI[i + 1] == 0 && dI[i + 2] == 0)
                    break;
            }
            return i;
        }

        /// <summary>
        /// Returns the first index from xIthreshold where the rate drops below -1. If there is
        /// none, the loop runs out at dI.Length - 3.
        /// </summary>
        private int FindXdIEnd(int xIthreshold)
        {
            int i = xIthreshold;
            for (; i < dI.Length - 3; i++)
            {
                if (dI[i] < -1)
                    break;
            }
            return i;
        }

        /// <summary>
        /// Takes snapshots of the lists, then finds the cycle end in steps: the current threshold
        /// as ratioI percent of the peak, the rate's turn back up after its peak, the first
        /// crossing of the threshold after that, and the next fall of the rate. A recording with
        /// no sample gives 0 for every figure.
        /// </summary>
        public void ComputeData()
        {
            // The analysis works on fixed copies, because the serial thread may still add to the
            // live lists.
            this.I = this.get_Imotor();
            this.dI = this.get_DImotor();
            this.d2I = this.get_D2Imotor();

            if (this.I.Length == 0)
            {
                this.dataImax = this.dataImean = this.dataIuser = this.dataDImax = 0;
                this.dataD2Imin = this.dataD2Iuser = this.dataDIuser = this.dataCycleN = 0;
                return;
            }

            int Ximax = GetXImax();
            int Imean = 0;
            // With Imean at 0, the threshold is simply ratioI percent of the peak. For example, a
            // peak of 200 with a ratio of 50 gives 100.
            int IcriterionY = (this.ratioI * (I[Ximax] - Imean)) / 100 + Imean;

            int dIxmax = GetXdImax();
            // For example, a rate peak of 80 with ratiodI 50 gives 40.
            int criterionYd = (int)((this.ratiodI / 100.0) * dI[dIxmax]);

            int dIXIthreshold = FindXdInegtopos();

            // The current threshold crossing is searched only after the rate has turned back up,
            // so the rising edge at the start of the cycle is skipped.
            int IXcriterionX = GetFirstXfromI(IcriterionY, dIXIthreshold);

            int XIendthreshold = FindXdIEnd(IXcriterionX);

            int minD2I = 0;

            // The d2I minimum is searched from 10 samples before the cycle end. When the end is at
            // index 10 or lower, it stays 0.
            if (XIendthreshold > 10)
                minD2I = GetMinD2IfromXmax(XIendthreshold-10);

            this.dataD2Imin = minD2I;

            // get user requirement position on x axis with I yellow line
            this.dataImax = I[Ximax];
            this.dataImean = Imean;
            this.dataIuser = IcriterionY;
            this.dataDImax = dI[dIxmax];
            // minD2I is zero or negative, so this level is too. For example, -60 at 50 percent
            // gives -30.
            this.dataD2Iuser = (int)((this.ratiod2I / 100.0) * minD2I);
            this.dataDIuser = criterionYd;
            this.dataCycleN = XIendthreshold;
        }

        /// <summary>
        /// Strips the extension after the last '.' and saves both bitmaps as JPEG, with the
        /// suffixes "I" and "DI". For example, "run.pdf" gives runI.jpg and runDI.jpg. The name
        /// must contain a dot: without one, LastIndexOf gives -1 and Substring throws.
        /// </summary>
        public void SaveAsImage(string filename)
        {
            string filenoext = filename.Substring(0, filename.LastIndexOf("."));
            pbWaveOsci.Image.Save(filenoext + "I.jpg", System.Drawing.Imaging.ImageFormat.Jpeg);
            pbWaveDerived.Image.Save(filenoext + "DI.jpg", System.Drawing.Imaging.ImageFormat.Jpeg);
        }

        /// <summary>
        /// Load visualization of curve values.
        /// </summary>
        private void onMouseMove(object sender, MouseEventArgs e)
        {
            // Both boxes share this handler and are told apart by their control Name.
            PictureBox myPic = (PictureBox)sender;

            int hs = this.hScrollBar1.Value;

            if (myPic.Name == "pbWaveOsci" && this.I != null)
            {
                // The sample index is the pixel column times gainX plus the scroll value, which is
                // a sample index. The tip appears only within 2 pixels of the trace. For example,
                // index 250 shows 5 s, at 0.02 s per sample, and a raw value of 153 shows 15.3 A.
                int ix = (int)(e.X * this.gainX) + hs;

                if (ix < I.Length)
                {
                    int iy = (int)(I[ix] * 1f * this.gain_i);

                    if (e.Y >= (this.Y / 2 + this.XI_origin - iy - 2) &&
                        e.Y <= (this.Y / 2 + this.XI_origin - iy + 2))
                    {
                        string txt = "";

                        if (ix < I.Length)
                            txt = "X=" + (ix * 0.02).ToString() + "s ; I=" + (I[ix] * 0.1).ToString() + "A";

                        this.toolTip1.SetToolTip(this.pbWaveOsci, txt);

                    }
                }
            }

            // The check is on I, but dI and d2I are read here. ComputeData sets all three
            // together.
            if (myPic.Name == "pbWaveDerived" && this.I != null)
            {
                int ix = (int)(e.X * this.gainX) + hs;

                if (ix < dI.Length)
                {
                    int iy = (int)(dI[ix] * 1f * this.gain_di);
                    int iy2 = (int)(d2I[ix] * 1f * this.gain_di);

                    if ((e.Y >= (this.Y / 2 + this.XdI_origin - iy - 2) && e.Y <= (this.Y / 2 + this.XdI_origin - iy + 2))
                        || (e.Y >= (this.Y / 2 + this.XdI_origin - iy2 - 2) && e.Y <= (this.Y / 2 + this.XdI_origin - iy2 + 2)))
                    {
                        string txt = "";

                        if (ix < dI.Length)
                            txt = "X=" + (ix * 0.02).ToString() + "s ; dI=" + (dI[ix] * 0.1).ToString() + "A/s ; d2I=" + (d2I[ix] * 0.1).ToString() + "A/s2";

                        this.toolTip1.SetToolTip(this.pbWaveDerived, txt);
                    }
                }
            }
        }
    }
}
