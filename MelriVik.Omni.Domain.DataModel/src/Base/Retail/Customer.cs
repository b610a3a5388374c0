/*
 * Represents a customer with name parts, currency, address, contact fields and tax and receipt
 * settings; the constructor takes only the id.
 */
using MelriVik.Omni.Domain.DataModel.Base.Setup;

namespace MelriVik.Omni.Domain.DataModel.Base.Retail
{
    public class Customer
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string NamePrefix { get; set; }
        public string NameSuffix { get; set; }
        public Currency Currency { get; set; }
        public bool IsBlocked { get; set; }
        public Address Address { get; set; }
        public string Url { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// InclTax and ReceiptOption are plain ints; nothing here maps them to named values.
        /// </summary>
        public int InclTax { get; set; }
        public string TaxGroup { get; set; }
        public int ReceiptOption { get; set; }
        public string ReceiptEmail { get; set; }

        /// <summary>
        /// Only Id is set; Currency and Address stay null until assigned.
        /// </summary>
        public Customer(string id)
        {
            Id = id;
        }
    }
}
