/*
 * Fixed calibration defaults: a default calibration value, the channel count, and a tolerance
 * limit in percent.
 */
namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisConfig.Const
{
    public static partial class MeterConfig
    {
        public const ushort CalibrationDefault = 0X3D09;
    }
}
