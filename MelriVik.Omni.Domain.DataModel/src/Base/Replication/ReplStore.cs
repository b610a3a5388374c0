/*
 * Holds one store record as replicated: address parts, phone, currency and culture names, profile
 * and tax group, a default customer account with its flag, coordinates and a deletion flag.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    public class ReplStore
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Street { get; set; }
        public string ZipCode { get; set; }
        public string City { get; set; }
        public string County { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string Phone { get; set; }
        public string Currency { get; set; }
        public string CultureName { get; set; }
        public string FunctionalityProfile { get; set; }
        public string TaxGroup { get; set; }
        public string DefaultCustomerAccount { get; set; }
        public bool UserDefaultCustomerAccount { get; set; }
        /// <summary>
        /// Latitute and Longitude are decimals, so an unset position reads as 0, not null.
        /// </summary>
        public decimal Latitute { get; set; }
        public decimal Longitude { get; set; }
        public bool IsDeleted { get; set; }
    }
}
