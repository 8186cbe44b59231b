using System;
using System.Linq;

namespace ByteArrayStyle
{
    /// <summary>
    /// Parse and ToString are inverses for text without surrounding blanks: ToString({1,2}) gives
    /// "01-02", and Parse("01-02", false) gives {1,2}.
    /// </summary>
    public static class ByteStyler
    {
        /// <summary>
        /// Converts a wow style string array to a byte array
        /// e.g. 01-02-03-04-05-06 is 1,2,3,4,5,6
        /// </summary>
        /// <param name="inputValue">Input formatted string</param>
        /// <returns>The Byte Equivalent as determined by ToString()</returns>
        public static byte[] Parse (string inputValue, bool reverse)
        {
            byte[] outputValue = null;
            try
            {
                // Only outer whitespace is trimmed; a part such as " 02" or an empty part from
                // "01--02" makes Convert.ToByte throw, as does any value above FF.
                string[] parts = inputValue.Trim().Split('-');
                outputValue = new byte[parts.Length];
                for (var i = parts.Length - 1; i >= 0; i--)
                {
                    outputValue [i] = Convert.ToByte (parts [i], 16);
                }
                if (reverse)
                {
                    // With reverse set, "01-02-03" yields {3,2,1}.
                    outputValue = outputValue.Reverse ().ToArray ();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return outputValue;
        }
        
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
