/*
 * Defines the program's user settings on top of ApplicationSettingsBase. Each property reads and
 * writes the base indexer under its own name, and attributes give each one user scope and a
 * default value. One synchronized instance, reached through Default, is shared by the whole
 * program. Values change only in memory until Save writes them out.
 */
namespace CrimpControlSoftware.Properties
{
    /// <summary>
    /// The program's user-scoped settings, kept by Save() in the user's configuration.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that calls from several threads are serialized. Every
        /// caller shares this one object through Default.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        /// <summary>
        /// Changes made through this instance are seen by every caller at once, but they persist
        /// only after Save.
        /// </summary>
        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Every value is set again before saving: Mono's settings provider writes a setting that
        /// was never set as empty instead of its default.
        /// </summary>
        public override void Save()
        {
            foreach (global::System.Configuration.SettingsProperty property in this.Properties)
                this[property.Name] = this[property.Name];
            base.Save();
        }

        /// <summary>
        /// User scope makes the setting writable at run time and stored per user. The empty default
        /// means an unset language reads as an empty string, not null.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string language
        {
            // The indexer returns the value typed as the property, so the cast to string holds.
            get { return ((string)(this["language"])); }
            set { this["language"] = value; }
        }

        /// <summary>
        /// Unset, historyPath reads as an empty string, so callers must test for emptiness rather
        /// than null.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string historyPath
        {
            get { return ((string)(this["historyPath"])); }
            set { this["historyPath"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string parameterPath
        {
            get { return ((string)(this["parameterPath"])); }
            set { this["parameterPath"] = value; }
        }

        /// <summary>
        /// The only string setting with a non-empty default. An unset value reads "COM8".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("COM8")]
        public string sensorPort
        {
            get { return ((string)(this["sensorPort"])); }
            set { this["sensorPort"] = value; }
        }

        /// <summary>
        /// The default is given as the text "500" and converted to the property's int type, so the
        /// getter's cast to int holds even before any value is set.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("500")]
        public int pulseWidth
        {
            get { return ((int)(this["pulseWidth"])); }
            set { this["pulseWidth"] = value; }
        }

        /// <summary>
        /// The name, company and contact settings from here to mail all default to empty strings.
        /// Each is kept under its own property name and changes only through its setter or Save.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string firstname
        {
            get { return ((string)(this["firstname"])); }
            set { this["firstname"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string lastname
        {
            get { return ((string)(this["lastname"])); }
            set { this["lastname"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string company
        {
            get { return ((string)(this["company"])); }
            set { this["company"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string company_address1
        {
            get { return ((string)(this["company_address1"])); }
            set { this["company_address1"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string company_address2
        {
            get { return ((string)(this["company_address2"])); }
            set { this["company_address2"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string company_address3
        {
            get { return ((string)(this["company_address3"])); }
            set { this["company_address3"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string company_zip
        {
            get { return ((string)(this["company_zip"])); }
            set { this["company_zip"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string company_city
        {
            get { return ((string)(this["company_city"])); }
            set { this["company_city"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string company_country
        {
            get { return ((string)(this["company_country"])); }
            set { this["company_country"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string phone
        {
            get { return ((string)(this["phone"])); }
            set { this["phone"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string mobile
        {
            get { return ((string)(this["mobile"])); }
            set { this["mobile"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string mail
        {
            get { return ((string)(this["mail"])); }
            set { this["mail"] = value; }
        }
    }
}
