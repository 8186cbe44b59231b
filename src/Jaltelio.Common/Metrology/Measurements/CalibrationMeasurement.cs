/*
 * Adds a calibration factor to the base measurement: the final reference-to-device scale factor,
 * shifted by a required deviation, and a tolerance band around 1.0 to judge it.
 */
using System;

namespace Jaltelio.Common.Metrology.Measurements
{
    public class CalibrationMeasurement : BaseMeasurement
    {
        private const double CalibFactorRelativeDefault = 1.0;
        private double _calibFactorToleranceRelative = 0.05;
        public double CalibFactorTolerancePercent { get { return _calibFactorToleranceRelative * 100.0; } set { _calibFactorToleranceRelative = value / 100.0; } }
        /// <summary>
        /// Both bounds are inclusive; with the default 5 percent, 0.95 and 1.05 pass and 1.051
        /// fails.
        /// </summary>
        public bool IsCalibFactorInTolerance(double calibFactorToCheck) { return calibFactorToCheck <= (CalibFactorRelativeDefault + (_calibFactorToleranceRelative)) && calibFactorToCheck >= (CalibFactorRelativeDefault - (_calibFactorToleranceRelative)); }

        public CalibrationMeasurement(int slot, Type measurementRecordType, int intermediateUpdateTimeS, int channel) : base(slot, measurementRecordType, intermediateUpdateTimeS, channel)
        {
        }


        public double? CalculateCalibFactorRel(double RefVolumeCm, double? refTimeS = null, double reqDeviationPercent = 0)
        {
            // Example: scale factor 1.02 with reqDeviationPercent 2 gives 1.0404; it is null
            // whenever the final result stops before setting the scale factor.
            var correctorInPercent = 1.0 + (reqDeviationPercent / 100.0);

            var result = GetFinalMeasurementResult(RefVolumeCm, refTimeS);
            return result.ScaleFactorRefToDut * correctorInPercent;
        }
    }
}
