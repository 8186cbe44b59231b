/*
 * The records StreamingDecoder fills from the LED lines: "@f" flow test, "@g"/"@h" calibration
 * (one channel each) and "@m" bend detection. The common fields come from MeasurementRecord, so
 * each record is an IMeasurementRecord the measurements take.
 */
using Jaltelio.Common.Metrology.Measurements;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.DataPackages.MeasurementRecords
{
    public class FlowTestRecord : MeasurementRecord
    {
    }

    public class CalibrationRecord : MeasurementRecord
    {
        public ushort Validation;
        public long RawTotalTimeOfFlight;
        public long RawDeltaTimeOfFlight;
        public double TotalTimeOfFlightS;
        public double DeltaTimeOfFlightS;
        public double VolumeScaleRawPerMl;
        public double VolumeFactorRawToQm;
        public double DeltaVolumeRaw;
        public double DeltaVolumeQm;
        public double AccuVolumeRaw;
        public double SampleIntervalS;
        public double AmplitudeUpV;
        public double AmplitudeDownV;
        public double PulseWidthRatioUp;
        public double PulseWidthRatioDown;
        public double TemperatureRaw;
        public double TemperaturePowFactor;
        public double TemperatureDegC;
    }

    public class BendDetectionRecord : MeasurementRecord
    {
        public enum StatusBendU0Enum
        {
            corrFactorReseted = 0,
            corrFactorActive = 1
        }

        public enum InstallationTypeEnum
        {
            HorizontalInstall = 0,
            VerticalInstall = 1
        }

        public StatusBendU0Enum StatusBendU0;
        public InstallationTypeEnum InstallationType;
        public double CorrectionFactor_percent;
        public double PreCorrectionVolumeRaw;
        public double PostCorrectionVolumeRaw;
    }
}
