/*
 * Wraps one Logger created at construction: SetLogService hands it the log sink, and Log passes
 * each level and message straight through.
 */
using MelveDex.Core;
using MelveDex.Core.ConverterResources;
using MelveDex.Domain;

namespace MelveDex.Plugin.SytaRen.PAX.Droid
{
    public class PluginLogger
    {
        private readonly Logger logger;
        public PluginLogger()
        {
            logger = new Logger();
        }

        public void SetLogService(ILogService logService)
        {
            logger.SetLogService(logService);
        }

        public void Log(LoggingLevel loggingLevel, string message)
        {
            logger.Log(loggingLevel, message);
        }
    }
}
