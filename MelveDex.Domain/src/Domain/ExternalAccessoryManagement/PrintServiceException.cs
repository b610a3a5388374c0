/*
 * Printing error carrying a PrintErrorCode; unlike EFTException and EAException it derives
 * straight from Exception, not EngineException, and has no constructor that reads the code from
 * the message.
 */
using System;

namespace MelveDex.Domain.ExternalAccessoryManagement
{
    public class PrintServiceException : Exception
    {
        /// <summary>
        /// 001 and 018 each name their own codes.
        /// </summary>
        public enum PrintErrorCode
        {
            StartOfPrintingFailed,
            PrintingFailed,
            InvalidBitmapType,
            InitializingFailed,
            STARTPRINT,
            UNKNOWN,
            BITMAP,
            INITERROR
        }

        public PrintErrorCode ErrorCode { get; }

        /// <summary>
        /// Both constructors require an explicit code.
        /// </summary>
        public PrintServiceException(PrintErrorCode errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        public PrintServiceException(PrintErrorCode errorCode, string message, Exception innerException) : base(message, innerException)
        {
            ErrorCode = errorCode;
        }
    }
}
