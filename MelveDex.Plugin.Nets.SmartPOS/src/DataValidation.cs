/*
 * Checks the AmountBreakdown of a request and throws an EFTArgumentException naming the bad field
 * (total, tax or currency) at the first failed check. Later checks are not reached once one
 * throws.
 */
using MelveDex.Domain.EFT;

namespace MelveDex.Plugin.Nets.SmartPOS
{
    internal static class DataValidation
    {
        internal static void ValidateRequest(BaseRequest request)
        {
            // A total of zero or below fails here, so a request for 0.00 is rejected before any
            // other field is checked.
            if (request.AmountBreakdown.TotalAmount <= 0 || request.AmountBreakdown.TotalAmount > decimal.MaxValue)
            {
                throw new EFTArgumentException(
                    EFTException.EFTErrorCode.EFTArgumentInvalidValue,
                    ParamName.TotalAmount,
                    "Invalid TotalAmount");
            }

            if (request.AmountBreakdown.TaxAmount > decimal.MaxValue)
            {
                throw new EFTArgumentException(
                    EFTException.EFTErrorCode.EFTArgumentInvalidValue,
                    ParamName.TaxAmount,
                    "Invalid TaxAmount");
            }

            if (request.AmountBreakdown.CurrencyCode == CurrencyCode.XXX)
            {
                throw new EFTArgumentException(
                    EFTException.EFTErrorCode.EFTArgumentInvalidValue,
                    ParamName.CurrencyCode,
                    "Invalid Currency");
            }
        }
    }
}
