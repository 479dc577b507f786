/*
 * Tests the pressure sensor page: the strength and leakage results of a full run with the
 * simulated tool and sensor, the refusal of a sensor whose reference differs from the calibration
 * set's, and the parsing of one sensor reply. PressureSet builds the set every test uses, varying
 * only the sensor reference. The runs pump messages until the page signals its end or a dialog
 * appears.
 */
using System.Collections.Generic;
using System.Reflection;
using FTD2XX_NET;
using Xunit;

namespace CrimpControlSoftware.Tests
{
    public class PressureTests
    {
        public PressureTests()
        {
            TestEnvironment.Start();
        }

        /// <summary>
        /// Strength window 580 to 630 and leakage window 400 to 500 with a hold time of 3; the
        /// tests judge the results against these values.
        /// </summary>
        private static CalibrationSetClass PressureSet(string sensor)
        {
            CalibrationSetClass set = new CalibrationSetClass();
            set.calibStrengthMin = "580";
            set.calibStrengthMax = "630";
            set.calibLeakageMin = "400";
            set.calibLeakageMax = "500";
            set.calibLeakageTime = "3";
            set.calibSensorRef = sensor;
            return set;
        }

        [Fact]
        public void StrengthIsTheMeanOfThreeCyclesAndLeakageIsJudgedOnItsDropDuringTheHold()
        {
            DeviceForm device = new DeviceForm();
            device.Show();
            PressureSensorControl page = device.pressureSensorControl;
            bool ended = false;
            page.OnPressureTestEnd += delegate { ended = true; };
            List<string> seen = new List<string>();
            using (System.Windows.Forms.Timer answer = TestEnvironment.AnswerDialogs(seen))
            {
                Assert.True(page.StartIt(PressureSet("SIM-PS100"), false));
                // A full run takes three cycles and a hold, so up to 90000 ms of pumping is
                // allowed.
                Assert.True(TestEnvironment.Pump(() => ended, 90000));

                // The stand-in's sensor: 3 bar a count of current, peaks 21.0, 21.5 and 18.0 A.
                Assert.Equal(605.0, page.Result_Strength, 1);
                // The drop between the highest and lowest leakage readings fits the window's width
                // of 500 - 400 = 100.
                Assert.True(page.Result_Leakage_max - page.Result_Leakage_min <= 100);
                Assert.True(page.TestLeakageValue());

                // The same hold against a window narrower than its drop.
                CalibrationSetClass narrow = PressureSet("SIM-PS100");
                // A minimum of 495 leaves a window of 5, narrower than the drop, so the same
                // readings fail and an error dialog is shown.
                narrow.calibLeakageMin = "495";
                page.SetCalibrationSettings(narrow);
                Assert.False(page.TestLeakageValue());
            }
            Assert.Contains(seen, text => text.Contains("Error during leakage test"));
            device.Close();
        }

        [Fact]
        public void SensorOtherThanTheSetsStopsTheTest()
        {
            DeviceForm device = new DeviceForm();
            device.Show();
            List<string> seen = new List<string>();
            using (System.Windows.Forms.Timer answer = TestEnvironment.AnswerDialogs(seen))
            {
                // The set expects PS-OTHER, so the run stops with a dialog and the sensor port is
                // left closed.
                device.pressureSensorControl.StartIt(PressureSet("PS-OTHER"), false);
                Assert.True(TestEnvironment.Pump(() => seen.Count > 0, 10000));
            }
            Assert.Contains("connected is diffiérent from the one defined (PS-OTHER)", seen[0]);
            Assert.False(device.pressureSensorControl.IsSensorOpen());
            device.Close();
        }

        [Fact]
        public void ReadingWithItsValueInTheLastFiveCharactersIsRead()
        {
            PressureSensorControl page = new PressureSensorControl();
            // ReadValue is private, so it is reached by reflection, and the port has to be open
            // first.
            MethodInfo readValue = typeof(PressureSensorControl).GetMethod("ReadValue", BindingFlags.Instance | BindingFlags.NonPublic);
            List<string> seen = new List<string>();
            Assert.True(page.OpenSensorPort());
            using (System.Windows.Forms.Timer answer = TestEnvironment.AnswerDialogs(seen))
            {
                // Both a bare reply and one with a leading control character and a space read as
                // 12.5, since the value is taken from the last five characters; no dialog may
                // appear.
                SimulatedPressureSensor.Reply = "012.5";
                Assert.Equal(12.5, (double)readValue.Invoke(page, null));
                SimulatedPressureSensor.Reply = "\x02 012.5";
                Assert.Equal(12.5, (double)readValue.Invoke(page, null));
            }
            page.CloseSensorPort();
            Assert.Empty(seen);
        }
    }
}
