/*
 * One meter reading: counter volume and time, each with the value at which it rolls over, plus
 * channel and sync mark.
 */
using System;
using Jaltelio.Common.CommonCore.Consts;

namespace Jaltelio.Common.Metrology.Measurements
{
    public interface IMeasurementRecord : ICloneable
    {
        double GetVolumeCm();
        double GetTimeS();
        SyncMarkRecord GetDataSyncMark();
        int GetChannel();
        double GetOverflowVolumeCm();
        double GetOverflowTimeS();
    }
}
