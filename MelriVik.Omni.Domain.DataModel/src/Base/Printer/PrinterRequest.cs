/*
 * Identifies a transaction for a printer request by store, terminal and transaction number.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Printer
{
    public class PrinterRequest
    {
        public string StoreNo { get; set; }
        public string TerminalNo { get; set; }
        public string TransactionNo { get; set; }
    }
}
