/*
 * Keeps a list of user records in an XML file beside the parameter file and lets the operator pick
 * one or create a new one. UserDataClass is a plain record of contact strings, and
 * UserDataCollection is a typed list that XmlSerializer writes and reads whole. The form's
 * constructor loads the list or writes an empty file, then fills the combo box with user names in
 * list order. The handlers keep selection pointing at the record under the combo box index. A new
 * user from UserCreateForm is appended to both the list and the combo box, then the file is
 * rewritten.
 */
using System;
using System.Drawing;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace CrimpControlSoftware
{
    public class UserDataClass
    {
        public string username;
        public string firstname;
        public string lastname;

        public string company;
        public string company_address1;
        public string company_address2;
        public string company_address3;
        public string company_zip;
        public string company_city;
        public string company_country;   //pays
        public string shop_name;    // Shop nom magasin 
        public string shop_city;    // Shop ville magasin 
        public string purchase_date; // Date Achat equipement
        public string phone;
        public string mobile;
        public string mail;

        /// <summary>
        /// Every field starts as an empty string rather than null, so a record that is never filled
        /// in still has every field set.
        /// </summary>
        public UserDataClass()
        {
            username = "";
            firstname = "";
            lastname = "";

            company = "";
            company_address1 = "";
            company_address2 = "";
            company_address3 = "";
            company_city = "";
            company_country = "";
            company_zip = "";
            shop_name = "";
            shop_city = "";
            purchase_date = "";      // Date Achat equipement
            phone = "";
            mail = "";
            mobile = "";
        }

        /// <summary>
        /// Copies the contact fields kept in the application settings into a new record. username,
        /// shop_name, shop_city and purchase_date are not read there and stay empty.
        /// </summary>
        public static UserDataClass LoadFromProperties()
        {
            UserDataClass data = new UserDataClass();

            data.firstname = Properties.Settings.Default.firstname;
            data.lastname = Properties.Settings.Default.lastname;

            data.company = Properties.Settings.Default.company;
            data.company_address1 = Properties.Settings.Default.company_address1;
            data.company_address2 = Properties.Settings.Default.company_address2;
            data.company_address3 = Properties.Settings.Default.company_address3;
            data.company_country = Properties.Settings.Default.company_country;
            data.company_city = Properties.Settings.Default.company_city;
            data.company_zip = Properties.Settings.Default.company_zip;
            data.phone = Properties.Settings.Default.phone;
            data.mobile = Properties.Settings.Default.mobile;
            data.mail = Properties.Settings.Default.mail;

            return data;
        }

        public static UserDataClass LoadFromXML(Stream s)
        {
            return LoadFromXML(s, typeof(UserDataClass));
        }
        /// <summary>
        /// Any exception from deserialization, such as from a malformed or wrong-type document, is
        /// swallowed and reported as null, so callers must test the result.
        /// </summary>
        protected static UserDataClass LoadFromXML(Stream s, Type t)
        {
            System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(t);
            try
            {
                return (UserDataClass)xs.Deserialize(s);
            }
            catch (Exception)
            {
                return null;
            }
        }

    }

    /// <summary>
    /// Typed wrapper over CollectionBase: each member casts to or from UserDataClass and passes
    /// through to the inner List. The whole collection is the unit that is saved and loaded.
    /// </summary>
    public class UserDataCollection : CollectionBase
    {
        // --------------------------------------------------
        // Indexer; extends the base class Item Property
        // --------------------------------------------------
        public UserDataClass this[int index]
        {
            get { return (UserDataClass)(List[index]); }
            set { List[index] = value; }
        }
        // --------------------------------------------------
        // Extends the base class Add method to add the object
        // as a parameter
        // --------------------------------------------------
        public int Add(UserDataClass value)
        {
            return (List.Add(value));
        }

        // --------------------------------------------------
        // Extends base class IndexOf method to allow the 
        // object as a parameter
        // --------------------------------------------------
        public int IndexOf(UserDataClass value)
        {
            return (List.IndexOf(value));
        }

        // --------------------------------------------------
        // Extends base class Insert method to allow the 
        // object as a parameter
        // --------------------------------------------------
        public void Insert(int index, UserDataClass value)
        {
            List.Insert(index, value);
        }

        // --------------------------------------------------
        // Extends base class Remove method to allow the 
        // object as a parameter
        // --------------------------------------------------
        public void Remove(UserDataClass value)
        {
            List.Remove(value);
        }

        // --------------------------------------------------
        // Extends base class Contains method to allow the
        // object as a parameter 
        // --------------------------------------------------
        public bool Contains(UserDataClass value)
        {
            return (List.Contains(value));
        }

        public void SaveAsXML(Stream s)
        {
            System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(this.GetType());
            xs.Serialize(s, this);
        }

        public static UserDataCollection LoadFromXML(Stream s)
        {
            return LoadFromXML(s, typeof(UserDataCollection));
        }
        protected static UserDataCollection LoadFromXML(Stream s, Type t)
        {
            System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(t);
            try
            {
                return (UserDataCollection)xs.Deserialize(s);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

	public class UserDataForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button button3;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.ComboBox comboBox1;
		private System.Windows.Forms.Label label1;
        /// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components;

        /// <summary>
        /// Records in file order. The combo box items are added in the same order, so a combo index
        /// is used directly as an index into this list.
        /// </summary>
        UserDataCollection users = new UserDataCollection();
        /// <summary>
        /// Starts blank. Once the constructor selects the first combo item, OnSelectedChange
        /// replaces it with that user.
        /// </summary>
        public UserDataClass selection = new UserDataClass();

        public UserDataForm()
		{
			//
			// Prise en charge de plate-forme de Windows Form
			//
			InitializeComponent();

            // loading users collection
            string tmpStr = CrimpControlSoftware.Properties.Settings.Default.parameterPath;
            // Derives the users file from the parameter path by inserting "Users" before ".xml",
            // so "cfg/Params.xml" becomes "cfg/ParamsUsers.xml". The path must contain ".xml"
            // after its first character, or Insert throws.
            string path = tmpStr.Insert(tmpStr.IndexOf(".xml", 1), "Users");
            Logger.log("UserDataForm: init with " + path + " for users collection");
            FileInfo info = new FileInfo(path);
            if (info.Exists == true)
            {
                FileStream stream = new FileStream(path, FileMode.Open);
                // A file that cannot be deserialized gives null: the list then starts empty.
                users = UserDataCollection.LoadFromXML(stream) ?? users;
                stream.Close();
            }
            else
            {
                // CreateNew writes an empty collection so that the file exists, because
                // Button2Click only rewrites the file when it already exists.
                FileStream stream = new FileStream(path, FileMode.CreateNew);
                users.SaveAsXML(stream);
                stream.Close();
            }

            foreach (UserDataClass data in users)
            {
                if (data != null)
                {
                    comboBox1.Items.Add(data.username);
                }
            }

            if (comboBox1.Items.Count > 0)
            {
                // Setting the index fires OnSelectedChange, which sets selection to the first user
                // before the dialog is shown.
                comboBox1.SelectedIndex = 0;
            }

		}

       private void Button3Click(object sender, System.EventArgs e)
		{
            // With nothing selected, the click does nothing and the dialog stays open. Otherwise,
            // setting DialogResult closes a dialog shown with ShowDialog and returns OK.
            if (comboBox1.SelectedIndex >= 0)
            {
                selection = users[comboBox1.SelectedIndex];
                this.DialogResult = DialogResult.OK;
            }
		}

		void Button2Click(object sender, System.EventArgs e)
		{
            UserCreateForm user = new UserCreateForm();

            if (user.ShowDialog() == DialogResult.OK)
            {
                users.Add(user.userInfo);
                comboBox1.Items.Add(user.userInfo.username);
                // The new user is last in both lists, so Count - 1 selects it. That also fires
                // OnSelectedChange, and the next line sets the same record again.
                comboBox1.SelectedIndex = users.Count - 1;
                selection = user.userInfo;

                string tmp = CrimpControlSoftware.Properties.Settings.Default.parameterPath;
                string path = tmp.Insert(tmp.IndexOf(".xml", 1), "Users");
                FileInfo info = new FileInfo(path);
                // Truncate needs an existing file, which the constructor normally created. If the
                // file is gone, the new user stays only in memory.
                if (info.Exists == true)
                {
                    FileStream stream = new FileStream(path, FileMode.Truncate);
                    users.SaveAsXML(stream);
                    stream.Close();
                }
            }
        }

        private void OnSelectedChange(object sender, System.EventArgs e)
        {
            // The combo box reports -1 when its selection is cleared. That case is skipped, so
            // selection keeps the previous record.
            if (comboBox1.SelectedIndex >= 0)
            {
                selection = users[comboBox1.SelectedIndex];
            }
        }

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer components are released only on explicit disposal; the base call runs
			// in both cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur Windows Form
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserDataForm));
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.button2 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // comboBox1
            // 
            this.comboBox1.FormattingEnabled = true;
            resources.ApplyResources(this.comboBox1, "comboBox1");
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.OnSelectedChange);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.Button2Click);
            // 
            // button3
            // 
            resources.ApplyResources(this.button3, "button3");
            this.button3.Name = "button3";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.Button3Click);
            // 
            // UserDataForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserDataForm";
            this.ResumeLayout(false);

        }
		#endregion
	}
}
