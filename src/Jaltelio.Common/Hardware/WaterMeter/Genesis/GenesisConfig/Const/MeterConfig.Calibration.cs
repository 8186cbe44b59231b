namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisConfig.Const
{
    /// <summary>
    /// With the default 100% tolerance, an acceptable factor ranges from 0 to 31250, that is 15625
    /// plus or minus 15625.
    /// </summary>
    public static partial class MeterConfig
    {
        /// <summary>
        /// Number of calibration channels, currently defaulted to 3.
        /// </summary>
        public const int CalibChannels = 3;

        /// <summary>
        /// Maximum deviation by percent from the nominal CalibrationDefault factor that is acceptable, default 100%.
        /// </summary>
        public const double DefaultMaxCalibFactorTolerancePercent = 100;
    }
}
