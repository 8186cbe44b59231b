/*
 * LED streaming link: text lines ending in '\n' (no sync byte), received only. StreamingDecoder
 * checks each line's own CRC, so no request framing exists here.
 */
using System;
using System.Collections.Generic;
using Jaltelio.Common.Hardware.Interfaces.Ports.PortCore;

namespace Jaltelio.Common.Hardware.Interfaces.Protocols.TransmitProtocol
{
    /// <summary>
    /// A receive-only link: both encode methods and the decode method always throw
    /// NotSupportedException naming the port, so only GetTransmitPortSettings and the timeout
    /// setters are usable. The settings carry no sync byte, no length index and an added length of
    /// 0, at 115200 baud; each timeout change rebuilds them.
    /// </summary>
    public class LedTransmitProtocol : ITransmitProtocol
    {
        private const int DefaultResponseTimeoutMs = 1000;
        private readonly string _portName;
        private TransmitPortSettings _settings;

        public LedTransmitProtocol(string portName)
        {
            _portName = portName;
            // The constructor sets the settings here, so GetTransmitPortSettings never returns
            // null on a fresh instance.
            SetDefaultResponseTimeout();
        }

        public List<byte> EncodeDataForPhysicalLayer(string ident, byte command, byte[] payload, bool hideDataInLog)
        {
            throw new NotSupportedException($"{_portName}: the LED link sends no requests");
        }

        public List<byte> EncodeDataForPhysicalLayerUI1236(string ident, byte[] payload, bool hideDataInLog)
        {
            throw new NotSupportedException($"{_portName}: the LED link sends no requests");
        }

        /// <summary>
        /// Any caller that routes LED data through this method gets an exception instead of a
        /// result, even for an empty frame.
        /// </summary>
        public List<byte> DecodeDataForLogicLayer(string ident, List<byte> frame, bool hideDataInLog)
        {
            throw new NotSupportedException($"{_portName}: the LED link carries text lines");
        }

        public TransmitPortSettings GetTransmitPortSettings()
        {
            return _settings;
        }

        public void SetResponseTimeout(int responseTimeoutMs)
        {
            // A new settings value replaces the old one, so a value returned earlier by
            // GetTransmitPortSettings keeps its old timeout.
            _settings = new TransmitPortSettings(null, null, 0, responseTimeoutMs, 115200, 4096);
        }

        public void SetDefaultResponseTimeout()
        {
            SetResponseTimeout(DefaultResponseTimeoutMs);
        }
    }
}
