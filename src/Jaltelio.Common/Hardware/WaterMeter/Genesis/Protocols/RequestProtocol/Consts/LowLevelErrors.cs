/*
 * Negative short codes for local serial-link failures, such as a closed port, a read or write
 * failure, a timeout or a CRC calculation error, with 0 meaning no error.
 */
namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.Protocols.RequestProtocol.Consts
{
    public static class LowLevelErrors
    {
        public const short NoError = 0;
        public const short SerialPortClosed = -2;
        public const short SerialPortWriteFailure = -3;
        public const short SerialPortReadFailure = -4;
        public const short MaxDataLength = -5;
        public const short Exception = -6;
        public const short CrcCalcError = -7;
        public const short Unknown = -8;
        public const short Timeout = -9;
    }
}
