/*
 * Describes a currency with decimal places, rounding methods and offsets, a symbol and display
 * prefix and postfix; FormatDecimal uses the decimals, prefix and postfix to turn an amount into
 * text.
 */
using System;
using System.Globalization;

namespace MelriVik.Omni.Domain.DataModel.Base.Setup
{
    /// <summary>
    /// A currency with its rounding rules.
    /// </summary>
    public class Currency
    {
        public string Id { get; set; }
        public string Description { get; set; }
        public int DecimalPlaces { get; set; }
        public CurrencyRoundingMethod SaleRoundingMethod { get; set; }
        public decimal RoundOffSales { get; set; }
        public CurrencyRoundingMethod AmountRoundingMethod { get; set; }
        public decimal RoundOffAmount { get; set; }
        public string Symbol { get; set; }
        public string Prefix { get; set; }
        public string Postfix { get; set; }

        public Currency(string id)
        {
            Id = id;
            // Two decimals is the starting value, so a currency built from an id alone formats
            // 12.5 as "12.50".
            DecimalPlaces = 2;
        }

        /// <summary>
        /// Formats an amount with the currency's decimals, prefix and postfix, e.g. "$ 12.50".
        /// </summary>
        public string FormatDecimal(decimal value)
        {
            // Rounds half away from zero, then formats with group separators: 1234.565 becomes
            // "1,234.57"; Math.Round throws when DecimalPlaces is below 0 or above 28.
            var text = Math.Round(value, DecimalPlaces, MidpointRounding.AwayFromZero).ToString("N" + DecimalPlaces, CultureInfo.InvariantCulture);
            // With Prefix "$" and no Postfix, Trim drops the trailing space, giving "$ 1,234.57".
            return ((Prefix ?? string.Empty) + " " + text + " " + (Postfix ?? string.Empty)).Trim();
        }
    }
}
