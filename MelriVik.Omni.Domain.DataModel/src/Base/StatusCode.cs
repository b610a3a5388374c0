/*
 * Status codes the back office returns, numbered from 0 in declaration order.
 */
namespace MelriVik.Omni.Domain.DataModel.Base
{
    /// <summary>
    /// Status codes of the back-office service.
    /// </summary>
    public enum StatusCode
    {
        SRV_Communication_Unavailable,
        /// <summary>
        /// This is an alias equal to SRV_Communication_Unavailable, so both are 0 and ToString may
        /// give either name.
        /// </summary>
        Service_Unreachable = SRV_Communication_Unavailable,
        InvalidUserName,
        InvalidPasssword,
        NoSequenceRecord,
        OpeningHoursSet,
        CCOrderCreationError,
        ErrorMessageToUser,
        UserNotFound,
        CardIsBlocked,
        OraclePackageError,
        PaymentCreditMemoIsMissingInPaymentMap
    }
}
