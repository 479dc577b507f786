using System;
using System.Drawing;
using System.Windows.Forms;

namespace CrimpControlSoftware
{
    /// <summary>
    /// Modeless window that shows a message and a progress bar while a loop on the UI thread
    /// waits for the tool; it repaints itself on each step since the loop keeps the message pump
    /// busy.
    /// </summary>
    public class ProgressForm : Form
    {
        private Label messageLabel = new Label();
        private ProgressBar progressBar = new ProgressBar();
        private Label stepLabel = new Label();

        public ProgressForm()
        {
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ControlBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(360, 100);
            messageLabel.SetBounds(12, 10, 336, 24);
            progressBar.SetBounds(12, 40, 336, 20);
            stepLabel.SetBounds(12, 68, 336, 20);
            this.Controls.Add(messageLabel);
            this.Controls.Add(progressBar);
            this.Controls.Add(stepLabel);
        }

        /// <summary>
        /// Shows the window over owner (null: centred on the screen) with the message; showBar
        /// shows the progress bar and topMost keeps the window above the others.
        /// </summary>
        public void SetupAndShow(Form owner, string message, bool showBar, bool topMost)
        {
            this.Text = message;
            messageLabel.Text = message;
            progressBar.Visible = showBar;
            this.TopMost = topMost;
            this.Show(owner);
            this.Refresh();
        }

        /// <summary>
        /// Moves the bar to fraction (0 to 1, clamped) and shows the step text.
        /// </summary>
        public void ShowProgress(double fraction, string text)
        {
            progressBar.Value = (int)(Math.Max(0.0, Math.Min(1.0, fraction)) * progressBar.Maximum);
            stepLabel.Text = text;
            this.Refresh();
            Application.DoEvents();
        }

        public void Finish()
        {
            this.Close();
            this.Dispose();
        }
    }
}
