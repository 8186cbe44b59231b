/*
 * Writes four 0x01 bytes as a separate write before every message, then the message itself. All
 * reading is inherited from BaseSerialPort.
 */
namespace Jaltelio.Common.Hardware.Interfaces.Ports.SerialPorts
{
    using System.IO.Ports;
    using System.Threading;
    using PortCore;

    public class IrdaSerialPort : BaseSerialPort
    {
        public IrdaSerialPort(string ident, SerialPort serialPort,TransmitPortSettings setting)
            : base(ident, serialPort,  setting)
        {
        }

        protected override void SpecificPortWrite(byte[] tx)
        {
            //IrDA needs a few dummy bytes first for establishing a comm !
            byte[] dummyIrdaBytes = new byte[] { 0x01, 0x01, 0x01, 0x01 };
            // Each PhysicalWrite raises OnRawRecordSendOut, so subscribers see the dummy bytes as
            // a record of their own.
            PhysicalWrite(dummyIrdaBytes);
            Thread.Sleep(1);
            PhysicalWrite(tx);
        }

    }
}
