using System;
using LogEntry = MelriVik.Omni.Domain.DataModel.Pos.Log.Log;

namespace Presentation.Adapters
{
    /// <summary>
    /// Log entries with their time, level and message; a tap reports the entry.
    /// </summary>
    public class LogAdapter : SimpleListAdapter<LogEntry>
    {
        public LogAdapter(Action<LogEntry> itemClicked)
            : base(log => log.TimeStamp.ToString("G") + " " + log.LogLevel, log => log.Message, itemClicked)
        {
        }
    }
}
