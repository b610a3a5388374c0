/*
 * Android payment entry point, created by EAManagement.GetEFT; every operation is inherited from
 * EFTSwitch.
 */
using MelveDex.Domain.ExternalAccessoryManagement;
using MelveDex.Plugin.Dalmero.iSMP.Switch;

namespace MelveDex.Plugin.Dalmero.iSMP.Droid
{
    public class EFT : EFTSwitch
    {
        /// <summary>
        /// eam must be an EAManagementSwitch, or the base constructor throws NotSupported.
        /// </summary>
        public EFT(IEAManagement eam) : base(eam)
        {
        }
    }
}
