namespace MelveDex.Domain.ExternalAccessoryManagement
{
    /// <summary>
    /// The plugins report a working link as Online, INITIALIZED or Connected and a closed one as
    /// TERMINATED, NOT_INITIALIZED or Disconnected; each group is one value.
    /// </summary>
    public enum ConnectionStatus
    {
        Unknown = 0,
        Connected = 1,
        Online = Connected,
        INITIALIZED = Connected,
        Success = Connected,
        Disconnected = 2,
        TERMINATED = Disconnected,
        NOT_INITIALIZED = Disconnected,
        ConnectionError = 3
    }

    public enum BarcodeType
    {
        OneDimensional = 0,
        Barcode = OneDimensional,
        TwoDimensional = 1,
        QrCode = 2,
        QRCODE = QrCode
    }

    public enum ScanMode
    {
    }

    public enum ReadType
    {
        Barcode
    }

    public enum InterfaceTypes
    {
        EFT,
        Printing,
        BarcodeReader,
        Reader
    }

    public enum EAMProperties
    {
        StoreName,
        StoreNumber,
        MerchantNumber
    }

    /// <summary>
    /// Bitmaps are Android bitmaps; the plugins name that Graphic, ANDROID or Android.
    /// </summary>
    public enum BitmapType
    {
        Android = 0,
        ANDROID = Android,
        Graphic = Android
    }

    /// <summary>
    /// Steps reported through PrintingStatus as text; 001 and 018 each name their own.
    /// </summary>
    public enum PrintingProcess
    {
        SetAbsolutePath,
        PrintRunning,
        PrintingFinished,
        PrintBitmap,
        PrintBitmapRunning,
        PrintPaperReceipt,
        PrinterListenerError,
        PrinterListenerSuccessful,
        START,
        INIT,
        COMPETE,
        BITMAP,
        IMAGE,
        RECEIPT,
        Error,
        Success
    }

    public enum DataType
    {
        String = 0,
        Integer = 1,
        Decimal = 2,
        DateTime = 3,
        Date = DateTime,
        Boolean = 4,
        Bool = Boolean
    }

    /// <summary>
    /// Keys of the plugins' settings. A plugin's description and release date carry several names.
    /// </summary>
    public enum SettingType
    {
        Description = 0,
        PluginDescription = Description,
        SampleDescription = Description,
        ReleaseDate = 1,
        Date = ReleaseDate,
        ReleaseDateOfCurrentPluginVersion = ReleaseDate,
        CloudModificationEndpoint = 2,
        EnvironmentPrefix = 3,
        TerminalAPIEndpoint = 4,
        APIKey = 5,
        MerchantAccount = 6,
        AutomaticPrintingOnTerminal = 7,
        RequireCardholderSignatureOnRefundReceipts = 8,
        CONTACTLESS_CARD_VERIFICATION = 9,
        MerchantId = 10,
        ReceiptLineWidth = 11,
        UserFieldOnReceipts = 12,
        ListenPort = 13,
        POIID = 14
    }
}
