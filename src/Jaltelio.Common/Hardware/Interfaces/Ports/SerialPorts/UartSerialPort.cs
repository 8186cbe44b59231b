/*
 * Uses BaseSerialPort unchanged, adding only a public constructor for its shared receive thread
 * and writes.
 */
namespace Jaltelio.Common.Hardware.Interfaces.Ports.SerialPorts
{
    using System.IO.Ports;
    using PortCore;

    public class UartSerialPort : BaseSerialPort
    {
        public UartSerialPort(string ident, SerialPort serialPort, TransmitPortSettings setting)
            : base(ident, serialPort,  setting)
        {
        }
    }
}
