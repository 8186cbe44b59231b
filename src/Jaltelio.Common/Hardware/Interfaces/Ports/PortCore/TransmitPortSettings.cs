/*
 * Bundles fixed framing and timing settings for one serial link: baud rate, data bits, parity,
 * response timeout, an optional sync byte and length-field position for binary records, and a
 * delimiter for text lines.
 */
using System.IO.Ports;

namespace Jaltelio.Common.Hardware.Interfaces.Ports.PortCore;

public struct TransmitPortSettings
{
    public readonly char StringDelimiter;
    public readonly int DataBits;
    public readonly Parity Parity;
    public readonly byte? ProtSyncByte;
    public readonly ushort? ProtLengthIndex;
    public readonly ushort ProtAddLength;
    public readonly int ResponseTimeoutMs;
    public readonly uint BaudRate;
    public readonly uint? ReceiveBufferFlushThreshold;
    public readonly bool DoubleSyncByte;

    /// <summary>
    /// Only the first six values are required; omitted ones default to eight data bits, no parity,
    /// a newline delimiter and a single sync byte.
    /// </summary>
    public TransmitPortSettings(
        byte? protSyncByte, 
        ushort? protLengthIndex, 
        ushort protAddLength, 
        int responseTimeoutMs,
        uint baudRate,
        uint? receiveBufferFlushThreshold,
        bool doubleSyncByte = false,
        char stringDelimiter = '\n',
        int dataBits = 8,
        Parity parity = Parity.None
        )
    {
        ProtSyncByte = protSyncByte;
        ProtLengthIndex = protLengthIndex;
        ProtAddLength = protAddLength;
        ResponseTimeoutMs = responseTimeoutMs;
        BaudRate = baudRate;
        ReceiveBufferFlushThreshold = receiveBufferFlushThreshold;
        DoubleSyncByte = doubleSyncByte;
        StringDelimiter = stringDelimiter;
        DataBits = dataBits;
        Parity = parity;
    }
}
