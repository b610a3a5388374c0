namespace MelveDex.Domain
{
    /// <summary>
    /// The host's log, handed to a plugin through IEAManagement.SetLogService.
    /// </summary>
    public interface ILogService
    {
        void Log(LoggingLevel loggingLevel, string message);
    }
}
