/*
 * A replicated terminal with its store, EFT and SFT ids, profile names, DefaultHospType and
 * HospTypeFilter, FeatureFlags and an IsDeleted flag.
 */
using MelriVik.Omni.Domain.DataModel.Base.Setup;

namespace MelriVik.Omni.Domain.DataModel.Pos.Replication
{
    public class ReplTerminal
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string StoreId { get; set; }
        public string EFTStoreId { get; set; }
        public string SFTTerminalId { get; set; }
        public string HardwareProfile { get; set; }
        public string VisualProfile { get; set; }
        public string FunctionalityProfile { get; set; }
        /// <summary>
        /// TerminalType is a plain integer code, and no enum here maps it.
        /// </summary>
        public int TerminalType { get; set; }
        public string HospTypeFilter { get; set; }
        public string DefaultHospType { get; set; }
        /// <summary>
        /// Features stays null unless set.
        /// </summary>
        public FeatureFlags Features { get; set; }
        public bool IsDeleted { get; set; }
    }
}
