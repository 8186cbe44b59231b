/*
 * Checks a raw register value against the numeric limits of its RegisterDefinition and turns any
 * breach into a readable message. CheckRange picks the numeric type from the definition's DataType
 * and decodes the bytes with RegisterConverter.ByteArrayToValue. It then tests the minimum, the
 * maximum and, on request, equality with the default, in that order, and stops at the first hit.
 * OutOfRangeMsg formats each hit, keyed by the private RangeCheck enum, and the message comes back
 * through the out parameter together with a StatusReturn. The class holds no state between calls.
 */
using Jaltelio.Common.CommonCore.Consts;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers
{
    public static class RegisterCheck
    {
         /// <summary>
         /// Builds the message for one RangeCheck outcome from resource text, the register ident
         /// and the decoded value; range is shown only in the two limit cases. Example:
         /// MaximumExceeded with value "200", range "100" and name "App_Flow" gives the
         /// out-of-range text followed by " App_Flow: (200) - Maximum (100)".
         /// </summary>
         private static string OutOfRangeMsg(RangeCheck rangeCheck, string value,
           string range, string name)
        {
            // Stays empty for any RangeCheck value that has no case below.
            string msg = "";
            switch (rangeCheck)
            {
                case RangeCheck.DefaultValue:
                    // The value shown is the decoded content that matched Default; the range
                    // argument is not used here.
                    msg = Properties.Resources.StrSetRegisterToDefault + " " + name + ": (" + value + ")";
                    break;
                case RangeCheck.MaximumExceeded:
                    msg = Properties.Resources.StrRegisterValueOutOfRange + " " + name + ": (" + value + ") - Maximum (" + range + ")";
                    break;
                case RangeCheck.MinimumExceeded:
                    msg = Properties.Resources.StrRegisterValueOutOfRange + " " + name + ": (" + value + ") - Minimum (" + range + ")";
                    break;
                case RangeCheck.NotConvertible:
                    // No value or limit is shown, because the bytes were never decoded.
                    msg = Properties.Resources.StrRegisterDataTypeUnknown + " " + name;
                    break;
            }

            return msg;
        }
        /// <summary>
        /// The message of a failed range check, "" when the value may be written.
        /// </summary>
        public static string CheckWrite(RegisterDefinition regDef, byte[] value)
        {
            return CheckRange(regDef, value, out var msg) == StatusReturn.Failure ? msg : "";
        }

        /// <summary>
        /// Returns Success when the value is within its limits or the definition has no limits.
        /// Returns Failure with a message on a breach, an unknown type or a conversion error.
        /// Returns IgnoreWarning when checkIfValueIsDefault is set and the value equals Default.
        /// </summary>
        public static StatusReturn CheckRange(RegisterDefinition regDef, byte[] value, out string msg, bool checkIfValueIsDefault = false)
        {
            // Cleared first, so every Success path leaves an empty message.
            msg = "";
            // Only definitions with at least one limit are checked, so the default test never runs
            // when both Minimum and Maximum are null; TimeT registers pass without being decoded,
            // whatever their limits.
            if ((regDef.Minimum!=null || regDef.Maximum!=null)
                && regDef.DataType!= typeof(Registers.DataTypes.TimeT))
            {
                // Every decoding or comparison error ends as Failure in the catch below and is
                // never thrown to the caller.
                try
                {
                    var type = regDef.DataType;
                    // Each numeric branch below keeps the same order (minimum, maximum, default)
                    // and returns at the first match, so a value that is both below the minimum
                    // and equal to the default reports the minimum.
                    if (type == typeof(ushort))
                    {
                        // The decoded value is widened to long for comparison with the long?
                        // limits. Example: with Minimum 10 and Maximum 100, bytes 05 00 decode to
                        // 5, which is below 10, so the result is Failure with text ending ": (5) -
                        // Minimum (10)"; bytes C8 00 give 200 and the maximum message.
                        var convValue = RegisterConverter.ByteArrayToValue<ushort>(value);
                        if (regDef.Minimum!=null && convValue < regDef.Minimum.Value)
                        {
                            msg = OutOfRangeMsg(RangeCheck.MinimumExceeded,
                                convValue.ToString(),
                                regDef.Minimum.Value.ToString(),
                                regDef.GetIdent());
                            return StatusReturn.Failure;
                        }
                        if (regDef.Maximum!=null && convValue > regDef.Maximum.Value)
                        {
                            msg = OutOfRangeMsg(RangeCheck.MaximumExceeded,
                                convValue.ToString(),
                                regDef.Maximum.Value.ToString(),
                                regDef.GetIdent());
                            return StatusReturn.Failure;
                        }
                        // Example: with Default 50, checkIfValueIsDefault true and bytes 32 00,
                        // the value decodes to 50 and is reported as set to its default.
                        if (checkIfValueIsDefault && regDef.Default!=null
                            && convValue == regDef.Default.Value)
                        {
                            msg = OutOfRangeMsg(RangeCheck.DefaultValue,
                                convValue.ToString(),
                                regDef.Default.Value.ToString(),
                                regDef.GetIdent());
                            // IgnoreWarning keeps this case apart from a limit breach; the caller
                            // decides what to do with it.
                            return StatusReturn.IgnoreWarning;
                        }
                    }
                    else if (type == typeof(uint))
                    {
                        // Four bytes are read, and a shorter array is padded with zero high bytes,
                        // so the single byte 01 decodes to 1.
                        var convValue = RegisterConverter.ByteArrayToValue<uint>(value);
                        if (regDef.Minimum != null && convValue < regDef.Minimum.Value)
                        {
                            msg = OutOfRangeMsg(RangeCheck.MinimumExceeded,
                                convValue.ToString(),
                                regDef.Minimum.Value.ToString(),
                                regDef.GetIdent());
                            return StatusReturn.Failure;
                        }
                        if (regDef.Maximum != null && convValue > regDef.Maximum.Value)
                        {
                            msg = OutOfRangeMsg(RangeCheck.MaximumExceeded,
                                convValue.ToString(),
                                regDef.Maximum.Value.ToString(),
                                regDef.GetIdent());
                            return StatusReturn.Failure;
                        }
                        if (checkIfValueIsDefault && regDef.Default != null
                            && convValue == regDef.Default.Value)
                        {
                            msg = OutOfRangeMsg(RangeCheck.DefaultValue,
                                convValue.ToString(),
                                regDef.Default.Value.ToString(),
                                regDef.GetIdent());
                            return StatusReturn.IgnoreWarning;
                        }
                    }
                    else if (type == typeof(ulong))
                    {
                        // C# cannot compare ulong with long directly, so each limit is cast to
                        // ulong before the comparison.
                        var convValue = RegisterConverter.ByteArrayToValue<ulong>(value);
                        if (regDef.Minimum != null && convValue < (ulong)regDef.Minimum.Value)
                        {
                            msg = OutOfRangeMsg(RangeCheck.MinimumExceeded,
                                convValue.ToString(),
                                regDef.Minimum.Value.ToString(),
                                regDef.GetIdent());
                            return StatusReturn.Failure;
                        }
                        if (regDef.Maximum != null && convValue > (ulong)regDef.Maximum.Value)
                        {
                            msg = OutOfRangeMsg(RangeCheck.MaximumExceeded,
                                convValue.ToString(),
                                regDef.Maximum.Value.ToString(),
                                regDef.GetIdent());
                            return StatusReturn.Failure;
                        }
                        if (checkIfValueIsDefault && regDef.Default != null
                            && convValue == (ulong)regDef.Default.Value)
                        {
                            msg = OutOfRangeMsg(RangeCheck.DefaultValue,
                                convValue.ToString(),
                                regDef.Default.Value.ToString(),
                                regDef.GetIdent());
                            return StatusReturn.IgnoreWarning;
                        }
                    }
                    else if (type == typeof(short))
                    {
                        // Signed types keep their sign when widened, so bytes FF FF decode to -1
                        // and fail a Minimum of 0.
                        var convValue = RegisterConverter.ByteArrayToValue<short>(value);
                        if (regDef.Minimum != null && convValue < regDef.Minimum.Value)
                        {
                            msg = OutOfRangeMsg(RangeCheck.MinimumExceeded,
                                convValue.ToString(),
                                regDef.Minimum.Value.ToString(),
                                regDef.GetIdent());
                            return StatusReturn.Failure;
                        }
                        if (regDef.Maximum != null && convValue > regDef.Maximum.Value)
                        {
                            msg = OutOfRangeMsg(RangeCheck.MaximumExceeded,
                                convValue.ToString(),
                                regDef.Maximum.Value.ToString(),
                                regDef.GetIdent());
                            return StatusReturn.Failure;
                        }
                        if (checkIfValueIsDefault && regDef.Default != null
                            && convValue == regDef.Default.Value)
                        {
                            msg = OutOfRangeMsg(RangeCheck.DefaultValue,
                                convValue.ToString(),
                                regDef.Default.Value.ToString(),
                                regDef.GetIdent());
                            return StatusReturn.IgnoreWarning;
                        }
                    }
                    else if (type == typeof(int))
                    {
                        // Only the first four bytes are read as a signed int; any bytes after the
                        // fourth are ignored.
                        var convValue = RegisterConverter.ByteArrayToValue<int>(value);
                        if (regDef.Minimum != null && convValue < regDef.Minimum.Value)
                        {
                            msg = OutOfRangeMsg(RangeCheck.MinimumExceeded,
                                convValue.ToString(),
                                regDef.Minimum.Value.ToString(),
                                regDef.GetIdent());
                            return StatusReturn.Failure;
                        }
                        if (regDef.Maximum != null && convValue > regDef.Maximum.Value)
                        {
                            msg = OutOfRangeMsg(RangeCheck.MaximumExceeded,
                                convValue.ToString(),
                                regDef.Maximum.Value.ToString(),
                                regDef.GetIdent());
                            return StatusReturn.Failure;
                        }
                        if (checkIfValueIsDefault && regDef.Default != null
                            && convValue == regDef.Default.Value)
                        {
                            msg = OutOfRangeMsg(RangeCheck.DefaultValue,
                                convValue.ToString(),
                                regDef.Default.Value.ToString(),
                                regDef.GetIdent());
                            return StatusReturn.IgnoreWarning;
                        }
                    }
                    else if (type == typeof(long))
                    {
                        // Eight bytes are read and a shorter array is zero-padded, so the four
                        // bytes FF FF FF FF decode here to 4294967295, not -1.
                        var convValue = RegisterConverter.ByteArrayToValue<long>(value);
                        if (regDef.Minimum != null && convValue < regDef.Minimum.Value)
                        {
                            msg = OutOfRangeMsg(RangeCheck.MinimumExceeded,
                                convValue.ToString(),
                                regDef.Minimum.Value.ToString(),
                                regDef.GetIdent());
                            return StatusReturn.Failure;
                        }
                        if (regDef.Maximum != null && convValue > regDef.Maximum.Value)
                        {
                            msg = OutOfRangeMsg(RangeCheck.MaximumExceeded,
                                convValue.ToString(),
                                regDef.Maximum.Value.ToString(),
                                regDef.GetIdent());
                            return StatusReturn.Failure;
                        }
                        if (checkIfValueIsDefault && regDef.Default != null
                            && convValue == regDef.Default.Value)
                        {
                            msg = OutOfRangeMsg(RangeCheck.DefaultValue,
                                convValue.ToString(),
                                regDef.Default.Value.ToString(),
                                regDef.GetIdent());
                            return StatusReturn.IgnoreWarning;
                        }
                    }
                    else if (type == typeof(byte)
                        || type == typeof(Registers.DataTypes.Enum8))
                    {
                        // Enum8 registers are checked as their single raw byte; only the first
                        // element is used, and an empty array ends in the catch with a conversion
                        // message.
                        var convValue = RegisterConverter.ByteArrayToValue<byte>(value);
                        if (regDef.Minimum != null && convValue < regDef.Minimum.Value)
                        {
                            msg = OutOfRangeMsg(RangeCheck.MinimumExceeded,
                                convValue.ToString(),
                                regDef.Minimum.Value.ToString(),
                                regDef.GetIdent());
                            return StatusReturn.Failure;
                        }
                        if (regDef.Maximum != null && convValue > regDef.Maximum.Value)
                        {
                            msg = OutOfRangeMsg(RangeCheck.MaximumExceeded,
                                convValue.ToString(),
                                regDef.Maximum.Value.ToString(),
                                regDef.GetIdent());
                            return StatusReturn.Failure;
                        }
                        if (checkIfValueIsDefault && regDef.Default != null
                            && convValue == regDef.Default.Value)
                        {
                            msg = OutOfRangeMsg(RangeCheck.DefaultValue,
                                convValue.ToString(),
                                regDef.Default.Value.ToString(),
                                regDef.GetIdent());
                            return StatusReturn.IgnoreWarning;
                        }
                    }
                    else if (type == typeof(sbyte))
                    {
                        // Only the first byte is used, read as signed, so 0xFF becomes -1.
                        var convValue = RegisterConverter.ByteArrayToValue<sbyte>(value);
                        if (regDef.Minimum != null && convValue < regDef.Minimum.Value)
                        {
                            msg = OutOfRangeMsg(RangeCheck.MinimumExceeded,
                                convValue.ToString(),
                                regDef.Minimum.Value.ToString(),
                                regDef.GetIdent());
                            return StatusReturn.Failure;
                        }
                        if (regDef.Maximum != null && convValue > regDef.Maximum.Value)
                        {
                            msg = OutOfRangeMsg(RangeCheck.MaximumExceeded,
                                convValue.ToString(),
                                regDef.Maximum.Value.ToString(),
                                regDef.GetIdent());
                            return StatusReturn.Failure;
                        }
                        if (checkIfValueIsDefault && regDef.Default != null
                            && convValue == regDef.Default.Value)
                        {
                            msg = OutOfRangeMsg(RangeCheck.DefaultValue,
                                convValue.ToString(),
                                regDef.Default.Value.ToString(),
                                regDef.GetIdent());
                            return StatusReturn.IgnoreWarning;
                        }
                    }
                    else if (type==typeof(bool))
                    {
                        var convValue = RegisterConverter.ByteArrayToValue<bool>(value);
                    }
                    else
                    {
                        // Any other DataType that has a limit, such as string or ByteArray, cannot
                        // be compared and fails with the not-convertible message.
                        msg = OutOfRangeMsg(RangeCheck.NotConvertible,
                            "",
                            "",
                            regDef.GetIdent());
                        return StatusReturn.Failure;
                    }
                }
                catch (System.Exception ex)
                {
                    // The message is the exception text; decoding errors from RegisterConverter
                    // arrive already wrapped with the data type name.
                    msg = ex.Message;
                    return StatusReturn.Failure;
                }
                // Reached by a value that lies within all its limits, or by a bool register.
                return StatusReturn.Success;
            }

            return StatusReturn.Success;
        }
        /// <summary>
        /// Private outcome codes, used only to select the message layout in OutOfRangeMsg.
        /// </summary>
        private enum RangeCheck
        {
            MinimumExceeded = 0,
            MaximumExceeded = 1,
            DefaultValue = 2,
            NotConvertible = 3
        }

    }
}
