/*
 * Lists a member contact's published offers and coupons in a RecyclerView, with a progress bar
 * shown while they load. Offers are fetched by the contact's first card id only when the contact
 * has none cached. The fetched list is stored back on the contact, so later views of this page
 * reuse it. Tapping an item opens a dialog. For an offer, the positive button toggles its Selected
 * flag and refreshes the list; for any other type, the dialog has only an OK button.
 */
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Android.Widget;
using AndroidX.AppCompat.App;
using Presentation.Activities.Base;
using MelriVik.Omni.Domain.DataModel.Loyalty.Members;
using Presentation.Utils.Utils;
using Presentation.Adapters;
using Presentation.Models;
using System.Collections.Generic;
using MelriVik.Omni.Domain.DataModel.Base.Retail;

namespace Presentation.Activities.LoyaltyContact
{
    public class LoyaltyContactOfferAndCouponFragment : PosFragment
    {
        MemberContact loyaltyContact;
        OfferAndCouponModel offerAndCouponModel;
        RecyclerView list;
        LoyaltyContactOfferAndCouponAdapter adapter;
        private ProgressBar progressIndicator;

        public static LoyaltyContactOfferAndCouponFragment NewInstance(MemberContact contact)
        {
            var fragment = new LoyaltyContactOfferAndCouponFragment();
            fragment.loyaltyContact = contact;
            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            offerAndCouponModel = new OfferAndCouponModel(Activity);

            View view = ViewUtils.Inflate(inflater, Resource.Layout.LoyaltyContactOfferAndCouponList_Fragment, null);

            adapter = new LoyaltyContactOfferAndCouponAdapter(publishedOffer =>
            {
                AlertDialog.Builder dialog = new AlertDialog.Builder(Activity);
                dialog.SetTitle(publishedOffer.Description);
                dialog.SetMessage(publishedOffer.Details);
                if (publishedOffer.Type == OfferType.Offer)
                {
                    dialog.SetNegativeButton(Resource.String.LoyaltyContact_Offer_NoThanks_Text, delegate { });
                    // The positive label reflects the current state: an unselected offer invites
                    // selection, and a selected one shows that it is selected. Pressing either
                    // button flips the flag.
                    int positiveText = !publishedOffer.Selected ? Resource.String.LoyaltyContact_Offer_IWant_Text : Resource.String.LoyaltyContact_Offer_OfferSelected_Text;
                    dialog.SetPositiveButton(positiveText, delegate
                    {
                        // The flag is changed on the PublishedOffer object held by the contact's
                        // cached list. NotifyDataSetChanged then redraws the rows.
                        publishedOffer.Selected = !publishedOffer.Selected;
                        adapter.NotifyDataSetChanged();
                    });
                }
                else
                {
                    dialog.SetPositiveButton(Resource.String.LoyaltyContact_Button_Ok_Text, delegate { });
                }
                dialog.Show();
            });
            list = view.FindViewById<RecyclerView>(Resource.Id.LoyaltyContactDetail_OfferAndCoupon_List);
            list.SetLayoutManager(new LinearLayoutManager(Activity));
            // Tells the RecyclerView that its own size does not depend on the adapter's contents.
            list.HasFixedSize = true;
            list.AddItemDecoration(new DefaultItemDecoration(Resources.GetDimensionPixelSize(Resource.Dimension.default_item_spacing)));
            list.SetAdapter(adapter);
            progressIndicator = view.FindViewById<ProgressBar>(Resource.Id.LoyaltyContactDetail_ProgressIndicator);

            LoadPublishedOffers();

            return view;
        }

        private async void LoadPublishedOffers()
        {
            ShowLoadingIndicator(true);
            // Null and empty both count as not loaded, so a contact that has no offers triggers a
            // fetch every time.
            if (loyaltyContact.PublishedOffers == null || loyaltyContact.PublishedOffers.Count == 0)
            {
                List<PublishedOffer> publishedOffers = await offerAndCouponModel.GetOfferAndCoupon(loyaltyContact.Cards[0].Id);
                // A null result leaves both the adapter and the contact's cache unchanged. The
                // progress bar is still hidden afterwards.
                if (publishedOffers != null)
                {
                    loyaltyContact.PublishedOffers = publishedOffers;
                    SetItems(publishedOffers);
                }
            }
            else
            {
                SetItems(loyaltyContact.PublishedOffers);
            }
            ShowLoadingIndicator(false);
        }

        private void SetItems(List<PublishedOffer> publishedOffers)
        {
            adapter.SetItems(Activity, publishedOffers);
        }

        private void ShowLoadingIndicator(bool show)
        {
            // The list and the progress bar are switched as a pair, so exactly one of them is
            // visible.
            if (show)
            {
                list.Visibility = ViewStates.Gone;
                progressIndicator.Visibility = ViewStates.Visible;
            }
            else
            {
                list.Visibility = ViewStates.Visible;
                progressIndicator.Visibility = ViewStates.Gone;
            }
        }
    }
}
