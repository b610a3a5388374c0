using MelveDex.Domain.EFT;
using System;

namespace MelveDex.Core
{
    public class CurrencyCodeService
    {
        public static CurrencyCodeService Instance { get; } = new CurrencyCodeService();

        /// <summary>
        /// Takes the alpha ("ISK") or numeric ("352") ISO code; anything else gives XXX.
        /// </summary>
        public CurrencyCode GetCurrencyCode(string code)
        {
            if (Enum.TryParse(code?.Trim(), true, out CurrencyCode currencyCode) && Enum.IsDefined(currencyCode))
            {
                return currencyCode;
            }
            return CurrencyCode.XXX;
        }
    }
}
