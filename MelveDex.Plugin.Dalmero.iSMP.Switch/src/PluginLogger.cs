/*
 * Wraps one Logger created at construction. SetLogService wires its output, Log forwards messages,
 * and GetLogHandle hands out that same instance for sharing.
 */
using MelveDex.Core;
using MelveDex.Domain;

namespace MelveDex.Plugin.Dalmero.iSMP.Switch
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

		public Logger GetLogHandle()
		{
			return logger;
		}
	}
}
