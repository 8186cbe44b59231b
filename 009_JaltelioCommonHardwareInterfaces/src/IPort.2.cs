using System;
using Jaltelio.Common.CommonCore.Consts;
using Jaltelio.Common.Hardware.Interfaces.Ports.PortCore.EventArguments;

namespace Jaltelio.Common.Hardware.Interfaces.Ports.PortCore
{
	/// <summary>
	/// Port IO Interface.
	/// </summary>
	public interface IPort
	{
		/// <summary>
		/// Handlers receive the base type and must cast GetData() to the concrete payload.
		/// </summary>
		event EventHandler<BasePortDataEventArgs> OnRawRecordReceived;

		event EventHandler<BasePortDataEventArgs> OnRawRecordSendOut;

		void SynchronizeReceiveBuffer(SyncMarkRecord syncMarkRecord);

		void Open();

		/// <summary>
		/// Declared here rather than via IDisposable, so using blocks cannot target IPort.
		/// </summary>
		void Dispose();

		bool IsOpen();

		void PortWrite(byte[] data);

		void Clear();

		string GetPortName();
	}
}
