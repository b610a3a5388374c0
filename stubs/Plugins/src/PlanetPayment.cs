// Stand-in for the Planet Payment plugin (MelveDex.Plugin.PlanetPayment.Standard), which the first commit lacks: it behaves as the mock terminal.
namespace MelveDex.Plugin.PlanetPayment.Standard
{
    public class EAManagement : MelveDex.Plugin.Mock.EAManagement
    {
        public EAManagement(string id) : base("MelveDex.Plugin.PlanetPayment.Standard", id)
        {
        }
    }
}
