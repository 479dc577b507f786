/*
 * Covers the factory side: programming firmware through boot mode with R8CFlashClass, adding,
 * editing and choosing factory configurations in the factory page's selector dialog, and the
 * diagnostic check against a calibration set's temperature range. Record and WriteFirmware build a
 * Motorola S-record file, and its data is then compared with SimulatedTool.Flash. The
 * configuration test scripts the modal dialogs with TestEnvironment.Steps, each step acting on the
 * next dialog shown. Verify pumps messages until the diagnostic reports back.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FTD2XX_NET;
using Xunit;

namespace CrimpControlSoftware.Tests
{
    public class FactoryTests
    {
        public FactoryTests()
        {
            TestEnvironment.Start();
        }

        /// <summary>
        /// Builds one S-record line: "S", the type digit, then in hex the count (data plus two
        /// address bytes and the checksum, hence +3), the address high byte first, the data, and
        /// the one's complement of the low byte of the sum of those bytes. Example: type 9 at
        /// 0x8000 with no data gives bytes 03 80 00, sum 0x83, checksum 0x7C, so the line is
        /// S90380007C.
        /// </summary>
        private static string Record(int type, int address, byte[] data)
        {
            byte[] bytes = new byte[] { (byte)(data.Length + 3), (byte)(address >> 8), (byte)address }.Concat(data).ToArray();
            return "S" + type + BitConverter.ToString(bytes).Replace("-", "") + ((byte)~bytes.Sum(b => b)).ToString("X2");
        }

        /// <summary>
        /// A firmware file of 600 bytes from 0x8000, as the factory run finds it.
        /// </summary>
        private static byte[] WriteFirmware(string path)
        {
            // Each byte is i * 7 + 1 cut to 8 bits, so neighbouring bytes differ and a chunk
            // written at the wrong place would not compare equal.
            byte[] image = Enumerable.Range(0, 600).Select(i => (byte)(i * 7 + 1)).ToArray();
            using (StreamWriter file = new StreamWriter(path))
            {
                file.WriteLine(Record(0, 0, new byte[] { 0x46, 0x57 }));
                // 600 bytes in 32-byte records make 18 full records and a last one of 24 bytes, at
                // 0x8000, 0x8020 and so on.
                for (int offset = 0; offset < image.Length; offset += 32)
                    file.WriteLine(Record(1, 0x8000 + offset, image.Skip(offset).Take(32).ToArray()));
                // The type 9 record ends the file and gives 0x8000 as its start address.
                file.WriteLine(Record(9, 0x8000, new byte[0]));
            }
            return image;
        }

        [Fact]
        public void FirmwareIsProgrammedThroughTheBootModeAndABadFileIsRefused()
        {
            string path = Path.Combine(TestEnvironment.Folder, "Firmware_v6.2.mot");
            byte[] image = WriteFirmware(path);
            USBManager usb = new USBManager();
            // The tool must acknowledge the switch to boot mode with OK before any flashing.
            Assert.Equal("OK", usb.SwitchToFlashMode());

            // After flashing through the tool's serial port, the image must sit at 0x8000 and the
            // byte just past it must still read 0xFF, so nothing was written beyond the file.
            Assert.True(new R8CFlashClass().FlashFile(path, usb.getSerialPort(), 0, false));
            Assert.Equal(image, SimulatedTool.Flash.Skip(0x8000).Take(image.Length).ToArray());
            Assert.Equal(0xFF, SimulatedTool.Flash[0x8000 + image.Length]);

            string bad = Path.Combine(TestEnvironment.Folder, "bad.mot");
            // Every full data record begins S123 (type 1, count 0x23 = 32 + 3); raising the count
            // to 0x24 spoils each of those records, so the file must be refused, and so must a
            // file that does not exist.
            File.WriteAllText(bad, File.ReadAllText(path).Replace("S123", "S124"));
            Assert.False(new R8CFlashClass().FlashFile(bad, usb.getSerialPort(), 0, false));
            Assert.False(new R8CFlashClass().FlashFile(Path.Combine(TestEnvironment.Folder, "missing.mot"), usb.getSerialPort(), 0, false));
            usb.DeviceReset();
        }

        [Fact]
        public void ConfigurationsAddedAndEditedKeepTheirValuesAcrossSwitchesAndOneIsChosen()
        {
            DeviceForm device = new DeviceForm();
            device.Show();
            // Selecting the factory page puts its controls on screen before button1 opens the
            // selector.
            device.pages.SelectedTab = (TabPage)device.factoryControl.Parent;
            // Fills the fields of the entry selected after the two adds, LineB, then switches to
            // LineA.
            Action<Form> edit = delegate (Form selector)
            {
                TextBox[] boxes = selector.Controls.OfType<TextBox>().ToArray();
                boxes[1].Text = "CT-500";
                boxes[2].Text = "5.3";
                boxes[3].Text = "SetB";
                boxes[4].Text = "CalB";
                // LineA clicked before Save.
                selector.Controls.OfType<ListBox>().First().SelectedIndex = 0;
            };
            // Gives LineA its tool name, then switches back to LineB.
            Action<Form> editOther = delegate (Form selector)
            {
                selector.Controls.OfType<TextBox>().ToArray()[1].Text = "CT-400";
                selector.Controls.OfType<ListBox>().First().SelectedIndex = 1;
            };
            // LineB's tool name, typed before two switches, must reappear; Save keeps both entries
            // and the accept button chooses LineB.
            Action<Form> saveAndChoose = delegate (Form selector)
            {
                Assert.Equal("CT-500", selector.Controls.OfType<TextBox>().ToArray()[1].Text);
                selector.Controls.OfType<Button>().First(button => button.Text == "Save").PerformClick();
                selector.AcceptButton.PerformClick();
            };
            // The steps run in order on each dialog as it comes up: two Add... prompts, each
            // answered with a name, then the three selector actions.
            using (Timer steps = TestEnvironment.Steps(
                selector => TestEnvironment.Later(selector, "Add..."), TestEnvironment.Type("LineA"),
                selector => TestEnvironment.Later(selector, "Add..."), TestEnvironment.Type("LineB"),
                edit, editOther, saveAndChoose))
                ((Button)device.factoryControl.Controls["button1"]).PerformClick();

            // The chosen configuration's name shows in the page's textBox1.
            Assert.Equal("LineB", device.factoryControl.Controls["textBox1"].Text);
            string path = Properties.Settings.Default.parameterPath;
            FactoryConfigurationCollection saved;
            using (FileStream stream = new FileStream(path.Insert(path.IndexOf(".xml", 1), "Factory"), FileMode.Open))
                saved = FactoryConfigurationCollection.LoadFromXML(stream);
            // Both entries are saved in the order they were added, each keeping its own values.
            Assert.Equal(2, saved.Count);
            Assert.Equal("CT-400", saved[0].toolname);
            Assert.Equal(new[] { "LineB", "CT-500", "5.3", "SetB", "CalB" }, new[] { saved[1].name, saved[1].toolname, saved[1].firmware, saved[1].settings, saved[1].calibration });
            device.Close();
        }

        /// <summary>
        /// Runs a diagnostic in a shown form with the given temperature bounds and returns its
        /// TestResult, failing the test if OnDiagnosticUpdate has not fired within 20000 ms of
        /// message pumping.
        /// </summary>
        private static bool Verify(string tempMin, string tempMax)
        {
            DiagnosticControl diagnostic = new DiagnosticControl();
            Form form = new Form();
            form.Controls.Add(diagnostic);
            form.Show();
            bool ended = false;
            // Subscribed before StartIt so that an update arriving early is not missed.
            diagnostic.OnDiagnosticUpdate += delegate { ended = true; };
            CalibrationSetClass set = new CalibrationSetClass();
            set.calibTempMin = tempMin;
            set.calibTempMax = tempMax;
            Assert.True(diagnostic.StartIt(set));
            Assert.True(TestEnvironment.Pump(() => ended, 20000));
            form.Close();
            return diagnostic.TestResult;
        }

        [Fact]
        public void VerificationPassesWithinTheSetsTemperatureRangeAndFailsOutsideIt()
        {
            // The stand-in tool reads 20 degrees.
            Assert.True(Verify("19,5", "20,5"));
            // Bounds of 25 to 50 leave out the tool's reading, and no run may leave the tool in
            // boot mode.
            Assert.False(Verify("25", "50"));
            Assert.False(SimulatedTool.InBootMode);
        }
    }
}
