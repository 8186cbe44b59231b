/*
 * Carries a list of bytes as the record payload, storing the given timestamp and sync mark through
 * the base setters.
 */
using System;
using System.Collections.Generic;
using Jaltelio.Common.CommonCore.Consts;

namespace Jaltelio.Common.Hardware.Interfaces.Ports.PortCore.EventArguments
{
    public class ListBytePortDataEventArgs : BasePortDataEventArgs
    {
        private List<byte> _data;

        public ListBytePortDataEventArgs(List<byte> data, DateTimeOffset readTimeStampPc = new DateTimeOffset(), SyncMarkRecord syncMarkRecord = default)
        {
            // The list is kept by reference, so later changes by the caller show up in GetData.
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
            this._data = (List<byte>)data;
        }
    }
}
