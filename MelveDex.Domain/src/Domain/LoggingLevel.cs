namespace MelveDex.Domain
{
    /// <summary>
    /// The plugins spell the levels in several ways; each spelling names the same level.
    /// </summary>
    public enum LoggingLevel
    {
        Trace = 0,
        Verbose = 1,
        VERBOSE = Verbose,
        Debug = 2,
        DEBUG = Debug,
        Information = 3,
        Info = Information,
        INFORMATION = Information,
        INFORMATIONAL = Information,
        Warning = 4,
        Warn = Warning,
        Error = 5,
        ERROR = Error,
        Critical = 6
    }
}
