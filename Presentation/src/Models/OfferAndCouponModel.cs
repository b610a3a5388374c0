/*
 * Fetches the published offers for a loyalty card through a LoyaltyContactService, handing it a
 * LoyaltyContactRepository. Any exception is passed to the base model's UI exception handler
 * instead of being thrown to the caller.
 */
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using MelriVik.Omni.Domain.Services.Pos.LoyaltyContacts;
using MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.LoyaltyContacts;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;

namespace Presentation.Models
{
    public class OfferAndCouponModel : BaseModel
    {
        private LoyaltyContactService offerAndCouponService;
        private ILoyaltyContactRepository loyaltyContactRepository;

        public OfferAndCouponModel(Context context) : base(context, null, true)
        {
            // Each model instance creates its own service and repository, and the repository is
            // passed to the service on every fetch.
            offerAndCouponService = new LoyaltyContactService();
            loyaltyContactRepository = new LoyaltyContactRepository();
        }

        public async Task<List<PublishedOffer>> GetOfferAndCoupon(string cardId)
        {
            List<PublishedOffer> publishedOffers = null;
            try
            {
                publishedOffers = await offerAndCouponService.GetPublishedOffersAsync(loyaltyContactRepository, cardId, string.Empty);
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex, true);
            }
            // Null means the fetch threw and was already handled, so callers must check for null
            // before using the list.
            return publishedOffers;
        }
    }
}
