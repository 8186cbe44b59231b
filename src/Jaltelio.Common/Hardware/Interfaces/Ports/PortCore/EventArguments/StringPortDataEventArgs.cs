/*
 * Carries a string as the record payload, storing the given timestamp and sync mark through the
 * base setters.
 */
using System;
using Jaltelio.Common.CommonCore.Consts;

namespace Jaltelio.Common.Hardware.Interfaces.Ports.PortCore.EventArguments
{
    public class StringPortDataEventArgs : BasePortDataEventArgs
    {
        private string _data;

        public StringPortDataEventArgs(string data, DateTimeOffset readTimeStampPc = new DateTimeOffset(), SyncMarkRecord syncMarkRecord = default)
        {
            this._data = data;
            SetSyncMarkRecord(syncMarkRecord);
            SetReceivedTime(readTimeStampPc);
        }

        public override object GetData()
        {
            return _data;
        }

        public override void SetData(object data)
        {
            // The cast throws InvalidCastException for any non-string value, while null is
            // accepted.
            this._data = (string)data;
        }
    }
}
