using System;
using Jaltelio.Common.CommonCore.Consts;

namespace Jaltelio.Common.Hardware.Interfaces.Ports.PortCore.EventArguments
{
	public class StringPortDataEventArgs : BasePortDataEventArgs
	{
		private string _data;

		/// <summary>
		/// Omitting the timestamp records default(DateTimeOffset), not the current time.
		/// </summary>
		public StringPortDataEventArgs(string data, DateTimeOffset readTimeStampPc = default(DateTimeOffset), SyncMarkRecord syncMarkRecord = SyncMarkRecord.NoSyncMarkFound) {
			_data = data;
			SetSyncMarkRecord(syncMarkRecord);
			SetReceivedTime(readTimeStampPc);
		}

		public override object GetData() {
			return _data;
		}

		public override void SetData(object data) {
			// Throws InvalidCastException for non-string input; null is stored as is.
			_data = (string)data;
		}
	}
}
