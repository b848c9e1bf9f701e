/*
 * Appends timestamped informational and error lines to a text file named at construction. The
 * constructor creates the file if it is absent and disposes the handle at once, so later appends
 * can open it. Each write opens the file, appends one line and closes it. Write failures are
 * caught and dropped, so WriteEntry and WriteError never throw.
 */
using System;
using System.IO;

namespace Spitfire.Utilities
{
    [Obsolete("Use Spitfire.Domain.LogWriter")]
    public class LoggingUtility
    {
        private string _logfile;

        public LoggingUtility(string filename)
        {
            _logfile = filename;
            if (!File.Exists(filename))
            {
                File.Create(filename).Dispose();
            }
        }

        public void WriteEntry(string message)
        {
            try
            {
                using (StreamWriter sw = File.AppendText(_logfile))
                {
                    // A line reads "[ INF ]", then the local time as yyyy.MM.dd HH:mm:ss, then the
                    // message. Errors use "[ERROR]", so both tags are seven characters wide.
                    sw.WriteLine(string.Format("[ INF ] {0:yyyy.MM.dd HH:mm:ss} {1}", DateTime.Now, message));
                    sw.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        public void WriteError(string message)
        {
            try
            {
                using (StreamWriter sw = File.AppendText(_logfile))
                {
                    sw.WriteLine(string.Format("[ERROR] {0:yyyy.MM.dd HH:mm:ss} {1}", DateTime.Now, message));
                    sw.Flush();
                    sw.Close();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
