/*
 * Reads terminal and store setup held on the device: one terminal by id, a terminal count, and the
 * stores.
 */
using System.Collections.Generic;
using MelriVik.Omni.Domain.DataModel.Base.Setup;

namespace MelriVik.Omni.Domain.Services.Pos.Terminals
{
    public interface ILocalTerminalRepository
    {
        Terminal GetTerminal(string terminalId);
        int GetTerminalCount();
        List<Store> GetStores();
        Store GetStore(string storeId);
    }
}
