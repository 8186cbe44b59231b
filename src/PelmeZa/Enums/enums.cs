/*
 * Defines result codes with explicit integer values, so numbers passed across COM keep a fixed
 * meaning: MeterReadyResults runs 0 to 4 and LegacyCalibrationResult 0 to 5, and NotStarted and
 * Pending are both zero.
 */
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisCore;
using Jaltelio.Common.Hardware.WaterMeter.WaterMeterCore;
using Jaltelio.Common.Logic.SoftwareAccessHelper;

namespace PelmeZa.Enums
{
    public enum MeterReadyResults
    {
        NotStarted = 0,
        NoRecords = 1,
        OnlyInvalidRecords = 2,
        MixedInvalidRecords = 3,
        OnlyValidRecords = 4
    }

    public enum LegacyCalibrationResult
    {
        Pending = 0,
        Good = 1,
        BadIgnor = 2,
        BadRetry = 3,
        BadAbort = 4,
        CheckAllMeters = 5
    }
}
