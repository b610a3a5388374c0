namespace MelriVik.Omni.Domain.DataModel.Base.Printer
{
    /// <summary>
    /// High, Double and Big are the drivers' names for the one large size.
    /// </summary>
    public enum FontSize
    {
        Normal = 0,
        High = 1,
        Double = High,
        Big = High,
        Bold = 2
    }
}
