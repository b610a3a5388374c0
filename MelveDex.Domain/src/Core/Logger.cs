using MelveDex.Domain;
using System.Diagnostics;

namespace MelveDex.Core
{
    /// <summary>
    /// Writes to the host's log service once one is set, else to the debug output.
    /// </summary>
    public class Logger
    {
        private ILogService logService;

        public void SetLogService(ILogService logService)
        {
            this.logService = logService;
        }

        public void Log(LoggingLevel loggingLevel, string message)
        {
            if (logService != null)
            {
                logService.Log(loggingLevel, message);
            }
            else
            {
                Debug.WriteLine($"{loggingLevel}: {message}");
            }
        }
    }
}
