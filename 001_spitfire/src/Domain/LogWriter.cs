/*
 * Appends timestamped info and error lines to a text log file, and creates the file and its folder
 * in the constructor. Each write opens, appends to and closes the file, and any exception during a
 * write is swallowed, so a failed write never reaches the caller.
 */
using System;
using System.IO;
using Spitfire.Utilities;

namespace Spitfire.Domain
{
	public class LogWriter : IDisposable
	{
		private string _logfile;

		public LogWriter(string filename)
		{
			_logfile = filename;
			var file = new FileInfo(filename);
			var dir = file.Directory;
			dir.CreateDirectoriesIfRequired();
			if (!File.Exists(filename))
				using (File.Create(filename))
				{
				}
		}

		public void WriteEntry(string message)
		{
			try
			{
				using (var currLog = File.AppendText(_logfile))
				{
					// A message logged at 9:05:03 on 2 March comes out as "[ INF ] yyyy.03.02
					// 09:05:03 message", using local time.
					currLog.WriteLine(string.Format("[ INF ] {0:yyyy.MM.dd HH:mm:ss} {1}", DateTime.Now, message));
					currLog.Close();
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
				using (var currLog = File.AppendText(_logfile))
				{
					currLog.WriteLine(string.Format("[ERROR] {0:yyyy.MM.dd HH:mm:ss} {1}", DateTime.Now, message));
					currLog.Flush();
					currLog.Close();
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// No file handle stays open between writes, so there is nothing to release.
		/// </summary>
		public void Dispose()
		{
		}
	}
}
