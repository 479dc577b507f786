/*
 * Shows one tool-settings document as text in labels grouped by battery, motor current, crimp
 * counters, timings, decompression, pressure, reed sensor and temperature. A caller hands in a
 * SettingsClass and an expert flag through UpdateSettingsControl, which stores both and then runs
 * SettingsToForm to write a language-dependent header and copy each value into its label. The one
 * user input that is read back is the reset checkbox, whose state is mirrored into the public
 * updateOnFlash field. On Load the theme colours are applied, and InitializeComponent builds the
 * layout from the control's resources.
 */
using System;
using System.Windows.Forms;
using CrimpControlSoftware.Properties;

namespace CrimpControlSoftware
{
    public class ToolSettingsControl : UserControl
    {
        /// <summary>
        /// Mirrors ResetCrimpCycleCheck.Checked and is written only by OnCrimpNumberResetChecked;
        /// this class never reads it, so it is public for the caller to read.
        /// </summary>
        public bool updateOnFlash = false;
        /// <summary>
        /// Set by UpdateSettingsControl and used there to decide whether the reset checkbox can be
        /// clicked.
        /// </summary>
        public bool isExpert = false;

        /// <summary>
        /// InitializeComponent does not assign this; Dispose disposes it only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private GroupBox groupBox10;
        private Label label42;
        private Label Timeout_Label;
        private GroupBox groupBox17;
        private CheckBox ResetCrimpCycleCheck;
        private Label label46;
        private Label Crimp_Number_Label;
        private GroupBox groupBox7;
        private Label Crimp_Stop_Label;
        private Label label16;
        private Label Crimp_Service_Label;
        private Label label17;
        private GroupBox groupBox15;
        private Label Time_Disjunction_Label;
        private Label label31;
        private Label Time_Cycle_End_Label;
        private Label label30;
        private Label Time_Crimp_Start_Label;
        private Label Time_Cycle_Start_Label;
        private Label label10;
        private Label label6;
        private Label Time_Mes_Label;
        private Label label43;
        private GroupBox ReedGroupBox;
        private Label Reed_Level_Label;
        private Label Reed_Type_Label;
        private CheckBox Reed_Enable;
        private Label label40;
        private Label label41;
        private GroupBox PressureGroupBox;
        private Label Pressure_Level_Label;
        private Label Pressure_Type_Label;
        private CheckBox Pressure_Enable;
        private Label label38;
        private Label label39;
        private GroupBox DecompGroupBox;
        private Label Decomp_Time_Label;
        private CheckBox Decomp_Enable;
        private Label Decomp_Type_Label;
        private Label label36;
        private Label label37;
        private GroupBox groupBox11;
        private Label Motor_Cut_Label;
        private Label label33;
        private Label Motor_dI_High_Label;
        private Label label34;
        private Label Motor_High_Label;
        private Label label35;
        private GroupBox groupBox9;
        private Label Batt_Cutoff_Label;
        private Label Batt_Low_Label;
        private Label Batt_High_Label;
        private Label Batt_Nom_Label;
        private Label label25;
        private Label label26;
        private Label label27;
        private Label label28;
        private Label Motor_dI_Low_Label;
        private Label label2;
        private Label Time_Shutdown_Label;
        private Label label3;
        private Label Time_Led_Label;
        private Label label5;
        private GroupBox groupBox1;
        private Label Temperature_Low_Label;
        private Label label8;
        private Label Temperature_High_Label;
        private Label label11;
        private Label Name_label;

        /// <summary>
        /// Only builds the controls; the labels keep their resource text until
        /// UpdateSettingsControl is called, because the Load handler only applies colours.
        /// </summary>
        public ToolSettingsControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The document SettingsToForm reads from. It starts as a fresh instance and is replaced on
        /// each UpdateSettingsControl call.
        /// </summary>
        private SettingsClass settingsDoc = new SettingsClass();

        /// <summary>
        /// Stores the document and expert flag before calling SettingsToForm, which reads
        /// settingsDoc, so this order matters. A null settings argument makes SettingsToForm throw
        /// a NullReferenceException at its first member access.
        /// </summary>
        public void UpdateSettingsControl(SettingsClass settings, bool expert)
        {
            settingsDoc = settings;
            isExpert = expert;
            // Only experts can ask for a counter reset: the checkbox is enabled for them and
            // disabled otherwise. Unchecking here raises CheckedChanged, which also clears
            // updateOnFlash, so a reset requested in an earlier expert session is dropped.
            ResetCrimpCycleCheck.Enabled = isExpert;
            if (!isExpert)
            {
                ResetCrimpCycleCheck.Checked = false;
            }
            SettingsToForm();
        }

