namespace CrimpControlSoftware
{
    partial class CrimpOscillo
    {
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.hScrollBar1 = new System.Windows.Forms.HScrollBar();
            this.pbWaveDerived = new System.Windows.Forms.PictureBox();
            this.pbWaveOsci = new System.Windows.Forms.PictureBox();
            this.serialPort1 = new System.IO.Ports.SerialPort(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            ((System.ComponentModel.ISupportInitialize)(this.pbWaveDerived)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbWaveOsci)).BeginInit();
            this.SuspendLayout();
            // 
            // hScrollBar1
            // 
            this.hScrollBar1.LargeChange = 1;
            this.hScrollBar1.Location = new System.Drawing.Point(6, 498);
            this.hScrollBar1.Name = "hScrollBar1";
            this.hScrollBar1.Size = new System.Drawing.Size(500, 16);
            this.hScrollBar1.TabIndex = 10;
            // 
            // pbWaveDerived
            // 
            this.pbWaveDerived.BackColor = System.Drawing.Color.Black;
            this.pbWaveDerived.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pbWaveDerived.Location = new System.Drawing.Point(6, 255);
            this.pbWaveDerived.Name = "pbWaveDerived";
            this.pbWaveDerived.Size = new System.Drawing.Size(500, 240);
            this.pbWaveDerived.TabIndex = 9;
            this.pbWaveDerived.TabStop = false;
            this.pbWaveDerived.MouseMove += new System.Windows.Forms.MouseEventHandler(this.onMouseMove);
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
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.OnDisplayDoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.OnDisplayCompleted);
            // 
            // CrimpOscillo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.hScrollBar1);
            this.Controls.Add(this.pbWaveDerived);
            this.Controls.Add(this.pbWaveOsci);
            this.Name = "CrimpOscillo";
            this.Size = new System.Drawing.Size(513, 523);
            this.Load += new System.EventHandler(this.OnOscilloLoad);
            ((System.ComponentModel.ISupportInitialize)(this.pbWaveDerived)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbWaveOsci)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
