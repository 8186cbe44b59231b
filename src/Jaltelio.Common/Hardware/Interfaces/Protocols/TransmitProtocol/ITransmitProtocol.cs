/*
 * The physical layer of a meter link: it frames a request for the port, unframes a reply for the
 * request protocol and gives the port its settings.
 */
using System.Collections.Generic;
using Jaltelio.Common.Hardware.Interfaces.Ports.PortCore;

namespace Jaltelio.Common.Hardware.Interfaces.Protocols.TransmitProtocol
{
    public interface ITransmitProtocol
    {
        /// <summary>Frames the command byte and its payload.</summary>
        List<byte> EncodeDataForPhysicalLayer(string ident, byte command, byte[] payload, bool hideDataInLog);

        /// <summary>Frames a UI1236 payload, which goes out under command 0xFF.</summary>
        List<byte> EncodeDataForPhysicalLayerUI1236(string ident, byte[] payload, bool hideDataInLog);

        /// <summary>Returns the command byte and payload of a received frame, or an empty list when the frame is broken.</summary>
        List<byte> DecodeDataForLogicLayer(string ident, List<byte> frame, bool hideDataInLog);

        TransmitPortSettings GetTransmitPortSettings();

        void SetResponseTimeout(int responseTimeoutMs);

        void SetDefaultResponseTimeout();
    }
}
