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
    /// </summary>
    public enum MeasurementStates
    {
        NotStarted = 0,
        IsWaitingForStartData,
        IsRunning,
        IsWaitingForIntermediateData,
        IsWaitingForEndData,
        IsCompleted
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
