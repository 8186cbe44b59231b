namespace Jaltelio.Common.Metrology.Measurements.Consts
{
    /// <summary>
    /// The value recorded is the first check that failed. Okay means the computation ran to the end
    /// or stopped early for lack of reference data.
    /// </summary>
    public enum MeasurementResultsStates
    {
        Okay = 0,
        WrongChannel,
        ZeroDutTime,
        InvalidDutTime,
        InvalidOverFlowTime,
        ZeroRefTime,
        InvalidRefTime,
        ZeroDutVolume,
        ZeroRefVolume
    }

    /// <summary>
    /// Order of a run: NotStarted, then waiting for start, then running while alternating with
    /// waiting for intermediate data, then waiting for end, then completed.
    /// The order matters: a meter's state is the lowest of its channels' states. The names of the
    /// meter (IDLE, MEASURE_...) and of the test-bench controls (WaitInit, Running, ...) stand for
    /// the same states.
    /// </summary>
    public enum MeasurementStates
    {
        NotStarted = 0,
        IsWaitingForStartData,
        IsRunning,
        IsWaitingForIntermediateData,
        IsWaitingForEndData,
        IsCompleted,
        /// <summary>A test-bench state of its own; no measurement reaches it.</summary>
        Thermal,

        IDLE = NotStarted,
        MEASUREMENT_INIT_ONGOING = IsWaitingForStartData,
        MEASURE_INIT_ONGOING = IsWaitingForStartData,
        WaitInit = IsWaitingForStartData,
        MEASURE_ONGOING = IsRunning,
        Running = IsRunning,
        WaitForData = IsWaitingForIntermediateData,
        MEASUREMENT_STOP_ONGOING = IsWaitingForEndData,
        MEASUREMENT_COMPLETE = IsCompleted,
        Finished = IsCompleted,
        ReadyToRead = IsCompleted
    }

    public enum ProcessState
    {
        IsNotInit = 0,
        InitIsActive,
        WaitForMeasurement,
        MeasurementIsActive,
        MeasurementIsDone,
        WaitForCalibration,
        CalibrationIsActive,
        WaitForQRef,
        QRefDone,
        CalibrationIsDone
    }


}
