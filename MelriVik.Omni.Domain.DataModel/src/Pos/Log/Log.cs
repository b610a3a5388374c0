/*
 * An app log entry with level, type, message, stack trace and time; Id stays 0 unless set.
 */
using System;

namespace MelriVik.Omni.Domain.DataModel.Pos.Log
{
    /// <summary>
    /// An entry of the app's log.
    /// </summary>
    public class Log
    {
        public int Id { get; set; }
        public LogLevel LogLevel { get; set; }
        public LogType LogType { get; set; }
        public string Message { get; set; }
        public string Stacktrace { get; set; }
        public DateTime TimeStamp { get; set; }

        public Log()
        {
            // The local clock at construction; a caller may overwrite it.
            TimeStamp = DateTime.Now;
        }
    }
}
