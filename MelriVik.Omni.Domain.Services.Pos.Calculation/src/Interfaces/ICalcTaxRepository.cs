/*
 * Contract returning the VAT percentage for a business and VAT code.
 */
namespace MelriVik.Omni.Domain.Services.Pos.Calculation.Interfaces
{
    public interface ICalcTaxRepository
    {
        decimal VATGet(string busCode, string vatCode);
    }
}
