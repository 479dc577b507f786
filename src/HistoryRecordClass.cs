/*
 * Holds a saved summary of one tool's crimp history: the tool's identity, its worksite, a date, a
 * cycle count from the tool, and totals counted from a HistoryCollection. Each non-default
 * constructor counts the totals once, from the collection it is given. Later changes to that
 * collection therefore do not change nb_records, nb_conform or nb_notconform. The public fields
 * and the parameterless constructor let XmlSerializer write the object and rebuild it. LoadFromXML
 * turns a stream back into a record, or into null.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace CrimpControlSoftware
{
    public class HistoryRecordClass
    {
        public HistoryCollection historic = new HistoryCollection();
        public string toolName;
        public string toolVersion;
        public string toolID;
        public WorksiteClass worksite = new WorksiteClass();
        public string historydate;
        public int nb_tool;
        public int nb_records;
        public int nb_conform;
        public int nb_notconform;

        /// <summary>
        /// Free-text notes. The default constructor fills in six empty strings, while the other
        /// constructors keep the caller's array as given, whatever its length.
        /// </summary>
        public string[] remarks;
        /// <summary>
        /// default constructor
        /// </summary>
        public HistoryRecordClass()
        {
            // XmlSerializer calls this constructor before it fills fields from the XML, so any
            // value missing from the document keeps the default set here.
            this.worksite = new WorksiteClass("default");
            toolName = "";
            toolVersion = "";
            toolID = "";
            historydate = "";
            nb_records = 0;
            nb_conform = 0;
            nb_notconform = 0;
            remarks = new string[] { "", "", "", "", "", "" };
 
        }
        /// <summary>
        /// standard constructor
        /// </summary>
        /// <param name="historyCollection"></param>
        /// <param name="name"></param>
        /// <param name="version"></param>
        /// <param name="ID"></param>
        /// <param name="tool_cycle"></param>
        /// <param name="date"></param>
        /// <param name="remarks"></param>
        public HistoryRecordClass(HistoryCollection historyCollection, string name, string version, string ID, int tool_cycle, WorksiteClass worksite, string date, string[] remarks)
        {
            this.worksite = worksite;
            this.historic = historyCollection;
            this.toolName = name;
            this.toolVersion = version;
            this.toolID = ID;
            this.historydate = date;
            this.nb_tool = tool_cycle;
            // The three totals are read from the collection at this point; the argument 0 is
            // passed to its conformity queries unchanged.
            this.nb_records = historic.GetTotalCycleHistory();
            this.nb_conform = historic.GetConformityHistory(0).Count;
            this.nb_notconform = historic.GetUnConformityHistory(0).Count;
            this.remarks = remarks;
        }
        /// <summary>
        /// /// standard constructor
        /// </summary>
        /// <param name="historyCollection"></param>
        /// <param name="doc"></param>
        /// <param name="date"></param>
        /// <param name="remarks"></param>
        public HistoryRecordClass(HistoryCollection historyCollection, DeviceDocument doc, WorksiteClass worksite, string date, string[] remarks)
        {
            this.worksite = worksite;
            this.historic = historyCollection;
            this.toolName = doc.mName;
            this.toolVersion = doc.mVersion;
            this.toolID = doc.mID;
            this.historydate = date;
            // Int32.Parse throws FormatException for a non-numeric Crimps_number, so construction
            // fails instead of storing a default count.
            this.nb_tool = Int32.Parse(doc.mSettingsDoc.Crimps_number);
            this.nb_records = historic.GetTotalCycleHistory();
            this.nb_conform = historic.GetConformityHistory(0).Count;
            this.nb_notconform = historic.GetUnConformityHistory(0).Count;
            this.remarks = remarks;
        }
        public HistoryRecordClass(HistoryCollection historyCollection, DeviceDocument doc, WorksiteClass worksite, string[] remarks)
        {
            this.worksite = worksite;
            this.historic = historyCollection;
            this.toolName = doc.mName;
            this.toolVersion = doc.mVersion;
            this.toolID = doc.mID;
            // Same as the constructor above, except that the date is today's date in the current
            // culture's short pattern, so the stored text depends on the machine's culture
            // settings.
            this.historydate = DateTime.Now.ToShortDateString();
            this.nb_tool = Int32.Parse(doc.mSettingsDoc.Crimps_number);
            this.nb_records = historic.GetTotalCycleHistory();
            this.nb_conform = historic.GetConformityHistory(0).Count;
            this.nb_notconform = historic.GetUnConformityHistory(0).Count;
            this.remarks = remarks;
        }
        public static HistoryRecordClass LoadFromXML(Stream s)
        {
            return LoadFromXML(s, typeof(HistoryRecordClass));
        }
        /// <summary>
        /// The Type parameter lets a derived type be read. The result is cast to
        /// HistoryRecordClass, and a failed cast is caught like any other error.
        /// </summary>
        protected static HistoryRecordClass LoadFromXML(Stream s, Type t)
        {
            XmlSerializer xmlSer = new XmlSerializer(t);
            try
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                // Prohibit makes the reader throw on any document that contains a DOCTYPE, and the
                // null resolver stops it from fetching external resources. Either error ends in
                // the catch below.
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                using (XmlReader reader = XmlReader.Create(s, settings))
                {
                    return (HistoryRecordClass)xmlSer.Deserialize(reader);
                }
            }
            catch    // Failed to load; doesn't look like our format
            {
                // Any failure returns null, including malformed XML, a wrong root element, a DTD
                // or a bad cast, so callers must test the result for null.
                return null;
            }
        }
    }
}
