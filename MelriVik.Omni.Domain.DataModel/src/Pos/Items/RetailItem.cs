/*
 * An item as a sale uses it, with its barcode, variants, unit, tax group and prices;
 * PriceCalculator and TaxCalculator take one.
 */
using System.Collections.Generic;
using MelriVik.Omni.Domain.DataModel.Base.Retail;

namespace MelriVik.Omni.Domain.DataModel.Pos.Items
{
    public class RetailItem
    {
        public string Id { get; set; }
        public string Description { get; set; }
        public Barcode Barcode { get; set; }
        public VariantRegistration SelectedVariant { get; set; }
        public List<VariantRegistration> Variants { get; set; }
        public UnitOfMeasure UnitOfMeasure { get; set; }
        public string TaxGroupId { get; set; }
        public Money Price { get; set; }
        public decimal UnitPrice { get; set; }
        public bool DiscountAllowed { get; set; }

        public RetailItem(string id)
        {
            Id = id;
            Variants = new List<VariantRegistration>();
            // Variants starts empty and discounts are allowed unless a caller clears the flag.
            // Barcode, SelectedVariant, UnitOfMeasure and Price stay null.
            DiscountAllowed = true;
        }
    }
}
