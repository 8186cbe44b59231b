/*
 * Names the LED mode values, with Unknown set to -1, below all the others.
 */
namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisCore.Consts
{
    public enum LedMode
    {
        Unknown = -1,
        Off = 0,
        CalibData = 3,
        FlowTestData = 4,
        FlowTestAndCalibData = 6
    }
}
