/*
 * Customer look-ups by id or by search type and text; the search's row limit defaults to 500.
 */
using System.Collections.Generic;
using MelriVik.Omni.Domain.DataModel.Base.Retail;

namespace MelriVik.Omni.Domain.Services.Pos.Customers
{
    public interface ICustomerRepository
    {
        Customer CustomerGetByCustomerId(string customerId);
        List<Customer> CustomerSearch(CustomerSearchType searchType, string searchString, int maxNumberOfRowsReturned = 500);
    }
}
