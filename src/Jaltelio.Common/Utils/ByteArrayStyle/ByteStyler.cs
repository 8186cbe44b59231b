/*
 * Parses dash-separated hex text into a byte array, optionally reversing it, and formats bytes
 * back through BitConverter's uppercase dash form; the two methods share no state.
 */
using System;
using System.Linq;

namespace Jaltelio.Common.Utils.ByteArrayStyle
{
    public static partial class ByteStyler
    {
        public static byte[] Parse(this string inputValue, bool reverse = false)
        {
            byte[] returnedData = null;
            try
            {
                // Only outer whitespace is trimmed; a non-hex piece or one above FF makes
                // Convert.ToByte throw.
                string[] hexValuesSplit = inputValue.Trim().Split('-');
                returnedData = new byte[hexValuesSplit.Length];
                for (int i = hexValuesSplit.Length - 1; i >= 0; i--)
                {
                    returnedData[i] = Convert.ToByte(hexValuesSplit[i], 16);
                }
                if (reverse)
                {
                    // For example, "0A-1B" gives {0x1B, 0x0A}.
                    returnedData = returnedData.Reverse().ToArray();
                }

            }
            catch (Exception exception)
            {
                throw exception;
            }
            return returnedData;
        }

    }
}
