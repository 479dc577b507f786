/*
 * Shows a history collection as totals and a list. The total, conforming and nonconforming counts
 * go into three labels, and the embedded history list shows either every entry or only the
 * nonconforming ones, depending on the check box. UpdateHistory stores the collection so that
 * toggling the check box can refilter it without new data. Passing null clears the counters and
 * disables the controls.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CrimpControlSoftware
{
    public class UserPageControl : System.Windows.Forms.UserControl
    {
		private System.ComponentModel.IContainer components;
		private CrimpControlSoftware.DeviceHistoryControl deviceHistoryControl1;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label userWorksiteCycle;
        private System.Windows.Forms.Label userWorksiteConform;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label userWorksiteCycleNotConform;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.GroupBox groupBoxConformity;

        /// <summary>
        /// Holds the last non-null collection given to UpdateHistory. A null update leaves it
        /// unchanged and only disables the controls that could refilter it.
        /// </summary>
        private HistoryCollection mHistoric = new HistoryCollection();

        public UserPageControl()
		{
			InitializeComponent();
		}

        public void UpdateHistory(HistoryCollection historic)
        {
            if (historic != null)
            {
                mHistoric = historic;
                // The filter follows the current check box state, so a refresh keeps the view the
                // user chose.
                if (checkBox1.Checked == true)
                {
                    deviceHistoryControl1.UpdateHistoryList(mHistoric.GetUnConformityHistory(0));
                }
                else
                {
                    deviceHistoryControl1.UpdateHistoryList(mHistoric);
                }

                // The counts always come from the full collection, not from the filtered list
                // shown below them.
                int number = mHistoric.Count;
                int conform = mHistoric.GetConformityHistory(0).Count;
                int unconform = mHistoric.GetUnConformityHistory(0).Count;
                userWorksiteCycle.Text = number.ToString();
                userWorksiteConform.Text = conform.ToString();
                userWorksiteCycleNotConform.Text = unconform.ToString();

                groupBoxConformity.Enabled = true;
                checkBox1.Enabled = true;
                deviceHistoryControl1.Enabled = true;
            }
            else
            {
                // The counters are reset as text, and the group, check box and list are disabled,
                // so the user cannot trigger OnShowOnlyNotConform from the check box until data
                // arrives.
                userWorksiteCycle.Text = "0";
                userWorksiteConform.Text = "0";
                userWorksiteCycleNotConform.Text = "0";

                groupBoxConformity.Enabled = false;
                checkBox1.Enabled = false;
                deviceHistoryControl1.Enabled = false;

                deviceHistoryControl1.UpdateHistoryList(null);
            }
        }

        private void OnShowOnlyNotConform(object sender, EventArgs e)
        {
            if (checkBox1.Checked == true)
            {
                deviceHistoryControl1.UpdateHistoryList(mHistoric.GetUnConformityHistory(0));
            }
            else
            {
                deviceHistoryControl1.UpdateHistoryList(mHistoric);
            }
        }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#region Code généré par le Concepteur de composants
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode dans l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserPageControl));
            this.groupBoxConformity = new System.Windows.Forms.GroupBox();
            this.label9 = new System.Windows.Forms.Label();
            this.userWorksiteCycleNotConform = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.userWorksiteConform = new System.Windows.Forms.Label();
            this.userWorksiteCycle = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.deviceHistoryControl1 = new CrimpControlSoftware.DeviceHistoryControl();
            this.groupBoxConformity.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxConformity
            // 
            resources.ApplyResources(this.groupBoxConformity, "groupBoxConformity");
            this.groupBoxConformity.Controls.Add(this.label9);
            this.groupBoxConformity.Controls.Add(this.userWorksiteCycleNotConform);
            this.groupBoxConformity.Controls.Add(this.label13);
            this.groupBoxConformity.Controls.Add(this.userWorksiteConform);
            this.groupBoxConformity.Controls.Add(this.userWorksiteCycle);
            this.groupBoxConformity.Controls.Add(this.label16);
            this.groupBoxConformity.Name = "groupBoxConformity";
            this.groupBoxConformity.TabStop = false;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // userWorksiteCycleNotConform
            // 
            resources.ApplyResources(this.userWorksiteCycleNotConform, "userWorksiteCycleNotConform");
            this.userWorksiteCycleNotConform.Name = "userWorksiteCycleNotConform";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // userWorksiteConform
            // 
            resources.ApplyResources(this.userWorksiteConform, "userWorksiteConform");
            this.userWorksiteConform.Name = "userWorksiteConform";
            // 
            // userWorksiteCycle
            // 
            resources.ApplyResources(this.userWorksiteCycle, "userWorksiteCycle");
            this.userWorksiteCycle.Name = "userWorksiteCycle";
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // checkBox1
            // 
            resources.ApplyResources(this.checkBox1, "checkBox1");
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.CheckedChanged += new System.EventHandler(this.OnShowOnlyNotConform);
            // 
            // deviceHistoryControl1
            // 
            resources.ApplyResources(this.deviceHistoryControl1, "deviceHistoryControl1");
            this.deviceHistoryControl1.Name = "deviceHistoryControl1";
            // 
            // UserPageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.deviceHistoryControl1);
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.groupBoxConformity);
            this.Name = "UserPageControl";
            this.groupBoxConformity.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
    }
}
