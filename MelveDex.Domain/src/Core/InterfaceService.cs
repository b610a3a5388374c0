/*
 * Works out which services a plugin offers by type-testing its management object against IPrinter,
 * IBarcodeReader and IReader, and its EFT object against IPED and IPIS; the list is built
 * synchronously, in that check order after EFT, and handed back as an already completed task.
 */
using MelveDex.Domain.EFT;
using MelveDex.Domain.ExternalAccessoryManagement;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MelveDex.Core
{
    public static class InterfaceService
    {
        /// <summary>
        /// Lists the services a plugin offers, from the interfaces its EAManagement and EFT implement.
        /// </summary>
        public static Task<List<InterfaceTypes>> GetTypesAsync(IEAManagement eaManagement)
        {
            List<InterfaceTypes> types = new List<InterfaceTypes>();
            IEFT eft = eaManagement.GetEFT();
            // A null EFT object fails both type tests and adds no EFT entry; eaManagement itself
            // must not be null, since GetEFT is called on it.
            if (eft is IPED || eft is IPIS)
            {
                types.Add(InterfaceTypes.EFT);
            }
            if (eaManagement is IPrinter)
            {
                types.Add(InterfaceTypes.Printing);
            }
            if (eaManagement is IBarcodeReader)
            {
                types.Add(InterfaceTypes.BarcodeReader);
            }
            if (eaManagement is IReader)
            {
                types.Add(InterfaceTypes.Reader);
            }
            return Task.FromResult(types);
        }
    }
}
