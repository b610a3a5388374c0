/*
 * Classifies a published offer; PublishedOffer keeps one of these four kinds in Type.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Retail
{
    public enum OfferType
    {
        Offer,
        Coupon,
        Campaign,
        SpecialOffer
    }
}
