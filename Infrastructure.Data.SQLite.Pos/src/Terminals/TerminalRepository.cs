/*
 * Reads terminals and stores from the local database through TerminalProvider and StoreProvider.
 * Each method opens its own Connection, which the using block disposes. Any exception raised while
 * reading is rethrown as POSSQLException with TerminalOrStoreError, with the original as the inner
 * exception. A terminal or store that comes back null is raised with the same code. GetTerminal
 * loads the terminal first and then its full store on the same connection.
 */
using System.Collections.Generic;
using Infrastructure.Data.SQLite.Pos.DB;
using MelriVik.Omni.Domain.DataModel.Base.Setup;
using MelriVik.Omni.Domain.Services.Pos.Terminals;

namespace Infrastructure.Data.SQLite.Pos.Terminals
{
    /// <summary>
    /// Reads the replicated terminal and stores. A missing terminal or store is an error.
    /// </summary>
    public class TerminalRepository : ILocalTerminalRepository
    {
        public Terminal GetTerminal(string terminalId)
        {
            Terminal terminal;
            try
            {
                using (Connection conn = new Connection())
                {
                    terminal = new TerminalProvider().Get(conn, terminalId);
                    if (terminal != null)
                    {
                        // Only the Id of the Store set by the terminal provider is used here; the
                        // whole object is then replaced by the store read by that id, and a null
                        // result falls to the check below.
                        terminal.Store = new StoreProvider().Get(conn, terminal.Store.Id);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new POSSQLException(SQLStatusCode.TerminalOrStoreError, ex);
            }
            // These checks sit outside the try, so their exception is not wrapped a second time by
            // the catch.
            if (terminal == null || terminal.Store == null)
            {
                throw new POSSQLException(SQLStatusCode.TerminalOrStoreError);
            }
            return terminal;
        }

        public int GetTerminalCount()
        {
            try
            {
                using (Connection conn = new Connection())
                {
                    return (int)new TerminalProvider().Count(conn);
                }
            }
            catch (Exception ex)
            {
                throw new POSSQLException(SQLStatusCode.TerminalOrStoreError, ex);
            }
        }

        public List<Store> GetStores()
        {
            try
            {
                using (Connection conn = new Connection())
                {
                    return new StoreProvider().GetAll(conn);
                }
            }
            catch (Exception ex)
            {
                throw new POSSQLException(SQLStatusCode.TerminalOrStoreError, ex);
            }
        }

        public Store GetStore(string storeId)
        {
            Store store;
            try
            {
                using (Connection conn = new Connection())
                {
                    store = new StoreProvider().Get(conn, storeId);
                }
            }
            catch (Exception ex)
            {
                throw new POSSQLException(SQLStatusCode.TerminalOrStoreError, ex);
            }
            // As in GetTerminal, the null check follows the try so the bare TerminalOrStoreError
            // reaches the caller without an inner exception.
            if (store == null)
            {
                throw new POSSQLException(SQLStatusCode.TerminalOrStoreError);
            }
            return store;
        }
    }
}
