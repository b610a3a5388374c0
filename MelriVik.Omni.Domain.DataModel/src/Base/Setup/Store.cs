/*
 * Describes a store with its culture name, currency, tax group and address; the constructor
 * creates an empty Address, while Currency starts null.
 */
using MelriVik.Omni.Domain.DataModel.Base.Retail;

namespace MelriVik.Omni.Domain.DataModel.Base.Setup
{
    public class Store
    {
        public string Id { get; set; }
        public string Description { get; set; }
        public string CultureName { get; set; }
        public Currency Currency { get; set; }
        public string TaxGroupId { get; set; }
        public Address Address { get; set; }

        public Store(string id)
        {
            Id = id;
            Address = new Address();
        }
    }
}
