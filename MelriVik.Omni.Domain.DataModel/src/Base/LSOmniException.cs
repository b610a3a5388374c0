using System;

namespace MelriVik.Omni.Domain.DataModel.Base
{
    /// <summary>
    /// The name the presentation layer catches the back-office service's errors under.
    /// </summary>
    public class LSOmniException : DordaViaException
    {
        public LSOmniException(StatusCode statusCode, string message, Exception innerException = null)
            : base(statusCode, message, innerException)
        {
        }
    }
}
