/*
 * Wraps the synchronous customer repository in async methods. Each call runs the repository method
 * on a thread-pool task through Task.Run and awaits it, so the caller's thread is not held while
 * it searches or fetches by id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MelriVik.Omni.Domain.DataModel.Base.Retail;

namespace MelriVik.Omni.Domain.Services.Pos.Customers
{
    public class CustomerService
    {
        private ICustomerRepository iRepository;

        public CustomerService(ICustomerRepository iRepository)
        {
            this.iRepository = iRepository;
        }

        public async Task<List<Customer>> CustomerSearchAsync(CustomerSearchType searchType, string searchString, int maxNumberOfRowsReturned)
        {
            return await Task.Run(() => iRepository.CustomerSearch(searchType, searchString, maxNumberOfRowsReturned));
        }

        public async Task<Customer> CustomerGetByIdAsync(string customerId)
        {
            return await Task.Run(() => iRepository.CustomerGetByCustomerId(customerId));
        }
    }
}
