/*
 * UART framing of the Genesis request protocol, which the IrDA and RFID links carry too:
 *   [0x02, length, command, payload..., crcLo, crcHi]
 * length counts the command and payload bytes; the CRC is Crc16Ccitt.CalculateMsb1021 over
 * length, command and payload. BaseSerialPort's byte mode reads it with ProtSyncByte 0x02,
 * ProtLengthIndex 1 and ProtAddLength 4 (sync, length and the two CRC bytes).
 */
using System.Collections.Generic;
using System.Linq;
using Jaltelio.Common.Hardware.Interfaces.Ports.PortCore;
using Jaltelio.Common.Utils.Crc16Ccitt;

namespace Jaltelio.Common.Hardware.Interfaces.Protocols.TransmitProtocol
{
    /// <summary>
    /// Builds and checks the framed request and reply, and gives the port the settings it reads
    /// frames with. EncodeDataForPhysicalLayer adds the sync byte, length, CRC low byte and CRC
    /// high byte around the command and payload. DecodeDataForLogicLayer checks the same layout and
    /// returns the command and payload, or an empty list. The IrDA and RFID links reuse all of this
    /// through the protected constructor, changing only baud rate and default timeout.
    /// </summary>
    public class UartTransmitProtocol : ITransmitProtocol
    {
        public const byte SyncByte = 0x02;
        private const ushort LengthIndex = 1;
        private const ushort AddLength = 4;
        private const byte UI1236Command = 0xFF;

        protected readonly string PortName;
        private readonly int _defaultResponseTimeoutMs;
        private readonly uint _baudRate;
        private TransmitPortSettings _settings;

        public UartTransmitProtocol(string portName) : this(portName, 115200, 100)
        {
        }

        protected UartTransmitProtocol(string portName, uint baudRate, int responseTimeoutMs)
        {
            PortName = portName;
            _baudRate = baudRate;
            _defaultResponseTimeoutMs = responseTimeoutMs;
            // The constructor sets the settings here, so GetTransmitPortSettings never returns
            // null; the public constructor's defaults are 115200 baud and 100 ms.
            SetDefaultResponseTimeout();
        }

        public List<byte> EncodeDataForPhysicalLayer(string ident, byte command, byte[] payload, bool hideDataInLog)
        {
            // A payload of 255 bytes gives a length of 256, which the byte cast wraps to 0.
            var frame = new List<byte> { SyncByte, (byte)(1 + payload.Length), command };
            frame.AddRange(payload);
            // Skip(1) leaves the sync byte out of the CRC; DecodeDataForLogicLayer covers the same
            // bytes.
            var crc = Crc16Ccitt.CalculateMsb1021(frame.Skip(1).ToArray());
            frame.Add((byte)(crc & 0xFF));
            frame.Add((byte)(crc >> 8));
            return frame;
        }

        public List<byte> EncodeDataForPhysicalLayerUI1236(string ident, byte[] payload, bool hideDataInLog)
        {
            return EncodeDataForPhysicalLayer(ident, UI1236Command, payload, hideDataInLog);
        }

        public List<byte> DecodeDataForLogicLayer(string ident, List<byte> frame, bool hideDataInLog)
        {
            // Example: command 0x10 with payload {0xAA} is 02 02 10 AA lo hi, six bytes, and 2 + 4
            // = 6 passes; any other count is rejected.
            if (frame == null || frame.Count < AddLength + 1 || frame[0] != SyncByte || frame[LengthIndex] + AddLength != frame.Count)
                return new List<byte>();

            // Count - 3 bytes from index 1 is everything except the sync byte and the two CRC
            // bytes.
            var crc = Crc16Ccitt.CalculateMsb1021(frame.GetRange(1, frame.Count - 3).ToArray());
            if (frame[frame.Count - 2] != (byte)(crc & 0xFF) || frame[frame.Count - 1] != (byte)(crc >> 8))
                return new List<byte>();

            // Index 2 starts at the command byte; the length byte counts command and payload, so
            // the example above returns {0x10, 0xAA}.
            return frame.GetRange(2, frame[LengthIndex]);
        }

        public TransmitPortSettings GetTransmitPortSettings()
        {
            return _settings;
        }

        public void SetResponseTimeout(int responseTimeoutMs)
        {
            _settings = new TransmitPortSettings(SyncByte, LengthIndex, AddLength, responseTimeoutMs, _baudRate, null);
        }

        public void SetDefaultResponseTimeout()
        {
            SetResponseTimeout(_defaultResponseTimeoutMs);
        }
    }
}