        /// <summary>
        /// Writes the header and then copies every setting into its label. The two branches differ
        /// only in that, under a culture that formats decimals with a dot, commas in the battery
        /// voltages, motor currents, pressure and reed values are turned into dots.
        /// </summary>
        private void SettingsToForm()
        {
            if (settingsDoc.Parameters_Name.Contains("DefaultSettings"))
            {
                // Any name containing "DefaultSettings" blanks the header. The test is a
                // case-sensitive substring check, so "MyDefaultSettings2" is blanked too.
                Name_label.Text = "";
            }
            else
            {
                // Check to see the current culture.
                if (Settings.Default.language.Contains("fr"))
                {
                    //We are running the fr-FR culture application.            
                    //Perform the appropriate addition.
                    Name_label.Text = "Paramètres sélectionnés : " + settingsDoc.Parameters_Name;

                }
                else if (Settings.Default.language.Contains("de"))
                {
                    //We are running the de-DE culture application.            
                    //Perform the appropriate addition.
                    Name_label.Text = "Ausgewählte Parameter : " + settingsDoc.Parameters_Name;
                }
                else if (Settings.Default.language.Contains("it"))
                {
                    //We are running the it-IT culture application.            
                    //Perform the appropriate addition.
                    Name_label.Text = "Parametro selezionato : " + settingsDoc.Parameters_Name;
                }
                else if (Settings.Default.language.Contains("es"))
                {
                    //We are running the es-ES culture application.            
                    //Perform the appropriate addition.
                    Name_label.Text = "Parámetro seleccionado : " + settingsDoc.Parameters_Name;
                }
                else
                {
                    // Fallback English header. The language string is tested for fr, de, it and es
                    // in that order, and the first match wins: "de-CH" picks German, and "en-US"
                    // lands here.
                    Name_label.Text = "Parameters selected : " + settingsDoc.Parameters_Name;
                }
            }
            // Probes the current culture's decimal separator. Convert.ToString(1.5) gives "1.5"
            // under en-US and "1,5" under fr-FR or pl-PL, so isDot is true only for dot cultures.
            double myTest = 1.5;
            string myTestString = Convert.ToString(myTest);
            bool isDot = myTestString.Contains(".");
            // Comma cultures copy every value unchanged; nothing here converts dots to commas.
            if (isDot == false)
            {
                //polish etc
                Batt_Nom_Label.Text = settingsDoc.Battery_U_Nominal;
                Batt_High_Label.Text = settingsDoc.Battery_U_High;
                Batt_Low_Label.Text = settingsDoc.Battery_U_Low;
                Batt_Cutoff_Label.Text = settingsDoc.Battery_U_Cutoff;
                Motor_High_Label.Text = settingsDoc.Motor_I_High;
                Motor_dI_High_Label.Text = settingsDoc.Motor_dI_High;
                Motor_dI_Low_Label.Text = settingsDoc.Motor_dI_Low;
                Motor_Cut_Label.Text = settingsDoc.Motor_I_Over;
                Crimp_Number_Label.Text = settingsDoc.Crimps_number;
                Crimp_Service_Label.Text = settingsDoc.Crimps_servicing;
                Crimp_Stop_Label.Text = settingsDoc.Crimps_blocking;
                Time_Mes_Label.Text = settingsDoc.Time_Measure;
                Timeout_Label.Text = settingsDoc.Time_OverProtection;
                // Checked is assigned before the group's Enabled reads it, so the group follows
                // the new value. The checkbox sits inside its own group, so it is disabled along
                // with the group when unchecked.
                Decomp_Enable.Checked = settingsDoc.Decompression_Enable;
                Decomp_Type_Label.Text = settingsDoc.Decompression_Type;
                Decomp_Time_Label.Text = settingsDoc.Decompression_Time;
                DecompGroupBox.Enabled = Decomp_Enable.Checked;
                Pressure_Enable.Checked = settingsDoc.Pressure_Enable;
                Pressure_Type_Label.Text = settingsDoc.Pressure_Type;
                Pressure_Level_Label.Text = settingsDoc.Pressure;
                PressureGroupBox.Enabled = Pressure_Enable.Checked;
                Reed_Enable.Checked = settingsDoc.ReedSensor_Enable;
                Reed_Type_Label.Text = settingsDoc.ReedSensor_Type;
                Reed_Level_Label.Text = settingsDoc.ReedSensor;
                ReedGroupBox.Enabled = Reed_Enable.Checked;
                Time_Disjunction_Label.Text = settingsDoc.Time_Disjunction;
                Time_Cycle_Start_Label.Text = settingsDoc.Time_Cycle_Start;
                Time_Crimp_Start_Label.Text = settingsDoc.Time_Crimp_Start;
                Time_Cycle_End_Label.Text = settingsDoc.Time_Cycle_End;
                Time_Led_Label.Text = settingsDoc.Time_Led;
                Time_Shutdown_Label.Text = settingsDoc.Time_Shutdown;
                Temperature_High_Label.Text = settingsDoc.Temperature_Max;
                Temperature_Low_Label.Text = settingsDoc.Temperature_Min;
            }
            else
            {
                // Only commas are replaced: "3,6" becomes "3.6", and a value without a comma
                // passes through as is.
                Batt_Nom_Label.Text = (settingsDoc.Battery_U_Nominal).Replace(",", ".");
                Batt_High_Label.Text = settingsDoc.Battery_U_High.Replace(",", ".");
                Batt_Low_Label.Text = settingsDoc.Battery_U_Low.Replace(",", ".");
                Batt_Cutoff_Label.Text = settingsDoc.Battery_U_Cutoff.Replace(",", ".");
                Motor_High_Label.Text = settingsDoc.Motor_I_High.Replace(",", ".");
                Motor_dI_High_Label.Text = settingsDoc.Motor_dI_High.Replace(",", ".");
                Motor_dI_Low_Label.Text = settingsDoc.Motor_dI_Low.Replace(",", ".");
                Motor_Cut_Label.Text = settingsDoc.Motor_I_Over.Replace(",", ".");
                // Counters, timings, types and temperatures get no replacement in either branch,
                // so they appear exactly as stored.
                Crimp_Number_Label.Text = settingsDoc.Crimps_number;
                Crimp_Service_Label.Text = settingsDoc.Crimps_servicing;
                Crimp_Stop_Label.Text = settingsDoc.Crimps_blocking;
                Time_Mes_Label.Text = settingsDoc.Time_Measure;
                Timeout_Label.Text = settingsDoc.Time_OverProtection;
                Decomp_Enable.Checked = settingsDoc.Decompression_Enable;
                Decomp_Type_Label.Text = settingsDoc.Decompression_Type;
                Decomp_Time_Label.Text = settingsDoc.Decompression_Time;
                DecompGroupBox.Enabled = Decomp_Enable.Checked;
                Pressure_Enable.Checked = settingsDoc.Pressure_Enable;
                Pressure_Type_Label.Text = settingsDoc.Pressure_Type;
                Pressure_Level_Label.Text = (settingsDoc.Pressure).Replace(",", ".");
                PressureGroupBox.Enabled = Pressure_Enable.Checked;
                Reed_Enable.Checked = settingsDoc.ReedSensor_Enable;
                Reed_Type_Label.Text = settingsDoc.ReedSensor_Type;
                Reed_Level_Label.Text = (settingsDoc.ReedSensor).Replace(",", ".");
                ReedGroupBox.Enabled = Reed_Enable.Checked;
                Time_Disjunction_Label.Text = settingsDoc.Time_Disjunction;
                Time_Cycle_Start_Label.Text = settingsDoc.Time_Cycle_Start;
                Time_Crimp_Start_Label.Text = settingsDoc.Time_Crimp_Start;
                Time_Cycle_End_Label.Text = settingsDoc.Time_Cycle_End;
                Time_Led_Label.Text = settingsDoc.Time_Led;
                Time_Shutdown_Label.Text = settingsDoc.Time_Shutdown;
                Temperature_High_Label.Text = settingsDoc.Temperature_Max;
                Temperature_Low_Label.Text = settingsDoc.Temperature_Min;
            }
        }

