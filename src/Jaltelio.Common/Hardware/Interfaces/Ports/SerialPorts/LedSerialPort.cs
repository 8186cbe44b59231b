/*
 * Receive-only port: it reads exactly as BaseSerialPort does, but every write attempt fails.
 */
namespace Jaltelio.Common.Hardware.Interfaces.Ports.SerialPorts
{
    using System;
    using System.IO.Ports;
    using PortCore;

    public class LedSerialPort : BaseSerialPort
    {
        public LedSerialPort(string ident, SerialPort serialPort, TransmitPortSettings setting)
            : base(ident, serialPort,  setting)
        {
        }

        protected override void SpecificPortWrite(byte[] tx)
        {
            // BaseSerialPort.PortWrite wraps this in a SystemException for the caller.
            throw new NotSupportedException("Led port does not support writing");
        }
    }
}
