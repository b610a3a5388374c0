/*
 * Error codes a UIException carries. Its message is the member's name, so renaming a member
 * changes the message text.
 */
namespace MelriVik.Omni.Domain.DataModel.Pos.DTO
{
    /// <summary>
    /// Errors the user interface shows a message for.
    /// </summary>
    public enum UIErrorMsgCode
    {
        /// <summary>
        /// Unknown is 0, the value of any unset code.
        /// </summary>
        Unknown,
        ActionNotFound,
        NoAccess,
        ItemsInItemListNotFound,
        ItemIsNotAvailable,
        ItemNotFound,
        VariantNotFound,
        CardNumberIsNotCorrect,
        NoPeriodicDiscounts,
        NotEnoughPointsOnTheCard,
        DeviceStatus,
        SignedInOnTerminalError,
        PasswordIsNotFoundOrValidOrActive,
        WorkInProgress,
        NoLastReceiptID
    }
}
