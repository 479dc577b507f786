/*
 * Checks how a history record counts its cycles and that the history file keeps records with their
 * cycles through a save and a load. Each history line is split into its cycle number and its
 * status.
 */
using System.IO;
using Xunit;

namespace CrimpControlSoftware.Tests
{
    public class DataClassesTests
    {
        [Fact]
        public void HistoryRecordCountsConformAndNonConformCyclesOfTheToolsHistoryLines()
        {
            HistoryCollection history = new HistoryCollection();
            // The statuses 1 and 2 are both not conform, so cycles 2 and 4 make up the non-conform
            // count of 2 and are what GetUnConformityHistory lists.
            foreach (string line in new[] { "1;0", "2;1", "3;0", "4;2" })
                history.Add(new HistoryClass(line.Split(';')));

            HistoryRecordClass record = new HistoryRecordClass(history, new DeviceDocument(), new WorksiteClass("site"), new string[6]);

            Assert.Equal(4, record.nb_records);
            Assert.Equal(2, record.nb_conform);
            Assert.Equal(2, record.nb_notconform);
            Assert.Equal(new[] { 2, 4 }, new[] { history.GetUnConformityHistory(0)[0].nb_worksite, history.GetUnConformityHistory(0)[1].nb_worksite });
        }

        [Fact]
        public void HistoryFileKeepsRecordsWithTheirCyclesAcrossSaveAndLoad()
        {
            HistoryCollection history = new HistoryCollection();
            history.Add(new HistoryClass(new[] { "7", "1" }));
            HistoryRecordCollection records = new HistoryRecordCollection();
            records.Add(new HistoryRecordClass(history, new DeviceDocument(), new WorksiteClass("site A"), new[] { "a", "", "", "", "", "" }));

            MemoryStream stream = new MemoryStream();
            records.SaveAsXML(stream);
            // The stream is moved back to the start, so the load reads what was just written and
            // not the empty end of the stream.
            stream.Position = 0;
            HistoryRecordCollection loaded = HistoryRecordCollection.LoadFromXML(stream);

            Assert.Equal("site A", loaded[0].worksite.title);
            Assert.Equal(7, loaded[0].historic[0].nb_worksite);
            // Status 1 of cycle 7 is counted again after loading, so the count comes through the
            // file intact.
            Assert.Equal(1, loaded[0].nb_notconform);
        }
    }
}
