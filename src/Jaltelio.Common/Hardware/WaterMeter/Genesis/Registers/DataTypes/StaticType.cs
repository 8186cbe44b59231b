/*
 * Wraps the statictype text of a register description and reports whether the register takes part
 * in restoration. Only "static" and "approximate" count. "dynamic", "infrequentlyupdated", null
 * and any other text return false.
 */
namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers.DataTypes
{
    public struct StaticType 
    {
        public string StaticTypeValue;
        public const string StaticTypeFieldIdentifier = "statictype";
        private const string UnknownAccess = null;

        
        /// <summary>
        /// When restore static data, re-send the values from the first file (along with any dynamic data from drive files).
        /// </summary>
        public const string RestoreRequired = "static";

        /// <summary>
        /// When static data restoration is needed, and system either already has the static data or driven files include the data, then no action is needed.
        /// One example would be R_GF_METER_SIZE - it can be read from the first file or from the register, but the values are equal.
        /// Otherwise request static should be updated with approximation - e.g. R_GF_SAMPLE_RATE may be achieved with systems dependent approximation values
        /// </summary>
        public const string ReadBackApproximated = "approximate";

        /// <summary>
        /// Does not care - do not write that configuration
        /// e.g., power mon values
        /// </summary>
        public const string RestoreDenied = "dynamic";

        /// <summary>
        /// Do not run, during system boot, power mon static data restoration (and do not include it in any history/backup files).
        /// e.g.  power mon configuration
        /// </summary>
        public const string RestoreUnpredictable = "infrequentlyupdated";

        public bool CheckRestoreCapability()
        {
            // Ordinal, case-sensitive comparison, so "Static" returns false. A default-constructed
            // struct holds null and also returns false.
            return StaticTypeValue == RestoreRequired || StaticTypeValue == ReadBackApproximated;
        }

        public StaticType(string staticType)
        {
            // Stores the text exactly as given, with no trimming or case folding.
            StaticTypeValue = staticType;
        }
    }
}
