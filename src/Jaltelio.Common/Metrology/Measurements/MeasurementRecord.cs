/*
 * Field-backed meter record; each getter simply returns its field. The measurement classes read
 * records only through the IMeasurementRecord getters.
 */
using System;
using Jaltelio.Common.CommonCore.Consts;

namespace Jaltelio.Common.Metrology.Measurements
{
    public class MeasurementRecord : IMeasurementRecord
    {
        public double VolumeCm;
        public double OverflowVolumeCm;
        public int Channel = 0;
        public double TimeS;
        public double OverflowTimeS;
        public ushort Crc;
        public bool IsValid;
        public SyncMarkRecord SyncMarkRecord;
        public DateTimeOffset DecodedTime;
        public DateTimeOffset ReceivedTime;
        public double GetVolumeCm()
        {
            return VolumeCm;
        }
        public double GetTimeS()
        {
            return TimeS;
        }
        public SyncMarkRecord GetDataSyncMark()
        {
            return SyncMarkRecord;
        }
        public int GetChannel()
        {
            return Channel;
        }
        public double GetOverflowVolumeCm()
        {
            return OverflowVolumeCm;
        }
        public double GetOverflowTimeS()
        {
            return OverflowTimeS;
        }
        /// <summary>
        /// MemberwiseClone gives a shallow copy; the numeric and DateTimeOffset fields are copied
        /// by value, so changing them on the copy leaves the original unchanged.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
