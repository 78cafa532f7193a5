/*
 * Appends one line per message: the local time, the message and, if an exception is given, its
 * full text after " | ". Any failure while writing is swallowed.
 */
using System;
using System.IO;

namespace ZalreDor.Common
{
    /// <summary>
    /// Appends time-stamped lines to ZalreDor.log in the personal folder; logging never throws.
    /// </summary>
    public static class Log
    {
        public static string LogFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ZalreDor.log");

        public static void Write(string message)
        {
            Write(message, null);
        }

        public static void Write(string message, Exception ex)
        {
            try
            {
                // Locking on the LogFile string stops concurrent writers in this process from
                // interleaving lines.
                lock (LogFile)
                    File.AppendAllText(LogFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + message + (ex == null ? "" : " | " + ex) + Environment.NewLine);
            }
            catch
            {
            }
        }
    }
}
