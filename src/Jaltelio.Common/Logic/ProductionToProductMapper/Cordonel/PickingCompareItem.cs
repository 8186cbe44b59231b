/*
 * Holds picking comparison values that are fixed at construction: meter size as a raw uint, a
 * frequency indicator, a pressure flag and an app id to version map.
 */
using System.Collections.Generic;

namespace Logic.ProductionToProductMapper.Cordonel
{
    public class PickingCompareItem
    {
        /// <summary>
        /// Stores the caller's dictionary reference, so later changes the caller makes show here.
        /// PulseModule, OrderCount and OrderAssignedCount are never assigned in this class and stay
        /// false and 0.
        /// </summary>
        public PickingCompareItem(uint meterSize, uint frequencyIndicator, bool pressurePresent, Dictionary<uint, uint> checkAppsIdVersion)
        {
            MeterSize = meterSize;
            FrequencyIndicator = frequencyIndicator;
            PressurePresent = pressurePresent;
            CheckAppsIdVersion = checkAppsIdVersion;
        }

        public uint MeterSize { get; private set; } 
        public uint FrequencyIndicator { get; private set; }
        public bool PressurePresent { get; private set; }
        public bool PulseModule { get; private set; }
		/// <summary>
		/// Key = AppId
		/// value = version
		/// </summary>
        public Dictionary<uint, uint> CheckAppsIdVersion { get; private set; }
        public uint OrderCount { get; private set; }
        public uint OrderAssignedCount { get; private set; }
        
    }
}
