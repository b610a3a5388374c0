/*
 * Looks up customers through the remote service. The id, email, name and phone wrappers each fix a
 * search type and forward to CustomerSearch, which packs its arguments into one body and posts it
 * to the CustomerSearch path through the inherited PostData.
 */
namespace MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.Customers
{
    using System.Collections.Generic;
    using System.Linq;
    using MelriVik.Omni.Domain.DataModel.Base.Retail;
    using MelriVik.Omni.Domain.Services.Pos.Customers;
    using MelriVik.Omni.Infrastructure.Data.Omniservice.Base;

    /// <summary>
    /// Repository for all Customer-related web service operations.
    /// </summary>
    public class CustomerRepository : BaseRepository, ICustomerRepository
    {
        #region ICustomerRepository Members

        public Customer CustomerGetByCustomerId(string customerId)
        {
            // Takes the first hit of a customer-number search, or the default value when the
            // returned list is empty.
            return CustomerSearch(CustomerSearchType.CustomerNo, customerId).FirstOrDefault();
        }

        public List<Customer> CustomerSearchByEmail(string email)
        {
            return CustomerSearch(CustomerSearchType.Email, email);
        }

        public List<Customer> CustomerSearchByName(string name)
        {
            return CustomerSearch(CustomerSearchType.Name, name);
        }

        public List<Customer> CustomerSearchByPhoneNumber(string phoneNumber)
        {
            return CustomerSearch(CustomerSearchType.PhoneNumber, phoneNumber);
        }

        /// <summary>
        /// The four wrappers never pass a row limit, so they always use the default of 500.
        /// </summary>
        public List<Customer> CustomerSearch(CustomerSearchType searchType, string searchString, int maxNumberOfRowsReturned = 500)
        {
            const string PATH = "CustomerSearch";
            // The anonymous type takes its property names from these parameter names, so renaming
            // a parameter also renames the field sent in the body.
            var body = new { searchType, searchString, maxNumberOfRowsReturned };

            return PostData<List<Customer>>(body, PATH);
        }
        #endregion
    }
}
