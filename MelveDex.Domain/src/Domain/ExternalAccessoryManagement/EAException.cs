/*
 * Accessory error that carries an EAErrorCode beside its message and derives from EngineException;
 * SettingsService throws it with ConfigCheckError for unknown keys and refused values.
 */
using System;

namespace MelveDex.Domain.ExternalAccessoryManagement
{
    public class EAException : EngineException
    {
        /// <summary>
        /// Names mix Pascal case and upper snake case; renaming one changes which messages the
        /// message-only constructor maps to it.
        /// </summary>
        public enum EAErrorCode
        {
            /// <summary>
            /// Value 0, so this is the code the message-only constructor keeps when the message
            /// names no member.
            /// </summary>
            Plugin_GeneralError,
            EASubsystem,
            EA_ERROR_EEC,
            EA_ERROR_ONLY_ONE_RESULT,
            ConfigCheckError,
            CommunicationError,
            ConnectionError,
            ReadNotSupported,
            HardwareFault,
            ExternalAccessoryUnplugged,
            NotSupported,
            Disconnected,
            BARCODE_CAPTURE_CANCELED,
            BARCODE_READER_CANCELED,
            TYPE_NOT_SUPPORTED,
            FILE_NOT_SIGNED,
            FAILED_OPERATION,
            FAILED_BARCODE_CAPTURE,
            DEVICE_UNAVAILABLE,
            EFT_DEVICE_UNAVAILABLE,
            TIMEOUT,
            FP_CHECK_AWARE_FORMAT_NOT_SUPPORTED,
            FP_SIGNATURE_BMP_ONLY,
            FP_SIGNATURE_BITONAL_ONLY,
            FP_SIGNATURE_COMPRESSION_NOT_SUPPORTED,
            P_NOT_SIGNED,
            P_NO_DATA
        }

        public EAErrorCode ErrorCode { get; }

        public EAException(EAErrorCode errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        public EAException(EAErrorCode errorCode, string message, Exception innerException) : base(message, innerException)
        {
            ErrorCode = errorCode;
        }

        /// <summary>
        /// Callers of this form pass the code's name as the message, so the code is read back from it.
        /// </summary>
        public EAException(string message, Exception innerException) : base(message, innerException)
        {
            // The parse is case-sensitive and accepts numeric text: "TIMEOUT" gives TIMEOUT,
            // "timeout" gives Plugin_GeneralError, and "4" gives ConfigCheckError.
            Enum.TryParse(message, out EAErrorCode errorCode);
            ErrorCode = errorCode;
        }
    }
}
