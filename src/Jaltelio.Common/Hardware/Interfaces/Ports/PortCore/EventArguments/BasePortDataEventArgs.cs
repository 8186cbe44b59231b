/*
 * Base event data for a port record, storing its timestamp and synchronisation mark while leaving
 * the payload type to subclasses through object-typed GetData and SetData.
 */
using System;
using Jaltelio.Common.CommonCore.Consts;

namespace Jaltelio.Common.Hardware.Interfaces.Ports.PortCore.EventArguments
{
    public abstract class BasePortDataEventArgs : EventArgs, IPortDataEventArgs
    {
        /// <summary>
        /// Starts as the default DateTimeOffset, which also results when a subclass is constructed
        /// without a timestamp.
        /// </summary>
        private DateTimeOffset _receivedTime = new DateTimeOffset();
        private SyncMarkRecord _syncMarkRecord;

        public abstract object GetData();

        public abstract void SetData(object data);

        public void SetReceivedTime(DateTimeOffset receivedTime)
        {
            this._receivedTime = receivedTime;
        }

        public DateTimeOffset GetReceivedTime()
        {
            return _receivedTime;
        }

        public void SetSyncMarkRecord(SyncMarkRecord syncMarkRecord)
        {
            this._syncMarkRecord = syncMarkRecord;
        }

        public SyncMarkRecord GetSyncMarkRecord()
        {
            return _syncMarkRecord;
        }

        

    }
}
