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
        SunmiBuiltIn = 10,

        // The names the drivers and the print model use for the types above.
        PedPrinter = PedPrint,
        Ped = PedPrint,
        LinkOSWifi = ZebraLinkOSBluetooth,
        ZebraBluetooth = ZebraLinkOSBluetooth,
        LinkOSTCP = ZebraLinkOSNetwork,
        ZebraTcp = ZebraLinkOSNetwork,
        Epson_EPOS_Mobile = EpsonEposBluetooth,
        EpsonEposBT = EpsonEposBluetooth,
        Epson_EPOS_TCP = EpsonEposNetwork,
        Epson = EpsonEposNetwork,
        Seltetec_UPOS = SeltetecBluetooth,
        Uppos = SeltetecBluetooth,
        // The demo printer has no driver: the print model shows its receipts on screen.
        PinPadPrinter = Demo
    }
}
