/*
 * Sends each message to the core Logger and mirrors it to Android logcat, mapping the logging
 * level to the matching logcat priority.
 */
using Android.Util;
using MelveDex.Core;
using MelveDex.Domain;

namespace MelveDex.Plugin.Nets.SmartPOS
{
    //=========================================================================================
    // PluginLogger
    //=========================================================================================
    public class PluginLogger
    {
        private Logger logger;

        /// <summary>
        /// Every message goes both to the engine's Logger and to Android logcat under the tag
        /// "MelveDex_Android".
        /// </summary>
        public PluginLogger()
        {
            logger = new Logger();
        }

        /// <summary>
        /// Passes the host log service to the wrapped core Logger; the logcat output does not
        /// depend on it.
        /// </summary>
        public void SetLogService(ILogService logService)
        {
            logger.SetLogService(logService);
        }

        public void Log(LoggingLevel loggingLevel, string message)
        {
            logger.Log(loggingLevel, message);

            // For example, Log(LoggingLevel.Warning, "x") writes "Warning - x" to logcat at
            // warning priority.
            var logString = $"{loggingLevel} - {message}";
            switch (loggingLevel)
            {
                // Error and Critical share logcat's Error priority, and Trace maps to Verbose.
                case LoggingLevel.Error:
                case LoggingLevel.Critical:
                    Android.Util.Log.Error("MelveDex_Android", logString);
                    break;
                case LoggingLevel.Trace:
                    Android.Util.Log.Verbose("MelveDex_Android", logString);
                    break;
                case LoggingLevel.Warning:
                    Android.Util.Log.Warn("MelveDex_Android", logString);
                    break;
                case LoggingLevel.Debug:
                    Android.Util.Log.Debug("MelveDex_Android", logString);
                    break;
                // Any level not listed above goes to logcat at Info priority.
                default:
                    Android.Util.Log.Info("MelveDex_Android", logString);
                    break;
            }
        }
    }
}
