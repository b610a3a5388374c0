// Stand-in for the Adyen Local plugin (MelveDex.Plugin.AdyenCom.Local), which the first commit lacks: it behaves as the mock terminal.
namespace MelveDex.Plugin.AdyenCom.Local
{
    public class EAManagement : MelveDex.Plugin.Mock.EAManagement
    {
        public EAManagement(string id) : base("MelveDex.Plugin.AdyenCom.Local", id)
        {
        }
    }
}
