// Stand-in for the Verifone Point plugin (MelveDex.Plugin.Verifone.Point.Standard), which the first commit lacks: it behaves as the mock terminal.
namespace MelveDex.Plugin.Verifone.Point.Standard
{
    public class EAManagement : MelveDex.Plugin.Mock.EAManagement
    {
        public EAManagement(string id) : base("MelveDex.Plugin.Verifone.Point.Standard", id)
        {
        }
    }
}
