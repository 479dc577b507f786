/*
 * Tests USBManager and USBManagerFactory against the simulated tool. It covers settings round
 * trips, cycles streamed on the virtual COM port and the history they leave, maintenance mode,
 * reset timing, the port lookup in the registry, and a tool that does not reply. The extern alias
 * program reaches the SerialPort type the program itself uses, so StreamCycle talks to the same
 * simulated port. DeviceFormTests also calls StreamCycle to put cycles on the tool.
 */
extern alias program;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using FTD2XX_NET;
using Xunit;

namespace CrimpControlSoftware.Tests
{
    public class UsbTests
    {
        public UsbTests()
        {
            TestEnvironment.Start();
        }

        [Fact]
        public void SettingsWrittenComeBackWithTheCrimpCountKeptOrReset()
        {
            USBManager usb = new USBManager();
            SettingsClass settings = usb.DeviceReadSettings();
            settings.Motor_I_High = "21.5";
            settings.Crimps_number = "1234";
            settings.Pressure_Enable = true;

            // With the second flag false, the written crimp count of 1234 is kept; the next write
            // passes true, and the count reads back as 0.
            Assert.True(usb.DeviceWriteSettings(settings, false, false));
            SettingsClass read = usb.DeviceReadSettings();
            Assert.Equal("21.5", read.Motor_I_High);
            Assert.Equal("1234", read.Crimps_number);
            Assert.True(read.Pressure_Enable);

            Assert.True(usb.DeviceWriteSettings(read, true, false));
            Assert.Equal("0", usb.DeviceReadSettings().Crimps_number);
        }

        /// <summary>
        /// One crimp cycle streamed on the virtual COM port, as the scopes run it.
        /// </summary>
        public static List<string> StreamCycle()
        {
            List<string> lines = new List<string>();
            // The stand-in SerialPort that the program is built with.
            program::System.IO.Ports.SerialPort port = new program::System.IO.Ports.SerialPort(new USBManagerFactory().getSerialPort(), 19200, System.IO.Ports.Parity.None, 8, System.IO.Ports.StopBits.One);
            // lines is shared between this handler and the polling loop below, hence the lock on
            // both sides.
            port.DataReceived += delegate { lock (lines) lines.Add(port.ReadLine()); };
            port.Open();
            // Writing G makes the tool stream lines; once 160 have arrived, T is written and the
            // port closed.
            port.Write("G");
            while (true)
            {
                lock (lines)
                {
                    // 160 lines make one cycle; the loop polls every 20 ms and has no time limit.
                    if (lines.Count >= 160)
                        break;
                }
                Thread.Sleep(20);
            }
            port.Write("T");
            port.Close();
            return lines;
        }

        [Fact]
        public void HistoryHoldsTheCyclesStreamedWithTheToolsVerdictAndCount()
        {
            USBManager usb = new USBManager();
            // A tool with no cycles gives null history rather than an empty collection.
            Assert.Null(usb.DeviceReadHistory());

            StreamCycle();
            StreamCycle();
            HistoryCollection history = usb.DeviceReadHistory();

            Assert.Equal(2, history.Count);
            // Peaks 21.0 A then 21.5 A, both within the default limits [20 A, 80 A).
            Assert.Equal(0, history.GetUnConformityHistory(0).Count);
            // nb_worksite counts the cycles 1 then 2, and the tool's crimp count agrees.
            Assert.Equal(new[] { 1, 2 }, new[] { history[0].nb_worksite, history[1].nb_worksite });
            Assert.Equal("2", usb.DeviceReadSettings().Crimps_number);

            Assert.True(usb.DeviceResetHistory());
            Assert.Null(usb.DeviceReadHistory());
        }

        [Fact]
        public void MaintenanceModeAnswersOnTheRegistrysPort()
        {
            USBManagerFactory factory = new USBManagerFactory();
            // COM7 is the port the test registry lists for the tool.
            Assert.Equal("COM7", factory.getSerialPort());
            Assert.True(factory.SwitchToMaintenanceMode());
        }

        [Fact]
        public void MaintenanceModeFailsUnlessTheToolAnswersOKAndLeavesThePortFree()
        {
            USBManagerFactory factory = new USBManagerFactory();
            // Any answer other than OK makes the switch fail.
            SimulatedTool.MaintenanceAnswer = "NO";
            Assert.False(factory.SwitchToMaintenanceMode());

            // A tool that does not answer at all.
            SimulatedTool.MaintenanceAnswer = "";
            // Run as a task so that a call that never returns fails the test after 10 s instead of
            // blocking it; the OK attempt after it needs the port free again.
            Task<bool> silent = Task.Run(() => factory.SwitchToMaintenanceMode());
            Assert.True(silent.Wait(10000));
            Assert.False(silent.Result);

            SimulatedTool.MaintenanceAnswer = "OK";
            Assert.True(factory.SwitchToMaintenanceMode());
        }

        [Fact]
        public void ResetPausesBeforeEachCbusWrite()
        {
            USBManagerFactory factory = new USBManagerFactory();
            Assert.Equal("OK", factory.ResetDevice());
            // Three busy waits of 10000 x 10000 passes: some 150 ms here, well under 1 ms when the
            // inner count is not started again.
            Stopwatch watch = Stopwatch.StartNew();
            // Only the second reset is timed.
            Assert.Equal("OK", factory.ResetDevice());
            Assert.True(watch.ElapsedMilliseconds >= 30);
            Assert.False(SimulatedTool.InBootMode);
        }

        [Fact]
        public void MachineWithoutSerialPortsHasNoToolPort()
        {
            // Mono reads MONO_REGISTRY_PATH once a domain: a new domain sees this empty registry.
            string registry = Path.Combine(TestEnvironment.Folder, "registry");
            Directory.CreateDirectory(registry);
            string kept = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH");
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registry);
            // The new domain copies this domain's setup but reads the registry path set just
            // above.
            AppDomain domain = AppDomain.CreateDomain("no serial ports", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // DoCallBack runs the static method inside the new domain, and its result comes
                // back through the domain's data slot.
                domain.DoCallBack(LookForTheToolPort);
                Assert.Equal("", domain.GetData("port"));
            }
            finally
            {
                // Restored before unloading, so that later tests see the original registry path.
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", kept);
                AppDomain.Unload(domain);
            }
        }

        private static void LookForTheToolPort()
        {
            // Runs inside the new domain; the value stored here is what GetData reads after
            // DoCallBack.
            AppDomain.CurrentDomain.SetData("port", new USBManagerFactory().getSerialPort());
        }

        [Fact]
        public void UnpluggedToolGivesNoSettingsAndSaysSo()
        {
            // With this variable set the tool does not reply, so reading settings gives null and
            // shows the no-reply message.
            System.Environment.SetEnvironmentVariable("CRIMP_TOOL_UNPLUGGED", "1");
            List<string> seen = new List<string>();
            using (System.Windows.Forms.Timer answer = TestEnvironment.AnswerDialogs(seen))
                Assert.Null(new USBManager().DeviceReadSettings());
            Assert.Contains(seen, text => text.Contains("The tool does not reply"));
        }
    }
}
