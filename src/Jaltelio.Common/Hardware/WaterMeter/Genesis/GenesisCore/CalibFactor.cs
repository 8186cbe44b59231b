/*
 * Holds one channel's raw meter calibration factor and converts between that raw value and a
 * factor relative to the configured default. The raw value starts at the default and changes
 * through SetMeterRawCalibFactor or BuildMeterCalibFactor. GetRelativeCalibFactor reads it back as
 * a ratio to the default.
 */
using System;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisConfig.Const;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisCore
{
    public class CalibFactor
    {
        public int Channel { get; }
        public string RegisterToStoreCalibFactor { get; }
        /// <summary>
        /// Starts false, and nothing in this class sets it; callers set it themselves.
        /// </summary>
        public bool IsCalculated;
        private ushort _meterRawCalibFactor = MeterConfig.CalibrationDefault;

        //--------------------------------------------------------------------------------------------------------------
        //------------------ public interface --------------------------------------------------------------------------
        //--------------------------------------------------------------------------------------------------------------
        public CalibFactor(int channel, string registerToStoreCalibFactor)
        {
            Channel = channel;
            RegisterToStoreCalibFactor = registerToStoreCalibFactor;
            IsCalculated = false;
        }
        public void BuildMeterCalibFactor(double relativeCalibFactor)
        {
            try
            {
                // Scales the current raw value, not the default, so repeated calls compound. E.g.
                // raw 1000 times 1.05 gives 1050. Math.Round here rounds midpoints to even.
                var fullCalibFactor = Math.Round(relativeCalibFactor * GetMeterRawCalibFactor(), 0);

                // A result outside 0..65535 makes the conversion throw, and the catch rethrows it
                // with the original kept as the inner exception.
                _meterRawCalibFactor = Convert.ToUInt16(fullCalibFactor);
            }
            catch (Exception e)
            {
                throw new Exception("Unable to set calibration factor", e);
            }
        }

        public double GetRelativeCalibFactor()
        {
            double relativeCalibFactor = GetMeterRawCalibFactor();
            var d = GetMeterRawCalibFactorDefault();
            if (d != 0)
            {
                // E.g. a raw 1050 over a default of 1000 gives 1.05, which undoes what
                // BuildMeterCalibFactor applied.
                relativeCalibFactor = relativeCalibFactor / d;
            }
            else
            {
                throw new ApplicationException("Default calibration factor row value is 0");
            }
            return relativeCalibFactor;
        }

        public ushort GetMeterRawCalibFactorDefault()
        {
            return MeterConfig.CalibrationDefault;
        }

        public void SetMeterRawCalibFactor(ushort meterRawCalibFactor)
        {
            _meterRawCalibFactor = meterRawCalibFactor;
        }

        public ushort GetMeterRawCalibFactor()
        {
            return _meterRawCalibFactor;
        }
    }
}
