// Stand-in for the Softpay plugin (MelveDex.Plugin.Softpay.Droid), which the first commit lacks: it behaves as the mock terminal.
namespace MelveDex.Plugin.Softpay.Droid
{
    public class EAManagement : MelveDex.Plugin.Mock.EAManagement
    {
        public EAManagement(string id) : base("MelveDex.Plugin.Softpay.Droid", id)
        {
        }
    }
}
