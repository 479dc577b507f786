/*
 * Shows the saved history records in a details ListView and keeps them in the XML file named by
 * the historyPath setting. The constructor loads that file into historyCollection and fills the
 * list. AddRecordList adds the record in memory, rewrites the whole file and appends a row.
 * GetSelectedRecord and GetHistoryRecords reread the file instead of using the in-memory
 * collection. SelectedIndex, kept up to date by the selection handler, ties a list row to the
 * record at the same position in the file.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace CrimpControlSoftware
{
    public partial class HistoryRecordControl : UserControl
    {
        public HistoryRecordCollection historyCollection;
        /// <summary>
        /// -1 means no row is selected. Otherwise the value is a row position, which matches the
        /// record's position because rows are added in collection order.
        /// </summary>
        public int SelectedIndex = -1;
        private string hpath;

        public HistoryRecordControl()
        {
            InitializeComponent();
            hpath = Properties.Settings.Default.historyPath;
            try
            {
                Logger.log("HistoryRecordControl: open " + hpath + " in init");
                // OpenOrCreate makes an empty file when none exists. Loading that empty stream
                // returns null, which the next lines replace with an empty collection.
                FileStream fsr = new FileStream(hpath, FileMode.OpenOrCreate);
                historyCollection = HistoryRecordCollection.LoadFromXML(fsr);
                fsr.Close();
                if (historyCollection == null)
                    historyCollection = new HistoryRecordCollection();
                UpdateRecordList();
            }
            catch (Exception ex)
            {
                // After this error, historyCollection stays null and the list stays empty.
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }

        }
        private void UpdateRecordList()
        {
            // Clearing first keeps rows from doubling if the list is filled again.
            listView1.Items.Clear();
            foreach (HistoryRecordClass history in historyCollection)
            {
                string[] strings = {history.worksite.title,
                                        history.toolName, 
                                        history.toolID, 
                                        history.toolVersion,
                                        history.historydate,
                                        history.nb_records.ToString(),
                                        history.nb_conform.ToString(),
                                        history.nb_notconform.ToString()};
                ListViewItem item1 = new ListViewItem(strings);
                listView1.Items.Add(item1);
            }
        }
        public void AddRecordList(HistoryRecordClass historyRecord)
        {
            try
            {
                historyCollection.Add(historyRecord);
                // Truncate needs an existing file and empties it. The full collection is then
                // written, so after a successful write the file holds every record that is in
                // memory, not just the new one.
                FileStream fsr = new FileStream(hpath, FileMode.Truncate);
                historyCollection.SaveAsXML(fsr);
                fsr.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
                
                // The row is added even if saving failed (the message above tells so), so the
                // list can show a record that the file does not hold.
                string[] strings = {historyRecord.worksite.title,
                                        historyRecord.toolName, 
                                        historyRecord.toolID, 
                                        historyRecord.toolVersion,
                                        historyRecord.historydate,
                                        historyRecord.nb_records.ToString(),
                                        historyRecord.nb_conform.ToString(),
                                        historyRecord.nb_notconform.ToString()};
                ListViewItem item1 = new ListViewItem(strings);
                listView1.Items.Add(item1);
        }
        public HistoryRecordClass GetSelectedRecord()
        {
            if (SelectedIndex >= 0)
            {
                // Reads the setting again into a local variable that hides the field of the same
                // name.
                string hpath = Properties.Settings.Default.historyPath;
                try
                {
                    Logger.log("HistoryRecordControl: open " + hpath + " in GetSelectedRecord");
                    FileStream fsr = new FileStream(hpath, FileMode.OpenOrCreate);
                    HistoryRecordCollection historyCollection = HistoryRecordCollection.LoadFromXML(fsr);
                    fsr.Close();
                    // A null from LoadFromXML makes Count throw. The empty catch turns that, and
                    // any file error, into the null returned at the end.
                    if (SelectedIndex < historyCollection.Count)
                    {
                        return historyCollection[SelectedIndex];
                    }
                    else
                        return null;
                }
                catch
                {
                }
            }
            return null;
        }
        public HistoryRecordCollection GetHistoryRecords()
        {
            string hpath = Properties.Settings.Default.historyPath;
            try
            {
                Logger.log("HistoryRecordControl: open " + hpath + " in GetSelectedRecord");
                FileStream fsr = new FileStream(hpath, FileMode.OpenOrCreate);
                HistoryRecordCollection historyCollection = HistoryRecordCollection.LoadFromXML(fsr);
                fsr.Close();
                // Returns a fresh collection read from disk. It returns null when the file cannot
                // be opened or does not parse, which includes an empty file.
                return historyCollection;
            }
            catch
            {
                return null;
            }

        }
        private void HistoryRecordControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listView1.SelectedIndices != null)
            {
                if (listView1.SelectedIndices.Count > 0)
                {
                    // When several rows are selected, only the first selected index is kept.
                    SelectedIndex = listView1.SelectedIndices[0];
                }
                else
                {
                    SelectedIndex = -1;
                }
            }
            else
                SelectedIndex = -1;
        }
    }
}
