/*
 * Tracks one measurement run for a slot and channel as a state machine fed with meter records.
 * StartMeasurement clears old data and waits for a start-marked record. Intermediate records are
 * taken only after the timer or RequestIntermediateRecord moves a running measurement to waiting
 * for data and raises OnActionStateHasChanged. StopMeasurement then waits for a stop-marked
 * record, which completes the run. Each accepted intermediate or stop record is compared with the
 * previous one to detect counter rollover of volume and time. The running rollover totals go into
 * MeasurementResults for short-term, intermediate and final results.
 */
using System;
using System.Timers;
using NLog;
using Jaltelio.Common.CommonCore.Consts;
using Jaltelio.Common.Metrology.Measurements.Consts;
using Jaltelio.Common.Utils.Logging;

namespace Jaltelio.Common.Metrology.Measurements
{
    public class BaseMeasurement : IMeasurement
    {
        #region Public fields
        public IMeasurementRecord DutStartRecord;
        public IMeasurementRecord DutStopRecord;
        #endregion

        #region Private fields
        /// <summary>
        /// The two most recent records that passed the overflow check, newest first; they bound the
        /// short-term result and both start out as the start record.
        /// </summary>
        private IMeasurementRecord _lastIntermediateRecord;
        private IMeasurementRecord _last2IntermediateRecord;
        public IMeasurementRecord IntermediateRecord;
        /// <summary>
        /// Rollover totals since the start record: one overflow volume subtracted or added per
        /// detected volume wrap, one overflow time added per time wrap; only Clear resets them.
        /// </summary>
        private double _accuDutOverflowVolumeCm;
        private double _accuDutOverflowTimeS;
        /// <summary>
        /// Rollover found in the latest step alone, so the short-term result over the last two
        /// records is corrected by just that amount.
        /// </summary>
        private double _lastDutOverflowVolumeCm;
        private double _lastDutOverflowTimeS;
        private readonly Timer _timer;
        public readonly NLog.ILogger LoggerMeasurement;
        public readonly int Slot;
        private readonly int _channel;

        private MeasurementStates _state = MeasurementStates.NotStarted;

        private readonly Type _measurementRecordType;
        public MeasurementStates MeasurementState
        {
            get { return _state; }
            set
            {
                // A request for intermediate data is refused while waiting for the start record,
                // waiting for the end record, or when completed; the attempt is only logged.
                if ((value == MeasurementStates.IsWaitingForIntermediateData) &&
                    (!((_state != MeasurementStates.IsCompleted) && (_state != MeasurementStates.IsWaitingForEndData)) || (_state == MeasurementStates.IsWaitingForStartData)))
                {
                    LoggerMeasurement.Info($"Tried to override measurement state with {value} while current state is {_state}");
                    return;
                }
                // Running is refused once stop was requested or the run is complete, so a late
                // intermediate record cannot overwrite StopMeasurement's state.
                if ((value == MeasurementStates.IsRunning) && ((_state == MeasurementStates.IsWaitingForEndData) || (_state == MeasurementStates.IsCompleted)))
                {
                    LoggerMeasurement.Info($"Tried to override measurement state with {value} while current state is {_state}");
                    return;
                }

                _state = value;
            }
        }


        #endregion

        public event EventHandler OnActionStateHasChanged;
        public BaseMeasurement(int slot, Type measurementRecordType, int intermediateUpdateTimeS, int channel = 0)
        {
            // The interval is in milliseconds, so intermediateUpdateTimeS 10 gives 10000. The
            // timer runs from construction until Dispose, so ticks reach every state and are
            // filtered by the state check.
            _timer = new System.Timers.Timer(intermediateUpdateTimeS * 1000);
            _timer.Start();
            _timer.Elapsed += RequestIntermediateRecordByTimer;
            
            Slot = slot;
            _channel = channel;
            _measurementRecordType = measurementRecordType;
            LoggerMeasurement = NLogHelper.CreateOrGetMultiLogger(string.Format("Slot:{0}", Slot), "Slot", "Measurement", "MeterBase", "MeterBase");
        }
        public void RequestIntermediateRecordByTimer(Object o, ElapsedEventArgs e)
        {
            if (MeasurementState != MeasurementStates.IsRunning) return;
            MeasurementState = MeasurementStates.IsWaitingForIntermediateData;
            // The event carries the timer's own sender and ElapsedEventArgs, not this measurement;
            // the next record given to AddData in the new state becomes IntermediateRecord.
            OnActionStateHasChanged?.Invoke(o, e);
        }
        public void RequestIntermediateRecord()
        {
            if (MeasurementState != MeasurementStates.IsRunning) return;
            MeasurementState = MeasurementStates.IsWaitingForIntermediateData;
            OnActionStateHasChanged?.Invoke(this, EventArgs.Empty);
        }



