/*
 * Marks a received record with where it stands in the stream. Two names of one meaning share one
 * value: NoSyncMarkFound is NA_NoSync (the default, no mark yet), START and STOP are the measurement's
 * SyncMarkStart and SyncMarkStop.
 */
namespace Jaltelio.Common.CommonCore.Consts
{
    public enum SyncMarkRecord
    {
        NA_NoSync = 0,
        NoSyncMarkFound = NA_NoSync,
        A41_ReadAll,
        B1_StartMeasurement,
        B2_StartHeading,
        B41_StartSync,
        C41_RequestAll,
        SyncMarkStart,
        START = SyncMarkStart,
        SyncMarkStop,
        STOP = SyncMarkStop,
        SyncMarkStartStop,
        DATA,
        ACTION_CHANGE,
        Measure
    }
}
