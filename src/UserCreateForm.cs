/*
 * Builds one label and text box per caption, in caption order, and sizes the dialog to fit them.
 * OK copies every box into userInfo by position and closes the dialog with OK, while Cancel closes
 * it without copying. Callers read userInfo only after an OK result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CrimpControlSoftware
{
    /// <summary>
    /// Dialog that creates one operator profile; userInfo holds it once the user confirms with OK.
    /// </summary>
    public class UserCreateForm : Form
    {
        /// <summary>
        /// Created up front and filled only by OnOk. After Cancel, its fields remain as the
        /// constructor of UserDataClass left them.
        /// </summary>
        public UserDataClass userInfo = new UserDataClass();

        /// <summary>
        /// The order is the contract with OnOk, which reads boxes by index. For example, boxes[12]
        /// is "Purchase date" and fills purchase_date. Inserting a caption shifts every later
        /// field.
        /// </summary>
        private static readonly string[] captions = {
            "Username", "First name", "Last name", "Company", "Address 1", "Address 2", "Address 3",
            "ZIP", "City", "Country", "Shop name", "Shop city", "Purchase date", "Phone", "Mobile", "Mail" };
        private TextBox[] boxes = new TextBox[captions.Length];

        public UserCreateForm()
        {
            this.Text = "New user";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            // Each row takes 28 pixels. Sixteen rows give 448, plus 56 gives a client height of
            // 504, and the buttons placed at 20 + 448 = 468 and 26 high end inside it.
            this.ClientSize = new Size(400, 28 * captions.Length + 56);
            for (int i = 0; i < captions.Length; i++)
            {
                Label label = new Label();
                label.Text = captions[i];
                label.SetBounds(12, 14 + 28 * i, 120, 20);
                boxes[i] = new TextBox();
                boxes[i].SetBounds(140, 10 + 28 * i, 248, 24);
                this.Controls.Add(label);
                this.Controls.Add(boxes[i]);
            }
            Button ok = new Button();
            ok.Text = "OK";
            ok.SetBounds(232, 20 + 28 * captions.Length, 75, 26);
            // OK has no DialogResult of its own, so Enter and clicks both pass through OnOk and
            // copy the boxes before the dialog closes.
            ok.Click += new EventHandler(OnOk);
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(313, 20 + 28 * captions.Length, 75, 26);
            this.Controls.Add(ok);
            this.Controls.Add(cancel);
            this.AcceptButton = ok;
            this.CancelButton = cancel;
        }

        private void OnOk(object sender, EventArgs e)
        {
            userInfo.username = boxes[0].Text;
            userInfo.firstname = boxes[1].Text;
            userInfo.lastname = boxes[2].Text;
            userInfo.company = boxes[3].Text;
            userInfo.company_address1 = boxes[4].Text;
            userInfo.company_address2 = boxes[5].Text;
            userInfo.company_address3 = boxes[6].Text;
            userInfo.company_zip = boxes[7].Text;
            userInfo.company_city = boxes[8].Text;
            userInfo.company_country = boxes[9].Text;
            userInfo.shop_name = boxes[10].Text;
            userInfo.shop_city = boxes[11].Text;
            userInfo.purchase_date = boxes[12].Text;
            userInfo.phone = boxes[13].Text;
            userInfo.mobile = boxes[14].Text;
            userInfo.mail = boxes[15].Text;
            // Setting DialogResult closes the modal dialog. No box is checked, so empty fields are
            // accepted as empty strings.
            this.DialogResult = DialogResult.OK;
        }
    }
}
