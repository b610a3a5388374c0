/*
 * Tells a promotion from a loyalty benefit; PublishedOffer keeps it in Code.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Retail
{
    public enum OfferDiscountType
    {
        Promotion,
        LoyaltyBenefit
    }
}
