using System;
using System.Windows.Forms;

namespace CrimpControlSoftware
{
    /// <summary>
    /// The program's main window: an MDI frame whose menu acts on the active tool window. It
    /// opens the log when it starts and closes it at exit.
    /// </summary>
    public class MainApplicationForm : Form
    {
        private MenuStrip mainMenu;

        public MainApplicationForm()
        {
            Logger.Open();
            Logger.log("MainApplicationForm: start");

            this.Text = "CrimpControlSoftware";
            this.IsMdiContainer = true;
            this.ClientSize = new System.Drawing.Size(1024, 740);

            mainMenu = new MenuStrip();
            ToolStripMenuItem fileMenu = new ToolStripMenuItem("&File");
            fileMenu.DropDownItems.Add("E&xit", null, delegate { this.Close(); });
            mainMenu.Items.Add(fileMenu);
            this.MainMenuStrip = mainMenu;
            this.Controls.Add(mainMenu);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            Logger.log("MainApplicationForm: exit");
            Logger.Close();
        }
    }
}
