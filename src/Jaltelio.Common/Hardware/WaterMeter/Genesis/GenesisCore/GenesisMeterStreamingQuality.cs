/*
 * Collects every raw line the meter streams and scores link quality from them. Each received line
 * is stored. When a countdown of decoded lines is armed, a separate decoder counts successful
 * decodes until the countdown reaches zero; the check is then stopped and its QualityResult kept.
 * QualityResult re-decodes the stored lines from scratch to count transport failures, clean
 * records and validation error codes. It also gives the number of lines expected for the elapsed
 * time.
 */
using System;
using System.Collections.Generic;
using Jaltelio.Common.Hardware.Interfaces.Ports.PortCore.EventArguments;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Protocols.StreamingProtocol;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisCore
{
    public partial class GenesisMeterStreamingQuality : GenesisMeter
    {
        /// <summary>
        /// Null means no countdown is armed. Otherwise it is the number of further successfully
        /// decoded lines to wait for, and _tillCountDecoder must then be set as well.
        /// </summary>
        private int? TillDecodedCount = null;
        public QualityResult LastQualityResult;
        private StreamingDecoder _tillCountDecoder;
        public bool IsRunning;
        private DateTimeOffset? _startTime = null;
        private DateTimeOffset? _stopTime = null;
        List<string> _collectedRecords = new List<string>();

        /// <summary>
        /// Built from a snapshot of collected lines; every count is fixed once construction ends.
        /// </summary>
        public class QualityResult
        {
            public readonly int TotalLinesCount;
            public readonly int TotalDecodedCount;
            public readonly int TotalTransportErrorCount = 0;
            public readonly int TotalValidationWithoutErrorsCount = 0;
            public readonly int ExpectedLinesCount;
            public readonly TimeSpan TotalTime;
            public readonly Dictionary<ushort, int> ErrorOccurredCounter;

            public QualityResult(List<string> collectedRecords, TimeSpan totalTime, int sampleRateHz)
            {
                TotalLinesCount = collectedRecords.Count;
                TotalTime = totalTime;
                // E.g. 2.5 s at 100 Hz expects 250 lines.
                ExpectedLinesCount = (int)Math.Round(totalTime.TotalSeconds*sampleRateHz, 0);
                ErrorOccurredCounter = new Dictionary<ushort, int>();
                foreach (var line in collectedRecords)
                {
                    // A fresh decoder for each line keeps one line's decoding state from affecting
                    // the next.
                    var decoder = new StreamingDecoder(false);
                    if (!decoder.DecodeMsg(line))
                    {
                        TotalTransportErrorCount++;
                        continue;
                    }
                    else
                    {
                        TotalDecodedCount++;
                        var calibrationRecord = decoder.DataCalib;
                        var flowTestRecord = decoder.DataFlowTest;

                        if (flowTestRecord != null)
                        {
                            // Each decoded flow-test record counts as clean. A decoded line that
                            // is neither a flow-test nor a calibration record counts only in
                            // TotalDecodedCount.
                            TotalValidationWithoutErrorsCount++;
                        }
                        else if (calibrationRecord != null)
                        {
                            if (calibrationRecord.Validation == 0)
                            {
                                TotalValidationWithoutErrorsCount++;
                            }
                            else
                            {
                                // Tallies each non-zero validation code, e.g. codes 4, 4, 2 give
                                // {4: 2, 2: 1}. One failed decode, one code-4 record and one
                                // flow-test record give 1 transport error, 2 decoded lines and 1
                                // clean line.
                                if (ErrorOccurredCounter.ContainsKey(calibrationRecord.Validation))
                                {
                                    ErrorOccurredCounter[calibrationRecord.Validation] += 1;
                                }
                                else
                                {
                                    ErrorOccurredCounter.Add(calibrationRecord.Validation, 1);
                                }
                            }
                        }

                    }
                }
            }

            /// <summary>
            /// An empty result with every count at zero, for when no check has produced data.
            /// </summary>
            public QualityResult()
            {
                TotalLinesCount = 0;
                TotalTime = TimeSpan.Zero;
                ErrorOccurredCounter = new Dictionary<ushort, int>();
            }
        }

        private void GenesisMeterStreamingQuality_OnRawRecordReceived(object sender, BasePortDataEventArgs e)
        {
            _collectedRecords.Add(e.GetData().ToString());
            if (TillDecodedCount != null)
            {
                if (_tillCountDecoder.DecodeMsg(e.GetData().ToString()))
                {
                    TillDecodedCount--;
                    // Using <= 0 also means a countdown armed at zero or below stops on the first
                    // decoded line.
                    if (TillDecodedCount <= 0)
                    {
                        IsRunning = false;
                        LastQualityResult = StopStreamingQualityCheck(10);
                    }
                }
            }
        }
    }
}
