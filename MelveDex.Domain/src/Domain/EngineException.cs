using System;

namespace MelveDex.Domain
{
    /// <summary>
    /// Base of the exceptions a plugin raises; the plugins pass these on unchanged.
    /// </summary>
    public class EngineException : Exception
    {
        public EngineException(string message) : base(message)
        {
        }

        public EngineException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
