using System;

namespace Jaltelio.Common.Utils.Crc16Ccitt
{
    /// <summary>
    /// Helper class to calculate the CRC16 CCITT checksum as used by various Jaltelio Apps
    /// </summary>
    public static partial class Crc16Ccitt
    {
        private const UInt16 CrcSeedFfff = 0xFFFF;
        private const UInt16 CrcSeed3791 = 0x3791;  //lsb first calculation is done first with seed value 3791
        private const UInt16 CrcGp1021 = 0x1021;
        private const UInt16 CrcGp0408 = 0x0408;
        private const UInt16 CrcGp8408 = 0x8408;

        /// <summary>
        /// Calculate the inverted crc for the bytes provided
        /// </summary>
        /// <param name="data">bytes to calculate crc with</param>
        /// <returns>inverted crc value calculated</returns>
        public static UInt16 CalculateReversedLsb8408(byte[] data)
        {
            // Empty input returns ~0xFFFF = 0x0000.
            UInt16 wCrc = CrcSeedFfff;

            foreach (byte tmp in data)
            {
                UInt16 ab = (UInt16)(tmp & 0x00FF);

                for (int i = 0; i < 8; i++)
                {
                    // Reflected form: the lowest register bit XOR the next data bit (taken LSB
                    // first) decides whether 0x8408, the bit-reversed 0x1021, is applied.
                    if (1 == ((wCrc ^ ab) & 0x0001))
                    {
                        wCrc >>= 1;
                        wCrc ^= CrcGp8408;
                    }
                    else
                    {
                        wCrc >>= 1;
                    }

                    ab >>= 1;
                }
            }

            return (UInt16)~wCrc;
        }

        /// <summary>
        /// Calculate the inverted crc for the bytes provided
        /// </summary>
        /// <param name="data">bytes to calculate crc with</param>
        /// <returns>inverted crc value calculated</returns>
        public static UInt16 CalculateInvertedMsb1021(byte[] data)
        {
            // Same as CalculateMsb1021 with all bits flipped; empty input gives 0x0000.
            return (UInt16)~CalculateMsb1021(data);
        }

        /// <param name="data">bytes to calculate crc with</param>
        /// <returns>crc value calculated</returns>
        public static UInt16 CalculateLsb0408(byte[] data)
        {
            UInt16 wCrc = CrcSeed3791;

            foreach (byte t in data)
            {
                byte ab = t;

                for (int i = 0; i < 8; i++)
                {
                    if (1 == (wCrc & 0x0001))
                    {
                        wCrc >>= 1;
                        if (1 == (ab & 0x0001)) wCrc |= 0x8000;
                        wCrc ^= 0x8000;
                    }
                    else
                    {
                        wCrc >>= 1;
                        if (1 == (ab & 0x0001)) wCrc |= 0x8000;

                    }

                    // Polynomial is applied after the shift, based on the new top bit rather than
                    // the bit shifted out.
                    if (0x8000 == (wCrc & 0x8000)) wCrc ^= CrcGp0408;

                    ab >>= 1;

                }
            }

            return wCrc;
        }
    }
}
