/*
 * Callback signatures for the connection, barcode and printing events of the accessory interfaces.
 */
namespace MelveDex.Domain.ExternalAccessoryManagement
{
    public delegate void ConnectionStatusChanged(ConnectionStatus status);

    public delegate void BarcodeEventHandler(string code, BarcodeType type);

    public delegate void PrintingStatus(string status);
}
