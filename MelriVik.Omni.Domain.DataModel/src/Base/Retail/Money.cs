using System;
using System.Globalization;
using MelriVik.Omni.Domain.DataModel.Base.Setup;

namespace MelriVik.Omni.Domain.DataModel.Base.Retail
{
    /// <summary>
    /// An amount in a currency.
    /// </summary>
    public class Money
    {
        public decimal Value { get; set; }
        public Currency Currency { get; set; }

        /// <summary>
        /// For the JSON reader of the server replies (012's BaseRepository).
        /// </summary>
        private Money()
        {
        }

        public Money(decimal value, Currency currency)
        {
            Value = value;
            Currency = currency;
        }

        public Money(decimal value, string currencyCode) : this(value, new Currency(currencyCode))
        {
        }

        /// <summary>
        /// The amount as a receipt shows it: rounded to the currency's decimals, invariant culture.
        /// </summary>
        public string ValueFormattedForReceipt
        {
            get { return RoundForDisplay(false, null); }
        }

        public static Money operator +(Money left, Money right)
        {
            return new Money(left.Value + right.Value, left.Currency ?? right.Currency);
        }

        public static Money operator -(Money left, Money right)
        {
            return new Money(left.Value - right.Value, left.Currency ?? right.Currency);
        }

        public static explicit operator decimal(Money money)
        {
            return money.Value;
        }

        /// <summary>
        /// Rounds to the given decimals; a midpoint goes away from zero unless the method rounds
        /// down or up.
        /// </summary>
        public static decimal Round(decimal value, int decimals, CurrencyRoundingMethod roundingMethod)
        {
            var factor = (decimal)Math.Pow(10, decimals);
            switch (roundingMethod)
            {
                case CurrencyRoundingMethod.RoundDown:
                    return Math.Floor(value * factor) / factor;
                case CurrencyRoundingMethod.RoundUp:
                    return Math.Ceiling(value * factor) / factor;
                default:
                    return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
            }
        }

        /// <summary>
        /// The amount rounded to the currency's decimals, formatted with the given .NET number
        /// format (e.g. "N2"; null gives the plain number), with the currency's prefix and postfix
        /// when withCurrency is set.
        /// </summary>
        public string RoundForDisplay(bool withCurrency, string format)
        {
            var decimals = Currency?.DecimalPlaces ?? 2;
            var rounded = Round(Value, decimals, Currency?.AmountRoundingMethod ?? CurrencyRoundingMethod.RoundNearest);
            var text = rounded.ToString(format ?? "F" + decimals, CultureInfo.InvariantCulture);
            if (withCurrency && Currency != null)
                text = ((Currency.Prefix ?? string.Empty) + " " + text + " " + (Currency.Postfix ?? string.Empty)).Trim();
            return text;
        }
    }
}
