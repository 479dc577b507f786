/*
 * Drives DeviceForm against the simulated tool. It covers reading identity, settings and cycles
 * over USB, saving a document and writing it back, keeping history records and named settings
 * sets, the rule for offering the crimp counter reset, and a tool that no longer replies. Each
 * test starts from a fresh TestEnvironment, and cycles are put on the tool with
 * UsbTests.StreamCycle before a form reads them.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace CrimpControlSoftware.Tests
{
    public class DeviceFormTests
    {
        public DeviceFormTests()
        {
            TestEnvironment.Start();
        }

        [Fact]
        public void ReadingTheToolShowsItsIdentitySettingsAndCycles()
        {
            // Writes a name, version and serial to the tool through USBManager before the form
            // reads them, and the one streamed cycle makes the crimp count 1.
            new USBManager().DeviceWriteInfo("CT-400", "6.2", "SN0042");
            UsbTests.StreamCycle();
            DeviceForm device = new DeviceForm();

            Assert.True(device.ReadTool());

            Assert.Equal("CT-400", device.NameLabel.Text);
            Assert.Equal("SN0042", device.IDLabel.Text);
            Assert.Equal("6.2", device.VersionLabel.Text);
            Assert.Equal("20.0", device.doc.mSettingsDoc.Motor_I_High);
            Assert.Equal("1", device.doc.mSettingsDoc.Crimps_number);
        }

        [Fact]
        public void ToolNeverGivenItsIdentityKeepsTheChipsSerial()
        {
            // With no identity ever written, the name reads as "-" and the serial falls back to
            // the chip's FT000001.
            DeviceForm device = new DeviceForm();
            Assert.True(device.ReadTool());
            Assert.Equal("-", device.doc.mName);
            Assert.Equal("FT000001", device.doc.mID);
        }

        [Fact]
        public void DocumentSavedOpenedChangedAndWrittenIsReadBackFromTheTool()
        {
            DeviceForm device = new DeviceForm();
            device.ReadTool();
            // The saved XML is edited on disk from Time_Led 5 to 9, so that a 9 read back from the
            // tool proves that the opened document reached it.
            string path = Path.Combine(TestEnvironment.Folder, "tool.xml");
            device.SaveDocument(path);
            File.WriteAllText(path, File.ReadAllText(path).Replace("<Time_Led>5</Time_Led>", "<Time_Led>9</Time_Led>"));

            DeviceForm other = new DeviceForm();
            // A second form that opens the file shows the saved serial before it has read
            // anything.
            Assert.True(other.OpenDocument(path));
            Assert.Equal("FT000001", other.IDLabel.Text);
            Assert.True(other.WriteSettings());
            Assert.True(other.ReadTool());
            Assert.Equal("9", other.doc.mSettingsDoc.Time_Led);
        }

        [Fact]
        public void HistoryRecordIsListedAndKeptAndTheToolsHistoryCanBeReset()
        {
            UsbTests.StreamCycle();
            DeviceForm device = new DeviceForm();
            device.ReadTool();
            // The record covers the single cycle streamed above, under the default worksite.
            HistoryRecordClass record = device.SaveHistoryRecord();
            Assert.Equal(1, record.nb_records);
            Assert.Equal("default", record.worksite.title);

            // A new window, as after a restart, lists the record from History.xml.
            HistoryRecordCollection kept = new HistoryRecordControl().GetHistoryRecords();
            Assert.Equal(1, kept.Count);
            Assert.Equal("FT000001", kept[0].toolID);

            // After the reset, a new USBManager reads no history at all, which is null rather than
            // an empty collection.
            Assert.True(device.ResetHistory());
            Assert.Null(new USBManager().DeviceReadHistory());
        }

        [Fact]
        public void SettingsSetIsSavedByNameAndReplacedUnderTheSameName()
        {
            DeviceForm device = new DeviceForm();
            // A second save under the same name, from a new settings object with Time_Led 7, must
            // replace the first one and leave a single set.
            device.SaveSettingsSet("Workshop");
            device.doc.mSettingsDoc = new SettingsClass();
            device.doc.mSettingsDoc.Time_Led = "7";
            device.SaveSettingsSet("Workshop");

            SettingsCollection sets;
            using (FileStream stream = new FileStream(Properties.Settings.Default.parameterPath, FileMode.Open))
                sets = SettingsCollection.LoadFromXML(stream);
            Assert.Equal(1, sets.Count);
            Assert.Equal("Workshop", sets[0].Parameters_Name);
            Assert.Equal("7", sets[0].Time_Led);
        }

        [Fact]
        public void CounterResetIsOfferedOnlyToAnExpertViewAgainAfterAnotherView()
        {
            DeviceForm device = new DeviceForm();
            // Found by name anywhere inside the settings control, so that its Enabled state can be
            // checked.
            System.Windows.Forms.CheckBox reset = (System.Windows.Forms.CheckBox)device.toolSettingsControl.Controls.Find("ResetCrimpCycleCheck", true)[0];
            // Updating with false disables the box; SettingsToForm(null) enables it again, and
            // checking it turns on updateOnFlash.
            device.toolSettingsControl.UpdateSettingsControl(device.doc.mSettingsDoc, false);
            Assert.False(reset.Enabled);

            device.SettingsToForm(null);
            Assert.True(reset.Enabled);
            reset.Checked = true;
            Assert.True(device.toolSettingsControl.updateOnFlash);
        }

        [Fact]
        public void ReadingAnUnpluggedToolSaysSoAndChangesNothing()
        {
            DeviceForm device = new DeviceForm();
            device.ReadTool();
            // The variable makes the tool stop replying, so the second read fails, shows the
            // no-reply message and leaves the first read's serial on the form.
            System.Environment.SetEnvironmentVariable("CRIMP_TOOL_UNPLUGGED", "1");
            List<string> seen = new List<string>();
            using (System.Windows.Forms.Timer answer = TestEnvironment.AnswerDialogs(seen))
                Assert.False(device.ReadTool());
            Assert.Contains(seen, text => text.Contains("The tool does not reply"));
            Assert.Equal("FT000001", device.IDLabel.Text);
        }
    }
}
