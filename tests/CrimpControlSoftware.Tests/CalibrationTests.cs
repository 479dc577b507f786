/*
 * Drives the scope, the calibration page and the calibration menu of the tool window against
 * FTD2XX_NET.SimulatedTool, whose cycles come in a fixed order that SimulatedTool.Reset starts
 * again. Each test starts a run or clicks a button, then uses TestEnvironment.Pump to wait for the
 * end event (OnCycleEnd or OnCalibrationTestEnd) and asserts on the figures, the drawn trace or
 * the files written. Dialogs opened by a click are filled in by the timer that
 * TestEnvironment.Steps or AnswerDialogs creates before the click. Figures on the scope are
 * integers in tenths, so 210 is 21.0 A, while the saved data holds them as text such as "21.0".
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CrimpControlSoftware.Tests
{
    public class CalibrationTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so TestEnvironment.Start runs before each
        /// one.
        /// </summary>
        public CalibrationTests()
        {
            TestEnvironment.Start();
        }

        [Fact]
        public void ScopeParsesTheStreamedCycleIntoItsFiguresAndAnEmptyRunIntoZeros()
        {
            // The scope is put on a shown form, so its controls belong to the test thread, which
            // is the thread the cross-thread check below compares against.
            CrimpOscillo scope = new CrimpOscillo();
            System.Windows.Forms.Form form = new System.Windows.Forms.Form();
            form.Controls.Add(scope);
            form.Show();
            bool ended = false;
            scope.OnCycleEnd += delegate { ended = true; };
            // The trace is drawn by the thread that owns the scope's boxes.
            Control.CheckForIllegalCrossThreadCalls = true;

            // With CheckForIllegalCrossThreadCalls on, WinForms throws if the run touches the
            // scope's boxes from any thread other than the test thread, so the run reaches
            // OnCycleEnd only if it draws on the test thread.
            scope.RunScope(3, 60, 60, 60);
            Assert.True(TestEnvironment.Pump(() => ended, 15000));
            // The switch is static and applies to the whole process, so it is turned off again
            // before other code runs.
            Control.CheckForIllegalCrossThreadCalls = false;

            // The stand-in's first cycle: peak 21.0 A, motor-start dI 15.0 A/s, end at sample 140.
            Assert.Equal(210, scope.dataImax);
            // The user figures are 60% of the peak figures: 126 is 0.6 × 210 and 90 is 0.6 × 150.
            Assert.Equal(126, scope.dataIuser);
            Assert.Equal(150, scope.dataDImax);
            Assert.Equal(90, scope.dataDIuser);
            Assert.Equal(140, scope.dataCycleN);
            Assert.Equal(20, scope.dataTemperatue);
            // The end-of-cycle drop, -15.0 A/s, read as a negative two's complement value.
            Assert.Equal(-150, scope.dImotor[140]);

            // A run whose stream stops before its first sample has every figure at 0.
            ended = false;
            scope.RunScope(1, 60, 60, 60);
            FTD2XX_NET.SimulatedTool.Reset();
            Assert.True(TestEnvironment.Pump(() => ended, 15000));
            Assert.Empty(scope.I);
            Assert.Equal(0, scope.dataImax);
            Assert.Equal(0, scope.dataCycleN);
            form.Close();
        }

        /// <summary>
        /// A set whose run of 3 + 3 s holds the stand-in's cycle of 2.8 s.
        /// </summary>
        private static CalibrationSetClass ShortRun()
        {
            CalibrationSetClass set = new CalibrationSetClass();
            set.calibTimeMax = "3";
            return set;
        }

        /// <summary>
        /// One calibration cycle on the tool window's page; true when every check passed.
        /// </summary>
        private static bool Calibrate(DeviceForm device, CalibrationSetClass set)
        {
            bool ended = false;
            // The result is read only after the end event, because CalibrationTestResult is not
            // settled until the cycle is over.
            device.calibrationControl.OnCalibrationTestEnd += delegate { ended = true; };
            Assert.True(device.calibrationControl.StartIt(set, false));
            Assert.True(TestEnvironment.Pump(() => ended, 20000));
            return device.calibrationControl.CalibrationTestResult;
        }

        /// <summary>
        /// A tool window that has read the tool, on its calibration page.
        /// </summary>
        private static DeviceForm OpenCalibrationPage()
        {
            DeviceForm device = new DeviceForm();
            device.Show();
            device.ReadTool();
            // The cast works only while calibrationControl sits directly on a TabPage of pages.
            device.pages.SelectedTab = (TabPage)device.calibrationControl.Parent;
            return device;
        }

        /// <summary>
        /// The highest point of the current trace (red) in the scope's upper box.
        /// </summary>
        private static Point Peak(DeviceForm device)
        {
            Bitmap image = (Bitmap)((PictureBox)device.calibrationControl.Controls.Find("pbWaveOsci", true)[0]).Image;
            // The scan goes row by row from the top, so the first red pixel it meets is the
            // highest point of the trace, and the leftmost one if the row has several.
            for (int y = 0; y < image.Height; y++)
                for (int x = 0; x < image.Width; x++)
                    if (image.GetPixel(x, y).ToArgb() == Color.Red.ToArgb())
                        return new Point(x, y);
            // With no red pixel the result is (0, 0), and the comparisons in the caller would then
            // run against that point.
            return Point.Empty;
        }

        [Fact]
        public void DisplayScaleIsSavedAndACycleAtAShortSpanKeepsItsPeakHeight()
        {
            DeviceForm device = OpenCalibrationPage();
            Calibrate(device, ShortRun());
            Point atDefaultSpan = Peak(device);

            // Steps is set up before the click, so its timer is already running when the
            // display-scale dialog opens. It sets the span to 5 and then presses the dialog's
            // button1.
            using (Timer steps = TestEnvironment.Steps(delegate (Form dialog)
            {
                ((NumericUpDown)dialog.Controls.Find("numericXmax", true)[0]).Value = 5;
                ((Button)dialog.Controls.Find("button1", true)[0]).PerformClick();
            }))
            {
                // More than one control may be named button2, so the right one is picked by its
                // text.
                foreach (Control button in device.calibrationControl.Controls.Find("button2", true))
                    if (button.Text == "Display scale...")
                        ((Button)button).PerformClick();
            }
            string saved = File.ReadAllText(Path.Combine(TestEnvironment.ProgramFolder, "DisplaySettings.xml"));
            // The file holds the values times ten, so the 5 typed into numericXmax is saved as 50.
            Assert.Contains("<tmax>50</tmax>", saved);
            Assert.Contains("<imax>250</imax>", saved);

            // The stand-in's first cycle again (peak 21.0 A), seen on the first page.
            FTD2XX_NET.SimulatedTool.Reset();
            Calibrate(device, ShortRun());
            ((HScrollBar)device.calibrationControl.Controls.Find("hScrollBar1", true)[0]).Value = 0;
            // The scroll bar is set to 0 first, so the first page of the trace is shown again. The
            // simulated tool was reset before this run, so both Peak readings come from the same
            // 21.0 A cycle. For example, a peak at x = 100 before must now be at an x from 194 to
            // 206.
            Point atShortSpan = Peak(device);
            // At the same height, within the pen's width.
            Assert.InRange(atShortSpan.Y, atDefaultSpan.Y - 1, atDefaultSpan.Y + 1);
            // Half the span: the peak about twice as far from the left edge.
            Assert.InRange(atShortSpan.X, 2 * atDefaultSpan.X - 6, 2 * atDefaultSpan.X + 6);
            device.Close();
        }

        [Fact]
        public void DisplayScaleWithTicksCloserThanAPixelRedrawsTheScope()
        {
            DeviceForm device = OpenCalibrationPage();
            // 0 to 50 A at half a pixel per count: the 0.1 A ticks are 0.5 pixels apart.
            using (Timer steps = TestEnvironment.Steps(delegate (Form dialog)
            {
                ((NumericUpDown)dialog.Controls.Find("numericImin", true)[0]).Value = 0;
                ((NumericUpDown)dialog.Controls.Find("numericImax", true)[0]).Value = 50;
                ((NumericUpDown)dialog.Controls.Find("numericTickImin", true)[0]).Value = 0.1m;
                ((Button)dialog.Controls.Find("button1", true)[0]).PerformClick();
            }))
            {
                foreach (Control button in device.calibrationControl.Controls.Find("button2", true))
                    if (button.Text == "Display scale...")
                        ((Button)button).PerformClick();
            }
            // The 50 typed into numericImax is saved times ten, as 500, and the click must return
            // normally with the 0.1 tick in place.
            Assert.Contains("<imax>500</imax>", File.ReadAllText(Path.Combine(TestEnvironment.ProgramFolder, "DisplaySettings.xml")));
            device.Close();
        }

        [Fact]
        public void SetAddedEditedAndSavedInTheSelectorIsTheSetTheCalibrationRunsWith()
        {
            DeviceForm device = OpenCalibrationPage();
            bool ended = false;
            device.calibrationControl.OnCalibrationTestEnd += delegate { ended = true; };
            // The steps answer the forms in the order they open: press Add... in the selector,
            // type the name Bench, fill in the new set, save it and accept it, then accept the
            // warning that follows.
            using (Timer steps = TestEnvironment.Steps(
                selector => TestEnvironment.Later(selector, "Add..."), TestEnvironment.Type("Bench"),
                delegate (Form selector)
                {
                    ((NumericUpDown)selector.Controls.Find("Calib_ICut_above", true)[0]).Value = 5;
                    ((NumericUpDown)selector.Controls.Find("Calib_Cycle_Duration_max", true)[0]).Value = 3;
                    // The maximum cycle duration of 3 matches calibTimeMax in ShortRun, so the run
                    // is long enough to hold the simulated cycle.
                    selector.Controls.OfType<Button>().First(button => button.Text == "Save").PerformClick();
                    selector.AcceptButton.PerformClick();
                },
                warning => warning.AcceptButton.PerformClick()))
            {
                ((Button)device.calibrationControl.Controls["button1"]).PerformClick();
                // The wait happens inside the using block, so the step timer is still alive while
                // the calibration started by the click runs.
                Assert.True(TestEnvironment.Pump(() => ended, 20000));
            }

            Assert.Equal("Test selected : Bench", device.calibrationControl.Controls["TestName_label"].Text);
            // The stand-in's first cycle peaks at 21.0 A, and the set adds 5.
            Assert.Equal("26.0", device.calibrationControl.CalibrationDisjunct);
            string path = Properties.Settings.Default.parameterPath;
            CalibrationSetCollection saved;
            // The calibration sets sit next to the parameter file, with Calibration inserted
            // before .xml: Params.xml becomes ParamsCalibration.xml. If the path holds no .xml
            // after its first character, IndexOf gives -1 and Insert throws.
            using (FileStream stream = new FileStream(path.Insert(path.IndexOf(".xml", 1), "Calibration"), FileMode.Open))
                saved = CalibrationSetCollection.LoadFromXML(stream);
            Assert.Equal("Bench", saved[0].Parameters_Name);
            // The ICut value of 5 typed in the selector is stored as the string "5" in
            // calibIDisjAbove.
            Assert.Equal("5", saved[0].calibIDisjAbove);
            device.Close();
        }

        [Fact]
        public void CalibrationDataAndCurveSavedFromTheMenuHoldTheCycle()
        {
            MainApplicationForm main = new MainApplicationForm();
            main.Show();
            // The test relies on the main form opening with a DeviceForm as its first MDI child.
            DeviceForm device = (DeviceForm)main.MdiChildren[0];
            device.ReadTool();
            Calibrate(device, ShortRun());
            string data = Path.Combine(TestEnvironment.Folder, "data.xml");
            string curve = Path.Combine(TestEnvironment.Folder, "curve.csv");
            string image = Path.Combine(TestEnvironment.Folder, "curve.jpg");
            List<string> seen = new List<string>();
            // Each menu command opens a save dialog, which AnswerDialogs fills in with the given
            // path. The names of the dialogs it met are added to seen.
            using (Timer answer = TestEnvironment.AnswerDialogs(seen, data))
                TestEnvironment.Click(main, "&Calibration", "Save calibration &data...");
            using (Timer answer = TestEnvironment.AnswerDialogs(seen, curve))
                TestEnvironment.Click(main, "&Calibration", "Save calibration curve as &text...");
            using (Timer answer = TestEnvironment.AnswerDialogs(seen, image))
                TestEnvironment.Click(main, "&Calibration", "Save calibration curve as &image...");

            CalibrationDataCollection saved;
            using (FileStream stream = new FileStream(data, FileMode.Open))
                saved = CalibrationDataCollection.LoadFromXML(stream);
            Assert.Equal("21.0", saved[0].dataImax);
            Assert.Equal("12.6", saved[0].dataIuser);
            // A header, then a row a sample but the last: the peak, then the end-of-cycle drop.
            string[] rows = File.ReadAllLines(curve);
            CrimpOscillo scope = (CrimpOscillo)device.calibrationControl.Controls.Find("oscillo", true)[0];
            // The curve file has a header and then one row for every sample but the last, so its
            // row count equals the number of samples in I.
            Assert.Equal(scope.I.Length, rows.Length);
            int peak = System.Array.FindIndex(rows, row => row.StartsWith("21;"));
            // The curve text is in whole amperes: the row after the 21 A peak holds the -15 A/s
            // drop.
            Assert.Equal("-15", rows[peak + 1].Split(';')[1]);
            // One image path, curve.jpg, gives one file per box, curveI.jpg and curveDI.jpg, each
            // as wide as the scope's box.
            foreach (string box in new[] { "I", "DI" })
                using (Image picture = Image.FromFile(Path.Combine(TestEnvironment.Folder, "curve" + box + ".jpg")))
                    Assert.Equal(scope.Controls.Find("pbWaveOsci", true)[0].Width, picture.Width);
            main.Close();
        }

        [Fact]
        public void CycleFailsAgainstTheFactoryLimitsAndPassesOnceTheToolHoldsItsOwnFigures()
        {
            DeviceForm device = new DeviceForm();
            device.Show();
            device.ReadTool();
            CalibrationSetClass set = new CalibrationSetClass();

            // A new CalibrationSetClass uses the factory limits, and the first cycle fails against
            // them.
            Assert.False(Calibrate(device, set));
            CalibrationDataClass data = device.calibrationControl.CalibrationData;
            Assert.Equal("21.0", data.dataImax);
            Assert.Equal("12.6", data.dataIuser);
            // Peak plus the set's offset, stored as "10,5".
            Assert.Equal("31.5", device.calibrationControl.CalibrationDisjunct);
            // Both the tool's crimp count and the live counter of the simulated tool show that one
            // cycle was counted.
            Assert.Equal("1", device.doc.mSettingsDoc.Crimps_number);
            Assert.Equal(1, FTD2XX_NET.SimulatedTool.LiveCounter);

            // The tool given the measured figures; the stand-in's next cycles peak at 21.5 A then
            // 18.0 A, the first of which measures within 0.3 of them.
            device.doc.mSettingsDoc.Motor_I_High = "12.9";
            device.doc.mSettingsDoc.Motor_dI_High = data.dataDIuser;
            device.doc.mSettingsDoc.Motor_dI_Low = data.dataD2Iuser;
            // 32.0 is the peak of the next cycle, 21.5, plus the set's offset of 10.5.
            device.doc.mSettingsDoc.Motor_I_Over = "32.0";
            // Motor_I_High is set to 12.9, 0.3 above the measured 12.6, and the dI limits are
            // copied from the figures measured in the first run.
            Assert.True(device.WriteSettings());
            // The tool is read again, so the calibration is checked against the limits now stored
            // in the tool and not only against the values kept in the form.
            device.ReadTool();
            Assert.True(Calibrate(device, set));
            device.Close();
        }
    }
}
