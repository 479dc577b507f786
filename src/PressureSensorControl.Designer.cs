namespace CrimpControlSoftware
{
	partial class PressureSensorControl
	{
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// Disposes resources used by the control.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PressureSensorControl));
			this.buttonStart = new System.Windows.Forms.Button();
			this.label104 = new System.Windows.Forms.Label();
			this.textBox11 = new System.Windows.Forms.TextBox();
			this.label105 = new System.Windows.Forms.Label();
			this.textBox29 = new System.Windows.Forms.TextBox();
			this.label106 = new System.Windows.Forms.Label();
			this.label107 = new System.Windows.Forms.Label();
			this.textBox31 = new System.Windows.Forms.TextBox();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.serialport = new System.IO.Ports.SerialPort(this.components);
			this.TestName_label = new System.Windows.Forms.Label();
			this.crimpOscilloSimple1 = new CrimpOscilloSimple();
			this.ledControl3 = new LedControl();
			this.ledControl2 = new LedControl();
			this.ledControl1 = new LedControl();
			this.SuspendLayout();
			// 
			// buttonStart
			// 
			resources.ApplyResources(this.buttonStart, "buttonStart");
			this.buttonStart.Name = "buttonStart";
			this.buttonStart.UseVisualStyleBackColor = true;
			this.buttonStart.Click += new System.EventHandler(this.OnBtnStart);
			// 
			// label104
			// 
			resources.ApplyResources(this.label104, "label104");
			this.label104.Name = "label104";
			// 
			// textBox11
			// 
			resources.ApplyResources(this.textBox11, "textBox11");
			this.textBox11.BackColor = System.Drawing.Color.LightYellow;
			this.textBox11.Name = "textBox11";
			// 
			// label105
			// 
			resources.ApplyResources(this.label105, "label105");
			this.label105.Name = "label105";
			// 
			// textBox29
			// 
			resources.ApplyResources(this.textBox29, "textBox29");
			this.textBox29.BackColor = System.Drawing.Color.WhiteSmoke;
			this.textBox29.Name = "textBox29";
			this.textBox29.ReadOnly = true;
			// 
			// label106
			// 
			resources.ApplyResources(this.label106, "label106");
			this.label106.Name = "label106";
			// 
			// label107
			// 
			resources.ApplyResources(this.label107, "label107");
			this.label107.Name = "label107";
			// 
			// textBox31
			// 
			resources.ApplyResources(this.textBox31, "textBox31");
			this.textBox31.BackColor = System.Drawing.Color.WhiteSmoke;
			this.textBox31.Name = "textBox31";
			this.textBox31.ReadOnly = true;
			// 
			// textBox1
			// 
			resources.ApplyResources(this.textBox1, "textBox1");
			this.textBox1.BackColor = System.Drawing.Color.WhiteSmoke;
			this.textBox1.Name = "textBox1";
			this.textBox1.ReadOnly = true;
			// 
			// TestName_label
			// 
			resources.ApplyResources(this.TestName_label, "TestName_label");
			this.TestName_label.Name = "TestName_label";
			// 
			// crimpOscilloSimple1
			// 
			resources.ApplyResources(this.crimpOscilloSimple1, "crimpOscilloSimple1");
			this.crimpOscilloSimple1.Name = "crimpOscilloSimple1";
			// 
			// ledControl3
			// 
			resources.ApplyResources(this.ledControl3, "ledControl3");
			this.ledControl3.BackColor = System.Drawing.Color.Transparent;
			this.ledControl3.Name = "ledControl3";
			// 
			// ledControl2
			// 
			resources.ApplyResources(this.ledControl2, "ledControl2");
			this.ledControl2.BackColor = System.Drawing.Color.Transparent;
			this.ledControl2.Name = "ledControl2";
			// 
			// ledControl1
			// 
			resources.ApplyResources(this.ledControl1, "ledControl1");
			this.ledControl1.BackColor = System.Drawing.Color.Transparent;
			this.ledControl1.Name = "ledControl1";
			// 
			// PressureSensorControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.Controls.Add(this.TestName_label);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.crimpOscilloSimple1);
			this.Controls.Add(this.ledControl3);
			this.Controls.Add(this.ledControl2);
			this.Controls.Add(this.ledControl1);
			this.Controls.Add(this.buttonStart);
			this.Controls.Add(this.label104);
			this.Controls.Add(this.textBox11);
			this.Controls.Add(this.label105);
			this.Controls.Add(this.textBox29);
			this.Controls.Add(this.label106);
			this.Controls.Add(this.label107);
			this.Controls.Add(this.textBox31);
			this.Name = "PressureSensorControl";
			this.Load += new System.EventHandler(this.PressureControlLoad);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		private System.Windows.Forms.Button buttonStart;
		private System.Windows.Forms.Label label104;
		private System.Windows.Forms.TextBox textBox11;
		private System.Windows.Forms.Label label105;
		private System.Windows.Forms.TextBox textBox29;
		private System.Windows.Forms.Label label106;
		private System.Windows.Forms.Label label107;
		private System.Windows.Forms.TextBox textBox31;
		private LedControl ledControl1;
		private LedControl ledControl2;
		private LedControl ledControl3;
		private CrimpOscilloSimple crimpOscilloSimple1;
		private System.Windows.Forms.TextBox textBox1;
		private System.IO.Ports.SerialPort serialport;
		private System.Windows.Forms.Label TestName_label;
	}
}
