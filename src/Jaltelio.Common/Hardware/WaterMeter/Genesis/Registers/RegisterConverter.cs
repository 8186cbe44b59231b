/*
 * Converts register bytes to typed values, typed values to bytes, and either one to display text.
 * ByteArrayToValue is the core decoder: it reads raw bytes in BitConverter order and zero-pads
 * short input, and ConvertToText and RegisterCheck both build on it. ValueToByteArray goes the
 * other way, and SetToDefault uses it to encode a definition's default. GetRegisterContentText
 * joins the hex dump from GetRegisterRawText with the decoded text, and replaces the hex by a
 * SHA-256 hash for key and password registers.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers.DataTypes;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers
{
    public static class RegisterConverter
    {
        /// <summary>
        /// Produces "ident: (hex)h (text)". For example, uint bytes 00 01 00 00 in App_Volume give
        /// "App_Volume: (00-00-01-00)h (256)". Registers whose ident contains EncryptionKey or
        /// Password show only the hash, with no decoded text.
        /// </summary>
        public static string GetRegisterContentText(RegisterDefinition registerDefinition, byte[] regRawByteArray)
        {
            string text;
            string registerIdent = "?";
            try
            {
                registerIdent = registerDefinition.GetIdent();
                // Control and format characters, including the trailing NUL that string decoding
                // can leave, are removed from the decoded text.
                string textValue = Regex.Replace(ConvertToText(regRawByteArray,
                    registerDefinition.DataType), @"\p{C}+", string.Empty);

                if (registerIdent.Contains("EncryptionKey") || registerIdent.Contains("Password"))
                {
                    string txt = GetRegisterRawText(registerDefinition, regRawByteArray, true);
                    text = registerIdent + ": (" + txt + ")h";
                }
                else
                {
                    string txt = GetRegisterRawText(registerDefinition, regRawByteArray, false);
                    text = registerIdent + ": (" + txt + ")h (" + textValue + ")";
                }
            }
            catch (Exception ex)
            {
                // Any failure is rethrown carrying only the ident, which is "?" if GetIdent itself
                // failed.
                throw new ApplicationException("Cannot convert register " + registerIdent);
            }

            return text;
        }

        /// <summary>
        /// Returns the bytes as dash-separated hex, or, when encryptData is set, "SHA256 - "
        /// followed by the hex of their SHA-256 hash.
        /// </summary>
        public static string GetRegisterRawText(RegisterDefinition registerDefinition, byte[] regRawByteArray, bool encryptData = false)
        {
            string scanValue;
            string hexText = "?";
            try
            {
                var list = regRawByteArray.ToList();
                // Numeric values are stored least significant byte first, so reversing makes the
                // hex read like the number: ushort 0x1234 stored as 34 12 prints as "12-34".
                // Strings and byte arrays keep their stored order.
                if (registerDefinition.DataType != typeof(string)
                    && registerDefinition.DataType != typeof(ByteArray))
                    list.Reverse();

                if (encryptData)
                {
                    using (SHA256 sha256Hash = SHA256.Create())
                    {
                        // The hash covers the bytes as stored, not the reversed list, so the same
                        // content always gives the same hash whatever the register's type.
                        byte[] hash = sha256Hash.ComputeHash(regRawByteArray);
                        hexText = BitConverter.ToString(hash);
                    }
                    scanValue = "SHA256 - " + hexText;

                }
                else
                {
                    hexText = BitConverter.ToString(list.ToArray());
                    scanValue = hexText;
                }
            }
            catch (Exception ex)
            {
                // A null array fails at ToList and returns "?".
                scanValue = hexText;
            }

            return scanValue;
        }

        /// <summary>
        /// Default is a long?, so a set default is always encoded as eight bytes whatever the
        /// register's DataType: Default 5 gives 05 00 00 00 00 00 00 00. Without a default, the out
        /// array is a single zero byte and the result is false.
        /// </summary>
        public static bool SetToDefault(RegisterDefinition registerDefinition, out byte[] regRawByteArray)
        {
            if (registerDefinition.Default!=null)
            {
                regRawByteArray = RegisterConverter.ValueToByteArray(registerDefinition.Default);
                return true;
            }

            regRawByteArray = new byte[1];
            return false;
        }

        /// <summary>
        /// Encodes numeric and bool values with BitConverter, strings as ASCII without a
        /// terminating zero, and byte and Enum8 as one byte; null gives a single zero byte and any
        /// other type throws.
        /// </summary>
        public static byte[] ValueToByteArray<T>(T value)
        {
            byte[] rawByteArray = new byte[] {0x00 };
            if (value == null)
                return rawByteArray;

            // TimeT is written as its SecondsSince2000 in four bytes, the layout that
            // ByteArrayToValue reads back as an int.
            if (value.GetType()==typeof(TimeT))
            {
                if (value is TimeT time)
                    return BitConverter.GetBytes(time.SecondsSince2000);
            }
            if (value is bool)
                return BitConverter.GetBytes(Convert.ToBoolean(value));
            if (value is ushort)
                return BitConverter.GetBytes(Convert.ToUInt16(value));
            if (value is uint)
                return BitConverter.GetBytes(Convert.ToUInt32(value));
            if (value is ulong)
                return BitConverter.GetBytes(Convert.ToUInt64(value));
            if (value is short)
                return BitConverter.GetBytes(Convert.ToInt16(value));
            if (value is int)
                return BitConverter.GetBytes(Convert.ToInt32(value));
            if (value is long)
                return BitConverter.GetBytes(Convert.ToInt64(value));
            if (value is string)
                return Encoding.ASCII.GetBytes(value.ToString());

            if (value is byte || value is Enum8)
            {
                rawByteArray[0] = Convert.ToByte(value);
            }
            else if (value is sbyte)
            {
                // sbyte is widened to short and written as two bytes, so -1 becomes FF FF.
                return BitConverter.GetBytes((short)Convert.ToSByte(value));
            }
            else if (value is byte[] || value is ByteArray)
            {
                return (byte[])Convert.ChangeType(value, typeof(byte[]));
            }
            else
            {
                throw new ApplicationException(string.Format("Data type {0} is unknown!", typeof(T)));
            }
            return rawByteArray;
        }

        /// <summary>
        /// Decodes by type and returns the value as text; byte arrays give empty text, any type not
        /// listed is decoded as an ASCII string, and any error gives empty text instead of an
        /// exception.
        /// </summary>
        public static string ConvertToText(byte[] rawByteArray, Type type)
        {
            try
            {
                if (type == typeof(bool))
                {
                    return ByteArrayToValue<bool>(rawByteArray).ToString();
                }
                if (type == typeof(TimeT))
                {
                    return ByteArrayToValue<TimeT>(rawByteArray).ToString();
                }
                if (type == typeof(ushort))
                {
                    return ByteArrayToValue<ushort>(rawByteArray).ToString();
                }
                if (type == typeof(uint))
                {
                    return ByteArrayToValue<uint>(rawByteArray).ToString();
                }
                if (type == typeof(ulong))
                {
                    return ByteArrayToValue<ulong>(rawByteArray).ToString();
                }
                if (type == typeof(short))
                {
                    return ByteArrayToValue<short>(rawByteArray).ToString();
                }
                if (type == typeof(int))
                {
                    return ByteArrayToValue<int>(rawByteArray).ToString();
                }
                if (type == typeof(long))
                {
                    return ByteArrayToValue<long>(rawByteArray).ToString();
                }
                if (type == typeof(byte)
                    || type == typeof(Enum8))
                {
                    return ByteArrayToValue<byte>(rawByteArray).ToString();
                }
                if (type == typeof(ByteArray) || type == typeof(byte[]))
                    return "";
                if (type == typeof(sbyte))
                {
                    return ByteArrayToValue<sbyte>(rawByteArray).ToString();
                }

                return ByteArrayToValue<string>(rawByteArray);
            }
            catch (Exception ex)
            {
                return "";
            }
        }
        /// <summary>
        /// Decodes raw bytes into T. Null input returns default(T). Byte, Enum8, bool, sbyte,
        /// string and TimeT are handled directly, and the other integer types by copying exactly
        /// Marshal.SizeOf(T) bytes. Every error is rethrown as an ApplicationException that names
        /// T.
        /// </summary>
        public static T ConvertTo<T>(byte[] rawByteArray) => ByteArrayToValue<T>(rawByteArray);

        public static byte[] ConvertFrom<T>(T value) => ValueToByteArray(value);

        public static T ByteArrayToValue<T>(byte[] rawByteArray)
        {
            if (rawByteArray == null)
                return default(T);

            try
            {
                object obj = null;
                Type type = typeof(T);
                if (type == typeof(byte)
                    || type == typeof(Enum8))
                {
                    // Only the first byte is used; an empty array throws and is reported as an
                    // unimplemented data type.
                    obj = rawByteArray[0];
                }
                else if (type == typeof(bool))
                {
                    obj = BitConverter.ToBoolean(rawByteArray, 0);
                }
                else if (type == typeof(sbyte))
                {
                    // Cleared on a copy, so the caller's bytes stay as they are.
                    rawByteArray = (byte[])rawByteArray.Clone();
                    for (int i = 1; i < rawByteArray.Length; i++)
                        rawByteArray[i] = 0x00;
                    obj = Convert.ToSByte((sbyte)rawByteArray[0]);
                }
                else if (type == typeof(bool))
                {
                    obj = Convert.ToBoolean(rawByteArray[0]);
                }
                else if (type == typeof(string))
                {
                    // Leading zero bytes are skipped, then the text runs up to the next zero byte.
                    // Example: 00 00 41 42 00 43 skips two bytes, stops at the zero, and yields
                    // "AB" followed by one NUL character. With no zero byte the rest is decoded
                    // whole, and an empty or all-zero array gives an empty string.
                    int z = 0;
                    for (; rawByteArray.Length > z && rawByteArray[z] == 0x00; z++) ;

                    byte[] trimmedBytes = new byte[rawByteArray.Length - z];
                    int x = 0;
                    for (; x < rawByteArray.Length - z; x++)
                    {
                        trimmedBytes[x] = rawByteArray[x + z];
                    }

                    int b = 0;
                    for (; trimmedBytes.Length > b && trimmedBytes[b] != 0x00; b++) ;

                    ///+1 for 0x00
                    var stringRaw = new byte[b + 1];
                    x = 0;
                    for (; x < b; x++)
                    {
                        stringRaw[x] = trimmedBytes[x];
                    }
                    // String for ASCII character conversion should be terminated by 0x00 i.e the byte 0
                    if (b < trimmedBytes.Length)
                    {
                        stringRaw[x] = 0x00;
                        obj = Encoding.ASCII.GetString(stringRaw);
                    }
                    else
                    {
                        obj = Encoding.ASCII.GetString(trimmedBytes);
                    }
                }
                else if (type == typeof(TimeT))
                {
                    // TimeT is read as a four-byte int of seconds, through the integer path below.
                    var timeT = new TimeT
                    {
                        SecondsSince2000 = ByteArrayToValue<int>(rawByteArray)
                    };
                    obj = timeT;
                }

                // Directly handled types return here; only the wider integer types, and any
                // unlisted type, go on to the byte copy.
                if (obj != null)
                    return (T)Convert.ChangeType(obj, type);

                // Exactly size bytes are taken: extra input bytes are ignored and missing ones
                // become zero. So 01 read as uint gives 1, and 01 02 03 04 05 read as ushort gives
                // 0x0201, which is 513.
                int size = Marshal.SizeOf(typeof(T));
                byte[] bytes = new byte[size];
                int len = rawByteArray.Length;
                for (int i = 0; i < size; i++)
                {
                    if (len > 0)
                    {
                        bytes[i] = rawByteArray[i];
                        len--;
                    }
                    else
                    {
                        bytes[i] = 0x00;
                    }
                }
                if (type == typeof(ushort))
                {
                    obj = BitConverter.ToUInt16(bytes, 0);
                }
                else if (type == typeof(uint))
                {
                    obj = BitConverter.ToUInt32(bytes, 0);
                }
                else if (type == typeof(ulong))
                {
                    obj = BitConverter.ToUInt64(bytes, 0);
                }
                else if (type == typeof(short))
                {
                    obj = BitConverter.ToInt16(bytes, 0);
                }
                else if (type == typeof(int))
                {
                    obj = BitConverter.ToInt32(bytes, 0);
                }
                else if (type == typeof(long))
                {
                    obj = BitConverter.ToInt64(bytes, 0);
                }
                else
                {
                    // Reached by any type not handled above, after the bytes have been copied.
                    throw new ApplicationException(string.Format("Data type {0} not implemented", type));
                }
                return (T)Convert.ChangeType(obj, type);
            }
            catch (Exception ex)
            {
                // Callers such as RegisterCheck receive this text as their message.
                throw new ApplicationException(string.Format("Data type {0} not implemented. Message: {1}", typeof(T), ex.Message));
            }
        }
    }
}
