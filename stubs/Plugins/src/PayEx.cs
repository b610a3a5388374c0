// Stand-in for the PayEx iSMP plugin (MelveDex.Plugin.PayEx.iSMP.Droid), which the first commit lacks: it behaves as the mock terminal.
namespace MelveDex.Plugin.PayEx.iSMP.Droid
{
    public class EAManagement : MelveDex.Plugin.Mock.EAManagement
    {
        public EAManagement(string id) : base("MelveDex.Plugin.PayEx.iSMP.Droid", id)
        {
        }
    }
}
