/*
 * Gives each table known to the data import a fixed integer identity.
 */
namespace Infrastructure.Data.SQLite.Pos.DataImport;
public enum TableName
{
    /// <summary>
    /// Numbering starts at 1, so the enum's default value 0 has no name.
    /// </summary>
    Item = 1,
    Barcode,
    ExtendedVariantValues,
    ItemCategory,
    ProductGroup,
    Staff,
    UnitOfMeasure,
    ItemVariantRegistration,
    Price,
    Currency,
    Customer,
    Discounts,
    Store,
    TaxSetup,
    Terminal,
    TenderType,
    StoreTenderType,
    Plu,
    HospAction,
    HospDiningTblMainStatus,
    HospStatusActionSet,
    HospStatusActionSetline,
    /// <summary>
    /// The explicit 24 skips 23, so no member has that value; the later members count up from 24.
    /// </summary>
    HospStatusColorSet = 24,
    HospStatusColorSetline,
    HospType,
    RestaurantMenuType,
    StaffStoreLink,
    CurrencyExchRate,
    StoreTenderTypeCurrency,
    HospStandardText,
    SystemSettings,
    ItemUOM,
    BarcodeMask,
    BarcodeMaskSegment,
    Hierarchy,
    HierarchyNode,
    HiearchyLeaf,
    StaffPermission,
    /// <summary>
    /// These aliases take the value of the member they name, so both spellings parse to the same
    /// number, and ToString on that number may give either name.
    /// </summary>
    ExtendedVariantValue = ExtendedVariantValues,
    ItemUom = ItemUOM,
    HierarchyLeaf = HiearchyLeaf
}
