/*
 * Ties a terminal id to a store, a staff member, a type and feature flags; only Features is
 * created by the constructor.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Setup
{
    public class Terminal
    {
        public string Id { get; set; }
        public Store Store { get; set; }
        public Staff Staff { get; set; }
        public TerminalType TerminalType { get; set; }
        public FeatureFlags Features { get; set; }

        public Terminal(string id)
        {
            Id = id;
            Features = new FeatureFlags();
        }
    }
}
