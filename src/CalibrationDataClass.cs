using System.IO;

namespace CrimpControlSoftware
{
    /// <summary>
    /// The figures of one calibration cycle as CalibrationControl shows them, kept as text.
    /// </summary>
    public class CalibrationDataClass
    {
        public string dataImax;
        public string dataIuser;
        public string dataDImax;
        public string dataDIuser;
        public string dataD2Imin;
        public string dataD2Iuser;
        public string dataDuration;
        public string dataTemperatue;

        public CalibrationDataClass()
        {
            dataImax = "";
            dataIuser = "";
            dataDImax = "";
            dataDIuser = "";
            dataD2Imin = "";
            dataD2Iuser = "";
            dataDuration = "";
            dataTemperatue = "";
        }

        public static CalibrationDataClass LoadFromXML(Stream s)
        {
            System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(CalibrationDataClass));
            try
            {
                // As for the collections, any failure yields null.
                return (CalibrationDataClass)ser.Deserialize(s);
            }
            catch
            {
                return null;
            }
        }
    }
}
