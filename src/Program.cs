/*
 * Prepares settings before the main window opens, all through the shared
 * Properties.Settings.Default store. It first settles the UI language, taking it from
 * CrimpControl.ini when the stored value names none of the five supported codes. Next, if the
 * history file is missing, it points parameterPath at Settings.xml beside the executable and
 * writes freshly constructed collections to that file and three sibling files that do not yet
 * exist. It then asks for a history folder and creates History.xml there. Last it sets the UI
 * culture from the saved language and runs the main form.
 */
using System;
using System.Windows.Forms;

using System.IO;
using System.Reflection;

using System.Threading;
using System.Globalization;


namespace CrimpControlSoftware
{
    static class Program
    {
        /// <summary>
        /// Programme Main
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            string iniLanguage = "";
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            string language = Properties.Settings.Default.language;
            // Contains is used, so a stored value such as "fr-CH" counts as set and skips the ini
            // file.
            if (!language.Contains("fr") && !language.Contains("en") && !language.Contains("de")
                && !language.Contains("it") && !language.Contains("es"))
            {
                try
                {
                    try
                    {
                        // The relative name resolves against the working directory, not the
                        // executable's folder; a missing file throws and lands in the catch below.
                        StreamReader reader = new StreamReader("CrimpControl.ini");
                        if (reader != null)
                        {
                            if (!reader.EndOfStream)
                            {
                                string header = reader.ReadLine();
                                // The header must be the first line and match exactly, case
                                // included.
                                if (header.Equals("[InstallSettings]"))
                                {
                                    // A file with only the header line gives no language line.
                                    iniLanguage = reader.ReadLine() ?? "";
                                    if (iniLanguage.Contains("Language=") && iniLanguage.Length - 2 > 0)
                                    {
                                        // Keeps only the last two characters: "Language=de" gives
                                        // "de", while "Language=fr " gives "r " and later falls
                                        // back to English.
                                        iniLanguage = iniLanguage.Substring(iniLanguage.Length - 2, 2);
                                    }
                                }
                            }
                            reader.Close();
                            reader.Dispose();
                        }
                        else
                        {
                            MessageBox.Show("CrimpControl.ini file opening problem on initialization...", "Error loading", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            Application.Exit();
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("CrimpControl.ini file access problem on initialization...\r\n" + ex.Message, "Error loading", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        // Application.Exit returns and Main continues; iniLanguage stays empty, so
                        // the check below saves English.
                        Application.Exit();
                    }

                    // Unlike the Contains test above, an exact two-letter match is needed before
                    // the value is saved.
                    if (iniLanguage.Equals("fr") || iniLanguage.Equals("en") || iniLanguage.Equals("de")
                        || iniLanguage.Equals("it") || iniLanguage.Equals("es"))
                    {
                        Properties.Settings.Default.language = iniLanguage;
                        Properties.Settings.Default.Save();
                    }
                    else
                    {
                        MessageBox.Show("Problem with CrimpControl.ini.\r\nEnglish is default language.\r\n", "Error loading", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        Properties.Settings.Default.language = "en";
                        Properties.Settings.Default.Save();
                    }
                }
                catch
                {
                    MessageBox.Show("CrimpControl.ini loading problem on language initialization...", "Error loading", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    Application.Exit();
                }
            }

            bool historyExists = false;
            try
            {
                // A path that FileInfo rejects throws, and the empty catch leaves the file counted
                // as missing.
                FileInfo historyFile = new FileInfo(Properties.Settings.Default.historyPath);
                if (historyFile.Exists)
                    historyExists = true;
            }
            catch
            {
            }

            // A missing history file marks a first run, which creates the four settings files.
            if (!historyExists)
            {
                try
                {
                    // Files are placed beside the running executable, whatever the working
                    // directory.
                    string modulePath = Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName;
                    string directory = Path.GetDirectoryName(modulePath);
                    FileInfo info;
                    string settingsPath = directory + "\\Settings.xml";
                    // Inserts the word before the extension, so "...\Settings.xml" becomes
                    // "...\SettingsCalibration.xml"; the same pattern gives the Factory and
                    // Worksite names.
                    string calibrationPath = settingsPath.Insert(settingsPath.IndexOf(".xml", 1), "Calibration");
                    string factoryPath = settingsPath.Insert(settingsPath.IndexOf(".xml", 1), "Factory");
                    string worksitePath = settingsPath.Insert(settingsPath.IndexOf(".xml", 1), "Worksite");

                    // Reset on every pass through this block, even when Settings.xml already
                    // exists.
                    Properties.Settings.Default.parameterPath = settingsPath;
                    Properties.Settings.Default.Save();

                    info = new FileInfo(settingsPath);
                    // Existing files are kept; CreateNew throws if the file appears after this
                    // check, and the catch below stops start-up.
                    if (!info.Exists)
                    {
                        FileStream stream = new FileStream(settingsPath, FileMode.CreateNew);
                        SettingsCollection settings = new SettingsCollection();
                        settings.SaveAsXML(stream);
                        stream.Close();
                    }

                    info = new FileInfo(calibrationPath);
                    if (!info.Exists)
                    {
                        FileStream stream = new FileStream(calibrationPath, FileMode.CreateNew);
                        CalibrationSetCollection calibrations = new CalibrationSetCollection();
                        calibrations.SaveAsXML(stream);
                        stream.Close();
                    }

                    info = new FileInfo(factoryPath);
                    if (!info.Exists)
                    {
                        FileStream stream = new FileStream(factoryPath, FileMode.CreateNew);
                        FactoryConfigurationCollection factories = new FactoryConfigurationCollection();
                        factories.SaveAsXML(stream);
                        stream.Close();
                    }

                    info = new FileInfo(worksitePath);
                    if (!info.Exists)
                    {
                        FileStream stream = new FileStream(worksitePath, FileMode.CreateNew);
                        WorksiteCollection worksites = new WorksiteCollection();
                        worksites.SaveAsXML(stream);
                        stream.Close();
                    }
                }
                catch
                {
                    // The message loop has not started, so leaving Main is what ends the program.
                    MessageBox.Show("Reading settings problem on initialization...", "Error loading", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
            }

            // Checked again before the prompt; the block above never changes historyPath.
            historyExists = false;
            try
            {
                FileInfo historyFile = new FileInfo(Properties.Settings.Default.historyPath);
                if (historyFile.Exists)
                    historyExists = true;
            }
            catch
            {
            }

            if (!historyExists)
            {
                FolderBrowserDialog folderDialog = new FolderBrowserDialog();
                // Contains is tested in the order fr, de, it, es, so any other language gets the
                // English prompt.
                if (Properties.Settings.Default.language.Contains("fr"))
                {
                    folderDialog.Description = "Installation: Configuration de l'historique.\r\n\r\nSélectionner un répertoire d'enregistrement pour l'historique:";
                }
                else if (Properties.Settings.Default.language.Contains("de"))
                {
                    folderDialog.Description = "Aufbauen: Historische Einstellungen.\r\n\r\nWählen Sie ein Verzeichnis für den historischen Aufzeichnungen:";
                }
                else if (Properties.Settings.Default.language.Contains("it"))
                {
                    folderDialog.Description = "Installazione: Configurazione de storica.\r\n\r\nSelezionare una directory per il record storico:";
                }
                else if (Properties.Settings.Default.language.Contains("es"))
                {
                    folderDialog.Description = "Instalación: Configuración de la historia.\r\n\r\nSeleccione un directorio para el registro histórico:";
                }
                else
                {
                    folderDialog.Description = "Installation: History Records Confirguration.\r\n\r\nSelect a directory for saving history records:";
                }
                folderDialog.ShowNewFolderButton = true;

                // On cancel historyPath keeps its old value, so the file stays missing and the
                // next start repeats the first-run block, which skips existing files, and this
                // prompt.
                if (folderDialog.ShowDialog() == DialogResult.OK)
                {
                    // Saved before the file is created, so the path is kept even if creation
                    // fails.
                    Properties.Settings.Default.historyPath = folderDialog.SelectedPath + "\\History.xml";
                    Properties.Settings.Default.Save();
                    try
                    {
                        FileInfo historyFile = new FileInfo(Properties.Settings.Default.historyPath);
                        // A History.xml already in the chosen folder is reused, not overwritten.
                        if (!historyFile.Exists)
                        {
                            FileStream stream = new FileStream(Properties.Settings.Default.historyPath, FileMode.CreateNew);
                            HistoryRecordCollection history = new HistoryRecordCollection();
                            history.SaveAsXML(stream);
                            stream.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        // A folder that takes no file leaves the history file missing, so the
                        // prompt reappears on the next start, as after a cancel.
                        MessageBox.Show("History file creation problem on initialization...\r\n" + ex.Message, "Error loading", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }

            // Set before the main form is constructed, so the form's resources load for this
            // culture; the name must be one CultureInfo accepts.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(Properties.Settings.Default.language);
            // Blocks until the main form closes, then Main returns.
            Application.Run(new MainApplicationForm());
        }
    }
}
