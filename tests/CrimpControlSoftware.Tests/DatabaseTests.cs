/*
 * Checks the database connector of DeviceForm against a separate DataServer.exe process, run under
 * mono on a local port. The server is reachable only because each test's device sends its requests
 * through the network options' HTTP proxy, which is set to that port. The constructor starts the
 * server, waits for its first output line and then points the proxy at it. Dispose kills the
 * process. WriteLocalSets writes the local tool, calibration and factory XML files that sending
 * and synchronizing read, and the tests check both the replies and the files left behind, while
 * TestEnvironment.AnswerDialogs answers any dialog and collects its text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace CrimpControlSoftware.Tests
{
    /// <summary>
    /// The connector against the database server stand-in, reached through the network options'
    /// proxy as a user sets it.
    /// </summary>
    public class DatabaseTests : IDisposable
    {
        /// <summary>
        /// Used both as the server's first argument and in the proxy address, so the two always
        /// agree.
        /// </summary>
        private const int Port = 18085;
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own server process,
        /// started in the constructor and killed in Dispose.
        /// </summary>
        private Process server;
        /// <summary>
        /// Each test gets its connectors from CreateConnector on this form, whose netOptions carry
        /// the proxy settings made in the constructor.
        /// </summary>
        private DeviceForm device;

        public DatabaseTests()
        {
            // Resets the shared test environment before the server's data folder is taken from
            // TestEnvironment.Folder.
            TestEnvironment.Start();
            device = new DeviceForm();
            // The server gets the port and its data folder as arguments, and its output is
            // redirected so that the constructor can wait on it.
            server = Process.Start(new ProcessStartInfo("mono", "DataServer.exe " + Port + " " + Path.Combine(TestEnvironment.Folder, "server"))
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // Blocks until the server writes its first line, so that no request is sent before the
            // server has answered at all.
            server.StandardOutput.ReadLine();
            // With proxyUse on and proxyDefault off, the connector goes through proxyAddress,
            // which is the only way to this server, as WithoutTheProxyTheServerCannotBeReached
            // shows.
            device.netOptions.proxyUse = true;
            device.netOptions.proxyDefault = false;
            device.netOptions.proxyAddress = "http://127.0.0.1:" + Port;
        }

        public void Dispose()
        {
            // Ends this test's server so that the next constructor can start another one on the
            // same port.
            server.Kill();
        }

        private static void WriteLocalSets(string toolSet, string calibrationSet, string ledTime)
        {
            string path = Properties.Settings.Default.parameterPath;
            SettingsCollection tools = new SettingsCollection();
            tools.Add(new SettingsClass());
            tools[0].Parameters_Name = toolSet;
            tools[0].Time_Led = ledTime;
            using (FileStream stream = new FileStream(path, FileMode.Create))
                tools.SaveAsXML(stream);
            CalibrationSetCollection calibrations = new CalibrationSetCollection();
            calibrations.Add(new CalibrationSetClass());
            calibrations[0].Parameters_Name = calibrationSet;
            using (FileStream stream = new FileStream(path.Insert(path.IndexOf(".xml", 1), "Calibration"), FileMode.Create))
                calibrations.SaveAsXML(stream);
            FactoryConfigurationCollection factories = new FactoryConfigurationCollection();
            factories.Add(new FactoryConfigurationClass());
            factories[0].name = "Line 1";
            using (FileStream stream = new FileStream(path.Insert(path.IndexOf(".xml", 1), "Factory"), FileMode.Create))
                factories.SaveAsXML(stream);
        }

        [Fact]
        public void LocalSetsSentAreSynchronizedIntoAFreshFolderAndAChangedSetReplacesTheServersCopy()
        {
            // The first send adds the sets, and the second, with only Time_Led changed from 5 to
            // 8, must report Workshop as changed rather than added.
            WriteLocalSets("Workshop", "Std", "5");
            device.SendLocalSets(device.CreateConnector());
            WriteLocalSets("Workshop", "Std", "8");
            Assert.Contains("Success: changed Workshop", device.SendLocalSets(device.CreateConnector()));

            // Starting the environment again gives a fresh local folder holding only sets named
            // Other, while the server process keeps what was sent above.
            TestEnvironment.Start();
            WriteLocalSets("Other", "Other", "5");
            List<string> seen = new List<string>();
            // Any questions synchronizing asks are answered automatically; their texts are
            // collected but not checked here.
            using (Timer answer = TestEnvironment.AnswerDialogs(seen))
                device.CreateConnector().SynchronizeDatabase();

            string path = Properties.Settings.Default.parameterPath;
            SettingsCollection tools;
            using (FileStream stream = new FileStream(path, FileMode.Open))
                tools = SettingsCollection.LoadFromXML(stream);
            // A single tool set is left: the server's Workshop, with the Time_Led 8 sent last,
            // took the place of the local Other.
            Assert.Equal(1, tools.Count);
            Assert.Equal("Workshop", tools[0].Parameters_Name);
            Assert.Equal("8", tools[0].Time_Led);
            CalibrationSetCollection calibrations;
            using (FileStream stream = new FileStream(path.Insert(path.IndexOf(".xml", 1), "Calibration"), FileMode.Open))
                calibrations = CalibrationSetCollection.LoadFromXML(stream);
            Assert.Equal("Std", calibrations[0].Parameters_Name);
            Assert.Equal("10,5", calibrations[0].calibIDisjAbove);
            // The factory collection is read straight from the server by its type name and cast to
            // its type.
            FactoryConfigurationCollection factories = (FactoryConfigurationCollection)device.CreateConnector().GetXMLfromSQL("FactoryConfigurationCollection");
            Assert.Equal("Line 1", factories[0].name);
        }

        [Fact]
        public void SynchronizationWhoseDownloadsFailKeepsTheLocalSetsAndTheServerStillAnswers()
        {
            WriteLocalSets("Workshop", "Std", "5");
            // A getXMLfromSQL.txt holding a warning in the server's folder is what makes the
            // downloads fail in this test.
            File.WriteAllText(Path.Combine(TestEnvironment.Folder, "server", "getXMLfromSQL.txt"), "Warning: no database");
            List<string> seen = new List<string>();
            using (Timer answer = TestEnvironment.AnswerDialogs(seen))
                device.CreateConnector().SynchronizeDatabase();

            // The failed downloads must leave the local files as WriteLocalSets wrote them.
            string path = Properties.Settings.Default.parameterPath;
            using (FileStream stream = new FileStream(path, FileMode.Open))
                Assert.Equal("Workshop", SettingsCollection.LoadFromXML(stream)[0].Parameters_Name);
            using (FileStream stream = new FileStream(path.Insert(path.IndexOf(".xml", 1), "Calibration"), FileMode.Open))
                Assert.Equal("Std", CalibrationSetCollection.LoadFromXML(stream)[0].Parameters_Name);
            // The two failed replies hold no connection: the next request is answered.
            Assert.True(device.CreateConnector().NewToolToSql("SN0042", "CT-400", "6.2"));
        }

        [Fact]
        public void MenuTellsOfAMistypedProxyAddressAndShowsTheRepliesToTheSetsSent()
        {
            WriteLocalSets("Workshop", "Std", "5");
            MainApplicationForm main = new MainApplicationForm();
            main.Show();
            // The main window's first MDI child is the device window the menu acts on, and it
            // shares the proxy options set up in the constructor.
            DeviceForm window = (DeviceForm)main.MdiChildren[0];
            window.netOptions = device.netOptions;
            window.netOptions.proxyAddress = "127.0.0.1:" + Port;
            List<string> seen = new List<string>();
            using (Timer answer = TestEnvironment.AnswerDialogs(seen))
            {
                TestEnvironment.Click(main, "&Database", "&Synchronize");
                Assert.Contains(seen, text => text.Contains("Database Server connection impossible!"));
                // The address is corrected inside the same answering scope, so the reply box of
                // the send is captured too.
                window.netOptions.proxyAddress = "http://127.0.0.1:" + Port;
                TestEnvironment.Click(main, "&Database", "Send &local sets");
            }
            // One reply must list an add for each of the three sets, since this server has none of
            // them yet.
            Assert.Contains(seen, text => text.Contains("Success: added Workshop") && text.Contains("Success: added Std") && text.Contains("Success: added Line 1"));
            main.Close();
        }

        [Fact]
        public void CalibrationResultIsHeldForTheToolsSerial()
        {
            // The result is exported under the serial in doc.mID, carrying the Imax set on the
            // calibration control.
            device.doc.mID = "SN0042";
            device.calibrationControl.CalibrationData.dataImax = "21.0";
            Assert.Contains("Success", device.ExportCalibrationResults(device.CreateConnector()));

            // Read back by type name, the first entry must hold the Imax just exported.
            CalibrationDataCollection held = (CalibrationDataCollection)device.CreateConnector().GetXMLfromSQL("CalibrationDataCollection");
            Assert.Equal("21.0", held[0].dataImax);
        }

        [Fact]
        public void ToolSerialIsUnknownUntilTheToolIsCreated()
        {
            // The same connector answers all three calls: the serial is unknown until NewToolToSql
            // creates the tool with its model and version.
            SqlNetConnector client = device.CreateConnector();
            Assert.False(client.SerialExistFromSql("SN0042"));
            Assert.True(client.NewToolToSql("SN0042", "CT-400", "6.2"));
            Assert.True(client.SerialExistFromSql("SN0042"));
        }

        [Fact]
        public void RegistrationAndAccessCodeAnswerFromTheSignInStandIn()
        {
            // The order matters: no access code at first, then a form-encoded registration, after
            // which the access code reply says the registration is on file.
            SqlNetConnector client = device.CreateConnector();
            Assert.Contains("no access code for jdoe", client.getAccessCode("jdoe"));
            Assert.Contains("Registration received", client.RegisterUser("username=jdoe&lastname=Doe"));
            Assert.Contains("registration of jdoe is on file", client.getAccessCode("jdoe"));
        }

        [Fact]
        public void WithoutTheProxyTheServerCannotBeReached()
        {
            // Fresh SqlNetOptions drop the proxy, so the connector returns an empty string and
            // shows the connection error.
            device.netOptions = new SqlNetOptions();
            List<string> seen = new List<string>();
            using (Timer answer = TestEnvironment.AnswerDialogs(seen))
                Assert.Equal("", device.CreateConnector().getAccessCode("jdoe"));
            Assert.Contains(seen, text => text.Contains("Database Server connection impossible!"));
        }
    }
}
