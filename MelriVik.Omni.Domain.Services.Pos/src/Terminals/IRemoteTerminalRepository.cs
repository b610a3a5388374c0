namespace MelriVik.Omni.Domain.Services.Pos.Terminals
{
    public interface IRemoteTerminalRepository
    {
        /// <summary>
        /// The last receipt id the back office holds for the terminal.
        /// </summary>
        string GetLastReceiptID(string terminalId);
    }
}
