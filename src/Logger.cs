/*
 * Writes timestamped text lines to logfile.txt in the working directory; Open must run before any
 * log call, and Close ends the writer.
 */
using System;
using System.IO;

namespace CrimpControlSoftware
{
    public static class Logger
    {
        /// <summary>
        /// Shared writer for every call; Close does not reset it, so a later log uses the closed
        /// writer.
        /// </summary>
        private static StreamWriter logfile;

        /// <summary>
        /// Allow logging 
        /// </summary>
        public static void Open()
        {
            // Creates the file on first use; otherwise later runs append rather than overwrite.
            if (!File.Exists("logfile.txt"))
            {
                logfile = new StreamWriter("logfile.txt");
            }
            else
            {
                logfile = File.AppendText("logfile.txt");
            }

        }

        public static void Close()
        {
            if (logfile != null)
                logfile.Close();
        }

        /// <summary>
        /// Add string to file.
        /// </summary>
        /// <param name="tolog"></param>
        public static void log(String tolog)
        {
            // This checks the file on disk, not whether Open ran.
            if (File.Exists("logfile.txt"))
            {
                logfile.WriteLine(DateTime.Now);
                logfile.WriteLine(tolog);
            }
        }
    }
}
