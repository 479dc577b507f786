/*
 * Modal form that edits a UserSettingsClass through eleven NumericUpDown controls. The constructor
 * builds the controls and then copies the settings object's fields into them. OnOK, wired to the
 * OK button, copies the control values back into that same object and closes with DialogResult.OK.
 * The Cancel button closes without writing anything, so the caller's object changes only after OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CrimpControlSoftware
{
	/// <summary>
	/// Dialog pro nastaveni uzivatelskeho osovani grafu
	/// </summary>
	public class UserSettingsDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// ctrl
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The constructor replaces this with the caller's object, not a copy, so the writes in
		/// OnOK are visible to the caller after the dialog closes.
		/// </summary>
		public UserSettingsClass userset = new UserSettingsClass();
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.NumericUpDown numericTickXmin;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.NumericUpDown numericTickImaj;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.NumericUpDown numericTickImin;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.NumericUpDown numericTickDImaj;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.NumericUpDown numericTickDImin;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.NumericUpDown numericTickXmaj;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.NumericUpDown numericImax;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown numericImin;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown numericDImax;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown numericDImin;
		private System.Windows.Forms.Label label4;
		/// <summary>
		/// Holds tmax. numericTickXmaj and numericTickXmin hold majorX and minorX, and the other
		/// controls map to fields by name.
		/// </summary>
		private System.Windows.Forms.NumericUpDown numericXmax;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox1;

		public UserSettingsDialog(UserSettingsClass usersettings)
		{
			// Controls must exist before UpdateValues sets them, so this call comes first.
			InitializeComponent();
			userset = usersettings;
			UpdateValues();
		}

		private void UpdateValues()
		{
			// Setting Value outside a control's Minimum and Maximum throws
			// ArgumentOutOfRangeException, so settings outside the ranges set in
			// InitializeComponent and its resources make the constructor fail.
			numericImax.Value = Convert.ToDecimal(userset.imax);
			numericImin.Value = Convert.ToDecimal(userset.imin);
			numericDImax.Value = Convert.ToDecimal(userset.dimax);
			numericDImin.Value = Convert.ToDecimal(userset.dimin);
			numericXmax.Value = Convert.ToDecimal(userset.tmax);
			numericTickImaj.Value = Convert.ToDecimal(userset.major_i);
			numericTickImin.Value = Convert.ToDecimal(userset.minor_i);
			numericTickDImaj.Value = Convert.ToDecimal(userset.major_di);
			numericTickDImin.Value = Convert.ToDecimal(userset.minor_di);
			numericTickXmaj.Value = Convert.ToDecimal(userset.majorX);
			numericTickXmin.Value = Convert.ToDecimal(userset.minorX);
			
		}

		private void OnOK(object sender, System.EventArgs e)
		{
			// Each control shows one decimal place, which matches the tenths that
			// ConvertToDisplayClass keeps.
			userset.imax = Convert.ToDouble(numericImax.Value);
			userset.imin = Convert.ToDouble(numericImin.Value);
			userset.dimax = Convert.ToDouble(numericDImax.Value);
			userset.dimin = Convert.ToDouble(numericDImin.Value);
			userset.tmax = Convert.ToDouble(numericXmax.Value);
			userset.major_i = Convert.ToDouble(numericTickImaj.Value);
			userset.minor_i = Convert.ToDouble(numericTickImin.Value);
			userset.major_di = Convert.ToDouble(numericTickDImaj.Value);
			userset.minor_di = Convert.ToDouble(numericTickDImin.Value);
			userset.majorX = Convert.ToDouble(numericTickXmaj.Value);
			userset.minorX = Convert.ToDouble(numericTickXmin.Value);

			// Setting DialogResult on a form shown with ShowDialog ends the modal loop. Close also
			// shuts a form shown modelessly.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}


		/// <summary>
		/// Uvolneni tridy
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only when called from Dispose, not from a finalizer.
			// The base class always cleans up its own resources.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Kod generovany Designerem

		/// <summary>
		/// Pouzita metoda Designeru - neupravuj ja loznym modifikovanim editorem
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserSettingsDialog));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label5 = new System.Windows.Forms.Label();
			this.numericXmax = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.numericDImin = new System.Windows.Forms.NumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.numericDImax = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.numericImin = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.numericImax = new System.Windows.Forms.NumericUpDown();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label11 = new System.Windows.Forms.Label();
			this.numericTickXmin = new System.Windows.Forms.NumericUpDown();
			this.label6 = new System.Windows.Forms.Label();
			this.numericTickXmaj = new System.Windows.Forms.NumericUpDown();
			this.label7 = new System.Windows.Forms.Label();
			this.numericTickDImin = new System.Windows.Forms.NumericUpDown();
			this.label8 = new System.Windows.Forms.Label();
			this.numericTickDImaj = new System.Windows.Forms.NumericUpDown();
			this.label9 = new System.Windows.Forms.Label();
			this.numericTickImin = new System.Windows.Forms.NumericUpDown();
			this.label10 = new System.Windows.Forms.Label();
			this.numericTickImaj = new System.Windows.Forms.NumericUpDown();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericXmax)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericDImin)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericDImax)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericImin)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericImax)).BeginInit();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericTickXmin)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericTickXmaj)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericTickDImin)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericTickDImaj)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericTickImin)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericTickImaj)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.numericXmax);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.numericDImin);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.numericDImax);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.numericImin);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.numericImax);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// numericXmax
			// 
			this.numericXmax.DecimalPlaces = 1;
			resources.ApplyResources(this.numericXmax, "numericXmax");
			this.numericXmax.Name = "numericXmax";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// numericDImin
			// 
			this.numericDImin.DecimalPlaces = 1;
			this.numericDImin.Increment = new System.Decimal(new int[] {
																		   1,
																		   0,
																		   0,
																		   65536});
			resources.ApplyResources(this.numericDImin, "numericDImin");
			this.numericDImin.Minimum = new System.Decimal(new int[] {
																		 100,
																		 0,
																		 0,
																		 -2147483648});
			this.numericDImin.Name = "numericDImin";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// numericDImax
			// 
			this.numericDImax.DecimalPlaces = 1;
			this.numericDImax.Increment = new System.Decimal(new int[] {
																		   1,
																		   0,
																		   0,
																		   65536});
			resources.ApplyResources(this.numericDImax, "numericDImax");
			this.numericDImax.Minimum = new System.Decimal(new int[] {
																		 100,
																		 0,
																		 0,
																		 -2147483648});
			this.numericDImax.Name = "numericDImax";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// numericImin
			// 
			this.numericImin.DecimalPlaces = 1;
			this.numericImin.Increment = new System.Decimal(new int[] {
																		  1,
																		  0,
																		  0,
																		  65536});
			resources.ApplyResources(this.numericImin, "numericImin");
			this.numericImin.Minimum = new System.Decimal(new int[] {
																		100,
																		0,
																		0,
																		-2147483648});
			this.numericImin.Name = "numericImin";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// numericImax
			// 
			this.numericImax.DecimalPlaces = 1;
			this.numericImax.Increment = new System.Decimal(new int[] {
																		  1,
																		  0,
																		  0,
																		  65536});
			resources.ApplyResources(this.numericImax, "numericImax");
			this.numericImax.Minimum = new System.Decimal(new int[] {
																		100,
																		0,
																		0,
																		-2147483648});
			this.numericImax.Name = "numericImax";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.label11);
			this.groupBox2.Controls.Add(this.numericTickXmin);
			this.groupBox2.Controls.Add(this.label6);
			this.groupBox2.Controls.Add(this.numericTickXmaj);
			this.groupBox2.Controls.Add(this.label7);
			this.groupBox2.Controls.Add(this.numericTickDImin);
			this.groupBox2.Controls.Add(this.label8);
			this.groupBox2.Controls.Add(this.numericTickDImaj);
			this.groupBox2.Controls.Add(this.label9);
			this.groupBox2.Controls.Add(this.numericTickImin);
			this.groupBox2.Controls.Add(this.label10);
			this.groupBox2.Controls.Add(this.numericTickImaj);
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			// 
			// numericTickXmin
			// 
			this.numericTickXmin.DecimalPlaces = 1;
			this.numericTickXmin.Increment = new System.Decimal(new int[] {
																			  1,
																			  0,
																			  0,
																			  65536});
			resources.ApplyResources(this.numericTickXmin, "numericTickXmin");
			this.numericTickXmin.Minimum = new System.Decimal(new int[] {
																			1,
																			0,
																			0,
																			65536});
			this.numericTickXmin.Name = "numericTickXmin";
			this.numericTickXmin.Value = new System.Decimal(new int[] {
																		  1,
																		  0,
																		  0,
																		  65536});
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// numericTickXmaj
			// 
			this.numericTickXmaj.DecimalPlaces = 1;
			this.numericTickXmaj.Increment = new System.Decimal(new int[] {
																			  1,
																			  0,
																			  0,
																			  65536});
			resources.ApplyResources(this.numericTickXmaj, "numericTickXmaj");
			this.numericTickXmaj.Minimum = new System.Decimal(new int[] {
																			1,
																			0,
																			0,
																			65536});
			this.numericTickXmaj.Name = "numericTickXmaj";
			this.numericTickXmaj.Value = new System.Decimal(new int[] {
																		  1,
																		  0,
																		  0,
																		  65536});
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// numericTickDImin
			// 
			this.numericTickDImin.DecimalPlaces = 1;
			this.numericTickDImin.Increment = new System.Decimal(new int[] {
																			   1,
																			   0,
																			   0,
																			   65536});
			resources.ApplyResources(this.numericTickDImin, "numericTickDImin");
			this.numericTickDImin.Minimum = new System.Decimal(new int[] {
																			 1,
																			 0,
																			 0,
																			 65536});
			this.numericTickDImin.Name = "numericTickDImin";
			this.numericTickDImin.Value = new System.Decimal(new int[] {
																		   1,
																		   0,
																		   0,
																		   65536});
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// numericTickDImaj
			// 
			this.numericTickDImaj.DecimalPlaces = 1;
			this.numericTickDImaj.Increment = new System.Decimal(new int[] {
																			   1,
																			   0,
																			   0,
																			   65536});
			resources.ApplyResources(this.numericTickDImaj, "numericTickDImaj");
			this.numericTickDImaj.Minimum = new System.Decimal(new int[] {
																			 1,
																			 0,
																			 0,
																			 65536});
			this.numericTickDImaj.Name = "numericTickDImaj";
			this.numericTickDImaj.Value = new System.Decimal(new int[] {
																		   1,
																		   0,
																		   0,
																		   65536});
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// numericTickImin
			// 
			this.numericTickImin.DecimalPlaces = 1;
			this.numericTickImin.Increment = new System.Decimal(new int[] {
																			  1,
																			  0,
																			  0,
																			  65536});
			resources.ApplyResources(this.numericTickImin, "numericTickImin");
			this.numericTickImin.Minimum = new System.Decimal(new int[] {
																			1,
																			0,
																			0,
																			65536});
			this.numericTickImin.Name = "numericTickImin";
			this.numericTickImin.Value = new System.Decimal(new int[] {
																		  1,
																		  0,
																		  0,
																		  65536});
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			// 
			// numericTickImaj
			// 
			this.numericTickImaj.DecimalPlaces = 1;
			this.numericTickImaj.Increment = new System.Decimal(new int[] {
																			  1,
																			  0,
																			  0,
																			  65536});
			resources.ApplyResources(this.numericTickImaj, "numericTickImaj");
			this.numericTickImaj.Minimum = new System.Decimal(new int[] {
																			1,
																			0,
																			0,
																			65536});
			this.numericTickImaj.Name = "numericTickImaj";
			this.numericTickImaj.Value = new System.Decimal(new int[] {
																		  1,
																		  0,
																		  0,
																		  65536});
			// 
			// button1
			// 
			resources.ApplyResources(this.button1, "button1");
			this.button1.Name = "button1";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.OnOK);
			// 
			// button2
			// 
			this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.button2, "button2");
			this.button2.Name = "button2";
			this.button2.UseVisualStyleBackColor = true;
			// 
			// UserSettingsDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UserSettingsDialog";
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericXmax)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericDImin)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericDImax)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericImin)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericImax)).EndInit();
			this.groupBox2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericTickXmin)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericTickXmaj)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericTickDImin)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericTickDImaj)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericTickImin)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericTickImaj)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
