using System;
using System.Collections.Generic;
using System.Globalization;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.DataPackages.MeasurementRecords;
using Jaltelio.Common.Utils.Crc16Ccitt;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.Protocols.StreamingProtocol
{
    public class StreamingDecoder
    {
        #region constants
        private const double MilliLitersToQmFactor = 1e-6;                          // [m³] <- [ml]
        private const double DefaultVolumeScaleRawPerMl = 1024;                     // [ ] 
        /// <summary>
        /// Equals MilliLitersToQmFactor / DefaultVolumeScaleRawPerMl: 1e-6 / 1024 = 9.765625e-10 m³
        /// per raw count.
        /// </summary>
        private const double DefaultVolumeFactorRawToQm = 9.765625e-10;             // [m³] <- [raw]
        /// <summary>
        /// 2^32, the range of the raw accumulated volume counter.
        /// </summary>
        private const double MaxAccuVolumeRaw = 4.294967296e9;
        /// <summary>
        /// MaxAccuVolumeRaw times the default factor: 4294967296 * 9.765625e-10 = 4.194304 m³.
        /// </summary>
        private const double DefaultAccuDutOverflowVolumeCm = 4.194304;             // 262144 * 16 in L <- 2^^32
        /// <summary>
        /// 2^-16 s per tick, so raw 0x10000 (65536) gives 1 s. The tick counter wraps at 65536 s.
        /// </summary>
        private const double CpuTimeToSecondsFactor = 1.52587890625e-5;             // [s] <- [1/65536s]
        private const double CpuTimeOverflowS = 65536;                              // [s] <-> cpu interval
        private const double DisplayMlSetupDutOverflowVolumeCm = 1000;              // [L]
        private const double TofToSecondsFactor38Bit = 3.637978807091713e-12;       // [s] <- [1/2^38]      
        private const double AmplitudeToVoltFactor = 2.384185791015625e-10;         // [V] <- [1/2^32]      
        /// <summary>
        /// 2^-8, so raw 0x80 (128) gives a ratio of 0.5.
        /// </summary>
        private const double PulseWidthToRelFactor = 3.906250000000000e-3;          // [ ] <- [1/2^8]      
        #endregion
        
        private const UInt16 IsValidProtG = 1;
        private const UInt16 IsValidProtH = 0;
        private CalibrationRecord _dataCalibRec;
        private readonly FlowTestRecord _dataDefault;
        private readonly CalibrationRecord _rawDataDefault;
        private readonly FlowTestRecord _dataFlowTestRec;
        private string _rawMsgForCrc;

        public CalibrationRecord DataCalib;
        private readonly bool _ignoreCorruptedData;

        public StreamingDecoder(bool ignoreCorruptedData = true)
        {
            // The flow-test record is created once and refilled by each "@f" message. Fields are
            // left at these defaults until a message passes its CRC check.
            _dataDefault = new FlowTestRecord {VolumeCm = 0, OverflowVolumeCm = DisplayMlSetupDutOverflowVolumeCm, TimeS = 0, OverflowTimeS = CpuTimeOverflowS, Crc = 65535, IsValid = false};

            _rawDataDefault = new CalibrationRecord
            { Channel = 0, Validation = ushort.MaxValue, TotalTimeOfFlightS = 0, DeltaTimeOfFlightS = 0, VolumeScaleRawPerMl = DefaultVolumeScaleRawPerMl, VolumeFactorRawToQm = DefaultVolumeFactorRawToQm, DeltaVolumeRaw = 0, 
                DeltaVolumeQm = 0, AccuVolumeRaw = 0, VolumeCm = 0, OverflowVolumeCm = DefaultAccuDutOverflowVolumeCm, SampleIntervalS = 0, AmplitudeUpV = 0, AmplitudeDownV = 0, PulseWidthRatioUp = 0, 
                PulseWidthRatioDown = 0, TemperatureRaw = 20, TemperaturePowFactor = 1, TemperatureDegC = 20, TimeS = 0, OverflowTimeS = CpuTimeOverflowS, Crc = 65535, IsValid = false};

            // DataCalib starts as an empty record, not null.
            DataCalib = new CalibrationRecord { };
            _dataFlowTestRec = _dataDefault;
            _dataCalibRec = _rawDataDefault;
            _ignoreCorruptedData = ignoreCorruptedData;
        }

        public FlowTestRecord DataFlowTest { get; private set; }

        /// <summary>
        /// Returns true only when the message's tag is known and it passes its checks. Any
        /// exception, such as a missing field or bad hex, is swallowed and gives false. A record is
        /// published on failure only when _ignoreCorruptedData is false.
        /// </summary>
        public bool DecodeMsg(string rawMsg)
        {
            var result = false;

            try
            {
                // The CRC is taken over the message as received, so it is saved before newlines
                // are replaced.
                _rawMsgForCrc = rawMsg;
                // A trailing newline becomes a space, so the CRC field parses without it.
                rawMsg = rawMsg.Replace('\n', ' ');
                var field = rawMsg.Split(' ');

                switch (field[(int)ProtGsubString.ProtType])
                {
                    case "@f":
                        result = DecodeProtocolF(field);
                        if (result || !_ignoreCorruptedData)
                            DataFlowTest = _dataFlowTestRec;
                        break;

                    case "@g":
                        result = DecodeProtocolG(ref _dataCalibRec, field);
                        if (result || !_ignoreCorruptedData)
                            DataCalib = _dataCalibRec;
                        break;

                    case "@h":
                        result = DecodeProtocolH(ref _dataCalibRec, field);
                        if (result || !_ignoreCorruptedData)
                            DataCalib = _dataCalibRec;
                        break;

                    default:
                        break;
                }

            }
            catch (Exception)
            {
                // ignored
            }

            return result;
        }

        /// <summary>
        /// Field positions after splitting on spaces. Index 0 is the tag.
        /// </summary>
        private enum ProtFsubString
        {
            ProtType = 0,
            DisplayVolume = 1,
            CpuTime = 2,
            Crc = 3
        }

        private enum ProtGsubString
        {
            ProtType = 0,
            ChanNo = 1,
            Validation = 2,
            Dtof = 3,
            RawDVolume = 4,
            AccuVolume = 5,
            VolumeScale = 6,
            SampleInterval = 7,
            AmplitudeUp = 8,
            AmplitudeDown = 9,
            PulseWidthRatioUp = 10,
            PulseWidthRatioDown = 11,
            RawTemperature = 12,
            TemperatureScale = 13,
            CpuTime = 14,
            Crc = 15
        }

        private enum ProtHsubString
        {
            ProtType = 0,
            ChanNo = 1,
            Validation = 2,
            Ttof = 3,
            Dtof = 4,
            RawDVolume = 5,
            AccuVolume = 6,
            VolumeScale = 7,
            SampleInterval = 8,
            AmplitudeUp = 9,
            AmplitudeDown = 10,
            RawTemperature = 11,
            TemperatureScale = 12,
            CpuTime = 13,
            Crc = 14
        }

        /// <summary>
        /// Checks the CRC, then converts the displayed volume and CPU time. On a CRC mismatch the
        /// volume and time fields keep their earlier values.
        /// </summary>
        private bool DecodeProtocolF(IList<string> field)
        {
            _dataFlowTestRec.DecodedTime = DateTimeOffset.UtcNow;
            _dataFlowTestRec.IsValid = true;

            // The last four characters are the hex CRC field itself and are left out of the
            // checksum. A message shorter than four characters throws here, which DecodeMsg turns
            // into false.
            var lengthOfCrcFragment = _rawMsgForCrc.Length - 4;
            var rawMsgForCrcAsByteArray = new byte[lengthOfCrcFragment];

            for (var i = 0; i < lengthOfCrcFragment; i++)
                rawMsgForCrcAsByteArray[i] = (byte)_rawMsgForCrc[i];

            // The saved text is used once per message and is cleared after hashing.
            _rawMsgForCrc = null;
            var crcCalculated = Crc16Ccitt.CalculateMsb1021(rawMsgForCrcAsByteArray);

            _dataFlowTestRec.Crc = ushort.Parse(field[(int)ProtFsubString.Crc], NumberStyles.HexNumber);
            
            if (crcCalculated != _dataFlowTestRec.Crc)
            {
                _dataFlowTestRec.IsValid = false;
                return false;
            }

            _dataFlowTestRec.IsValid = true;

            // Displayed volume is in ml: raw 0x3E8 (1000) gives 0.001 m³.
            _dataFlowTestRec.VolumeCm = int.Parse(field[(int)ProtFsubString.DisplayVolume], NumberStyles.AllowHexSpecifier) * MilliLitersToQmFactor;
            _dataFlowTestRec.TimeS = uint.Parse(field[(int)ProtFsubString.CpuTime], NumberStyles.AllowHexSpecifier) * CpuTimeToSecondsFactor;
            return _dataFlowTestRec.IsValid;
        }

        private bool DecodeProtocolG(ref CalibrationRecord dataProtGRec, IList<string> field)
        {
            dataProtGRec.DecodedTime = DateTimeOffset.UtcNow;
            dataProtGRec.IsValid = false;

            // Same CRC span as in DecodeProtocolF: the whole message except its last four
            // characters.
            var lengthOfCrcFragment = _rawMsgForCrc.Length - 4;
            var rawMsgForCrcAsByteArray = new byte[lengthOfCrcFragment];

            for (var i = 0; i < lengthOfCrcFragment; i++)
                rawMsgForCrcAsByteArray[i] = (byte)_rawMsgForCrc[i];

            _rawMsgForCrc = null;
            var crcCalculated = Crc16Ccitt.CalculateMsb1021(rawMsgForCrcAsByteArray);

            dataProtGRec.Crc = ushort.Parse(field[(int)ProtGsubString.Crc], NumberStyles.HexNumber);
            dataProtGRec.Channel = ushort.Parse(field[(int)ProtGsubString.ChanNo], NumberStyles.HexNumber);
            dataProtGRec.Validation = ushort.Parse(field[(int)ProtGsubString.Validation], NumberStyles.HexNumber);
            
            if (crcCalculated != dataProtGRec.Crc || IsValidProtG != dataProtGRec.Validation) return false;

            dataProtGRec.IsValid = true;

            // Delta time of flight is a signed count of 2^-38 s units.
            dataProtGRec.DeltaTimeOfFlightS = int.Parse(field[(int)ProtGsubString.Dtof], NumberStyles.AllowHexSpecifier) * TofToSecondsFactor38Bit;
            dataProtGRec.DeltaVolumeRaw = uint.Parse(field[(int)ProtGsubString.RawDVolume], NumberStyles.AllowHexSpecifier);
            var volumeScaleRawPerMl = uint.Parse(field[(int)ProtGsubString.VolumeScale], NumberStyles.AllowHexSpecifier);
            // A scale of 0 would make the factor below divide by zero, so the default of 1024
            // counts per ml is used.
            dataProtGRec.VolumeScaleRawPerMl =  (volumeScaleRawPerMl != 0) ? volumeScaleRawPerMl : DefaultVolumeScaleRawPerMl;     // 0 if not valid;
            dataProtGRec.VolumeFactorRawToQm = MilliLitersToQmFactor / dataProtGRec.VolumeScaleRawPerMl;
            // Volume at which the 32-bit accumulated counter wraps. At 1024 counts per ml this is
            // 4.194304 m³.
            dataProtGRec.OverflowVolumeCm = MaxAccuVolumeRaw * dataProtGRec.VolumeFactorRawToQm;
            dataProtGRec.DeltaVolumeQm = dataProtGRec.DeltaVolumeRaw * dataProtGRec.VolumeFactorRawToQm;
            dataProtGRec.AccuVolumeRaw = uint.Parse(field[(int)ProtGsubString.AccuVolume], NumberStyles.AllowHexSpecifier);
            dataProtGRec.VolumeCm = dataProtGRec.AccuVolumeRaw * dataProtGRec.VolumeFactorRawToQm;

            dataProtGRec.SampleIntervalS = uint.Parse(field[(int)ProtGsubString.SampleInterval], NumberStyles.AllowHexSpecifier) * CpuTimeToSecondsFactor;
            dataProtGRec.AmplitudeUpV = uint.Parse(field[(int)ProtGsubString.AmplitudeUp], NumberStyles.AllowHexSpecifier) * AmplitudeToVoltFactor;
            dataProtGRec.AmplitudeDownV = uint.Parse(field[(int)ProtGsubString.AmplitudeDown], NumberStyles.AllowHexSpecifier) * AmplitudeToVoltFactor;
            dataProtGRec.PulseWidthRatioUp = uint.Parse(field[(int)ProtGsubString.PulseWidthRatioUp], NumberStyles.AllowHexSpecifier) * PulseWidthToRelFactor;
            dataProtGRec.PulseWidthRatioDown = uint.Parse(field[(int)ProtGsubString.PulseWidthRatioDown], NumberStyles.AllowHexSpecifier) * PulseWidthToRelFactor;
            // Parsed as a signed int, so hex values at or above 0x80000000 become negative
            // temperatures.
            dataProtGRec.TemperatureRaw = int.Parse(field[(int)ProtGsubString.RawTemperature], NumberStyles.AllowHexSpecifier);
            dataProtGRec.TemperaturePowFactor = uint.Parse(field[(int)ProtGsubString.TemperatureScale], NumberStyles.AllowHexSpecifier);
            // Raw is fixed-point with TemperaturePowFactor fraction bits: raw 0x500 (1280) with
            // scale 6 gives 1280 / 64 = 20 °C.
            dataProtGRec.TemperatureDegC = dataProtGRec.TemperatureRaw / Math.Pow(2, dataProtGRec.TemperaturePowFactor);
            dataProtGRec.TimeS = uint.Parse(field[(int)ProtGsubString.CpuTime], NumberStyles.AllowHexSpecifier) * CpuTimeToSecondsFactor;
            return true;
        }

        private bool DecodeProtocolH(ref CalibrationRecord dataProtHRec, IList<string> field)
        {
            dataProtHRec.DecodedTime = DateTimeOffset.UtcNow;
            dataProtHRec.IsValid = false;

            var lengthOfCrcFragment = _rawMsgForCrc.Length - 4;
            var rawMsgForCrcAsByteArray = new byte[lengthOfCrcFragment];

            for (var i = 0; i < lengthOfCrcFragment; i++)
                rawMsgForCrcAsByteArray[i] = (byte)_rawMsgForCrc[i];

            _rawMsgForCrc = null;
            var crcCalculated = Crc16Ccitt.CalculateMsb1021(rawMsgForCrcAsByteArray);

            dataProtHRec.Crc = ushort.Parse(field[(int)ProtHsubString.Crc], NumberStyles.HexNumber);
            dataProtHRec.Channel = ushort.Parse(field[(int)ProtHsubString.ChanNo], NumberStyles.HexNumber);
            dataProtHRec.Validation = ushort.Parse(field[(int)ProtHsubString.Validation], NumberStyles.HexNumber);

            // The CRC and validation results reject the record only when _ignoreCorruptedData is
            // true. Otherwise the record is decoded and marked valid whatever they show.
            if (_ignoreCorruptedData && (crcCalculated != dataProtHRec.Crc || dataProtHRec.Validation != IsValidProtH))
                return false;

            dataProtHRec.IsValid = true;

            dataProtHRec.TotalTimeOfFlightS = int.Parse(field[(int)ProtHsubString.Ttof], NumberStyles.AllowHexSpecifier) * TofToSecondsFactor38Bit;
            dataProtHRec.DeltaTimeOfFlightS = int.Parse(field[(int)ProtHsubString.Dtof], NumberStyles.AllowHexSpecifier) * TofToSecondsFactor38Bit;

            // The unscaled time-of-flight counts are kept next to the seconds values.
            dataProtHRec.RAWTotalTimeOfFlight = int.Parse(field[(int)ProtHsubString.Ttof], NumberStyles.AllowHexSpecifier);
            dataProtHRec.RAWDeltaTimeOfFlight = int.Parse(field[(int)ProtHsubString.Dtof], NumberStyles.AllowHexSpecifier);

            dataProtHRec.DeltaVolumeRaw = uint.Parse(field[(int)ProtHsubString.RawDVolume], NumberStyles.AllowHexSpecifier);
            var volumeScaleRawPerMl = uint.Parse(field[(int)ProtHsubString.VolumeScale], NumberStyles.AllowHexSpecifier);
            // A scale of 0 falls back to 1024 counts per ml, which avoids dividing by zero below.
            dataProtHRec.VolumeScaleRawPerMl = (volumeScaleRawPerMl != 0) ? volumeScaleRawPerMl : DefaultVolumeScaleRawPerMl;  // 0 if not valid;
            dataProtHRec.VolumeFactorRawToQm = MilliLitersToQmFactor / dataProtHRec.VolumeScaleRawPerMl;
            dataProtHRec.DeltaVolumeQm = dataProtHRec.DeltaVolumeRaw * dataProtHRec.VolumeFactorRawToQm;
            dataProtHRec.AccuVolumeRaw = uint.Parse(field[(int)ProtHsubString.AccuVolume], NumberStyles.AllowHexSpecifier);
            dataProtHRec.VolumeCm = dataProtHRec.AccuVolumeRaw * dataProtHRec.VolumeFactorRawToQm;
            dataProtHRec.SampleIntervalS = uint.Parse(field[(int)ProtHsubString.SampleInterval], NumberStyles.AllowHexSpecifier) * CpuTimeToSecondsFactor;

            dataProtHRec.AmplitudeUpV = uint.Parse(field[(int)ProtHsubString.AmplitudeUp], NumberStyles.AllowHexSpecifier) * AmplitudeToVoltFactor;
            dataProtHRec.AmplitudeDownV = uint.Parse(field[(int)ProtHsubString.AmplitudeDown], NumberStyles.AllowHexSpecifier) * AmplitudeToVoltFactor;
            dataProtHRec.TemperatureRaw = int.Parse(field[(int)ProtHsubString.RawTemperature], NumberStyles.AllowHexSpecifier);
            dataProtHRec.TemperaturePowFactor = uint.Parse(field[(int)ProtHsubString.TemperatureScale], NumberStyles.AllowHexSpecifier);
            // Same fixed-point rule as for "@g": raw / 2^scale, so raw 1280 with scale 6 gives 20
            // °C.
            dataProtHRec.TemperatureDegC = dataProtHRec.TemperatureRaw / Math.Pow(2, dataProtHRec.TemperaturePowFactor);
            dataProtHRec.TimeS = uint.Parse(field[(int)ProtHsubString.CpuTime], NumberStyles.AllowHexSpecifier) * CpuTimeToSecondsFactor;
            return true;
        }
    }
}
