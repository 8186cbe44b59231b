/*
 * Start and stop of the streaming quality check: between them every raw line of the meter's
 * streaming port is collected, then summed up as a QualityResult.
 */
using System;
using System.Collections.Generic;
using Jaltelio.Common.CommonCore.Consts;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Protocols.StreamingProtocol;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisCore
{
    public partial class GenesisMeterStreamingQuality
    {
        /// <param name="tillDecodedCount">stops the check by itself after that many decoded lines (at 10 Hz); null runs until StopStreamingQualityCheck</param>
        public void StartStreamingQualityCheck(int? tillDecodedCount = null)
        {
            _tillCountDecoder = new StreamingDecoder(false);
            TillDecodedCount = tillDecodedCount;
            _collectedRecords = new List<string>();
            _stopTime = null;
            _startTime = DateTimeOffset.UtcNow;
            IsRunning = true;
            StreamingPort.OnRawRecordReceived += GenesisMeterStreamingQuality_OnRawRecordReceived;
            // Lines are raised only once the stream is marked.
            SyncStreamingBuffer(SyncMarkRecord.DATA);
        }

        public QualityResult StopStreamingQualityCheck(int sampleRateHz)
        {
            StreamingPort.OnRawRecordReceived -= GenesisMeterStreamingQuality_OnRawRecordReceived;
            IsRunning = false;
            _stopTime = DateTimeOffset.UtcNow;
            LastQualityResult = new QualityResult(new List<string>(_collectedRecords), (_stopTime - _startTime) ?? TimeSpan.Zero, sampleRateHz);
            return LastQualityResult;
        }
    }
}
