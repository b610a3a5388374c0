/*
 * Lists the status codes that POSSQLException carries to tell callers which data operation failed.
 */
namespace Infrastructure.Data.SQLite.Pos
{
    public enum SQLStatusCode
    {
        /// <summary>
        /// OK is 0, so the enum's default value means success; the later members are numbered
        /// upward from 1.
        /// </summary>
        OK = 0,
        TerminalOrStoreError,
        CustomerSearchError,
        GetExceptionsError,
        GetItemsError,
        GetItemsByItemSearchError,
        GetItemByBarcodeError,
        GetPLUMenuItemsError,
        GetTenderTypeError,
        GetUserError,
        LoginUserError,
        GetItemByIdError,
        GetUnitOfMeasureByIdError,
        GetVariantsByItemIdError,
        GetVariantByIdError,
        SaveSettingsError,
        GetItemPriceError,
        GetTaxSetupError,
        /// <summary>
        /// CurrencyRepository uses GenericError for every failure it wraps; the customer search
        /// methods use CustomerSearchError.
        /// </summary>
        GenericError,
        GetDefaultHospTypeIdError,
        GetHospTypesError,
        GetBarcodeMasks,
        GetHierarchies,
        GetHierarchieNodes,
        Log_SaveError,
        Log_GetError,
        Log_DeleteError,
        DataNotFound,
        CheckConstraintFailed,
        UniqueConstraintFailed,
        ItemNotAvailable,
        SqlTransactionError,
        ErrorVersionCheckFailed,
        ErrorInsertingRecord,
        ForeignKeyConstraintFailed,
        ErrorDeletingRecord,
        ErrorSelectingFromDB,
        ErrorIdMissing,
        ErrorNothingToDelete,
        NotInitialized,
        UnknowError,
        UnknownObject,
        MultiRowSplitError
    };
}
