using Jaltelio.Common.Hardware.Interfaces.Ports.PortCore.EventArguments;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.DataPackages.EventArguments;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.DataPackages.MeasurementRecords;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Protocols.ProtocolCore;
using Jaltelio.Common.Utils.Crc16Ccitt;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.Protocols.StreamingProtocol
{
    /// <summary>
    /// Turns each port message into a flow-test or calibration record and raises OnRecordIsDecoded
    /// for it. Records that fail their checks are passed on only when _ignoreCorruptedData is
    /// false.
    /// </summary>
    public class StreamingProtocol: BaseProtocol
    {
        private StreamingDecoder _streamingDecode;
        private readonly bool _ignoreCorruptedData;

        public override event System.EventHandler<BaseDataEventArgs> OnRecordIsDecoded;

        public override void DecodeRecord(IPortDataEventArgs dataArgs)
        {
            var message = (string)dataArgs.GetData();

            // A new decoder is built for every message, so no record from an earlier message can
            // be raised again.
            _streamingDecode = new StreamingDecoder(_ignoreCorruptedData);
            _streamingDecode.DecodeMsg(message);

            // Only an "@f" message sets DataFlowTest, so it is checked before the calibration
            // record.
            if (_streamingDecode.DataFlowTest != null)
            {
                // The sync mark and receive time come from the port, not from the message, so they
                // are copied in before the event.
                _streamingDecode.DataFlowTest.SyncMarkRecord = dataArgs.GetSyncMarkRecord();
                _streamingDecode.DataFlowTest.ReceivedTime = dataArgs.GetReceivedTime();
                if (_streamingDecode.DataFlowTest.IsValid)
                {
                    OnRecordIsDecoded?.Invoke(this, new FlowDataEventArgs { NewData = _streamingDecode.DataFlowTest, RawData = message });
                }
                else if (!_ignoreCorruptedData)
                {
                    OnRecordIsDecoded?.Invoke(this, new FlowDataEventArgs { NewData = _streamingDecode.DataFlowTest, RawData = message });
                }
            }
            else if (_streamingDecode.DataCalib != null)
            {
                _streamingDecode.DataCalib.SyncMarkRecord = dataArgs.GetSyncMarkRecord();
                _streamingDecode.DataCalib.ReceivedTime = dataArgs.GetReceivedTime();
                if (_streamingDecode.DataCalib.IsValid)
                {
                    OnRecordIsDecoded?.Invoke(this, new CalibDataEventArgs() { CalibChl = _streamingDecode.DataCalib, RawData = message });
                }
                else if (!_ignoreCorruptedData)
                {
                    OnRecordIsDecoded?.Invoke(this, new CalibDataEventArgs() { CalibChl = _streamingDecode.DataCalib, RawData = message });
                }
            }
        }


        /// <summary>
        /// ignoreCorruptedData defaults to true, which drops records whose CRC or validation check
        /// fails.
        /// </summary>
        public StreamingProtocol(string ident, bool ignoreCorruptedData = true) : base(ident)
        {
            _ignoreCorruptedData = ignoreCorruptedData;
        }
    }
}
