/*
 * Keeps a typed list of HistoryRecordClass on top of CollectionBase, with XML save and load. Each
 * member casts to and from the untyped inner List. SaveAsXML and LoadFromXML write and read the
 * whole list as one document.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace CrimpControlSoftware
{
    /// <summary>
    /// XmlSerializer handles this class as a collection, which relies on the typed indexer and the
    /// Add method below.
    /// </summary>
    public class HistoryRecordCollection : CollectionBase
    {
        public HistoryRecordClass this[int index]
        {
            get { return (HistoryRecordClass)(this.List[index]); }
            set { this.List[index] = value; }
        }

        public int Add(HistoryRecordClass value)
        {
            return (this.List.Add(value));
        }

        public int IndexOf(HistoryRecordClass value)
        {
            return (this.List.IndexOf(value));
        }

        public void Insert(int index, HistoryRecordClass value)
        {
            this.List.Insert(index, value);
        }

        public void Remove(HistoryRecordClass value)
        {
            this.List.Remove(value);
        }

        /// <summary>
        /// The shown HistoryRecordClass does not override Equals, so Contains, IndexOf and Remove
        /// match records by reference, not by field values.
        /// </summary>
        public bool Contains(HistoryRecordClass value)
        {
            return (this.List.Contains(value));
        }

        public void SaveAsXML(Stream s)
        {
            // GetType gives the runtime type, so a derived collection is written under its own
            // root. The stream is left open for the caller to close.
            XmlSerializer xmlSer = new XmlSerializer(this.GetType());
            xmlSer.Serialize(s, this);
        }

        public static HistoryRecordCollection LoadFromXML(Stream s)
        {
            return LoadFromXML(s, typeof(HistoryRecordCollection));
        }
        protected static HistoryRecordCollection LoadFromXML(Stream s, Type t)
        {
            XmlSerializer xmlSer = new XmlSerializer(t);
            try
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                using (XmlReader reader = XmlReader.Create(s, settings))
                {
                    return (HistoryRecordCollection)xmlSer.Deserialize(reader);
                }
            }
            catch    // Failed to load; doesn't look like our format
            {
                // An empty stream also ends here, so callers get null rather than an empty
                // collection.
                return null;
            }
        }
    }
}
