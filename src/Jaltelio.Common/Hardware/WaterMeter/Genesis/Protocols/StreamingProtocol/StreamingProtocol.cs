/*
 * Turns each raw text record from a port into an event carrying the decoded record. DecodeRecord
 * hands the text to a new StreamingDecoder and stamps whatever record it produced with the port's
 * sync mark and receive time. It then raises OnRecordIsDecoded with that record and the raw text.
 * Flow-test, calibration and bend-detection records are checked in that order, and only the first
 * non-null one is reported.
 */
using System;
using Jaltelio.Common.Hardware.Interfaces.Ports.PortCore.EventArguments;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Protocols.ProtocolCore;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.DataPackages.EventArguments;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.Protocols.StreamingProtocol
{
	public class StreamingProtocol : BaseProtocol
	{
		/// <summary>
		/// Replaced on every record, so it only ever holds the decoder for the latest message.
		/// </summary>
		private StreamingDecoder _streamingDecode;
		private readonly bool _ignoreCorruptedData;
		//-----------------------------------------------------------
		public override event EventHandler<BaseDataEventArgs> OnRecordIsDecoded;
		//-----------------------------------------------------------
		//-----------------------------------------------------------
		public override void DecodeRecord(IPortDataEventArgs dataArgs)
		{
			string rawMsg = (string)dataArgs.GetData();
			// A new decoder per record means all three record properties start null. Only the
			// record type named by this message can be non-null below, and nothing carries over
			// between records.
			_streamingDecode = new StreamingDecoder(_ignoreCorruptedData);

			_streamingDecode.DecodeMsg(rawMsg);

			if (_streamingDecode.DataFlowTest != null)
			{
				_streamingDecode.DataFlowTest.SyncMarkRecord = dataArgs.GetSyncMarkRecord();
				_streamingDecode.DataFlowTest.ReceivedTime = dataArgs.GetReceivedTime();

				// Valid records are always raised. An invalid record gets past the decoder only
				// when corrupted data is not ignored, because otherwise the decoder leaves the
				// property null. Such a record then reaches the else branch and is raised the same
				// way.
				if (_streamingDecode.DataFlowTest.IsValid)
				{
					OnRecordIsDecoded?.Invoke(this, new FlowDataEventArgs { NewData = _streamingDecode.DataFlowTest, RawData = rawMsg });
				}
				else if (!_ignoreCorruptedData)
				{
					OnRecordIsDecoded?.Invoke(this, new FlowDataEventArgs { NewData = _streamingDecode.DataFlowTest, RawData = rawMsg });
				}
			}
			else if (_streamingDecode.DataCalib != null)
			{
				_streamingDecode.DataCalib.SyncMarkRecord = dataArgs.GetSyncMarkRecord();
				_streamingDecode.DataCalib.ReceivedTime = dataArgs.GetReceivedTime();

				if (_streamingDecode.DataCalib.IsValid)
				{
					OnRecordIsDecoded?.Invoke(this, new CalibDataEventArgs() { CalibChl = _streamingDecode.DataCalib, RawData = rawMsg });
				}
				else if (!_ignoreCorruptedData)
				{
					OnRecordIsDecoded?.Invoke(this, new CalibDataEventArgs() { CalibChl = _streamingDecode.DataCalib, RawData = rawMsg });
				}
			}
			else if (_streamingDecode.DataBendDetectTest != null)
			{
				_streamingDecode.DataBendDetectTest.SyncMarkRecord = dataArgs.GetSyncMarkRecord();
				_streamingDecode.DataBendDetectTest.ReceivedTime = dataArgs.GetReceivedTime();

				if (_streamingDecode.DataBendDetectTest.IsValid)
				{
					OnRecordIsDecoded?.Invoke(this, new BendDetectDataEventArgs { NewData = _streamingDecode.DataBendDetectTest, RawData = rawMsg });
				}
				else if (!_ignoreCorruptedData)
				{
					OnRecordIsDecoded?.Invoke(this, new BendDetectDataEventArgs { NewData = _streamingDecode.DataBendDetectTest, RawData = rawMsg });
				}
			}
		}
		//-----------------------------------------------------------
		public StreamingProtocol(string ident, bool ignoreCorruptedData = true) : base(ident)
		{
			// Defaults to true, which drops records whose checksum fails. The same flag goes to
			// every decoder created in DecodeRecord.
			_ignoreCorruptedData = ignoreCorruptedData;
		}
	}
}
