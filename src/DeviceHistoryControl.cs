using System;
using System.Windows.Forms;

namespace CrimpControlSoftware
{
    /// <summary>
    /// List of a tool's crimp cycles, one row per cycle: its number and whether the tool judged it
    /// conform (cycle_conformity 0) or not. UserPageControl fills it through UpdateHistoryList; a
    /// null history empties it. The controls are built in code, so it needs no .resx.
    /// </summary>
    public class DeviceHistoryControl : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader cycleHeader;
        private System.Windows.Forms.ColumnHeader conformHeader;

        public DeviceHistoryControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Replaces the rows with the given cycles, in the collection's order. Null leaves the
        /// list empty.
        /// </summary>
        public void UpdateHistoryList(HistoryCollection historic)
        {
            listView1.BeginUpdate();
            listView1.Items.Clear();
            if (historic != null)
            {
                foreach (HistoryClass history in historic)
                {
                    string[] strings = { history.nb_worksite.ToString(),
                                         (history.cycle_conformity == 0) ? "Yes" : "No" };
                    listView1.Items.Add(new ListViewItem(strings));
                }
            }
            listView1.EndUpdate();
        }

        private void InitializeComponent()
        {
            this.listView1 = new System.Windows.Forms.ListView();
            this.cycleHeader = new System.Windows.Forms.ColumnHeader();
            this.conformHeader = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // cycleHeader
            // 
            this.cycleHeader.Text = "Cycle";
            this.cycleHeader.Width = 140;
            // 
            // conformHeader
            // 
            this.conformHeader.Text = "Conform";
            this.conformHeader.Width = 140;
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.cycleHeader,
            this.conformHeader});
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.FullRowSelect = true;
            this.listView1.GridLines = true;
            this.listView1.HideSelection = false;
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // DeviceHistoryControl
            // 
            this.Controls.Add(this.listView1);
            this.Name = "DeviceHistoryControl";
            this.Size = new System.Drawing.Size(260, 400);
            this.ResumeLayout(false);
        }
    }
}
