namespace MelriVik.Omni.Domain.DataModel.Base.Setup
{
    /// <summary>
    /// How amounts in a currency are rounded (numbered as the currency setup stores them).
    /// </summary>
    public enum CurrencyRoundingMethod
    {
        RoundNearest,
        RoundDown,
        RoundUp
    }
}
