/*
 * Holds one replicated customer account: account number, a full name and its parts from prefix to
 * suffix, address, phone and email contacts, currency, tax group and a blocked flag.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    public class ReplCustomer
    {
        public string AccountNumber { get; set; }
        public string Name { get; set; }
        public string Currency { get; set; }
        public bool Blocked { get; set; }
        public string Street { get; set; }
        public string City { get; set; }
        public string ZipCode { get; set; }
        public string State { get; set; }
        public string County { get; set; }
        public string Country { get; set; }
        public string URL { get; set; }
        public string Email { get; set; }
        public string CellularPhone { get; set; }
        public string PhoneLocal { get; set; }
        /// <summary>
        /// IncludeTax is an integer, unlike the bool flags Blocked and IsDeleted.
        /// </summary>
        public int IncludeTax { get; set; }
        public string TaxGroup { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string NamePrefix { get; set; }
        public string NameSuffix { get; set; }
        /// <summary>
        /// ReceiptOption is an integer code, and ReceiptEmail is kept apart from Email.
        /// </summary>
        public int ReceiptOption { get; set; }
        public string ReceiptEmail { get; set; }
        public bool IsDeleted { get; set; }
    }
}
