/*
 * Lets the user edit proxy settings: SetOptions copies an options object into the controls and
 * GetProxyOptions reads them back into a new one. The use-proxy checkbox enables or disables the
 * panel holding the other fields, while the default checkbox locks the address box and fills it
 * with the system proxy address.
 */
using System;
using System.Windows.Forms;


namespace CrimpControlSoftware
{
    public class SqlNetOptionsForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private CheckBox proxyUse;
        private CheckBox proxyDefault;
        private TextBox proxyUsername;
        private TextBox proxyPassword;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private TextBox proxyAddress;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Panel panel1;

        public SqlNetOptionsForm()
        {
            // These helpers read the checkboxes, so they must run after InitializeComponent has
            // created them.
            InitializeComponent();
            EnableProxyPanel();
            EnableProxyDefault();
        }

        public void SetOptions(SqlNetOptions options)
        {
            this.proxyUse.Checked = options.proxyUse;
            this.proxyDefault.Checked = options.proxyDefault;
            this.proxyAddress.Text = options.proxyAddress;
            this.proxyUsername.Text = options.Username;
            this.proxyPassword.Text = options.Password;
            // Setting Checked raises CheckedChanged only when the value changes, so these calls
            // cover unchanged values; with the default option on, the address loaded above is
            // replaced by the detected system proxy.
            EnableProxyPanel();
            EnableProxyDefault();

            this.Invalidate();
        }
        private void EnableProxyPanel()
        {
            if (this.proxyUse.Checked == false)
            {
                this.panel1.Enabled = false;
            }
            else
            {
                this.panel1.Enabled = true;
            }
        }
        private void EnableProxyDefault()
        {
            if (this.proxyDefault.Checked == false)
            {
                this.proxyAddress.Enabled = true;
            }
            else
            {
                // A temporary connector is created just to ask for the system proxy; CheckProxy
                // returns an empty string when none is configured.
                SqlNetConnector tmp = new SqlNetConnector();
                this.proxyAddress.Text = tmp.CheckProxy();
                this.proxyAddress.Enabled = false;
            }
        }
        
        /// <summary>
        /// Builds a new options object from the controls' current state, so edits take effect only
        /// once the caller reads them back.
        /// </summary>
        public SqlNetOptions GetProxyOptions()
        {
            SqlNetOptions options = new SqlNetOptions();

            options.proxyUse = this.proxyUse.Checked;
            options.proxyDefault = this.proxyDefault.Checked;
            options.proxyAddress = this.proxyAddress.Text;
            options.Username = this.proxyUsername.Text;
            options.Password = this.proxyPassword.Text;

            return options;
        }

        /// <summary>
        /// Both handlers are wired to CheckedChanged in InitializeComponent.
        /// </summary>
        private void OnUseProxy(object sender, EventArgs e)
        {
            this.EnableProxyPanel();
        }
        private void OnDefaultProxy(object sender, EventArgs e)
        {
            this.EnableProxyDefault();
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CrimpControlSoftware.SqlNetOptionsForm));
            this.proxyUse = new System.Windows.Forms.CheckBox();
            this.proxyDefault = new System.Windows.Forms.CheckBox();
            this.proxyUsername = new System.Windows.Forms.TextBox();
            this.proxyPassword = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.proxyAddress = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // proxyUse
            // 
            resources.ApplyResources(this.proxyUse, "proxyUse");
            this.proxyUse.Name = "proxyUse";
            this.proxyUse.UseVisualStyleBackColor = true;
            this.proxyUse.CheckedChanged += new System.EventHandler(this.OnUseProxy);
            // 
            // proxyDefault
            // 
            resources.ApplyResources(this.proxyDefault, "proxyDefault");
            this.proxyDefault.Name = "proxyDefault";
            this.proxyDefault.UseVisualStyleBackColor = true;
            this.proxyDefault.CheckedChanged += new System.EventHandler(this.OnDefaultProxy);
            // 
            // proxyUsername
            // 
            resources.ApplyResources(this.proxyUsername, "proxyUsername");
            this.proxyUsername.Name = "proxyUsername";
            // 
            // proxyPassword
            // 
            resources.ApplyResources(this.proxyPassword, "proxyPassword");
            this.proxyPassword.Name = "proxyPassword";
            this.proxyPassword.UseSystemPasswordChar = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // proxyAddress
            // 
            resources.ApplyResources(this.proxyAddress, "proxyAddress");
            this.proxyAddress.Name = "proxyAddress";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.proxyDefault);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.proxyPassword);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.proxyAddress);
            this.panel1.Controls.Add(this.proxyUsername);
            this.panel1.Name = "panel1";
            // 
            // SqlNetOptionsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.proxyUse);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SqlNetOptionsForm";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
