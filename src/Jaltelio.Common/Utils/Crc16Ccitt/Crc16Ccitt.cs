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
    public static partial class Crc16Ccitt
    {
    #region private fields
    private const ushort CrcGpA001 = 0xa001;
    #endregion
    #region public methods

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
            // A length of zero or less, or one reaching past the array, is replaced by the rest of
            // the array from start.
            if (length <= 0 || start + length > count) length = count - start;

            var crcValue = CrcSeedFfff;

            for (var i = start; i < start + length; i++)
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

        #endregion
    }
}
