namespace Infrastructure.Devices.Printer.Base
{
    /// <summary>
    /// Values are explicit and have gaps, so keep them fixed; stored settings may hold these
    /// numbers.
    /// </summary>
    public enum PrinterTypes
    {
        NavPrint = 0,
        Demo = 3,
        PedPrint = 4,
        ZebraLinkOSBluetooth = 5,
        EpsonEposBluetooth = 6,
        EpsonEposNetwork = 7,
        ZebraLinkOSNetwork = 8,
        SeltetecBluetooth = 9,
        SunmiBuiltIn = 10
    }
}
