/*
 * One register as the register-watch service stores it: its address and its raw value.
 */
namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.DataPackages
{
    public class RegisterToDb
    {
        public RegisterToDb(byte[] address, byte[] value)
        {
            Address = address;
            Value = value;
        }

        public byte[] Address { get; set; }
        public byte[] Value { get; set; }
    }
}
