/*
 * Shows a fixed warning with OK and Cancel buttons; the caller reads which one closed the dialog
 * from ShowDialog.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CrimpControlSoftware
{
    /// <summary>
    /// The safety warning the operator accepts with OK before the program runs the tool.
    /// </summary>
    public class HumanSecurityWarnForm : Form
    {
        public HumanSecurityWarnForm()
        {
            this.Text = "Warning";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(420, 130);
            Label message = new Label();
            message.Text = "The tool is about to run a crimp cycle.\r\nKeep hands and fingers away from the crimping head.\r\nPress OK to start.";
            message.SetBounds(12, 12, 396, 70);
            Button ok = new Button();
            ok.Text = "OK";
            // Both buttons carry a DialogResult, so either one closes the modal dialog without a
            // handler. Enter gives OK through AcceptButton; Escape, the Cancel button and the
            // window's close box give Cancel.
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(252, 92, 75, 26);
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(333, 92, 75, 26);
            this.Controls.AddRange(new Control[] { message, ok, cancel });
            this.AcceptButton = ok;
            this.CancelButton = cancel;
        }
    }
}
