/*
 * Holds a device's settings plus its name, version and serial strings. XmlSerializer writes and
 * reads the whole object to and from XML, and loading returns null instead of throwing when the
 * stream cannot be deserialized.
 */
using System;
using System.IO;

using System.Xml.Serialization;

namespace CrimpControlSoftware
{
    public class DeviceDocument
    {
        // Device settings
        public SettingsClass mSettingsDoc = new SettingsClass();
        // Device informations
        public string mName = "-";            // Device name
        public string mVersion = "-";         // Device version
        public string mID = "-";              // Device serial number

        public DeviceDocument()
        {
        }

        public void SaveAsXML(Stream s)
        {
            XmlSerializer xs = new XmlSerializer(GetType());
            xs.Serialize(s, this);
        }

        public static DeviceDocument LoadFromXML(Stream s)
        {
            return LoadFromXML(s, typeof(DeviceDocument));
        }
        protected static DeviceDocument LoadFromXML(Stream s, Type t)
        {
            XmlSerializer xs = new XmlSerializer(t);
            try
            {
                return (DeviceDocument)xs.Deserialize(s);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Reads the first two dot-separated parts of mVersion as integers, so "2.5.1" gives {2,
        /// 5}. Fewer than two parts, or a non-numeric part, makes it throw.
        /// </summary>
        public int[] GetVersionIDs()
        {
            // seprators
            string[] arrStrValues = mVersion.Split('.');

            int[] Version = { int.Parse(arrStrValues[0]), int.Parse(arrStrValues[1]) };

            return Version;
        }

        

    }
}
