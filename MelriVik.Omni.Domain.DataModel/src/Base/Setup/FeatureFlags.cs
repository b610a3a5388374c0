/*
 * Stores flag values as text keyed by flag name and reads them back as typed values. Each getter
 * looks up the name and returns the caller's default when the flag is absent. The bool and int
 * getters also return the default when the text does not parse.
 */
using System;
using System.Collections.Generic;

namespace MelriVik.Omni.Domain.DataModel.Base.Setup
{
    /// <summary>
    /// The terminal's feature flags, kept as text and read with a default for a flag that is not set.
    /// </summary>
    public class FeatureFlags
    {
        public Dictionary<FeatureFlagName, string> Flags { get; set; }

        public FeatureFlags()
        {
            Flags = new Dictionary<FeatureFlagName, string>();
        }

        public bool GetFlagBool(FeatureFlagName name, bool defaultValue)
        {
            // bool.TryParse accepts only "true" or "false" in any letter case, so text such as "1"
            // or "yes" yields defaultValue.
            if (Flags.TryGetValue(name, out string value) && bool.TryParse(value, out bool result))
                return result;
            return defaultValue;
        }

        public int GetFlagInt(FeatureFlagName name, int defaultValue)
        {
            if (Flags.TryGetValue(name, out string value) && int.TryParse(value, out int result))
                return result;
            return defaultValue;
        }

        public string GetFlagString(FeatureFlagName name, string defaultValue)
        {
            return Flags.TryGetValue(name, out string value) ? value : defaultValue;
        }
    }
}
