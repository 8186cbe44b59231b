/*
 * Checks each CRC-16 routine against its check value over the ASCII bytes of "123456789". Also
 * tests the hex byte-string parser and formatter.
 */
using System.Text;
using Jaltelio.Common.Utils.ByteArrayStyle;
using Xunit;
using Crc = Jaltelio.Common.Utils.Crc16Ccitt.Crc16Ccitt;

namespace Jaltelio.Common.Tests
{
    public class UtilsTests
    {
        private static readonly byte[] Check = Encoding.ASCII.GetBytes("123456789");

        [Fact]
        public void CrcRoutinesGiveTheirCheckValues()
        {
            Assert.Equal(0x29B1, Crc.CalculateMsb1021(Check));
            Assert.Equal(0xD64E, Crc.CalculateInvertedMsb1021(Check));
            Assert.Equal(0x906E, Crc.CalculateReversedLsb8408(Check));
            Assert.Equal(0x4B37, Crc.ModbusRtuLsbA001(Check));
            Assert.Equal(0x26B1, Crc.CalculateLsb0408(Check));
            // The offset/count overload over a slice gives the same CRC as over a separate array
            // holding those bytes, for both the first four and the next four.
            Assert.Equal(Crc.CalculateMsb1021(Check, 0, 4), Crc.CalculateMsb1021(Encoding.ASCII.GetBytes("1234")));
            Assert.Equal(Crc.CalculateMsb1021(Encoding.ASCII.GetBytes("5678")), Crc.CalculateMsb1021(Check, 4, 4));
        }

        [Fact]
        public void ByteStylerParsesAndFormats()
        {
            // The second argument reverses byte order: false keeps 0A,1B, while true gives 1B,0A.
            Assert.Equal(new byte[] { 0x0A, 0x1B }, ByteStyler.Parse("0A-1B", false));
            // As an extension method it also accepts surrounding spaces.
            Assert.Equal(new byte[] { 0x1B, 0x0A }, " 0A-1B ".Parse(true));
            // Bytes are formatted as two-digit uppercase hex joined by dashes.
            Assert.Equal("01-FF", ByteStyler.ToString(new byte[] { 1, 255 }));
            // An empty field between two dashes makes parsing throw.
            Assert.ThrowsAny<System.Exception>(() => ByteStyler.Parse("01--02", false));
        }
    }
}
