/*
 * Sets up a name search and turns a tapped result into the customer of the current sale.
 * OnCreateView creates the two models, binds the search button to Search and gives the adapter
 * AddToSale as its tap handler. Search and AddToSale use the models, so they only work after the
 * view has been created. AddToSale asks TransactionModel for a retail transaction before attaching
 * the customer, then brings back the sale screen.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using Presentation.Activities.Base;
using Presentation.Activities.RetailPos;
using Presentation.Adapters;
using Presentation.Models;
using Presentation.Utils.Utils;

namespace Presentation.Activities.CustomerSearch
{
    /// <summary>
    /// Searches customers by name; the tapped customer is put on the sale (a new one when none is
    /// open) and the sale screen opens.
    /// </summary>
    public class CustomerSearchFragment : PosFragment
    {
        private CustomerModel customerModel;
        private TransactionModel transactionModel;
        private CustomerSearchAdapter adapter;
        private EditText searchText;

        public static CustomerSearchFragment NewInstance()
        {
            return new CustomerSearchFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            customerModel = new CustomerModel(Activity);
            transactionModel = new TransactionModel(Activity);

            View view = ViewUtils.Inflate(inflater, Resource.Layout.fragment_customer_search, null);
            searchText = view.FindViewById<EditText>(Resource.Id.customerSearchText);
            view.FindViewById<Button>(Resource.Id.customerSearchButton).Click += (sender, args) => Search();

            adapter = new CustomerSearchAdapter(AddToSale);
            var list = view.FindViewById<RecyclerView>(Resource.Id.customerSearchList);
            list.SetLayoutManager(new LinearLayoutManager(Activity));
            list.SetAdapter(adapter);
            return view;
        }

        private async void Search()
        {
            // Blank or whitespace-only text starts no search and leaves the earlier results in the
            // list.
            if (!string.IsNullOrWhiteSpace(searchText.Text))
            {
                // The text is trimmed before it is sent, and the adapter's items are replaced by
                // the new results.
                adapter.SetItems(await customerModel.CustomerSearch(searchText.Text.Trim(), CustomerSearchType.Name));
            }
        }

        private async void AddToSale(Customer customer)
        {
            // When CreateRetailTransaction returns false, the customer is not added and this
            // screen stays open.
            if (!await transactionModel.CreateRetailTransaction())
            {
                return;
            }
            transactionModel.AddCustomerToTransaction(customer);

            Intent intent = new Intent();
            intent.SetClass(Activity, typeof(RetailPosActivity));
            // SingleTop together with ClearTop brings an existing sale screen to the front and
            // closes the screens above it, instead of stacking another sale screen.
            intent.AddFlags(ActivityFlags.SingleTop);
            intent.AddFlags(ActivityFlags.ClearTop);
            StartActivity(intent);
        }
    }
}
