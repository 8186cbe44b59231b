using System;
using System.Collections.Generic;
using Jaltelio.Common.Hardware.Interfaces.Ports.PortCore.EventArguments;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Protocols.StreamingProtocol;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisCore
{
    public partial class GenesisMeterStreamingQuality : GenesisMeter
    {
        private int? TillDecodedCount = null;
        public QualityResult LastQualityResult;
        private StreamingDecoder sd;
        public bool IsRunning;
        private DateTimeOffset? _startTime = null;
        private DateTimeOffset? _stopTime = null;
        List<string> _collectedRecords = new List<string>();

        /// <summary>
        /// Summarises streamed lines: how many failed to decode, how many decoded without
        /// validation errors, and how often each validation code occurred.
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

            public QualityResult(List<string> collectedRecords, TimeSpan ts, int sampleRateHz)
            {
                TotalLinesCount = collectedRecords.Count;
                TotalTime = ts;
                // Lines expected at the sample rate, for example 2.5 s at 10 Hz gives 25.
                ExpectedLinesCount = (int)Math.Round(ts.TotalSeconds*sampleRateHz, 0);
                ErrorOccurredCounter = new Dictionary<ushort, int>();
                foreach (var line in collectedRecords)
                {
                    // A fresh decoder for each line, so no decoder state carries from one line to
                    // the next.
                    var sd = new StreamingDecoder(false);
                    if (!sd.DecodeMsg(line))
                    {
                        TotalTransportErrorCount++;
                        continue;
                    }
                    else
                    {
                        TotalDecodedCount++;
                        var dr = sd.DataCalib;
                        var drt = sd.DataFlowTest;

                        // Flow-test records always count as error free; calibration records count
                        // only when Validation is 0.
                        if (drt != null)
                        {
                            TotalValidationWithoutErrorsCount++;
                        }
                        else if (dr != null)
                        {
                            if (dr.Validation == 0)
                            {
                                TotalValidationWithoutErrorsCount++;
                            }
                            else
                            {
                                if (ErrorOccurredCounter.ContainsKey(dr.Validation))
                                {
                                    ErrorOccurredCounter[dr.Validation] += 1;
                                }
                                else
                                {
                                    ErrorOccurredCounter.Add(dr.Validation, 1);
                                }
                            }
                        }

                    }
                }
            }

            public QualityResult()
            {
                TotalLinesCount = 0;
                TotalTime = TimeSpan.Zero;
                ErrorOccurredCounter = new Dictionary<ushort, int>();
            }
        }

        /// <summary>
        /// Records every raw line; when a target count is set, it stops the check once that many
        /// lines have decoded.
        /// </summary>
        private void GenesisMeterStreamingQuality_OnRawRecordReceived(object sender, BasePortDataEventArgs e)
        {
            // The line is stored before it is decoded, so lines that fail are counted too.
            _collectedRecords.Add(e.GetData().ToString());
            if (TillDecodedCount != null)
            {
                if (sd.DecodeMsg(e.GetData().ToString()))
                {
                    TillDecodedCount--;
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
