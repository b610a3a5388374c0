namespace MelriVik.Omni.Domain.DataModel.Pos.Payments
{
    /// <summary>
    /// A tender line of a transaction.
    /// </summary>
    public class PaymentLine
    {
        public int LineNumber { get; set; }
        public Payment Payment { get; set; }

        public PaymentLine(int lineNumber, Payment payment)
        {
            LineNumber = lineNumber;
            Payment = payment;
        }
    }
}
