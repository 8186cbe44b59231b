using System;
using System.Linq;

namespace Jaltelio.Common.Utils.ByteArrayStyle
{
    /// <summary>
    /// Parse and ToString are inverses for text without surrounding blanks: ToString({1,2}) gives
    /// "01-02", and Parse("01-02", false) gives {1,2}.
    /// </summary>
    public static partial class ByteStyler
    {
        /// <summary>
        /// Converts a byte array to a string representing the bytes seperated by a dash
        /// ie {1,2,3,4,5,6} is 01-02-03-04-05-06
        /// </summary>
        /// <param name="value">Value to convert to wow style string</param>
        /// <returns>ByteArray formatted as a wow style string</returns>
        public static string ToString (byte[] value)
        {
            return BitConverter.ToString (value); 
        }
    }
}
