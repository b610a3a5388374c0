using MelriVik.Omni.Domain.DataModel.Pos.TenderTypes;

namespace MelriVik.Omni.Domain.DataModel.Pos.Transactions
{
    /// <summary>
    /// A float entry or drop as the back office takes it.
    /// </summary>
    public class ShiftRequest
    {
        public string StoreNo { get; set; }
        public string TerminalNo { get; set; }
        public string StaffId { get; set; }
        public decimal Amount { get; set; }
        public ShiftAction ShiftAction { get; set; }
        public TenderTypeName TenderTypeId { get; set; }
    }
}
