/*
 * IrDA link: the UART framing at 9600 baud, with more time for the infrared round trip.
 */
namespace Jaltelio.Common.Hardware.Interfaces.Protocols.TransmitProtocol
{
    public class IrdaTransmitProtocol : UartTransmitProtocol
    {
        public IrdaTransmitProtocol(string portName) : base(portName, 9600, 250)
        {
        }
    }
}
