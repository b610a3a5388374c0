/*
 * Asks for an end-of-day report for a store, terminal and staff member; IsXReport chooses an X
 * report.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Printer
{
    public class EodReportRequest
    {
        public string StoreNo { get; set; }
        public string TerminalNo { get; set; }
        public string StaffId { get; set; }
        public bool IsXReport { get; set; }
    }
}
