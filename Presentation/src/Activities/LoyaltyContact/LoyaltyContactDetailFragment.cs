/*
 * Shows one member contact's scheme, points, name, first address, email and profiles. A single
 * button toggles whether a contact is on the current transaction. The button label is chosen from
 * AppData.Transaction when the view is built. A click either creates a transaction and attaches
 * the contact, attaches the contact to an existing transaction, or removes the attached contact,
 * and then navigates to match. The contact is handed over through NewInstance, not through
 * fragment arguments.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using Android.Widget;
using Presentation.Adapters;
using Presentation.Activities.Base;
using MelriVik.Omni.Domain.DataModel.Loyalty.Members;
using Presentation.Utils;
using Presentation.Models;
using Presentation.Utils.Utils;
using Presentation.Dialogs;
using Presentation.Activities.CustomerDetail;
using MelriVik.Omni.Domain.DataModel.Loyalty.Setup;
using System;
using Google.Android.Material.TextField;
using MelriVik.Omni.Domain.DataModel.Base.Customers;
using MelriVik.Omni.Domain.DataModel.Base.Setup;
using MelriVik.Omni.GUIExtensions.Android.PopupInfo;

namespace Presentation.Activities.LoyaltyContact
{
    public class LoyaltyContactDetailFragment : PosFragment, View.IOnClickListener
    {
        /// <summary>
        /// Set only by NewInstance and never written to a Bundle. OnCreateView guards against it
        /// being null.
        /// </summary>
        MemberContact loyaltyContact;
        TransactionModel transactionModel;
        private Views.ColoredButton addToTransactionButton;

        public static LoyaltyContactDetailFragment NewInstance(MemberContact contact)
        {
            LoyaltyContactDetailFragment fragment = new LoyaltyContactDetailFragment();
            fragment.loyaltyContact = contact;
            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Created in each OnCreateView so it is bound to the current host activity.
            transactionModel = new TransactionModel(Activity);

            View view = ViewUtils.Inflate(inflater, Resource.Layout.LoyaltyContactDetail_Layout, null);

            if (loyaltyContact != null)
            {
                view.FindViewById<TextView>(Resource.Id.LoyaltyContactDetail_CardSchemeTextView).Text = loyaltyContact.Account.Scheme.Description;

                // The points value is formatted with the activity's decimal format and then
                // inserted into the localized points template.
                view.FindViewById<TextView>(Resource.Id.LoyaltyContactDetail_PointsTextView).Text = string.Format(GetString(Resource.String.LoyaltyContact_Points_Text),
                    loyaltyContact.FormatPoints(Utils.Utils.DecimalUtils.GetDecimalFormat(Activity)));
                view.FindViewById<TextView>(Resource.Id.LoyaltyContactDetail_NameTextView).Text = loyaltyContact.Name;

                // Only the first address is shown. With no addresses the field keeps its layout
                // default.
                if (loyaltyContact.Addresses.Count > 0)
                    view.FindViewById<TextView>(Resource.Id.LoyaltyContactDetail_AddressTextView).Text = loyaltyContact.Addresses[0].FormatAddress;
                
                view.FindViewById<TextView>(Resource.Id.LoyaltyContactDetail_EmailTextView).Text = loyaltyContact.Email;


                // Profile descriptions are joined one per line. For example, profiles Gold and
                // Staff give "Gold", newline, "Staff", newline. TrimEnd then strips the trailing
                // newline characters before display.
                string profiles = string.Empty;
                foreach (Profile profile in loyaltyContact.Profiles)
                {
                    profiles += profile.Description + System.Environment.NewLine;
                }

                if (string.IsNullOrEmpty(profiles))
                {
                    view.FindViewById(Resource.Id.LoyaltyContactDetail_ProfilesTextView);
                }
                else
                {
                    view.FindViewById<TextView>(Resource.Id.LoyaltyContactDetail_ProfilesTextView).Text = profiles.TrimEnd(System.Environment.NewLine.ToCharArray());
                }
            }

            // The button is wired even when the contact is null, so its label still reflects the
            // transaction state.
            addToTransactionButton = view.FindViewById<Views.ColoredButton>(Resource.Id.LoyaltyContactDetail_AddToTransactionButton);
            addToTransactionButton.SetOnClickListener(this);
            SetAddToTransactionButton();

            return view;
        }
        /// <summary>
        /// Mirrors the branches in OnClick. The label says add when there is no transaction or no
        /// contact on it, and remove when a contact is already attached.
        /// </summary>
        private void SetAddToTransactionButton()
        {
            if (AppData.Transaction == null || AppData.Transaction.LoyaltyContact == null)
                addToTransactionButton.SetText(Resource.String.LoyaltyContact_AddToTransaction_Text);
            else
                addToTransactionButton.SetText(Resource.String.LoyaltyContact_RemoveFromTransaction_Text);
        }

        /// <summary>
        /// async void to match the listener signature; nothing waits for it to complete.
        /// </summary>
        public async void OnClick(View v)
        {
            if (v.Id == Resource.Id.LoyaltyContactDetail_AddToTransactionButton)
            {
                if (AppData.Transaction == null)
                {
                    if (AppData.Transaction == null)
                    {
                        // If creating the retail transaction fails, the handler stops without
                        // attaching the contact or navigating.
                        if (!await transactionModel.CreateRetailTransaction())
                        {
                            return;
                        }
                        // RetailHomeActivity is brought forward and everything above it is
                        // cleared. The POS screen is then started on top of it.
                        Intent intent = new Intent();
                        intent.SetClass(Activity, typeof(Presentation.Activities.RetailHome.RetailHomeActivity));
                        intent.AddFlags(ActivityFlags.SingleTop);
                        intent.AddFlags(ActivityFlags.ClearTop);
                        StartActivity(intent);
                    }

                    // The contact is attached to the new transaction and the POS screen opens, so
                    // the user lands on the sale.
                    transactionModel.AddLoyaltyContactToTransaction(loyaltyContact);
                    Intent intentPos = new Intent();
                    intentPos.SetClass(Activity, typeof(Presentation.Activities.RetailPos.RetailPosActivity));
                    intentPos.AddFlags(ActivityFlags.SingleTop);
                    intentPos.AddFlags(ActivityFlags.ClearTop);
                    StartActivity(intentPos);                    
                }
                else if(AppData.Transaction.LoyaltyContact == null)
                {
                    // A transaction exists without a contact: this contact is attached and the
                    // fragment goes back through the host activity. When the host is
                    // LoyaltyContactActivity, its back handling now sees a contact and opens the
                    // POS screen.
                    transactionModel.AddLoyaltyContactToTransaction(loyaltyContact);
                    Activity.OnBackPressed();
                }
                else
                {
                    // A contact is already attached: it is removed and the fragment goes back the
                    // same way. With the contact gone, LoyaltyContactActivity's back handling
                    // simply finishes.
                    transactionModel.RemoveLoyaltyContactFromTransaction();
                    Activity.OnBackPressed();
                }
            }
        }
    }
}
