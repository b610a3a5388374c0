// Stand-in for the Verifone Global plugin (MelveDex.Plugin.Verifone.Global.Droid), which the first commit lacks: it behaves as the mock terminal.
namespace MelveDex.Plugin.Verifone.Global.Droid
{
    public class EAManagement : MelveDex.Plugin.Mock.EAManagement
    {
        public EAManagement(string id) : base("MelveDex.Plugin.Verifone.Global.Droid", id)
        {
        }
    }
}
