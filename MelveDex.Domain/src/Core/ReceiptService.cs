using MelveDex.Domain.EFT;

namespace MelveDex.Core
{
    public static class ReceiptService
    {
        public static void CreateLine(string line, ref Receipt receipt)
        {
            receipt.Lines.Add(new ReceiptLine { Line = line });
        }

        /// <summary>
        /// The merchant keeps a copy when the cardholder signs.
        /// </summary>
        public static bool CheckIfMandatoryToPrintMerchantReceipt(TransactionResponse response)
        {
            return response.VerificationMethod == EFTVerificationMethod.Signature
                || response.VerificationMethod == EFTVerificationMethod.OnlinePinAndSignature
                || response.VerificationMethod == EFTVerificationMethod.OfflinePinAndSignature;
        }

        /// <summary>
        /// The customer gets a receipt for every approved transaction.
        /// </summary>
        public static bool CheckIfMandatoryToPrintCustomerReceipt(TransactionResponse response)
        {
            return response.AuthorizationStatus == AuthorizationStatus.Approved;
        }
    }
}