        /// <summary>
        /// Hides object.GetType without overriding it: through a BaseMeasurement or IMeasurement
        /// reference it returns the record type given to the constructor, through an object
        /// reference the runtime type.
        /// </summary>
        public Type GetType()
        {
            return _measurementRecordType;
        }

        public int GetChannel()
        {
            return _channel;
        }

        public void Clear()
        {
            DutStartRecord = null;
            DutStopRecord = null;
            IntermediateRecord = null;
            _lastIntermediateRecord = null;
            _last2IntermediateRecord = null;
            _accuDutOverflowVolumeCm = 0;
            _accuDutOverflowTimeS = 0;
            _lastDutOverflowVolumeCm = 0;
            _lastDutOverflowTimeS = 0;
            // The setter guards only intermediate and running targets, so this reset is never
            // refused; dropping the rollover totals keeps them out of the next run.
            MeasurementState = MeasurementStates.NotStarted;
        }

        public void Dispose()
        {
            _timer.Dispose();
            Clear();
        }

        public MeasurementResults GetShortTermMeasurementResult(double? refVolumeCm = null, double? refTimeS = null)
        {
            // Only the rollover found between these two records is applied.
            if (_last2IntermediateRecord == null || _lastIntermediateRecord == null) throw new ApplicationException("Measurement records missing");
            // Right after the start record both records are the start record, so DutTimeS is 0 and
            // State is ZeroDutTime (InvalidDutTime if that time is negative).
            return new MeasurementResults(_last2IntermediateRecord, _lastIntermediateRecord, _lastDutOverflowVolumeCm, _lastDutOverflowTimeS, refVolumeCm, refTimeS, _channel);
        }
        public MeasurementResults GetIntermediateMeasurementResult(double? refVolumeCm = null, double? refTimeS = null)
        {
            if (DutStartRecord == null || IntermediateRecord == null) throw new ApplicationException("Measurement records missing");
            // After the stop record arrives IntermediateRecord is the stop record, so this matches
            // the final result.
            return new MeasurementResults(DutStartRecord, IntermediateRecord, _accuDutOverflowVolumeCm, _accuDutOverflowTimeS, refVolumeCm, refTimeS, _channel);
        }
        public MeasurementResults GetFinalMeasurementResult(double? refVolumeCm, double? refTimeS = null)
        {
            if (DutStartRecord == null || DutStopRecord == null) throw new ApplicationException("Measurement records missing");
            return new MeasurementResults(DutStartRecord, DutStopRecord, _accuDutOverflowVolumeCm, _accuDutOverflowTimeS, refVolumeCm, refTimeS, _channel);
        }
        private void CheckForOverFlowVolumeAndTime()
        {
            // Must run after IntermediateRecord holds the new record; without a previous record
            // nothing is checked and the history is not shifted.
            if (IntermediateRecord == null || _lastIntermediateRecord == null) return;
            var accuVolumeBefore = _accuDutOverflowVolumeCm;
            var accuTimeBefore = _accuDutOverflowTimeS;
            var overflowVolume = IntermediateRecord.GetOverflowVolumeCm();
        
            var currentVolumeQm = IntermediateRecord.GetVolumeCm();
            var lastVolumeQm = _lastIntermediateRecord.GetVolumeCm();

            // A jump larger than half the overflow volume counts as exactly one wrap. Example:
            // overflow 1000, last 990, current 5 gives a difference of 985 > 500, so 1000 is added
            // and the volume becomes 5 + 1000 − 990 = 15. With an overflow volume of 0 every
            // change is logged as overflow but adds nothing.
            if (Math.Abs(currentVolumeQm - lastVolumeQm) > 0.5 * overflowVolume)
            {
                // A rise of more than half the range means the counter wrapped downward past zero,
                // so one range is subtracted.
                if (currentVolumeQm > lastVolumeQm)
                {
                    _accuDutOverflowVolumeCm -= overflowVolume;
                    LoggerMeasurement.Info($"Slot:{Slot}, Channel: {IntermediateRecord.GetChannel()} - has negative overflow. currentVolumeQm ({currentVolumeQm}) - lastVolumeQm ({lastVolumeQm}). current accuOverflowVolume is {_accuDutOverflowVolumeCm}");
                }
                else
                {
                    _accuDutOverflowVolumeCm += overflowVolume;
                    LoggerMeasurement.Info($"Slot:{Slot}, Channel: {IntermediateRecord.GetChannel()} - has positive overflow. currentVolumeQm ({currentVolumeQm}) - lastVolumeQm ({lastVolumeQm}). current accuOverflowVolume is {_accuDutOverflowVolumeCm}");
                }
            }

            var overflowTime = IntermediateRecord.GetOverflowTimeS();
            var currentTimeS = IntermediateRecord.GetTimeS();
            var lastTimeS = _lastIntermediateRecord.GetTimeS();

            // Any decrease in time counts as one wrap, with no half-range test. Example: overflow
            // 3600, last 3590, current 10 gives 10 + 3600 − 3590 = 20 s.
            if (currentTimeS < lastTimeS)
            {
                _accuDutOverflowTimeS += overflowTime;
            }
            // Differences of the totals before and after this step, i.e. only the rollover found
            // now.
            _lastDutOverflowVolumeCm = _accuDutOverflowVolumeCm - accuVolumeBefore;
            _lastDutOverflowTimeS = _accuDutOverflowTimeS - accuTimeBefore;
            _last2IntermediateRecord = _lastIntermediateRecord;
            _lastIntermediateRecord = IntermediateRecord;
        }


