namespace Infrastructure.Devices.Printer.Base
{
    /// <summary>
    /// Base printers report None unless a driver overrides ConnectionType.
    /// </summary>
    public enum PrinterConnectionTypes
    {
        None = 0,
        Bluetooth = 1,
        Network = 2,
        Font = 3,

        // The names the drivers and the print model use. Internal is a built-in printer that
        // needs no address; the PED printer connects with a font path; the Bixolon driver
        // (USB) connects by its Bluetooth address.
        Internal = None,
        BlueTooth = Bluetooth,
        USB = Bluetooth,
        Tcp = Network,
        TCP = Network,
        IP = Network,
        External = Font,
        Com = Font
    }
}
