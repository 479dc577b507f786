namespace CrimpControlSoftware
{
    partial class FactoryControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FactoryControl));
            this.textBox7 = new System.Windows.Forms.TextBox();
            this.textBox6 = new System.Windows.Forms.TextBox();
            this.textBox5 = new System.Windows.Forms.TextBox();
            this.textBox4 = new System.Windows.Forms.TextBox();
            this.textBox3 = new System.Windows.Forms.TextBox();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.ledControl20 = new CrimpControlSoftware.LedControl();
            this.ledControl5a = new CrimpControlSoftware.LedControl();
            this.ledControl5 = new CrimpControlSoftware.LedControl();
            this.ledControl3 = new CrimpControlSoftware.LedControl();
            this.ledControl4 = new CrimpControlSoftware.LedControl();
            this.ledControl2 = new CrimpControlSoftware.LedControl();
            this.ledControl1 = new CrimpControlSoftware.LedControl();
            this.progressBar2 = new System.Windows.Forms.ProgressBar();
            this.label14 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.button7 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.pressureSensorControl2 = new CrimpControlSoftware.PressureSensorControl();
            this.calibrationControl2 = new CrimpControlSoftware.CalibrationControl();
            this.label1 = new System.Windows.Forms.Label();
            this.textBox8 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBox6a = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBox9 = new System.Windows.Forms.TextBox();
            this.ledControl6 = new CrimpControlSoftware.LedControl();
            this.diagnosticControl2 = new CrimpControlSoftware.DiagnosticControl();
            this.SuspendLayout();
            // 
            // textBox7
            // 
            resources.ApplyResources(this.textBox7, "textBox7");
            this.textBox7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.textBox7.Name = "textBox7";
            this.textBox7.ReadOnly = true;
            // 
            // textBox6
            // 
            resources.ApplyResources(this.textBox6, "textBox6");
            this.textBox6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.textBox6.Name = "textBox6";
            this.textBox6.ReadOnly = true;
            // 
            // textBox5
            // 
            resources.ApplyResources(this.textBox5, "textBox5");
            this.textBox5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.textBox5.Name = "textBox5";
            this.textBox5.ReadOnly = true;
            // 
            // textBox4
            // 
            resources.ApplyResources(this.textBox4, "textBox4");
            this.textBox4.Name = "textBox4";
            this.textBox4.ReadOnly = true;
            // 
            // textBox3
            // 
            resources.ApplyResources(this.textBox3, "textBox3");
            this.textBox3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.textBox3.Name = "textBox3";
            this.textBox3.ReadOnly = true;
            // 
            // textBox2
            // 
            resources.ApplyResources(this.textBox2, "textBox2");
            this.textBox2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.textBox2.Name = "textBox2";
            this.textBox2.ReadOnly = true;
            // 
            // ledControl20
            // 
            resources.ApplyResources(this.ledControl20, "ledControl20");
            this.ledControl20.BackColor = System.Drawing.Color.Transparent;
            this.ledControl20.Name = "ledControl20";
            // 
            // ledControl5a
            // 
            resources.ApplyResources(this.ledControl5a, "ledControl5a");
            this.ledControl5a.BackColor = System.Drawing.Color.Transparent;
            this.ledControl5a.Name = "ledControl5a";
            // 
            // ledControl5
            // 
            resources.ApplyResources(this.ledControl5, "ledControl5");
            this.ledControl5.BackColor = System.Drawing.Color.Transparent;
            this.ledControl5.Name = "ledControl5";
            // 
            // ledControl3
            // 
            resources.ApplyResources(this.ledControl3, "ledControl3");
            this.ledControl3.BackColor = System.Drawing.Color.Transparent;
            this.ledControl3.Name = "ledControl3";
            // 
            // ledControl4
            // 
            resources.ApplyResources(this.ledControl4, "ledControl4");
            this.ledControl4.BackColor = System.Drawing.Color.Transparent;
            this.ledControl4.Name = "ledControl4";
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
            // progressBar2
            // 
            resources.ApplyResources(this.progressBar2, "progressBar2");
            this.progressBar2.Name = "progressBar2";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.BackColor = System.Drawing.Color.Gray;
            this.label14.ForeColor = System.Drawing.Color.White;
            this.label14.Name = "label14";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.BackColor = System.Drawing.Color.Gray;
            this.label13.ForeColor = System.Drawing.Color.White;
            this.label13.Name = "label13";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.BackColor = System.Drawing.Color.Gray;
            this.label10.ForeColor = System.Drawing.Color.White;
            this.label10.Name = "label10";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.BackColor = System.Drawing.Color.Gray;
            this.label9.ForeColor = System.Drawing.Color.White;
            this.label9.Name = "label9";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.BackColor = System.Drawing.Color.Gray;
            this.label8.ForeColor = System.Drawing.Color.White;
            this.label8.Name = "label8";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.BackColor = System.Drawing.Color.Gray;
            this.label6.ForeColor = System.Drawing.Color.White;
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // button7
            // 
            resources.ApplyResources(this.button7, "button7");
            this.button7.Name = "button7";
            this.button7.UseVisualStyleBackColor = true;
            this.button7.Click += new System.EventHandler(this.OnStartClick);
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.OnSelectClick);
            // 
            // textBox1
            // 
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.BackColor = System.Drawing.Color.White;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            // 
            // pressureSensorControl2
            // 
            resources.ApplyResources(this.pressureSensorControl2, "pressureSensorControl2");
            this.pressureSensorControl2.BackColor = System.Drawing.Color.White;
            this.pressureSensorControl2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pressureSensorControl2.Name = "pressureSensorControl2";
            // 
            // calibrationControl2
            // 
            resources.ApplyResources(this.calibrationControl2, "calibrationControl2");
            this.calibrationControl2.BackColor = System.Drawing.Color.White;
            this.calibrationControl2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.calibrationControl2.Name = "calibrationControl2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // textBox8
            // 
            resources.ApplyResources(this.textBox8, "textBox8");
            this.textBox8.BackColor = System.Drawing.Color.White;
            this.textBox8.Name = "textBox8";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BackColor = System.Drawing.Color.Gray;
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Name = "label2";
            // 
            // textBox6a
            // 
            resources.ApplyResources(this.textBox6a, "textBox6a");
            this.textBox6a.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.textBox6a.Name = "textBox6a";
            this.textBox6a.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.BackColor = System.Drawing.Color.Gray;
            this.label3.ForeColor = System.Drawing.Color.White;
            this.label3.Name = "label3";
            // 
            // textBox9
            // 
            resources.ApplyResources(this.textBox9, "textBox9");
            this.textBox9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.textBox9.Name = "textBox9";
            this.textBox9.ReadOnly = true;
            // 
            // ledControl6
            // 
            resources.ApplyResources(this.ledControl6, "ledControl6");
            this.ledControl6.BackColor = System.Drawing.Color.Transparent;
            this.ledControl6.Name = "ledControl6";
            // 
            // diagnosticControl2
            // 
            resources.ApplyResources(this.diagnosticControl2, "diagnosticControl2");
            this.diagnosticControl2.BackColor = System.Drawing.Color.White;
            this.diagnosticControl2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.diagnosticControl2.Name = "diagnosticControl2";
            // 
            // FactoryControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.diagnosticControl2);
            this.Controls.Add(this.textBox9);
            this.Controls.Add(this.ledControl6);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.textBox6a);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBox8);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.calibrationControl2);
            this.Controls.Add(this.pressureSensorControl2);
            this.Controls.Add(this.textBox7);
            this.Controls.Add(this.textBox6);
            this.Controls.Add(this.textBox5);
            this.Controls.Add(this.textBox4);
            this.Controls.Add(this.textBox3);
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.ledControl20);
            this.Controls.Add(this.ledControl5a);
            this.Controls.Add(this.ledControl5);
            this.Controls.Add(this.ledControl3);
            this.Controls.Add(this.ledControl4);
            this.Controls.Add(this.ledControl2);
            this.Controls.Add(this.ledControl1);
            this.Controls.Add(this.progressBar2);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.button7);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.textBox1);
            this.Name = "FactoryControl";
            this.Load += new System.EventHandler(this.FactoryLoad);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private PressureSensorControl pressureSensorControl2;
        private CalibrationControl calibrationControl2;
        private DiagnosticControl diagnosticControl2;
        private LedControl ledControl5a;
        private System.Windows.Forms.TextBox textBox9;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBox6a;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBox8;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button7;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.ProgressBar progressBar2;
        private LedControl ledControl1;
        private LedControl ledControl2;
        private LedControl ledControl4;
        private LedControl ledControl3;
        private LedControl ledControl6;
        private LedControl ledControl5;
        private LedControl ledControl20;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.TextBox textBox3;
        private System.Windows.Forms.TextBox textBox4;
        private System.Windows.Forms.TextBox textBox5;
        private System.Windows.Forms.TextBox textBox6;
        private System.Windows.Forms.TextBox textBox7;
    }
}
