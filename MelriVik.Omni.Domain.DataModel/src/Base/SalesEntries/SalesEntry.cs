/*
 * Holds one past sale with its lines, payments and totals; the totals are stored as given and not
 * computed from the lines.
 */
using System;
using System.Collections.Generic;

namespace MelriVik.Omni.Domain.DataModel.Base.SalesEntries
{
    /// <summary>
    /// A sale as the member's history shows it.
    /// </summary>
    public class SalesEntry
    {
        public string Id { get; set; }
        public DocumentIdType IdType { get; set; }
        public string StoreName { get; set; }
        public DateTime DocumentRegTime { get; set; }
        public List<SalesEntryLine> Lines { get; set; }
        public List<SalesEntryPayment> Payments { get; set; }
        public decimal TotalNetAmount { get; set; }
        public decimal VatAmount { get; set; }
        public decimal TotalAmount { get; set; }
        public decimal TotalDiscount { get; set; }

        /// <summary>
        /// Both lists start empty so a new entry can take lines and payments without null checks.
        /// </summary>
        public SalesEntry()
        {
            Lines = new List<SalesEntryLine>();
            Payments = new List<SalesEntryPayment>();
        }
    }
}
