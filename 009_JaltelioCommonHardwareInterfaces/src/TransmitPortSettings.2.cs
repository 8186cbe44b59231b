using System.Linq;

namespace Jaltelio.Common.Hardware.Interfaces.Ports.PortCore
{
	/// <summary>
	/// Immutable except DoubleSyncByte, which is a plain field; since this is a struct, changing it
	/// on a copy leaves the original untouched.
	/// </summary>
	public struct TransmitPortSettings
	{
		public readonly byte?  ProtSyncByte;                    //either the sync byte or null.
		public readonly ushort? ProtLengthIndex;                 //index of length element. Starting from zero.
		/// <summary>
		/// Added to the frame length; how it combines with the length element is left to the reader
		/// of these settings.
		/// </summary>
		public readonly ushort ProtAddLength;
		public readonly int    ResponseTimeoutMs;
		public readonly uint   BaudRate;                        //baud rate.
		/// <summary>
		/// Any value, including zero, enables truncation; only null turns it off.
		/// </summary>
		public readonly uint?  ReceiveBufferFlushThreshold;     //if null, no buffer truncation is performed.
		public bool            DoubleSyncByte;
		public TransmitPortSettings(
			byte? protSyncByte, ushort? protLengthIndex, ushort protAddLength,
			int responseTimeoutMs, uint baudRate, uint? receiveBufferFlushThreshold,
			bool doubleSyncByte = false
		) {
			ProtSyncByte                = protSyncByte;
			ProtLengthIndex             = protLengthIndex;
			ProtAddLength               = protAddLength;
			ResponseTimeoutMs           = responseTimeoutMs;
			BaudRate                    = baudRate;
			ReceiveBufferFlushThreshold = receiveBufferFlushThreshold;
			DoubleSyncByte              = doubleSyncByte;
		}
	}
}
