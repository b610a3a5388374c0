/*
 * A receipt as printable lines plus its kind and whether printing it is required; each line holds
 * its text with a size and weight.
 */
using System.Collections.Generic;

namespace MelveDex.Domain.EFT
{
    public class Receipt
    {
        /// <summary>
        /// Starts empty, not null, so ReceiptService.CreateLine can add lines straight after
        /// construction.
        /// </summary>
        public List<ReceiptLine> Lines { get; set; } = new List<ReceiptLine>();
        public ReceiptType ReceiptType { get; set; }

        /// <summary>
        /// True when the receipt must be printed, e.g. a merchant copy for the cardholder to sign.
        /// </summary>
        public bool Mandatory { get; set; }

        public Receipt()
        {
        }

        /// <summary>
        /// Mandatory stays false unless the three-argument constructor or its setter sets it.
        /// </summary>
        public Receipt(ReceiptType receiptType)
        {
            ReceiptType = receiptType;
        }

        public Receipt(ReceiptType receiptType, bool mandatory)
        {
            ReceiptType = receiptType;
            Mandatory = mandatory;
        }

        public override string ToString()
        {
            return $"{ReceiptType} receipt";
        }
    }

    public class ReceiptLine
    {
        public string Line { get; set; }
        public TextSize TextSize { get; set; }
        public TextWeight TextWeight { get; set; }

        public override string ToString()
        {
            return Line;
        }
    }
}
