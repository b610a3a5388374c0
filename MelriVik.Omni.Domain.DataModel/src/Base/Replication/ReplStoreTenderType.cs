/*
 * Holds one tender type setup for a store as replicated: ids and name, change and over-tender
 * settings, rounding, and flags for voiding, under-tender, drawer, returns, mobile POS and foreign
 * currency.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    public class ReplStoreTenderType
    {
        public string StoreID { get; set; }
        public string TenderTypeId { get; set; }
        public string OmniTenderTypeId { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// TenderFunction and RoundingMethode are plain ints; nothing here maps them to named
        /// values.
        /// </summary>
        public int TenderFunction { get; set; }
        public bool CountingRequired { get; set; }
        public string ChangeTenderId { get; set; }
        public string AboveMinimumTenderId { get; set; }
        /// <summary>
        /// The decimal amounts here are 0 on a new instance until set.
        /// </summary>
        public decimal MinimumChangeAmount { get; set; }
        public int RoundingMethode { get; set; }
        public decimal Rounding { get; set; }
        public bool AllowVoiding { get; set; }
        public bool AllowOverTender { get; set; }
        public decimal MaximumOverTenderAmount { get; set; }
        public bool AllowUnderTender { get; set; }
        public bool OpenDrawer { get; set; }
        public bool ReturnAllowed { get; set; }
        public bool ValidOnMobilePOS { get; set; }
        public bool ForeignCurrency { get; set; }
        public bool IsDeleted { get; set; }
    }
}
