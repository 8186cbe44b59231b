/*
 * Parses one space-separated text record, checks its trailing CRC-16 against the text before it,
 * and converts the hex fields into engineering values. DecodeMsg picks the record type from the
 * first token. It fills one of the cached working records through the matching DecodeProtocol
 * method and exposes a copy of it through DataFlowTest, DataCalib or DataBendDetectTest. The
 * working records start as defaults built in the constructor and are reused across calls on one
 * instance. Fields that a record type does not send keep their earlier or default values. The
 * ProtXsubString enums give each field's token index.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.DataPackages.MeasurementRecords;
using Jaltelio.Common.Utils.Crc16Ccitt;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.Protocols.StreamingProtocol
{
	public class StreamingDecoder
	{
		private readonly BendDetectionRecord _bendDetectionDefault;
		private readonly FlowTestRecord _flowTestDefault;
		private readonly CalibrationRecord _calibrationDefault;
		private CalibrationRecord _dataCalibRec;
		private FlowTestRecord _dataFlowTestRec;
		private BendDetectionRecord _dataBendDetectRec;
		private readonly bool _ignoreCorruptedData;

		/// <summary>
		/// Scales a raw volume count to VolumeCm: 1,000,000 counts give 1.0.
		/// </summary>
		private const double MilliLitersToCmFactor = 1e-6;
		/// <summary>
		/// Equals 1/65536, so a CPU time of 0x00010000 decodes to 1.0 s.
		/// </summary>
		private const double CpuTimeToSecondsFactor = 1.52587890625E-5;
		/// <summary>
		/// A full 32-bit CPU time, 2^32 counts times 1/65536 s, spans 65536 s; this is the value
		/// reported as OverflowTimeS.
		/// </summary>
		private const double CpuTimeOverflowS = 65536d;
		private const double LitersPerSecondToCmPerHourFactor = 3.6;
		private const double DefaultVolumeScaleRawPerMl = 1024d;
		/// <summary>
		/// Equals 1e-6 / 1024, the factor that DecodeProtocolG and DecodeProtocolH compute when the
		/// volume scale is the default 1024.
		/// </summary>
		private const double DefaultVolumeFactorRawToCm = 9.765625e-10;
		/// <summary>
		/// Largest 32-bit accumulated count, 2^32 - 1. Multiplied by the volume factor it gives
		/// OverflowVolumeCm, for example 4294967295 × 9.765625e-10 ≈ 4.194304, which is the default
		/// below.
		/// </summary>
		private const double MaxGenesisAccuVolumeRaw = 4.294967295e9;
		private const double DefaultAccuDutOverflowVolumeCm = 4.194303999023437d;
		private const double DisplayMlSetupDutOverflowVolumeCm = 1000d;
		/// <summary>
		/// Equals 2^-38 s per count: a raw 0x00100000 (2^20) gives 2^-18 s, about 3.81e-6 s.
		/// </summary>
		private const double TofToSecondsFactor38Bit = 3.637978807091713e-12;
		private const double AmplitudeToVoltFactor = 2.384185791015625e-10;
		/// <summary>
		/// Equals 1/256, so a raw pulse width of 0x80 gives a ratio of 0.5.
		/// </summary>
		private const double PulseWidthToRelFactor = 0.00390625;

		public StreamingDecoder(bool ignoreCorruptedData = true)
		{
			// Start values for each record type. A record that has never been decoded reports
			// IsValid false and Crc 0xFFFF.
			_bendDetectionDefault = new BendDetectionRecord
			{
				TimeS = 0.0,
				OverflowTimeS = CpuTimeOverflowS,
				Crc = 0xFFFF,
				IsValid = false,
				StatusBendU0 = BendDetectionRecord.StatusBendU0Enum.corrFactorReseted,
				InstallationType = BendDetectionRecord.InstallationTypeEnum.HorizontalInstall,
				CorrectionFactor_percent = 0.0,
				PreCorrectionVolumeRaw = 0.0,
				PostCorrectionVolumeRaw = 0.0
			};
			_flowTestDefault = new FlowTestRecord
			{
				VolumeCm = 0d,
				OverflowVolumeCm = DisplayMlSetupDutOverflowVolumeCm,
				TimeS = 0d,
				OverflowTimeS = CpuTimeOverflowS,
				Crc = 0xFFFF,
				IsValid = false
			};
			_calibrationDefault = new CalibrationRecord
			{
				Channel = 0,
				Validation = 0xFFFF,
				TotalTimeOfFlightS = 0d,
				DeltaTimeOfFlightS = 0d,
				VolumeScaleRawPerMl = DefaultVolumeScaleRawPerMl,
				VolumeFactorRawToQm = DefaultVolumeFactorRawToCm,
				DeltaVolumeRaw = 0d,
				DeltaVolumeQm = 0d,
				AccuVolumeRaw = 0d,
				VolumeCm = 0d,
				OverflowVolumeCm = DefaultAccuDutOverflowVolumeCm,
				SampleIntervalS = 0d,
				AmplitudeUpV = 0d,
				AmplitudeDownV = 0d,
				PulseWidthRatioUp = 0d,
				PulseWidthRatioDown = 0d,
				TemperatureRaw = 20d,
				TemperaturePowFactor = 1d,
				TemperatureDegC = 20d,
				TimeS = 0.0,
				OverflowTimeS = CpuTimeOverflowS,
				Crc = 0xFFFF,
				IsValid = false
			};
			// The working records begin as these defaults. The public properties stay null until a
			// record of their type is accepted.
			_dataFlowTestRec = _flowTestDefault;
			_dataCalibRec = _calibrationDefault;
			_dataBendDetectRec = _bendDetectionDefault;
			_ignoreCorruptedData = ignoreCorruptedData;
		}

		/// <summary>
		/// Each stays null until a message of its type passes the checksum, or until one arrives
		/// while corrupted data is not ignored. Later messages of other types never clear it.
		/// </summary>
		public CalibrationRecord DataCalib { get; private set; }
		public FlowTestRecord DataFlowTest { get; private set; }
		public BendDetectionRecord DataBendDetectTest { get; private set; }

		/// <summary>
		/// Returns true only when the CRC token matches the checksum of the text before it.
		/// Decoding happens after result is set, so a parse failure inside a DecodeProtocol method
		/// still returns true. An unknown prefix computes the CRC but fills no record.
		/// </summary>
		public bool DecodeMsg(string rawMsg)
		{
			var result = false;
			try
			{
				// Newlines count as separators. If the text ends with a separator, the last token
				// is empty, the CRC parse throws, and the call returns false with nothing decoded.
				rawMsg = rawMsg.Replace('\n', ' ');
				var substrings = rawMsg.Split(' ');

				// Rebuilds the checked text from every token except the last, each followed by one
				// space, so the checksum also covers the separator before the CRC. For "@f
				// 000F4240 00010000 1A2B" the checked text is "@f 000F4240 00010000 " and the CRC
				// token is "1A2B".
				var str = "";
				for (var i = 0; i < substrings.Length - 1; i++)
				{
					str += substrings[i];
					str += " ";
				}
				var length = str.Length;
				var msg = new byte[length];
				for (var i = 0; i < length; i++)
				{
					// Each char is cut to its low 8 bits, so only single-byte characters reach the
					// checksum unchanged.
					msg[i] = (byte)str[i];
				}
				var calculatedCrc = Crc16Ccitt.CalculateMsb1021(msg, 0, 0);
				// A token that is not hex, or that exceeds 0xFFFF, throws here and is caught
				// below, returning false.
				var decodedCrc = ushort.Parse(substrings[substrings.Length - 1], NumberStyles.HexNumber);
				result = calculatedCrc == decodedCrc;

				// IsValid is set before decoding, so a record accepted despite a bad CRC is still
				// marked invalid. When corrupted data is ignored and the CRC fails, the public
				// property is not assigned. The properties get copies of the working records, so
				// a record already handed out is not changed by later messages.
				switch (substrings[0])
				{
					case "@m":
						_dataBendDetectRec.IsValid = result;
						if (!_ignoreCorruptedData || result)
						{
							DecodeProtocolM(ref _dataBendDetectRec, substrings);
							DataBendDetectTest = (BendDetectionRecord)_dataBendDetectRec.Clone();
						}
						break;

					case "@f":
						_dataFlowTestRec.IsValid = result;
						if (!_ignoreCorruptedData || result)
						{
							DecodeProtocolF(ref _dataFlowTestRec, substrings);
							DataFlowTest = (FlowTestRecord)_dataFlowTestRec.Clone();
						}
						break;

					case "@g":
						_dataCalibRec.IsValid = result;
						if (!_ignoreCorruptedData || result)
						{
							DecodeProtocolG(ref _dataCalibRec, substrings);
							DataCalib = (CalibrationRecord)_dataCalibRec.Clone();
						}
						break;

					// @h also fills the calibration record, so DataCalib may hold either layout.
					// Fields that @h does not send, such as the pulse width ratios, keep whatever
					// the record held before.
					case "@h":
						_dataCalibRec.IsValid = result;
						if (!_ignoreCorruptedData || result)
						{
							DecodeProtocolH(ref _dataCalibRec, substrings);
							DataCalib = (CalibrationRecord)_dataCalibRec.Clone();
						}
						break;
				}
			}
			catch (Exception)
			{
				// ignored
			}

			// Exceptions from parsing, from indexing past the tokens or from a null message are
			// swallowed above, so this method never throws. A failure inside a DecodeProtocol
			// method also leaves the public property unassigned.
			return result;
		}

		/// <summary>
		/// Reads every field, the CRC included, from the fixed token positions in ProtMsubString
		/// rather than from the end of the message.
		/// </summary>
		private static void DecodeProtocolM(ref BendDetectionRecord dataBendTestRec, IList<string> fields)
		{
			dataBendTestRec.DecodedTime = DateTimeOffset.UtcNow;
			dataBendTestRec.Crc = ushort.Parse(fields[(int)ProtMsubString.Crc], NumberStyles.HexNumber);

			// Status and installation codes are cast to the enums without range checks, so an
			// unknown code yields an unnamed enum value.
			dataBendTestRec.StatusBendU0 = (BendDetectionRecord.StatusBendU0Enum)uint.Parse(fields[(int)ProtMsubString.Status],
				NumberStyles.AllowHexSpecifier);
			dataBendTestRec.InstallationType = (BendDetectionRecord.InstallationTypeEnum)uint.Parse(
				fields[(int)ProtMsubString.Installation], NumberStyles.AllowHexSpecifier);
			// The factor equals 100/32768: a raw 0x8000 gives 100.0 and 0x4000 gives 50.0.
			dataBendTestRec.CorrectionFactor_percent = uint.Parse(fields[(int)ProtMsubString.Factor], NumberStyles.AllowHexSpecifier) *
													   0.00305175781250;
			// Hex parsed into int is two's complement, so "FFFFFFFF" reads as -1 and these volumes
			// may be negative.
			dataBendTestRec.PreCorrectionVolumeRaw =
				int.Parse(fields[(int)ProtMsubString.PreVolume], NumberStyles.AllowHexSpecifier);
			dataBendTestRec.PostCorrectionVolumeRaw =
				int.Parse(fields[(int)ProtMsubString.PostVolume], NumberStyles.AllowHexSpecifier);
		}

		private static void DecodeProtocolF(ref FlowTestRecord dataFlowTestRec, IList<string> fields)
		{
			dataFlowTestRec.DecodedTime = DateTimeOffset.UtcNow;
			dataFlowTestRec.Crc = ushort.Parse(fields[(int)ProtFsubString.Crc], NumberStyles.HexNumber);
			// Signed hex: 000F4240 gives 1.0 and FFF0BDC0 gives -1.0.
			dataFlowTestRec.VolumeCm = int.Parse(fields[(int)ProtFsubString.DisplayVolume], NumberStyles.AllowHexSpecifier) *
				MilliLitersToCmFactor;
			// Unsigned, so TimeS runs from 0 up to just under CpuTimeOverflowS.
			dataFlowTestRec.TimeS = uint.Parse(fields[(int)ProtFsubString.CpuTime], NumberStyles.AllowHexSpecifier) *
													  CpuTimeToSecondsFactor;
		}

		/// <summary>
		/// The order of steps matters. Every volume value uses VolumeFactorRawToQm, and that factor
		/// is derived from VolumeScaleRawPerMl, so the scale must be set first.
		/// </summary>
		private static void DecodeProtocolG(ref CalibrationRecord dataProtGRec, IList<string> fields)
		{
			dataProtGRec.DecodedTime = DateTimeOffset.UtcNow;
			dataProtGRec.Crc = ushort.Parse(fields[(int)ProtGsubString.Crc], NumberStyles.HexNumber);
			dataProtGRec.Channel = ushort.Parse(fields[(int)ProtGsubString.ChanNo], NumberStyles.HexNumber);
			dataProtGRec.Validation = ushort.Parse(fields[(int)ProtGsubString.Validation], NumberStyles.HexNumber);
			// Signed, so a negative delta time of flight arrives as two's complement hex.
			dataProtGRec.DeltaTimeOfFlightS = int.Parse(fields[(int)ProtGsubString.Dtof], NumberStyles.AllowHexSpecifier) *
											  TofToSecondsFactor38Bit;
			dataProtGRec.DeltaVolumeRaw =
				uint.Parse(fields[(int)ProtGsubString.RawDVolume], NumberStyles.AllowHexSpecifier);
			var volScale = uint.Parse(fields[(int)ProtGsubString.VolumeScale], NumberStyles.AllowHexSpecifier);
			// A scale of 0 falls back to 1024, so the factor below never divides by zero.
			dataProtGRec.VolumeScaleRawPerMl = volScale != 0 ? volScale : DefaultVolumeScaleRawPerMl;
			dataProtGRec.VolumeFactorRawToQm = MilliLitersToCmFactor / dataProtGRec.VolumeScaleRawPerMl;
			dataProtGRec.OverflowVolumeCm = MaxGenesisAccuVolumeRaw * dataProtGRec.VolumeFactorRawToQm;
			// With scale 1024 the factor is 9.765625e-10. An accumulated count of 0x40000000
			// (1073741824) then gives VolumeCm 1.048576, and the overflow volume is about
			// 4.194304.
			dataProtGRec.DeltaVolumeQm = dataProtGRec.DeltaVolumeRaw * dataProtGRec.VolumeFactorRawToQm;
			dataProtGRec.AccuVolumeRaw =
				uint.Parse(fields[(int)ProtGsubString.AccuVolume], NumberStyles.AllowHexSpecifier);
			dataProtGRec.VolumeCm = dataProtGRec.AccuVolumeRaw * dataProtGRec.VolumeFactorRawToQm;
			dataProtGRec.SampleIntervalS = uint.Parse(fields[(int)ProtGsubString.SampleInterval], NumberStyles.AllowHexSpecifier) *
										   CpuTimeToSecondsFactor;
			dataProtGRec.AmplitudeUpV = uint.Parse(fields[(int)ProtGsubString.AmplitudeUp], NumberStyles.AllowHexSpecifier) *
										AmplitudeToVoltFactor;
			dataProtGRec.AmplitudeDownV = uint.Parse(fields[(int)ProtGsubString.AmplitudeDown], NumberStyles.AllowHexSpecifier) *
										  AmplitudeToVoltFactor;
			dataProtGRec.PulseWidthRatioUp = uint.Parse(fields[(int)ProtGsubString.PulseWidthRatioUp],
													  NumberStyles.AllowHexSpecifier) *
											 PulseWidthToRelFactor;
			dataProtGRec.PulseWidthRatioDown = uint.Parse(fields[(int)ProtGsubString.PulseWidthRatioDown],
													 NumberStyles.AllowHexSpecifier) *
												PulseWidthToRelFactor;
			dataProtGRec.TemperatureRaw = int.Parse(fields[(int)ProtGsubString.RawTemperature], NumberStyles.AllowHexSpecifier);
			dataProtGRec.TemperaturePowFactor = uint.Parse(fields[(int)ProtGsubString.TemperatureScale],
													 NumberStyles.AllowHexSpecifier);
			// TemperatureDegC is raw / 2^scale. Raw 0x0A00 (2560) with scale 7 gives 2560/128 =
			// 20.0, and a scale of 0 leaves the raw value unchanged.
			dataProtGRec.TemperatureDegC = dataProtGRec.TemperatureRaw / Math.Pow(2, dataProtGRec.TemperaturePowFactor);
			dataProtGRec.TimeS = uint.Parse(fields[(int)ProtGsubString.CpuTime], NumberStyles.AllowHexSpecifier) *
										 CpuTimeToSecondsFactor;
		}

		/// <summary>
		/// Same steps as DecodeProtocolG, with an added total time of flight and no pulse width
		/// ratios. Both time-of-flight tokens are stored scaled and also as raw counts.
		/// </summary>
		private static void DecodeProtocolH(ref CalibrationRecord dataProtHRec, IList<string> fields)
		{
			dataProtHRec.DecodedTime = DateTimeOffset.UtcNow;
			dataProtHRec.Crc = ushort.Parse(fields[(int)ProtHsubString.Crc], NumberStyles.HexNumber);
			dataProtHRec.Channel = ushort.Parse(fields[(int)ProtHsubString.ChanNo], NumberStyles.HexNumber);
			dataProtHRec.Validation = ushort.Parse(fields[(int)ProtHsubString.Validation], NumberStyles.HexNumber);
			dataProtHRec.TotalTimeOfFlightS = int.Parse(fields[(int)ProtHsubString.Ttof], NumberStyles.AllowHexSpecifier) *
											  TofToSecondsFactor38Bit;
			dataProtHRec.DeltaTimeOfFlightS = int.Parse(fields[(int)ProtHsubString.Dtof], NumberStyles.AllowHexSpecifier) *
											  TofToSecondsFactor38Bit;
			dataProtHRec.RawTotalTimeOfFlight =
				int.Parse(fields[(int)ProtHsubString.Ttof], NumberStyles.AllowHexSpecifier);
			dataProtHRec.RawDeltaTimeOfFlight =
				int.Parse(fields[(int)ProtHsubString.Dtof], NumberStyles.AllowHexSpecifier);
			dataProtHRec.DeltaVolumeRaw =
				uint.Parse(fields[(int)ProtHsubString.RawDVolume], NumberStyles.AllowHexSpecifier);
			var volScale = uint.Parse(fields[(int)ProtHsubString.VolumeScale], NumberStyles.AllowHexSpecifier);
			dataProtHRec.VolumeScaleRawPerMl = volScale != 0 ? volScale : DefaultVolumeScaleRawPerMl;
			dataProtHRec.VolumeFactorRawToQm = MilliLitersToCmFactor / dataProtHRec.VolumeScaleRawPerMl;
			dataProtHRec.OverflowVolumeCm = MaxGenesisAccuVolumeRaw * dataProtHRec.VolumeFactorRawToQm;
			dataProtHRec.DeltaVolumeQm = dataProtHRec.DeltaVolumeRaw * dataProtHRec.VolumeFactorRawToQm;
			dataProtHRec.AccuVolumeRaw =
				uint.Parse(fields[(int)ProtHsubString.AccuVolume], NumberStyles.AllowHexSpecifier);
			dataProtHRec.VolumeCm = dataProtHRec.AccuVolumeRaw * dataProtHRec.VolumeFactorRawToQm;
			dataProtHRec.SampleIntervalS = uint.Parse(fields[(int)ProtHsubString.SampleInterval], NumberStyles.AllowHexSpecifier) *
												CpuTimeToSecondsFactor;
			dataProtHRec.AmplitudeUpV = uint.Parse(fields[(int)ProtHsubString.AmplitudeUp], NumberStyles.AllowHexSpecifier) *
										AmplitudeToVoltFactor;
			dataProtHRec.AmplitudeDownV = uint.Parse(fields[(int)ProtHsubString.AmplitudeDown], NumberStyles.AllowHexSpecifier) *
											AmplitudeToVoltFactor;
			dataProtHRec.TemperatureRaw = int.Parse(fields[(int)ProtHsubString.RawTemperature], NumberStyles.AllowHexSpecifier);
			dataProtHRec.TemperaturePowFactor = uint.Parse(fields[(int)ProtHsubString.TemperatureScale],
													 NumberStyles.AllowHexSpecifier);
			dataProtHRec.TemperatureDegC = dataProtHRec.TemperatureRaw / Math.Pow(2, dataProtHRec.TemperaturePowFactor);
			dataProtHRec.TimeS = uint.Parse(fields[(int)ProtHsubString.CpuTime], NumberStyles.AllowHexSpecifier) *
										   CpuTimeToSecondsFactor;
		}

		private enum ProtFsubString
		{
			ProtType = 0,
			DisplayVolume,
			CpuTime,
			Crc
		}

		/// <summary>
		/// Sixteen tokens, with Crc at index 15.
		/// </summary>
		private enum ProtGsubString
		{
			ProtType = 0,
			ChanNo,
			Validation,
			Dtof,
			RawDVolume,
			AccuVolume,
			VolumeScale,
			SampleInterval,
			AmplitudeUp,
			AmplitudeDown,
			PulseWidthRatioUp,
			PulseWidthRatioDown,
			RawTemperature,
			TemperatureScale,
			CpuTime,
			Crc
		}

		private enum ProtHsubString
		{
			ProtType = 0,
			ChanNo,
			Validation,
			Ttof,
			Dtof,
			RawDVolume,
			AccuVolume,
			VolumeScale,
			SampleInterval,
			AmplitudeUp,
			AmplitudeDown,
			RawTemperature,
			TemperatureScale,
			CpuTime,
			Crc
		}

		/// <summary>
		/// Seven tokens, with Crc at index 6.
		/// </summary>
		private enum ProtMsubString
		{
			ProtType = 0,
			Status,
			Installation,
			Factor,
			PreVolume,
			PostVolume,
			Crc
		}
	}
}
