using Xunit;

namespace CrimpControlSoftware.Tests
{
    public class CalibrationTests
    {
        public CalibrationTests()
        {
            TestEnvironment.Start();
        }

        [Fact]
        public void ScopeParsesTheStreamedCycleIntoItsFigures()
        {
            CrimpOscillo scope = new CrimpOscillo();
            System.Windows.Forms.Form form = new System.Windows.Forms.Form();
            form.Controls.Add(scope);
            form.Show();
            bool ended = false;
            scope.OnCycleEnd += delegate { ended = true; };

            scope.RunScope(3, 60, 60, 60);
            Assert.True(TestEnvironment.Pump(() => ended, 15000));

            // The stand-in's first cycle: peak 21.0 A, motor-start dI 15.0 A/s, end at sample 140.
            Assert.Equal(210, scope.dataImax);
            Assert.Equal(126, scope.dataIuser);
            Assert.Equal(150, scope.dataDImax);
            Assert.Equal(90, scope.dataDIuser);
            Assert.Equal(140, scope.dataCycleN);
            Assert.Equal(20, scope.dataTemperatue);
            // The end-of-cycle drop, -15.0 A/s, read as a negative two's complement value.
            Assert.Equal(-150, scope.dImotor[140]);
            form.Close();
        }

        /// <summary>
        /// One calibration cycle on the tool window's page; true when every check passed.
        /// </summary>
        private static bool Calibrate(DeviceForm device, CalibrationSetClass set)
        {
            bool ended = false;
            device.calibrationControl.OnCalibrationTestEnd += delegate { ended = true; };
            Assert.True(device.calibrationControl.StartIt(set, false));
            Assert.True(TestEnvironment.Pump(() => ended, 20000));
            return device.calibrationControl.CalibrationTestResult;
        }

        [Fact]
        public void CycleFailsAgainstTheFactoryLimitsAndPassesOnceTheToolHoldsItsOwnFigures()
        {
            DeviceForm device = new DeviceForm();
            device.Show();
            device.ReadTool();
            CalibrationSetClass set = new CalibrationSetClass();

            Assert.False(Calibrate(device, set));
            CalibrationDataClass data = device.calibrationControl.CalibrationData;
            Assert.Equal("21.0", data.dataImax);
            Assert.Equal("12.6", data.dataIuser);
            // Peak plus the set's offset, stored as "10,5".
            Assert.Equal("31.5", device.calibrationControl.CalibrationDisjunct);
            Assert.Equal("1", device.doc.mSettingsDoc.Crimps_number);
            Assert.Equal(1, FTD2XX_NET.SimulatedTool.LiveCounter);

            // The tool given the measured figures; the stand-in's next cycles peak at 21.5 A then
            // 18.0 A, the first of which measures within 0.3 of them.
            device.doc.mSettingsDoc.Motor_I_High = "12.9";
            device.doc.mSettingsDoc.Motor_dI_High = data.dataDIuser;
            device.doc.mSettingsDoc.Motor_dI_Low = data.dataD2Iuser;
            device.doc.mSettingsDoc.Motor_I_Over = "32.0";
            Assert.True(device.WriteSettings());
            device.ReadTool();
            Assert.True(Calibrate(device, set));
            device.Close();
        }
    }
}
