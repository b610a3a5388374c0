/*
 * Runs customer searches and lookups against a remote customer repository while a progress dialog
 * is on screen. Each method shows the dialog and awaits the service. Any failure goes to
 * HandleUIExceptionAsync, which logs it and awaits its error dialog. The method then dismisses the
 * progress dialog and returns the result, which is null after a failure.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using MelriVik.Omni.Domain.Services.Pos.Customers;
using MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.Customers;
using Presentation.Dialogs;

namespace Presentation.Models
{
    public class CustomerModel : BaseModel
    {
        private CustomerService service;

        public CustomerModel(Context context) : base(context)
        {
            service = new CustomerService(new CustomerRepository());
        }

        public async Task<List<Customer>> CustomerSearch(string searchString, CustomerSearchType searchType)
        {
            List<Customer> customers = null;
            PosProgressDialog dialog = new PosProgressDialog(Context);
            dialog.SetMessage(Context.Resources.GetString(Resource.String.CustomerDialogIsBeingSearched));
            dialog.Show();
            try
            {
                customers = await service.CustomerSearchAsync(searchType, searchString, 500);
            }
            catch (System.Exception ex)
            {
                // Awaited before Dismiss, so the error dialog appears while the progress dialog is
                // still open; customers stays null and is returned as the failure signal.
                await HandleUIExceptionAsync(ex);
            }
            dialog.Dismiss();
            return customers;
        }

        public async Task<Customer> CustomerGetById(string customerId)
        {
            Customer customer = null;
            PosProgressDialog dialog = new PosProgressDialog(Context);
            dialog.SetMessage(Context.Resources.GetString(Resource.String.CustomerSearchDialog));
            dialog.Show();
            try
            {
                customer = await service.CustomerGetByIdAsync(customerId);
            }
            catch (System.Exception ex)
            {
                // Same order as the search: the error dialog completes first, then the progress
                // dialog closes and null is returned.
                await HandleUIExceptionAsync(ex);
            }
            dialog.Dismiss();
            return customer;

        }
    }
}
