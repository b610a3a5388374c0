/*
 * Asks for a settlement print for a store, terminal and staff member, by printer name or email.
 */
using System.Collections.Generic;
using MelriVik.Omni.Domain.DataModel.Pos.Payments;

namespace MelriVik.Omni.Domain.DataModel.Base.Printer
{
    public class PrintSettlementRequest
    {
        public string Id { get; set; }
        public string Email { get; set; }
        public string PrinterName { get; set; }
        public PrintMethod PrintMethod { get; set; }
        public string StaffId { get; set; }
        public string StoreId { get; set; }
        public string TerminalId { get; set; }
        /// <summary>
        /// Starts as an empty list, so a new request never has a null ReceiptInfo.
        /// </summary>
        public List<ReceiptInfo> ReceiptInfo { get; set; } = new List<ReceiptInfo>();
    }
}
