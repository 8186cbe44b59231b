/*
 * RFID link: the UART frame tunnelled by RfidSerialPort in 6-byte chunks; the timeout bounds each
 * poll of the reader.
 */
namespace Jaltelio.Common.Hardware.Interfaces.Protocols.TransmitProtocol
{
    public class RfidTransmitProtocol : UartTransmitProtocol
    {
        public RfidTransmitProtocol(string portName) : base(portName, 115200, 500)
        {
        }
    }
}
