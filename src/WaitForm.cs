using System.Drawing;
using System.Windows.Forms;

namespace CrimpControlSoftware
{
    /// <summary>
    /// Modeless window that asks the user to wait while the caller works on the UI thread; it is
    /// painted as soon as it is shown.
    /// </summary>
    public class WaitForm : Form
    {
        public WaitForm(string title, string message)
        {
            this.Text = title;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ControlBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(340, 70);
            Label label = new Label();
            label.Text = message;
            label.TextAlign = ContentAlignment.MiddleCenter;
            label.Dock = DockStyle.Fill;
            this.Controls.Add(label);
            // The caller works on right after Show(): paint now, not when the queue runs.
            this.VisibleChanged += delegate { if (this.Visible) this.Refresh(); };
        }
    }
}