        /// <summary>
        /// Wired to CheckedChanged in InitializeComponent. It therefore runs for user clicks and
        /// for programmatic changes, such as the uncheck in UpdateSettingsControl.
        /// </summary>
        private void OnCrimpNumberResetChecked(object sender, EventArgs e)
        {
            updateOnFlash = ResetCrimpCycleCheck.Checked;
        }
        
        /// <summary>
        /// Walks the direct children and one level into each GroupBox; controls nested deeper are
        /// not visited. The type checks are independent ifs, and each one matches a distinct
        /// control class.
        /// </summary>
        private void ToolSettingsControlLoad(object sender, EventArgs e)
        {
            CrimpControlSoftware.ThemeReader themecolors = new ThemeReader();

            foreach (Control control in this.Controls)
            {
                // Every direct child, including each group box caption and Name_label, first gets
                // forePanel. The loop below then overrides the colours of the controls inside each
                // group.
                control.ForeColor = themecolors.forePanel;

                GroupBox groupBox = control as GroupBox;
                if (groupBox != null)
                {
                    foreach (Control ctrl in groupBox.Controls)
                    {
                        TextBox textbox = ctrl as TextBox;
                        if (textbox != null)
                        {
                            textbox.BackColor = themecolors.backControl;
                            textbox.ForeColor = themecolors.foreChild;
                        }
                        Label label = ctrl as Label;
                        if (label != null)
                        {
                            label.ForeColor = themecolors.foreChild;
                        }
                        CheckBox checkbox = ctrl as CheckBox;
                        if (checkbox != null)
                        {
                            checkbox.ForeColor = themecolors.foreChild;
                        }
                        NumericUpDown num = ctrl as NumericUpDown;
                        if (num != null)
                        {
                            num.BackColor = themecolors.backPanel;
                            num.ForeColor = themecolors.forePanel;
                        }
                        ComboBox combo = ctrl as ComboBox;
                        if (combo != null)
                        {
                            combo.BackColor = themecolors.backPanel;
                            combo.ForeColor = themecolors.forePanel;
                        }
                    }
                }
                    // A flat style with border size 0 and the border colour equal to the back
                    // colour draws the button as a plain coloured block.
                    Button button = control as Button;
                    if (button != null)
                    {
                        button.BackColor = themecolors.backButton;
                        button.FlatAppearance.BorderColor = themecolors.backButton;
                        button.FlatAppearance.BorderSize = 0;
                        button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
                        button.ForeColor = themecolors.foreButton;
                    }
            }
        }