        public MeasurementStates GetMeasurementState()
        {
            return _state;
        }

        public void StopMeasurement()
        {
            LoggerMeasurement.Info($"Slot:{Slot} - Stop of measurement");
            // The setter does not guard this target, so stop takes effect from any state; if no
            // start record arrived, GetFinalMeasurementResult later throws.
            MeasurementState = MeasurementStates.IsWaitingForEndData;
        }
        public void StartMeasurement()
        {
            // Clearing first keeps records and rollover totals of a previous run out of this one.
            Clear();
            LoggerMeasurement.Info($"Slot:{Slot} - Start of measurement");
            MeasurementState = MeasurementStates.IsWaitingForStartData;
        }
        public void StartIntermediateMeasurement()
        {
            LoggerMeasurement.Info($"Slot:{Slot} - Start of intermediate measurement");
            // Passes the setter's guard, so it has no effect while waiting for start or end data
            // or when completed.
            MeasurementState = MeasurementStates.IsWaitingForIntermediateData;
        }

        public void AddData(IMeasurementRecord record)
        {
            SyncMarkRecord syncMarkRecord = record.GetDataSyncMark();
            int channel = record.GetChannel();
            // Records are used only in the three waiting states; in NotStarted, IsRunning and
            // IsCompleted they are dropped. The channel is only logged here, and a mismatch shows
            // up later as WrongChannel in MeasurementResults.
            if (MeasurementState == MeasurementStates.IsWaitingForStartData)
            {
                // A record marked as both start and stop is not accepted as a start.
                if (syncMarkRecord != SyncMarkRecord.SyncMarkStart) 
                {
                  return;
                }

                DutStartRecord = record;
                // Pointing all history at the start record makes the first intermediate record get
                // its rollover check against it.
                _lastIntermediateRecord = DutStartRecord;
                _last2IntermediateRecord = DutStartRecord;
                IntermediateRecord = DutStartRecord;

                LoggerMeasurement.Info(string.Format("Slot:{0}, Channel:{1} - Received start record({2})", Slot, channel, DutStartRecord));
                LoggerMeasurement.Info(string.Format("Slot:{0}, Channel:{1} - Calibration state set to 'IsRunning'", Slot, channel));
                MeasurementState = MeasurementStates.IsRunning;
            }
            else if (MeasurementState == MeasurementStates.IsWaitingForIntermediateData)
            {
                // Any sync mark is accepted here.
                IntermediateRecord = record;
                CheckForOverFlowVolumeAndTime();
                LoggerMeasurement.Info(string.Format("Slot:{0}, Channel:{1} - Received intermediate record({2})", Slot, channel, IntermediateRecord));
                LoggerMeasurement.Info(string.Format("Slot:{0}, Channel:{1} - Calibration state set to 'IsRunning'", Slot, channel));
                MeasurementState = MeasurementStates.IsRunning;
            }
            else if (MeasurementState == MeasurementStates.IsWaitingForEndData)
            {
                if ((syncMarkRecord != SyncMarkRecord.SyncMarkStop) && (syncMarkRecord != SyncMarkRecord.SyncMarkStartStop)) 
                {
                    return;
                }

                DutStopRecord = record;
                // The stop record also goes through the rollover check against the last
                // intermediate record, so a wrap in the final interval is counted.
                IntermediateRecord = DutStopRecord;
                CheckForOverFlowVolumeAndTime();
                LoggerMeasurement.Info(string.Format("Slot:{0}, Channel:{1} - Received end record({2})", Slot, channel, DutStopRecord));
                LoggerMeasurement.Info(string.Format("Slot:{0}, Channel:{1} - Calibration state set to 'IsCompleted'", Slot, channel));
                MeasurementState = MeasurementStates.IsCompleted;
            }
        }
    }
}
