using System;
using Android.Content;
using Infrastructure.Data.SQLite.Pos.Log;
using MelriVik.Omni.Domain.DataModel.Pos.Log;
using MelriVik.Omni.Domain.Services.Pos.Log;
using Presentation.Utils.Utils;
using LogEntry = MelriVik.Omni.Domain.DataModel.Pos.Log.Log;

namespace Presentation.Utils
{
    /// <summary>
    /// App log: each entry goes to the device log and is kept in the local database for the log
    /// screen, which shows entries written to session and device.
    /// </summary>
    public static class Logger
    {
        private static LogService logService;

        public static void Init(Context context)
        {
            if (logService == null)
            {
                logService = new LogService(new LogRepository());
            }
        }

        public static void Log(LogLevel logLevel, string message)
        {
            LogUtils.Log(message);
            Save(logLevel, message, null);
        }

        public static void Log(LogLevel logLevel, Exception exception)
        {
            LogUtils.Log(exception.Message);
            Save(logLevel, exception.Message, exception.StackTrace);
        }

        /// <summary>
        /// A failure to keep the entry is ignored, so logging never throws.
        /// </summary>
        private static async void Save(LogLevel logLevel, string message, string stacktrace)
        {
            try
            {
                Init(null);
                await logService.SaveAsync(new LogEntry
                {
                    LogType = LogType.WriteToSessionAndDevice,
                    LogLevel = logLevel,
                    Message = message,
                    Stacktrace = stacktrace
                });
            }
            catch (Exception)
            {
            }
        }
    }
}
