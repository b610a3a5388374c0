/*
 * Payment error that carries an EFTErrorCode beside its message and derives from EngineException;
 * EFTArgumentException adds the ParamName of the request field the error is about.
 */
using System;

namespace MelveDex.Domain.EFT
{
    public class EFTException : EngineException
    {
        /// <summary>
        /// Names mix Pascal case and upper snake case; renaming a member changes which message
        /// strings the message-only constructor maps to it.
        /// </summary>
        public enum EFTErrorCode
        {
            /// <summary>
            /// Keep this member first: as value 0 it is what a failed TryParse leaves behind.
            /// </summary>
            Unknown,
            Unclassified,
            InvalidResponse,
            InvalidArguments,
            EFTArgumentInvalidValue,
            InvalidResponseError,
            ResponseProcessingError,
            ResponseProcessingParseError,
            LastTransactionFailed,
            PaymentInvalidRequest,
            GeneralEFTProviderError,
            PaymentFailed,
            EFTDeviceOperationFailed,
            ParameterError,
            GeneralError,
            UnexpectedResponse,
            EFT_INVALID_REQUEST_PARAM,
            EFT_TIMEOUT,
            EFT_NO_BARCODE_CAPTURE_AVAILABLE,
            EFT_DEVICE_NOT_REACHABLE,
            EFT_INVALID_RESPONSE,
            EFT_FAILED_PAYMENT,
            EFT_UNKNOWN,
            EFT_RIDER_NOT_SIGNED,
            EFT_VOID_AT_SAME_STAFF_TERMINAL,
            EFT_VOID_RIDED_SESSION
        }

        public EFTErrorCode ErrorCode { get; }

        public EFTException(EFTErrorCode errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        public EFTException(EFTErrorCode errorCode, string message, Exception innerException) : base(message, innerException)
        {
            ErrorCode = errorCode;
        }

        /// <summary>
        /// A message that names a code gives that code; any other gives Unknown.
        /// </summary>
        public EFTException(string message, Exception innerException) : base(message, innerException)
        {
            // TryParse is case-sensitive here and also accepts numeric text, so "EFT_TIMEOUT"
            // gives EFT_TIMEOUT, "eft_timeout" gives Unknown, and "3" gives InvalidArguments.
            Enum.TryParse(message, out EFTErrorCode errorCode);
            ErrorCode = errorCode;
        }
    }

    public class EFTArgumentException : EFTException
    {
        public ParamName ParamName { get; }

        /// <summary>
        /// Passes code and message to the base and records which request parameter the error is
        /// about.
        /// </summary>
        public EFTArgumentException(EFTErrorCode errorCode, ParamName paramName, string message) : base(errorCode, message)
        {
            ParamName = paramName;
        }
    }
}