        /// <summary>
        /// Disposes the component container when disposing from code, then lets the base class
        /// release the child controls and window handle.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each control's text, position and size come from the resource file through
        /// ApplyResources, keyed by the control's name; "$this" is the key for the control itself,
        /// so localized resource sets can change the layout. Layout is suspended while the controls
        /// are added and resumed at the end. The only handlers wired are CheckedChanged on the
        /// reset checkbox and Load on the control.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ToolSettingsControl));
            this.groupBox10 = new GroupBox();
            this.Time_Led_Label = new Label();
            this.label5 = new Label();
            this.label42 = new Label();
            this.Timeout_Label = new Label();
            this.groupBox17 = new GroupBox();
            this.ResetCrimpCycleCheck = new CheckBox();
            this.label46 = new Label();
            this.Crimp_Number_Label = new Label();
            this.groupBox7 = new GroupBox();
            this.Crimp_Stop_Label = new Label();
            this.label16 = new Label();
            this.Crimp_Service_Label = new Label();
            this.label17 = new Label();
            this.groupBox15 = new GroupBox();
            this.Time_Shutdown_Label = new Label();
            this.label3 = new Label();
            this.Time_Disjunction_Label = new Label();
            this.label31 = new Label();
            this.Time_Cycle_End_Label = new Label();
            this.label30 = new Label();
            this.Time_Crimp_Start_Label = new Label();
            this.Time_Cycle_Start_Label = new Label();
            this.label10 = new Label();
            this.label6 = new Label();
            this.Time_Mes_Label = new Label();
            this.label43 = new Label();
            this.ReedGroupBox = new GroupBox();
            this.Reed_Level_Label = new Label();
            this.Reed_Type_Label = new Label();
            this.Reed_Enable = new CheckBox();
            this.label40 = new Label();
            this.label41 = new Label();
            this.PressureGroupBox = new GroupBox();
            this.Pressure_Level_Label = new Label();
            this.Pressure_Type_Label = new Label();
            this.Pressure_Enable = new CheckBox();
            this.label38 = new Label();
            this.label39 = new Label();
            this.DecompGroupBox = new GroupBox();
            this.Decomp_Time_Label = new Label();
            this.Decomp_Enable = new CheckBox();
            this.Decomp_Type_Label = new Label();
            this.label36 = new Label();
            this.label37 = new Label();
            this.groupBox11 = new GroupBox();
            this.Motor_dI_Low_Label = new Label();
            this.label2 = new Label();
            this.Motor_Cut_Label = new Label();
            this.label33 = new Label();
            this.Motor_dI_High_Label = new Label();
            this.label34 = new Label();
            this.Motor_High_Label = new Label();
            this.label35 = new Label();
            this.groupBox9 = new GroupBox();
            this.Batt_Cutoff_Label = new Label();
            this.Batt_Low_Label = new Label();
            this.Batt_High_Label = new Label();
            this.Batt_Nom_Label = new Label();
            this.label25 = new Label();
            this.label26 = new Label();
            this.label27 = new Label();
            this.label28 = new Label();
            this.groupBox1 = new GroupBox();
            this.Temperature_Low_Label = new Label();
            this.label8 = new Label();
            this.Temperature_High_Label = new Label();
            this.label11 = new Label();
            this.Name_label = new Label();
            this.groupBox10.SuspendLayout();
            this.groupBox17.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox15.SuspendLayout();
            this.ReedGroupBox.SuspendLayout();
            this.PressureGroupBox.SuspendLayout();
            this.DecompGroupBox.SuspendLayout();
            this.groupBox11.SuspendLayout();
            this.groupBox9.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox10
            // 
            resources.ApplyResources(this.groupBox10, "groupBox10");
            this.groupBox10.Controls.Add(this.Time_Led_Label);
            this.groupBox10.Controls.Add(this.label5);
            this.groupBox10.Name = "groupBox10";
            this.groupBox10.TabStop = false;
            // 
            // Time_Led_Label
            // 
            resources.ApplyResources(this.Time_Led_Label, "Time_Led_Label");
            this.Time_Led_Label.Name = "Time_Led_Label";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            this.label5.Tag = "";
            // 
            // label42
            // 
            resources.ApplyResources(this.label42, "label42");
            this.label42.Name = "label42";
            this.label42.Tag = "";
            // 
            // Timeout_Label
            // 
            resources.ApplyResources(this.Timeout_Label, "Timeout_Label");
            this.Timeout_Label.Name = "Timeout_Label";
            // 
            // groupBox17
            // 
            resources.ApplyResources(this.groupBox17, "groupBox17");
            this.groupBox17.Controls.Add(this.ResetCrimpCycleCheck);
            this.groupBox17.Controls.Add(this.label46);
            this.groupBox17.Controls.Add(this.Crimp_Number_Label);
            this.groupBox17.Name = "groupBox17";
            this.groupBox17.TabStop = false;
            // 
            // ResetCrimpCycleCheck
            // 
            resources.ApplyResources(this.ResetCrimpCycleCheck, "ResetCrimpCycleCheck");
            this.ResetCrimpCycleCheck.Name = "ResetCrimpCycleCheck";
            this.ResetCrimpCycleCheck.UseVisualStyleBackColor = true;
            this.ResetCrimpCycleCheck.CheckedChanged += new System.EventHandler(this.OnCrimpNumberResetChecked);
            // 
            // label46
            // 
            resources.ApplyResources(this.label46, "label46");
            this.label46.Name = "label46";
            this.label46.Tag = "";
            // 
            // Crimp_Number_Label
            // 
            resources.ApplyResources(this.Crimp_Number_Label, "Crimp_Number_Label");
            this.Crimp_Number_Label.Name = "Crimp_Number_Label";
            // 
            // groupBox7
            // 
            resources.ApplyResources(this.groupBox7, "groupBox7");
            this.groupBox7.Controls.Add(this.Crimp_Stop_Label);
            this.groupBox7.Controls.Add(this.label16);
            this.groupBox7.Controls.Add(this.Crimp_Service_Label);
            this.groupBox7.Controls.Add(this.label17);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.TabStop = false;
            // 
            // Crimp_Stop_Label
            // 
            resources.ApplyResources(this.Crimp_Stop_Label, "Crimp_Stop_Label");
            this.Crimp_Stop_Label.Name = "Crimp_Stop_Label";
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            this.label16.Tag = "";
            // 
            // Crimp_Service_Label
            // 
            resources.ApplyResources(this.Crimp_Service_Label, "Crimp_Service_Label");
            this.Crimp_Service_Label.Name = "Crimp_Service_Label";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            this.label17.Tag = "";
            // 
            // groupBox15
            // 
            resources.ApplyResources(this.groupBox15, "groupBox15");
            this.groupBox15.Controls.Add(this.label42);
            this.groupBox15.Controls.Add(this.Time_Shutdown_Label);
            this.groupBox15.Controls.Add(this.Timeout_Label);
            this.groupBox15.Controls.Add(this.label3);
            this.groupBox15.Controls.Add(this.Time_Disjunction_Label);
            this.groupBox15.Controls.Add(this.label31);
            this.groupBox15.Controls.Add(this.Time_Cycle_End_Label);
            this.groupBox15.Controls.Add(this.label30);
            this.groupBox15.Controls.Add(this.Time_Crimp_Start_Label);
            this.groupBox15.Controls.Add(this.Time_Cycle_Start_Label);
            this.groupBox15.Controls.Add(this.label10);
            this.groupBox15.Controls.Add(this.label6);
            this.groupBox15.Controls.Add(this.Time_Mes_Label);
            this.groupBox15.Controls.Add(this.label43);
            this.groupBox15.Name = "groupBox15";
            this.groupBox15.TabStop = false;
            // 
            // Time_Shutdown_Label
            // 
            resources.ApplyResources(this.Time_Shutdown_Label, "Time_Shutdown_Label");
            this.Time_Shutdown_Label.Name = "Time_Shutdown_Label";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            this.label3.Tag = "";
            // 
            // Time_Disjunction_Label
            // 
            resources.ApplyResources(this.Time_Disjunction_Label, "Time_Disjunction_Label");
            this.Time_Disjunction_Label.Name = "Time_Disjunction_Label";
            // 
            // label31
            // 
            resources.ApplyResources(this.label31, "label31");
            this.label31.Name = "label31";
            this.label31.Tag = "";
            // 
            // Time_Cycle_End_Label
            // 
            resources.ApplyResources(this.Time_Cycle_End_Label, "Time_Cycle_End_Label");
            this.Time_Cycle_End_Label.Name = "Time_Cycle_End_Label";
            // 
            // label30
            // 
            resources.ApplyResources(this.label30, "label30");
            this.label30.Name = "label30";
            this.label30.Tag = "";
            // 
            // Time_Crimp_Start_Label
            // 
            resources.ApplyResources(this.Time_Crimp_Start_Label, "Time_Crimp_Start_Label");
            this.Time_Crimp_Start_Label.Name = "Time_Crimp_Start_Label";
            // 
            // Time_Cycle_Start_Label
            // 
            resources.ApplyResources(this.Time_Cycle_Start_Label, "Time_Cycle_Start_Label");
            this.Time_Cycle_Start_Label.Name = "Time_Cycle_Start_Label";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            this.label10.Tag = "";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            this.label6.Tag = "";
            // 
            // Time_Mes_Label
            // 
            resources.ApplyResources(this.Time_Mes_Label, "Time_Mes_Label");
            this.Time_Mes_Label.Name = "Time_Mes_Label";
            // 
            // label43
            // 
            resources.ApplyResources(this.label43, "label43");
            this.label43.Name = "label43";
            this.label43.Tag = "";
            // 
            // ReedGroupBox
            // 
            resources.ApplyResources(this.ReedGroupBox, "ReedGroupBox");
            this.ReedGroupBox.Controls.Add(this.Reed_Level_Label);
            this.ReedGroupBox.Controls.Add(this.Reed_Type_Label);
            this.ReedGroupBox.Controls.Add(this.Reed_Enable);
            this.ReedGroupBox.Controls.Add(this.label40);
            this.ReedGroupBox.Controls.Add(this.label41);
            this.ReedGroupBox.Name = "ReedGroupBox";
            this.ReedGroupBox.TabStop = false;
            // 
            // Reed_Level_Label
            // 
            resources.ApplyResources(this.Reed_Level_Label, "Reed_Level_Label");
            this.Reed_Level_Label.Name = "Reed_Level_Label";
            // 
            // Reed_Type_Label
            // 
            resources.ApplyResources(this.Reed_Type_Label, "Reed_Type_Label");
            this.Reed_Type_Label.Name = "Reed_Type_Label";
            // 
            // Reed_Enable
            // 
            resources.ApplyResources(this.Reed_Enable, "Reed_Enable");
            this.Reed_Enable.Name = "Reed_Enable";
            this.Reed_Enable.UseVisualStyleBackColor = true;
            // 
            // label40
            // 
            resources.ApplyResources(this.label40, "label40");
            this.label40.Name = "label40";
            this.label40.Tag = "";
            // 
            // label41
            // 
            resources.ApplyResources(this.label41, "label41");
            this.label41.Name = "label41";
            this.label41.Tag = "";
            // 
            // PressureGroupBox
            // 
            resources.ApplyResources(this.PressureGroupBox, "PressureGroupBox");
            this.PressureGroupBox.Controls.Add(this.Pressure_Level_Label);
            this.PressureGroupBox.Controls.Add(this.Pressure_Type_Label);
            this.PressureGroupBox.Controls.Add(this.Pressure_Enable);
            this.PressureGroupBox.Controls.Add(this.label38);
            this.PressureGroupBox.Controls.Add(this.label39);
            this.PressureGroupBox.Name = "PressureGroupBox";
            this.PressureGroupBox.TabStop = false;
            // 
            // Pressure_Level_Label
            // 
            resources.ApplyResources(this.Pressure_Level_Label, "Pressure_Level_Label");
            this.Pressure_Level_Label.Name = "Pressure_Level_Label";
            // 
            // Pressure_Type_Label
            // 
            resources.ApplyResources(this.Pressure_Type_Label, "Pressure_Type_Label");
            this.Pressure_Type_Label.Name = "Pressure_Type_Label";
            // 
            // Pressure_Enable
            // 
            resources.ApplyResources(this.Pressure_Enable, "Pressure_Enable");
            this.Pressure_Enable.Name = "Pressure_Enable";
            this.Pressure_Enable.UseVisualStyleBackColor = true;
            // 
            // label38
            // 
            resources.ApplyResources(this.label38, "label38");
            this.label38.Name = "label38";
            this.label38.Tag = "";
            // 
            // label39
            // 
            resources.ApplyResources(this.label39, "label39");
            this.label39.Name = "label39";
            this.label39.Tag = "";
            // 
            // DecompGroupBox
            // 
            resources.ApplyResources(this.DecompGroupBox, "DecompGroupBox");
            this.DecompGroupBox.Controls.Add(this.Decomp_Time_Label);
            this.DecompGroupBox.Controls.Add(this.Decomp_Enable);
            this.DecompGroupBox.Controls.Add(this.Decomp_Type_Label);
            this.DecompGroupBox.Controls.Add(this.label36);
            this.DecompGroupBox.Controls.Add(this.label37);
            this.DecompGroupBox.Name = "DecompGroupBox";
            this.DecompGroupBox.TabStop = false;
            // 
            // Decomp_Time_Label
            // 
            resources.ApplyResources(this.Decomp_Time_Label, "Decomp_Time_Label");
            this.Decomp_Time_Label.Name = "Decomp_Time_Label";
            // 
            // Decomp_Enable
            // 
            resources.ApplyResources(this.Decomp_Enable, "Decomp_Enable");
            this.Decomp_Enable.Name = "Decomp_Enable";
            this.Decomp_Enable.UseVisualStyleBackColor = true;
            // 
            // Decomp_Type_Label
            // 
            resources.ApplyResources(this.Decomp_Type_Label, "Decomp_Type_Label");
            this.Decomp_Type_Label.Name = "Decomp_Type_Label";
            // 
            // label36
            // 
            resources.ApplyResources(this.label36, "label36");
            this.label36.Name = "label36";
            this.label36.Tag = "";
            // 
            // label37
            // 
            resources.ApplyResources(this.label37, "label37");
            this.label37.Name = "label37";
            this.label37.Tag = "";
            // 
            // groupBox11
            // 
            resources.ApplyResources(this.groupBox11, "groupBox11");
            this.groupBox11.Controls.Add(this.Motor_dI_Low_Label);
            this.groupBox11.Controls.Add(this.label2);
            this.groupBox11.Controls.Add(this.Motor_Cut_Label);
            this.groupBox11.Controls.Add(this.label33);
            this.groupBox11.Controls.Add(this.Motor_dI_High_Label);
            this.groupBox11.Controls.Add(this.label34);
            this.groupBox11.Controls.Add(this.Motor_High_Label);
            this.groupBox11.Controls.Add(this.label35);
            this.groupBox11.Name = "groupBox11";
            this.groupBox11.TabStop = false;
            // 
            // Motor_dI_Low_Label
            // 
            resources.ApplyResources(this.Motor_dI_Low_Label, "Motor_dI_Low_Label");
            this.Motor_dI_Low_Label.Name = "Motor_dI_Low_Label";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.label2.Tag = "";
            // 
            // Motor_Cut_Label
            // 
            resources.ApplyResources(this.Motor_Cut_Label, "Motor_Cut_Label");
            this.Motor_Cut_Label.Name = "Motor_Cut_Label";
            // 
            // label33
            // 
            resources.ApplyResources(this.label33, "label33");
            this.label33.Name = "label33";
            this.label33.Tag = "";
            // 
            // Motor_dI_High_Label
            // 
            resources.ApplyResources(this.Motor_dI_High_Label, "Motor_dI_High_Label");
            this.Motor_dI_High_Label.Name = "Motor_dI_High_Label";
            // 
            // label34
            // 
            resources.ApplyResources(this.label34, "label34");
            this.label34.Name = "label34";
            this.label34.Tag = "";
            // 
            // Motor_High_Label
            // 
            resources.ApplyResources(this.Motor_High_Label, "Motor_High_Label");
            this.Motor_High_Label.Name = "Motor_High_Label";
            // 
            // label35
            // 
            resources.ApplyResources(this.label35, "label35");
            this.label35.Name = "label35";
            this.label35.Tag = "";
            // 
            // groupBox9
            // 
            resources.ApplyResources(this.groupBox9, "groupBox9");
            this.groupBox9.Controls.Add(this.Batt_Cutoff_Label);
            this.groupBox9.Controls.Add(this.Batt_Low_Label);
            this.groupBox9.Controls.Add(this.Batt_High_Label);
            this.groupBox9.Controls.Add(this.Batt_Nom_Label);
            this.groupBox9.Controls.Add(this.label25);
            this.groupBox9.Controls.Add(this.label26);
            this.groupBox9.Controls.Add(this.label27);
            this.groupBox9.Controls.Add(this.label28);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.TabStop = false;
            // 
            // Batt_Cutoff_Label
            // 
            resources.ApplyResources(this.Batt_Cutoff_Label, "Batt_Cutoff_Label");
            this.Batt_Cutoff_Label.Name = "Batt_Cutoff_Label";
            // 
            // Batt_Low_Label
            // 
            resources.ApplyResources(this.Batt_Low_Label, "Batt_Low_Label");
            this.Batt_Low_Label.Name = "Batt_Low_Label";
            // 
            // Batt_High_Label
            // 
            resources.ApplyResources(this.Batt_High_Label, "Batt_High_Label");
            this.Batt_High_Label.Name = "Batt_High_Label";
            // 
            // Batt_Nom_Label
            // 
            resources.ApplyResources(this.Batt_Nom_Label, "Batt_Nom_Label");
            this.Batt_Nom_Label.Name = "Batt_Nom_Label";
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.Name = "label25";
            this.label25.Tag = "";
            // 
            // label26
            // 
            resources.ApplyResources(this.label26, "label26");
            this.label26.Name = "label26";
            this.label26.Tag = "";
            // 
            // label27
            // 
            resources.ApplyResources(this.label27, "label27");
            this.label27.Name = "label27";
            this.label27.Tag = "";
            // 
            // label28
            // 
            resources.ApplyResources(this.label28, "label28");
            this.label28.Name = "label28";
            this.label28.Tag = "";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.Temperature_Low_Label);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.Temperature_High_Label);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // Temperature_Low_Label
            // 
            resources.ApplyResources(this.Temperature_Low_Label, "Temperature_Low_Label");
            this.Temperature_Low_Label.Name = "Temperature_Low_Label";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            this.label8.Tag = "";
            // 
            // Temperature_High_Label
            // 
            resources.ApplyResources(this.Temperature_High_Label, "Temperature_High_Label");
            this.Temperature_High_Label.Name = "Temperature_High_Label";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            this.label11.Tag = "";
            // 
            // Name_label
            // 
            resources.ApplyResources(this.Name_label, "Name_label");
            this.Name_label.Name = "Name_label";
            // 
            // ToolSettingsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.Name_label);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox10);
            this.Controls.Add(this.groupBox17);
            this.Controls.Add(this.PressureGroupBox);
            this.Controls.Add(this.groupBox7);
            this.Controls.Add(this.groupBox15);
            this.Controls.Add(this.ReedGroupBox);
            this.Controls.Add(this.DecompGroupBox);
            this.Controls.Add(this.groupBox11);
            this.Controls.Add(this.groupBox9);
            this.Name = "ToolSettingsControl";
            this.Load += new System.EventHandler(this.ToolSettingsControlLoad);
            this.groupBox10.ResumeLayout(false);
            this.groupBox10.PerformLayout();
            this.groupBox17.ResumeLayout(false);
            this.groupBox17.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.groupBox15.ResumeLayout(false);
            this.groupBox15.PerformLayout();
            this.ReedGroupBox.ResumeLayout(false);
            this.ReedGroupBox.PerformLayout();
            this.PressureGroupBox.ResumeLayout(false);
            this.PressureGroupBox.PerformLayout();
            this.DecompGroupBox.ResumeLayout(false);
            this.DecompGroupBox.PerformLayout();
            this.groupBox11.ResumeLayout(false);
            this.groupBox11.PerformLayout();
            this.groupBox9.ResumeLayout(false);
            this.groupBox9.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
