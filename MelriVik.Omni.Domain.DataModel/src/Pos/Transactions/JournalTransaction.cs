namespace MelriVik.Omni.Domain.DataModel.Pos.Transactions
{
    public class JournalTransaction
    {
        public RetailTransaction Transaction { get; set; }
    }
}
