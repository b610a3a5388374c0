/*
 * Turns the current row of a SQLite customer reader into a Customer domain object. Column names
 * live in the nested FieldNames constants. BuildEntity reads whatever row the caller's reader is
 * on, so it must be called only after Read has returned true. Most text columns are read with
 * ToString, which turns a database NULL into an empty string. The two integer columns use GetInt32
 * instead.
 */
using Infrastructure.Data.SQLite.Pos.DB;
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using System.Data;

namespace Infrastructure.Data.SQLite.Pos.Customers;
internal class CustomerFactory
{
    #region Fieldnames

    /// <summary>
    /// Column names of the customer table, used by the reads in BuildEntity.
    /// </summary>
    internal static class FieldNames
    {
        public const string AccountNum = "ACCOUNTNUM";
        public const string Name = "NAME";
        public const string Currency = "CURRENCY";
        public const string Blocked = "BLOCKED";
        public const string Street = "STREET";
        public const string City = "CITY";
        public const string ZipCode = "ZIPCODE";
        public const string State = "STATE";
        public const string County = "COUNTY";
        public const string Country = "COUNTRY";
        public const string Url = "URL";
        public const string Email = "EMAIL";
        public const string CellularPhone = "CELLULARPHONE";
        public const string PhoneLocal = "PHONELOCAL";
        public const string InclTax = "INCLTAX";
        public const string TaxGroup = "TAXGROUP";
        public const string FirstName = "FIRSTNAME";
        public const string MiddleName = "MIDDLENAME";
        public const string LastName = "LASTNAME";
        public const string NamePrefix = "NAMEPREFIX";
        public const string NameSuffix = "NAMESUFFIX";
        public const string ReceiptOption = "RECEIPTOPTION";
        public const string ReceiptEmail = "RECEIPTEMAIL";
        public const string IsDeleted = "ISDELETED";
    }

    #endregion

    public Customer BuildEntity(IDataReader reader)
    {
        // The account number becomes the customer's identity; the name parts are copied one to
        // one.
        var customer = new Customer(reader[FieldNames.AccountNum].ToString())
        {
            Name = reader[FieldNames.Name].ToString(),
            FirstName = reader[FieldNames.FirstName].ToString(),
            MiddleName = reader[FieldNames.MiddleName].ToString(),
            LastName = reader[FieldNames.LastName].ToString(),
            NamePrefix = reader[FieldNames.NamePrefix].ToString(),
            NameSuffix = reader[FieldNames.NameSuffix].ToString(),
        };

        // Currency is set only when the column is non-empty, otherwise it is left unset. The
        // object built here carries just the code, and CustomerRepository replaces it with the
        // full currency record.
        if (!string.IsNullOrEmpty(reader[FieldNames.Currency].ToString()))
        {
            customer.Currency = new MelriVik.Omni.Domain.DataModel.Base.Setup.Currency(reader[FieldNames.Currency].ToString());
        }

        customer.IsBlocked = reader[FieldNames.Blocked].ToBool();
        // Street maps to Address1 and ZipCode to PostCode. The phone numbers are stored on the
        // address, not on the customer.
        customer.Address = new Address
        {
            Address1 = reader[FieldNames.Street].ToString(),
            City = reader[FieldNames.City].ToString(),
            StateProvinceRegion = reader[FieldNames.State].ToString(),
            PostCode = reader[FieldNames.ZipCode].ToString(),
            Country = reader[FieldNames.Country].ToString(),
            CellPhoneNumber = reader[FieldNames.CellularPhone].ToString(),
            PhoneNumber = reader[FieldNames.PhoneLocal].ToString()
        };
        customer.Url = reader[FieldNames.Url].ToString();
        customer.Email = reader[FieldNames.Email].ToString();
        // InclTax and ReceiptOption are read with GetInt32, so a NULL in either column throws
        // instead of defaulting the way the text fields do.
        customer.InclTax = reader.GetInt32(reader.GetOrdinal(FieldNames.InclTax));
        customer.TaxGroup = reader[FieldNames.TaxGroup].ToString();
        customer.ReceiptOption = reader.GetInt32(reader.GetOrdinal(FieldNames.ReceiptOption));
        customer.ReceiptEmail = reader[FieldNames.ReceiptEmail].ToString();

        return customer;
    }
}
