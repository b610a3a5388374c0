/*
 * Reads terminal and store setup from the local SQLite terminal repository through
 * TerminalService. Each failure is handed to HandleUIException and replaced by a fallback value.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using MelriVik.Omni.Domain.DataModel.Base.Setup;
using MelriVik.Omni.Domain.DataModel.Base.Setup.SpecialCase;
using MelriVik.Omni.Domain.Services.Pos.Terminals;
using Infrastructure.Data.SQLite.Pos.Terminals;
using MelriVik.Omni.Domain.Services.Pos;

namespace Presentation.Models
{
    public class TerminalModel: BaseModel
    {
        TerminalService terminalService;
        ILocalTerminalRepository localTerminalRepository;

        public TerminalModel(Context context): base(context)
        {
            this.terminalService = new TerminalService();
            this.localTerminalRepository = new TerminalRepository();
        }

        public Terminal GetTerminal(string terminalId)
        {
            Terminal terminal;
            try
            {
                terminal = terminalService.GetTerminal(localTerminalRepository, terminalId);
            }
            catch (Exception ex)
            {
                // The UnknownTerminal placeholder is assigned before the error is handled, so the
                // caller gets a terminal carrying the requested id even on failure.
                terminal = new UnknownTerminal(terminalId);
                HandleUIException(ex);
            }
            return terminal;
        }

        public List<Store> GetStores()
        {
            try
            {
                return terminalService.GetStores(localTerminalRepository);

            }
            catch (Exception ex)
            {
                HandleUIException(ex);
            }
            // Handled errors yield an empty store list rather than null.
            return new List<Store>();
        }

    }
}
