/*
 * Extends the action result with the retail transaction it concerns.
 */
namespace MelriVik.Omni.Domain.DataModel.Pos.Transactions
{
    public class RetailTransactionActionResult : TransactionActionResult
    {
        public RetailTransaction Transaction { get; set; }
    }
}
