using System;
using Jaltelio.Common.CommonCore.Consts;

namespace Jaltelio.Common.Hardware.Interfaces.Ports.PortCore.EventArguments
{
	public interface IPortDataEventArgs
	{
		object GetData();

		/// <summary>
		/// Implementations cast to their own payload type and throw on a mismatch.
		/// </summary>
		void SetData(object data);

		DateTimeOffset GetReceivedTime();

		void SetReceivedTime(DateTimeOffset receivedTime);

		void SetSyncMarkRecord(SyncMarkRecord syncMarkRecord);

		SyncMarkRecord GetSyncMarkRecord();
	}
}
