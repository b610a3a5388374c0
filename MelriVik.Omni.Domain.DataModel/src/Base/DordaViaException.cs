/*
 * Carries a StatusCode alongside an ordinary exception; LSOmniException derives from it.
 */
using System;

namespace MelriVik.Omni.Domain.DataModel.Base
{
    /// <summary>
    /// An error reported by the back-office service.
    /// </summary>
    public class DordaViaException : Exception
    {
        public StatusCode StatusCode { get; set; }

        /// <summary>
        /// Without a message, the status code's enum name becomes the message.
        /// </summary>
        public DordaViaException(StatusCode statusCode) : this(statusCode, statusCode.ToString())
        {
        }

        public DordaViaException(StatusCode statusCode, string message, Exception innerException = null)
            : base(message, innerException)
        {
            StatusCode = statusCode;
        }
    }
}
