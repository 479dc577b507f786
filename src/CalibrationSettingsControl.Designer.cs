namespace CrimpControlSoftware
{
    partial class CalibrationSettingsControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalibrationSettingsControl));
            this.groupBox16 = new System.Windows.Forms.GroupBox();
            this.Calib_SensorRef = new System.Windows.Forms.TextBox();
            this.Calib_Leakage_Timeout = new System.Windows.Forms.NumericUpDown();
            this.label74 = new System.Windows.Forms.Label();
            this.Calib_Leakage_Min = new System.Windows.Forms.NumericUpDown();
            this.Calib_Leakage_Max = new System.Windows.Forms.NumericUpDown();
            this.label79 = new System.Windows.Forms.Label();
            this.label80 = new System.Windows.Forms.Label();
            this.label93 = new System.Windows.Forms.Label();
            this.Calib_Leakage_Duration = new System.Windows.Forms.NumericUpDown();
            this.label78 = new System.Windows.Forms.Label();
            this.label77 = new System.Windows.Forms.Label();
            this.Calib_Strength_Min = new System.Windows.Forms.NumericUpDown();
            this.Calib_Strength_Max = new System.Windows.Forms.NumericUpDown();
            this.label75 = new System.Windows.Forms.Label();
            this.label76 = new System.Windows.Forms.Label();
            this.label92 = new System.Windows.Forms.Label();
            this.groupBox14 = new System.Windows.Forms.GroupBox();
            this.Calib_DILow_rate = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.label91 = new System.Windows.Forms.Label();
            this.Calib_ICut_above = new System.Windows.Forms.NumericUpDown();
            this.label82 = new System.Windows.Forms.Label();
            this.Calib_DIHigh_rate = new System.Windows.Forms.NumericUpDown();
            this.Calib_IHigh_rate = new System.Windows.Forms.NumericUpDown();
            this.label83 = new System.Windows.Forms.Label();
            this.label81 = new System.Windows.Forms.Label();
            this.groupBox13 = new System.Windows.Forms.GroupBox();
            this.Calib_Cycle_Duration_max = new System.Windows.Forms.NumericUpDown();
            this.label84 = new System.Windows.Forms.Label();
            this.groupBox12 = new System.Windows.Forms.GroupBox();
            this.Calib_Temp_Amb_min = new System.Windows.Forms.NumericUpDown();
            this.Calib_Temp_Amb_max = new System.Windows.Forms.NumericUpDown();
            this.label85 = new System.Windows.Forms.Label();
            this.label89 = new System.Windows.Forms.Label();
            this.label90 = new System.Windows.Forms.Label();
            this.Calib_Temp_Range_min = new System.Windows.Forms.NumericUpDown();
            this.Calib_Temp_Range_max = new System.Windows.Forms.NumericUpDown();
            this.label88 = new System.Windows.Forms.Label();
            this.label87 = new System.Windows.Forms.Label();
            this.label86 = new System.Windows.Forms.Label();
            this.groupBox16.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Calib_Leakage_Timeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Calib_Leakage_Min)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Calib_Leakage_Max)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Calib_Leakage_Duration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Calib_Strength_Min)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Calib_Strength_Max)).BeginInit();
            this.groupBox14.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Calib_DILow_rate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Calib_ICut_above)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Calib_DIHigh_rate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Calib_IHigh_rate)).BeginInit();
            this.groupBox13.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Calib_Cycle_Duration_max)).BeginInit();
            this.groupBox12.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Calib_Temp_Amb_min)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Calib_Temp_Amb_max)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Calib_Temp_Range_min)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Calib_Temp_Range_max)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox16
            // 
            resources.ApplyResources(this.groupBox16, "groupBox16");
            this.groupBox16.Controls.Add(this.Calib_SensorRef);
            this.groupBox16.Controls.Add(this.Calib_Leakage_Timeout);
            this.groupBox16.Controls.Add(this.label74);
            this.groupBox16.Controls.Add(this.Calib_Leakage_Min);
            this.groupBox16.Controls.Add(this.Calib_Leakage_Max);
            this.groupBox16.Controls.Add(this.label79);
            this.groupBox16.Controls.Add(this.label80);
            this.groupBox16.Controls.Add(this.label93);
            this.groupBox16.Controls.Add(this.Calib_Leakage_Duration);
            this.groupBox16.Controls.Add(this.label78);
            this.groupBox16.Controls.Add(this.label77);
            this.groupBox16.Controls.Add(this.Calib_Strength_Min);
            this.groupBox16.Controls.Add(this.Calib_Strength_Max);
            this.groupBox16.Controls.Add(this.label75);
            this.groupBox16.Controls.Add(this.label76);
            this.groupBox16.Controls.Add(this.label92);
            this.groupBox16.Name = "groupBox16";
            this.groupBox16.TabStop = false;
            // 
            // Calib_SensorRef
            // 
            resources.ApplyResources(this.Calib_SensorRef, "Calib_SensorRef");
            this.Calib_SensorRef.Name = "Calib_SensorRef";
            // 
            // Calib_Leakage_Timeout
            // 
            resources.ApplyResources(this.Calib_Leakage_Timeout, "Calib_Leakage_Timeout");
            this.Calib_Leakage_Timeout.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.Calib_Leakage_Timeout.Name = "Calib_Leakage_Timeout";
            this.Calib_Leakage_Timeout.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // label74
            // 
            resources.ApplyResources(this.label74, "label74");
            this.label74.Name = "label74";
            // 
            // Calib_Leakage_Min
            // 
            resources.ApplyResources(this.Calib_Leakage_Min, "Calib_Leakage_Min");
            this.Calib_Leakage_Min.DecimalPlaces = 2;
            this.Calib_Leakage_Min.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.Calib_Leakage_Min.Maximum = new decimal(new int[] { 99999, 0, 0, 131072 });
            this.Calib_Leakage_Min.Minimum = new decimal(new int[] { 1, 0, 0, 131072 });
            this.Calib_Leakage_Min.Name = "Calib_Leakage_Min";
            this.Calib_Leakage_Min.Value = new decimal(new int[] { 10, 0, 0, 131072 });
            // 
            // Calib_Leakage_Max
            // 
            resources.ApplyResources(this.Calib_Leakage_Max, "Calib_Leakage_Max");
            this.Calib_Leakage_Max.DecimalPlaces = 2;
            this.Calib_Leakage_Max.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.Calib_Leakage_Max.Maximum = new decimal(new int[] { 99999, 0, 0, 131072 });
            this.Calib_Leakage_Max.Minimum = new decimal(new int[] { 1, 0, 0, 131072 });
            this.Calib_Leakage_Max.Name = "Calib_Leakage_Max";
            this.Calib_Leakage_Max.Value = new decimal(new int[] { 18, 0, 0, 131072 });
            // 
            // label79
            // 
            resources.ApplyResources(this.label79, "label79");
            this.label79.Name = "label79";
            // 
            // label80
            // 
            resources.ApplyResources(this.label80, "label80");
            this.label80.Name = "label80";
            // 
            // label93
            // 
            resources.ApplyResources(this.label93, "label93");
            this.label93.Name = "label93";
            // 
            // Calib_Leakage_Duration
            // 
            resources.ApplyResources(this.Calib_Leakage_Duration, "Calib_Leakage_Duration");
            this.Calib_Leakage_Duration.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.Calib_Leakage_Duration.Name = "Calib_Leakage_Duration";
            this.Calib_Leakage_Duration.Value = new decimal(new int[] { 6, 0, 0, 0 });
            // 
            // label78
            // 
            resources.ApplyResources(this.label78, "label78");
            this.label78.Name = "label78";
            // 
            // label77
            // 
            resources.ApplyResources(this.label77, "label77");
            this.label77.Name = "label77";
            // 
            // Calib_Strength_Min
            // 
            resources.ApplyResources(this.Calib_Strength_Min, "Calib_Strength_Min");
            this.Calib_Strength_Min.DecimalPlaces = 2;
            this.Calib_Strength_Min.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.Calib_Strength_Min.Maximum = new decimal(new int[] { 99999, 0, 0, 131072 });
            this.Calib_Strength_Min.Minimum = new decimal(new int[] { 1, 0, 0, 131072 });
            this.Calib_Strength_Min.Name = "Calib_Strength_Min";
            this.Calib_Strength_Min.Value = new decimal(new int[] { 12, 0, 0, 131072 });
            // 
            // Calib_Strength_Max
            // 
            resources.ApplyResources(this.Calib_Strength_Max, "Calib_Strength_Max");
            this.Calib_Strength_Max.DecimalPlaces = 2;
            this.Calib_Strength_Max.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.Calib_Strength_Max.Maximum = new decimal(new int[] { 99999, 0, 0, 131072 });
            this.Calib_Strength_Max.Minimum = new decimal(new int[] { 1, 0, 0, 131072 });
            this.Calib_Strength_Max.Name = "Calib_Strength_Max";
            this.Calib_Strength_Max.Value = new decimal(new int[] { 20, 0, 0, 131072 });
            // 
            // label75
            // 
            resources.ApplyResources(this.label75, "label75");
            this.label75.Name = "label75";
            // 
            // label76
            // 
            resources.ApplyResources(this.label76, "label76");
            this.label76.Name = "label76";
            // 
            // label92
            // 
            resources.ApplyResources(this.label92, "label92");
            this.label92.Name = "label92";
            // 
            // groupBox14
            // 
            resources.ApplyResources(this.groupBox14, "groupBox14");
            this.groupBox14.Controls.Add(this.Calib_DILow_rate);
            this.groupBox14.Controls.Add(this.label1);
            this.groupBox14.Controls.Add(this.label91);
            this.groupBox14.Controls.Add(this.Calib_ICut_above);
            this.groupBox14.Controls.Add(this.label82);
            this.groupBox14.Controls.Add(this.Calib_DIHigh_rate);
            this.groupBox14.Controls.Add(this.Calib_IHigh_rate);
            this.groupBox14.Controls.Add(this.label83);
            this.groupBox14.Controls.Add(this.label81);
            this.groupBox14.Name = "groupBox14";
            this.groupBox14.TabStop = false;
            // 
            // Calib_DILow_rate
            // 
            resources.ApplyResources(this.Calib_DILow_rate, "Calib_DILow_rate");
            this.Calib_DILow_rate.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.Calib_DILow_rate.Name = "Calib_DILow_rate";
            this.Calib_DILow_rate.Value = new decimal(new int[] { 60, 0, 0, 0 });
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label91
            // 
            resources.ApplyResources(this.label91, "label91");
            this.label91.Name = "label91";
            // 
            // Calib_ICut_above
            // 
            resources.ApplyResources(this.Calib_ICut_above, "Calib_ICut_above");
            this.Calib_ICut_above.DecimalPlaces = 1;
            this.Calib_ICut_above.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.Calib_ICut_above.Name = "Calib_ICut_above";
            this.Calib_ICut_above.Value = new decimal(new int[] { 105, 0, 0, 65536 });
            // 
            // label82
            // 
            resources.ApplyResources(this.label82, "label82");
            this.label82.Name = "label82";
            // 
            // Calib_DIHigh_rate
            // 
            resources.ApplyResources(this.Calib_DIHigh_rate, "Calib_DIHigh_rate");
            this.Calib_DIHigh_rate.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.Calib_DIHigh_rate.Name = "Calib_DIHigh_rate";
            this.Calib_DIHigh_rate.Value = new decimal(new int[] { 60, 0, 0, 0 });
            // 
            // Calib_IHigh_rate
            // 
            resources.ApplyResources(this.Calib_IHigh_rate, "Calib_IHigh_rate");
            this.Calib_IHigh_rate.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.Calib_IHigh_rate.Name = "Calib_IHigh_rate";
            this.Calib_IHigh_rate.Value = new decimal(new int[] { 60, 0, 0, 0 });
            // 
            // label83
            // 
            resources.ApplyResources(this.label83, "label83");
            this.label83.Name = "label83";
            // 
            // label81
            // 
            resources.ApplyResources(this.label81, "label81");
            this.label81.Name = "label81";
            // 
            // groupBox13
            // 
            resources.ApplyResources(this.groupBox13, "groupBox13");
            this.groupBox13.Controls.Add(this.Calib_Cycle_Duration_max);
            this.groupBox13.Controls.Add(this.label84);
            this.groupBox13.Name = "groupBox13";
            this.groupBox13.TabStop = false;
            // 
            // Calib_Cycle_Duration_max
            // 
            resources.ApplyResources(this.Calib_Cycle_Duration_max, "Calib_Cycle_Duration_max");
            this.Calib_Cycle_Duration_max.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.Calib_Cycle_Duration_max.Name = "Calib_Cycle_Duration_max";
            this.Calib_Cycle_Duration_max.Value = new decimal(new int[] { 6, 0, 0, 0 });
            // 
            // label84
            // 
            resources.ApplyResources(this.label84, "label84");
            this.label84.Name = "label84";
            // 
            // groupBox12
            // 
            resources.ApplyResources(this.groupBox12, "groupBox12");
            this.groupBox12.Controls.Add(this.Calib_Temp_Amb_min);
            this.groupBox12.Controls.Add(this.Calib_Temp_Amb_max);
            this.groupBox12.Controls.Add(this.label85);
            this.groupBox12.Controls.Add(this.label89);
            this.groupBox12.Controls.Add(this.label90);
            this.groupBox12.Controls.Add(this.Calib_Temp_Range_min);
            this.groupBox12.Controls.Add(this.Calib_Temp_Range_max);
            this.groupBox12.Controls.Add(this.label88);
            this.groupBox12.Controls.Add(this.label87);
            this.groupBox12.Controls.Add(this.label86);
            this.groupBox12.Name = "groupBox12";
            this.groupBox12.TabStop = false;
            // 
            // Calib_Temp_Amb_min
            // 
            resources.ApplyResources(this.Calib_Temp_Amb_min, "Calib_Temp_Amb_min");
            this.Calib_Temp_Amb_min.Maximum = new decimal(new int[] { 85, 0, 0, 0 });
            this.Calib_Temp_Amb_min.Minimum = new decimal(new int[] { 40, 0, 0, -2147483648 });
            this.Calib_Temp_Amb_min.Name = "Calib_Temp_Amb_min";
            this.Calib_Temp_Amb_min.Value = new decimal(new int[] { 19, 0, 0, 0 });
            // 
            // Calib_Temp_Amb_max
            // 
            resources.ApplyResources(this.Calib_Temp_Amb_max, "Calib_Temp_Amb_max");
            this.Calib_Temp_Amb_max.Maximum = new decimal(new int[] { 85, 0, 0, 0 });
            this.Calib_Temp_Amb_max.Minimum = new decimal(new int[] { 40, 0, 0, -2147483648 });
            this.Calib_Temp_Amb_max.Name = "Calib_Temp_Amb_max";
            this.Calib_Temp_Amb_max.Value = new decimal(new int[] { 21, 0, 0, 0 });
            // 
            // label85
            // 
            resources.ApplyResources(this.label85, "label85");
            this.label85.Name = "label85";
            // 
            // label89
            // 
            resources.ApplyResources(this.label89, "label89");
            this.label89.Name = "label89";
            // 
            // label90
            // 
            resources.ApplyResources(this.label90, "label90");
            this.label90.Name = "label90";
            // 
            // Calib_Temp_Range_min
            // 
            resources.ApplyResources(this.Calib_Temp_Range_min, "Calib_Temp_Range_min");
            this.Calib_Temp_Range_min.Maximum = new decimal(new int[] { 85, 0, 0, 0 });
            this.Calib_Temp_Range_min.Minimum = new decimal(new int[] { 40, 0, 0, -2147483648 });
            this.Calib_Temp_Range_min.Name = "Calib_Temp_Range_min";
            this.Calib_Temp_Range_min.Value = new decimal(new int[] { 10, 0, 0, -2147483648 });
            // 
            // Calib_Temp_Range_max
            // 
            resources.ApplyResources(this.Calib_Temp_Range_max, "Calib_Temp_Range_max");
            this.Calib_Temp_Range_max.Maximum = new decimal(new int[] { 85, 0, 0, 0 });
            this.Calib_Temp_Range_max.Minimum = new decimal(new int[] { 40, 0, 0, -2147483648 });
            this.Calib_Temp_Range_max.Name = "Calib_Temp_Range_max";
            this.Calib_Temp_Range_max.Value = new decimal(new int[] { 50, 0, 0, 0 });
            // 
            // label88
            // 
            resources.ApplyResources(this.label88, "label88");
            this.label88.Name = "label88";
            // 
            // label87
            // 
            resources.ApplyResources(this.label87, "label87");
            this.label87.Name = "label87";
            // 
            // label86
            // 
            resources.ApplyResources(this.label86, "label86");
            this.label86.Name = "label86";
            // 
            // CalibrationSettingsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox16);
            this.Controls.Add(this.groupBox14);
            this.Controls.Add(this.groupBox13);
            this.Controls.Add(this.groupBox12);
            this.Name = "CalibrationSettingsControl";
            this.groupBox16.ResumeLayout(false);
            this.groupBox16.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Calib_Leakage_Timeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Calib_Leakage_Min)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Calib_Leakage_Max)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Calib_Leakage_Duration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Calib_Strength_Min)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Calib_Strength_Max)).EndInit();
            this.groupBox14.ResumeLayout(false);
            this.groupBox14.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Calib_DILow_rate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Calib_ICut_above)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Calib_DIHigh_rate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Calib_IHigh_rate)).EndInit();
            this.groupBox13.ResumeLayout(false);
            this.groupBox13.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Calib_Cycle_Duration_max)).EndInit();
            this.groupBox12.ResumeLayout(false);
            this.groupBox12.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Calib_Temp_Amb_min)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Calib_Temp_Amb_max)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Calib_Temp_Range_min)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Calib_Temp_Range_max)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown Calib_DILow_rate;
        private System.Windows.Forms.GroupBox groupBox16;
        private System.Windows.Forms.NumericUpDown Calib_Leakage_Timeout;
        private System.Windows.Forms.Label label74;
        private System.Windows.Forms.NumericUpDown Calib_Leakage_Min;
        private System.Windows.Forms.NumericUpDown Calib_Leakage_Max;
        private System.Windows.Forms.Label label79;
        private System.Windows.Forms.Label label80;
        private System.Windows.Forms.Label label93;
        private System.Windows.Forms.NumericUpDown Calib_Leakage_Duration;
        private System.Windows.Forms.Label label78;
        private System.Windows.Forms.TextBox Calib_SensorRef;
        private System.Windows.Forms.Label label77;
        private System.Windows.Forms.NumericUpDown Calib_Strength_Min;
        private System.Windows.Forms.NumericUpDown Calib_Strength_Max;
        private System.Windows.Forms.Label label75;
        private System.Windows.Forms.Label label76;
        private System.Windows.Forms.Label label92;
        private System.Windows.Forms.GroupBox groupBox14;
        private System.Windows.Forms.Label label91;
        private System.Windows.Forms.NumericUpDown Calib_ICut_above;
        private System.Windows.Forms.Label label82;
        private System.Windows.Forms.NumericUpDown Calib_DIHigh_rate;
        private System.Windows.Forms.NumericUpDown Calib_IHigh_rate;
        private System.Windows.Forms.Label label83;
        private System.Windows.Forms.Label label81;
        private System.Windows.Forms.GroupBox groupBox13;
        private System.Windows.Forms.NumericUpDown Calib_Cycle_Duration_max;
        private System.Windows.Forms.Label label84;
        private System.Windows.Forms.GroupBox groupBox12;
        private System.Windows.Forms.NumericUpDown Calib_Temp_Amb_min;
        private System.Windows.Forms.NumericUpDown Calib_Temp_Amb_max;
        private System.Windows.Forms.Label label85;
        private System.Windows.Forms.Label label89;
        private System.Windows.Forms.Label label90;
        private System.Windows.Forms.NumericUpDown Calib_Temp_Range_min;
        private System.Windows.Forms.NumericUpDown Calib_Temp_Range_max;
        private System.Windows.Forms.Label label88;
        private System.Windows.Forms.Label label87;
        private System.Windows.Forms.Label label86;
    }
}
