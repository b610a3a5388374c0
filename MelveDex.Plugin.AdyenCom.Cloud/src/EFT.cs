/*
 * Cloud EFT that takes all of its payment behaviour from EFTSwitch and only marks itself as
 * token-based.
 */
using MelveDex.Domain.EFT;
using MelveDex.Domain.ExternalAccessoryManagement;
using MelveDex.Plugin.AdyenCom.Switch;

namespace MelveDex.Plugin.AdyenCom.Cloud
{
    public class EFT : EFTSwitch, IEFT, IPayFeatureFlag, IPED, IPreAuth, IUpdatePreAuth, ICancelPreAuth
    {
        public EFT(IEAManagement eaManagement) : base(eaManagement)
        {

        }

        public override bool IsTokenEFT => true;
    }
}
