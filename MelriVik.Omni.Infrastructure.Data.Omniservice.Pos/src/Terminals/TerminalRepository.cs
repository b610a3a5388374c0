using MelriVik.Omni.Domain.Services.Pos.Terminals;
using MelriVik.Omni.Infrastructure.Data.Omniservice.Base;

namespace MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.Terminals
{
    /// <summary>
    /// Repository for the terminal operations on the server.
    /// </summary>
    public class TerminalRepository : BaseRepository, IRemoteTerminalRepository
    {
        /// <summary>
        /// The last receipt number the server holds for the terminal; empty before its first sale.
        /// </summary>
        public string GetLastReceiptID(string terminalId)
        {
            return PostData<string>(new { terminalId }, "GetLastReceiptID");
        }
    }
}
