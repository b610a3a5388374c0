namespace MelriVik.Omni.Domain.DataModel.Pos.TenderTypes
{
    /// <summary>
    /// What a tender type does, numbered as the store's tender types store it.
    /// </summary>
    public enum TenderTypeFunction
    {
        None,
        OfflinePayment,
        OnlinePayment,
        EftPayment = OnlinePayment,
        Type_Currency,
        Type_Gift,
        Type_Points
    }
}
