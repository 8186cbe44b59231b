/*
 * Computes 16-bit CRCs one bit at a time, without lookup tables. Each method starts from a fixed
 * seed and runs every input byte through eight shift-and-XOR steps. The methods share only the
 * constant seeds and polynomials, and no state is kept between calls, so calls can come in any
 * order. CalculateInvertedMsb1021 and CalculateCRC1021LSBFirst reuse CalculateMsb1021 and change
 * only the form of its result.
 */
using System;

namespace Jaltelio.Common.Utils.Crc16Ccitt
{
    public static class Crc16Ccitt
    {
    #region private fields
    private const ushort CrcSeedFfff = 0xffff;
    private const ushort CrcSeed3791 = 0x3791;
    private const ushort CrcGpA001 = 0xa001;

    //FCS-16 Generator
    private const ushort CrcGp1021 = 0X1021;
    private const ushort CrcGp0408 = 0X0408;
    private const ushort CrcGp8408 = 0X8408;
    #endregion
    #region public methods

    /// <summary>
    /// Reflected form: bits of each byte are used low bit first, and the register shifts right. The
    /// polynomial 0x8408 is XORed in when the bit shifted out differs from the data bit, and the
    /// final register is complemented.
    /// </summary>
    public static ushort CalculateReversedLsb8408(byte[] data) // 4.9.2 
        {
            var crcValue = CrcSeedFfff;

            foreach (var c in data)
            {
                var b = (ushort) (c & 0x00FF);

                for (var i = 0; i < 8; ++i)
                {
                    if (1 == ((crcValue ^ b) & 0x0001))
                    {
                        crcValue >>= 1;
                        crcValue ^= CrcGp8408;
                    }
                    else
                    {
                        crcValue >>= 1;
                    }

                    b >>= 1;
                }
            }

            return (ushort) ~crcValue;
        }

        /// <summary>
        /// Ones' complement of the plain MSB-first result over the whole array.
        /// </summary>
        public static ushort CalculateInvertedMsb1021(byte[] data) // 4.9.1 
        {
            return (ushort) ~CalculateMsb1021(data);
        }

        /// <summary>
        ///     Generates CRC for Modbus RTU
        /// </summary>
        /// <param name="data">Byte array of data</param>
        /// <returns>CRC</returns>
        public static ushort ModbusRtuLsbA001(byte[] data)
        {
            ushort ccitt = CrcSeedFfff;
            for (int i = 0; i < data.Length; i++)
            {
                // The whole byte is folded into the low half first, then shifted out eight times.
                // The ushort is returned as is, so the caller picks the byte order on the wire.
                ccitt = (ushort)(ccitt ^ data[i]);
                for (int i1 = 8; i1 != 0; i1--)
                {
                    if ((ccitt & 0x0001) != 0)
                    {
                        ccitt = (ushort)((ccitt >> 1) & 0xffff);
                        ccitt = (ushort)(ccitt ^ CrcGpA001);
                    }
                    else
                    {
                        ccitt = (ushort)((ccitt >> 1) & 0xffff);
                    }
                }
            }
            return ccitt;
        }

        public static ushort CalculateMsb1021(byte[] data, int start = 0, int length = 0) // 4.9.3, 4.9.4 
        {
            var count = data.Length;
            // A length of zero or less, or one larger than the array, is replaced by the array
            // length.
            if (length <= 0 || length > count) length = count;

            var crcValue = CrcSeedFfff;

            for (var i = start; i < length; i++)
            {
                // Moves the data byte into the high half so its top bit lines up with register bit
                // 15.
                var b = (ushort) ((data[i] << 8) & 0xFF00);

                for (var j = 0; j < 8; ++j)
                {
                    if (0x8000 == ((crcValue ^ b) & 0x8000))
                    {
                        crcValue <<= 1;
                        crcValue ^= CrcGp1021;
                    }
                    else
                    {
                        crcValue <<= 1;
                    }

                    b <<= 1;
                }
            }

            return crcValue;
        }

    public static byte[] CalculateCRC1021LSBFirst(byte[] bytes, int start, int length)
    {
        var crcValue = CalculateMsb1021(bytes, start, length);
        // The order of the two bytes follows BitConverter.IsLittleEndian, so the low byte comes
        // first on little-endian hosts.
        return BitConverter.GetBytes(crcValue);
    }

        public static ushort CalculateLsb0408(byte[] data) // 4.9.8 
        {
            // Starts from 0x3791 rather than all ones.
            var crcValue = CrcSeed3791;

            foreach (var c in data)
            {
                var b = c;

                for (var i = 0; i < 8; ++i)
                {
                    // Data bits enter the top of the register low bit first, and bit 15 is flipped
                    // when the bit shifted out was set.
                    if (1 == (crcValue & 0x0001))
                    {
                        crcValue >>= 1;

                        if (1 == (b & 0x01)) crcValue |= 0x8000;

                        crcValue ^= 0x8000;
                    }
                    else
                    {
                        crcValue >>= 1;

                        if (1 == (b & 0x01)) crcValue |= 0x8000;
                    }

                    // Reduction by 0x0408 happens after the new bit has entered, whenever bit 15
                    // ends up set.
                    if (0x8000 == (crcValue & 0x8000)) crcValue ^= CrcGp0408;

                    b >>= 1;
                }
            }

            return crcValue;
        }
        #endregion
    }
}
