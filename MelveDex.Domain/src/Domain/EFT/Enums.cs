namespace MelveDex.Domain.EFT
{
    /// <summary>
    /// The plugins name the same kinds differently (Sale, Purchase, PurchaseResponse...); each
    /// group is one value.
    /// </summary>
    public enum TransactionType
    {
        None = 0,
        NoTransaction = None,
        Other = None,
        Unknown = None,
        Sale = 1,
        Purchase = Sale,
        PurchaseResponse = Sale,
        Refund = 2,
        RefundResponse = Refund,
        Void = 3,
        ReversalResponse = Void
    }

    public enum AuthorizationStatus
    {
        NotDefined = 0,
        Unknown = NotDefined,
        Approved = 1,
        Declined = 2,
        Deny = Declined,
        Cancelled = 3
    }

    public enum ResultCode
    {
        Success = 0,
        Approved = Success,
        Failed = 1,
        Denied = Failed
    }

    public enum EFTVerificationMethod
    {
        Unknown = 0,
        ChipAccount,
        OnlinePin,
        Online_PIN = OnlinePin,
        OnlinePinAndSignature,
        OfflinePin,
        OfflinePinAndSignature,
        Signature,
        Contactless
    }

    public enum TenderType
    {
        Unknown = 0,
        DebitCard,
        CreditCard,
        MasterCard,
        Visa
    }

    public enum ReceiptType
    {
        Customer,
        Merchant,
        Batch
    }

    /// <summary>
    /// Standard is the small print of 018 and Double the large print of 009.
    /// </summary>
    public enum TextSize
    {
        Normal = 0,
        Small = 1,
        Standard = Small,
        Medium = 2,
        Large = 3,
        Double = Large
    }

    public enum TextWeight
    {
        Normal,
        Bold
    }

    public enum ParamName
    {
        amountBreakdown,
        transactionId,
        applicationName,
        transactionType,
        TotalAmount,
        TaxAmount,
        CurrencyCode
    }

    /// <summary>
    /// ISO 4217 codes: the name is the alpha code and the value the numeric one.
    /// </summary>
    public enum CurrencyCode
    {
        XXX = 999,
        ISK = 352,
        DKK = 208,
        NOK = 578,
        SEK = 752,
        EUR = 978,
        GBP = 826,
        USD = 840,
        CHF = 756,
        PLN = 985,
        CAD = 124,
        AUD = 36
    }
}
