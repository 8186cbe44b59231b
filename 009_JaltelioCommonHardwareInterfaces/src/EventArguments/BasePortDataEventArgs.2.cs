using System;
using Jaltelio.Common.CommonCore.Consts;

namespace Jaltelio.Common.Hardware.Interfaces.Ports.PortCore.EventArguments
{
	//includes the received data and the time when it was received.
	public abstract class BasePortDataEventArgs : EventArgs, IPortDataEventArgs
	{
		/// <summary>
		/// Defaults to the enum's zero value until a constructor or SetSyncMarkRecord sets it.
		/// </summary>
		private SyncMarkRecord _syncMarkRecord;

		// helper function/template, to be required to implement by every derivate.
		public abstract object GetData();
		public abstract void SetData(object data);

		public void SetReceivedTime(DateTimeOffset receivedTime) {
			_receivedTime = receivedTime;
		}

		public DateTimeOffset GetReceivedTime() {
			return _receivedTime;
		}

		/// <summary>
		/// Stays default(DateTimeOffset) unless a timestamp is supplied, so consumers cannot tell
		/// "unset" from a real value.
		/// </summary>
		private DateTimeOffset _receivedTime = default(DateTimeOffset);

		public void SetSyncMarkRecord(SyncMarkRecord syncMarkRecord) {
			_syncMarkRecord = syncMarkRecord;
		}

		public SyncMarkRecord GetSyncMarkRecord() {
			return _syncMarkRecord;
		}
	}
}
