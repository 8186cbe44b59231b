using System;
using System.Collections.Generic;
using Jaltelio.Common.CommonCore.Consts;

namespace Jaltelio.Common.Hardware.Interfaces.Ports.PortCore.EventArguments
{
	public class ListBytePortDataEventArgs : BasePortDataEventArgs
	{
		private List<byte> _data;

		public ListBytePortDataEventArgs(List<byte> data, DateTimeOffset readTimeStampPc = default(DateTimeOffset), SyncMarkRecord syncMarkRecord = SyncMarkRecord.NoSyncMarkFound) {
			// The caller's list is shared, not copied, so later changes by either side are visible
			// to both.
			_data = data; //a reference assignment
			SetSyncMarkRecord(syncMarkRecord);
			SetReceivedTime(readTimeStampPc);
		}

		public override object GetData() {
			return _data;
		}

		public override void SetData(object data) {
			// Throws InvalidCastException for anything but a List<byte>; null passes through.
			_data = (List<byte>)data;
		}
	}
}
