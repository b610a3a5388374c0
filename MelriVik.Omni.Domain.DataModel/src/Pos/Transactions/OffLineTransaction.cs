/*
 * Wraps a retail transaction with the email address and with flags for whether it has been posted
 * and whether its email was sent. The single-argument constructor starts both flags false.
 */
namespace MelriVik.Omni.Domain.DataModel.Pos.Transactions
{
    /// <summary>
    /// A finished transaction kept on the device until it is posted.
    /// </summary>
    public class OffLineTransaction
    {
        public RetailTransaction RetailTransaction { get; set; }
        public string Email { get; set; }
        public bool Posted { get; set; }
        public bool EmailSent { get; set; }

        public OffLineTransaction(RetailTransaction retailTransaction) : this(retailTransaction, false, false)
        {
        }

        public OffLineTransaction(RetailTransaction retailTransaction, bool posted, bool emailSent)
        {
            RetailTransaction = retailTransaction;
            Posted = posted;
            EmailSent = emailSent;
        }
    }
}
