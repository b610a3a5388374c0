/*
 * Thin wrapper that holds one Logger and passes log calls and the log-service assignment straight
 * through to it.
 */
using MelveDex.Core;
using MelveDex.Domain;
using MelveDex.Domain.ExternalAccessoryManagement;

namespace MelveDex.Plugin.Pax.Hardware
{
	public class PluginLogger
	{
		private readonly Logger logger;

		public PluginLogger() {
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
		/// <summary>
		/// This exposes the same Logger instance that Log writes to.
		/// </summary>
		public Logger GetLogHandle()
		{
			return logger;
		}

	}
}
