/*
 * Declares four sealed exception types for printer failures, and each only passes its string
 * argument to Exception as the message. PrinterBase.ValidateReceipt throws BarcodeInvalidException
 * with the failing line's text, so that message can be empty.
 */
using System;

namespace Infrastructure.Devices.Printer.Base.Utils
{
    public sealed class BarcodeTypeNotSupportedException : Exception
    {
        public BarcodeTypeNotSupportedException()
        {
        }

        public BarcodeTypeNotSupportedException(string barcodeType) : base(barcodeType)
        {
        }
    }

    public sealed class BarcodeInvalidException : Exception
    {
        public BarcodeInvalidException(string insertedBarcode) : base(insertedBarcode)
        {
        }
    }

    public sealed class BitmapInvalidException : Exception
    {
        public BitmapInvalidException()
        {
        }

        public BitmapInvalidException(string message) : base(message)
        {
        }
    }

    public sealed class BluetoothException : Exception
    {
        public BluetoothException(string message) : base(message)
        {
        }
    }
}
