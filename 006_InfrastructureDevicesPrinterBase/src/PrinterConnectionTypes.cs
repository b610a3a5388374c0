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
        Font = 3
    }
}
