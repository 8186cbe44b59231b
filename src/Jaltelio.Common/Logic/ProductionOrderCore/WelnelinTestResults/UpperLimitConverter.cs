/*
 * Maps upper-limit values to and from JSON strings for Newtonsoft.Json, each converter reached
 * through its shared Singleton. UpperLimitConverter reads a string into an UpperLimit that holds
 * either an Enum member or an Integer, and writes it back from whichever is set.
 * DReferencePowerHigh1Converter does the same for the bare enum and its nullable form, with no
 * Integer case. Both use one fixed string table, so any change to it has to be made in all four
 * switches, and matching stays exact and case-sensitive.
 */
namespace Jaltelio.Common.Logic.ProductionOrderCore.WelnelinTestResults
{
    using Newtonsoft.Json;
    using System;

    internal class UpperLimitConverter : JsonConverter
    {
        public static readonly UpperLimitConverter Singleton = new UpperLimitConverter();

        /// <summary>
        /// Matches UpperLimit and its nullable form, so nullable properties are routed here as
        /// well.
        /// </summary>
        public override bool CanConvert(Type t) => t == typeof(UpperLimit) || t == typeof(UpperLimit?);

        public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
        {
            // Only string and date tokens are read. JSON null, numbers and any other token skip
            // the switch and throw below, so unlike the enum converter a null never comes back as
            // null.
            switch (reader.TokenType)
            {
                case JsonToken.String:
                // A Date token, produced when the reader parsed a date-like string, is turned back
                // into a string and goes through the same matching.
                case JsonToken.Date:
                    var value = serializer.Deserialize<string>(reader);
                    // Example: "1.82" gives Enum The182, while "1.820" matches no case, fails long
                    // parsing and ends as Empty.
                    switch (value)
                    {
                        case "":
                            return new UpperLimit { Enum = DReferencePowerHigh1.Empty };
                        case "-0.31 PowerDiff":
                            return new UpperLimit { Enum = DReferencePowerHigh1.The031PowerDiff };
                        case "-0.33 PowerDiff":
                            return new UpperLimit { Enum = DReferencePowerHigh1.The033PowerDiff };
                        case "-0.34 PowerDiff":
                            return new UpperLimit { Enum = DReferencePowerHigh1.The034PowerDiff };
                        case "0.00999999999999979 PowerDiff":
                            return new UpperLimit { Enum = DReferencePowerHigh1.The000999999999999979PowerDiff };
                        case "0.04 PowerDiff":
                            return new UpperLimit { Enum = DReferencePowerHigh1.The004PowerDiff };
                        case "1.5":
                            return new UpperLimit { Enum = DReferencePowerHigh1.The15 };
                        case "1.82":
                            return new UpperLimit { Enum = DReferencePowerHigh1.The182 };
                        // The comma is part of the text: "2,828" matches here, but "2.828" does
                        // not and becomes Empty.
                        case "2,828":
                            return new UpperLimit { Enum = DReferencePowerHigh1.The2828 };
                        case "20.0":
                            return new UpperLimit { Enum = DReferencePowerHigh1.The200 };
                    }
                    // An integer, as WriteJson writes it, comes back as the Integer member. Any other
                    // string becomes Empty instead of failing, so unknown limits are lost and
                    // rewritten as "".
                    if (long.TryParse(value, out var integer))
                        return new UpperLimit { Integer = integer };
                    // Reached for strings such as "abc" or "1e3", which neither match the table
                    // nor parse as a long.
                    return new UpperLimit { Enum = DReferencePowerHigh1.Empty };
            }
            // Example: a bare number token such as 5, or null, ends here with an exception.
            throw new Exception("Cannot unmarshal type UpperLimit");
        }

        public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
        {
            var value = (UpperLimit)untypedValue;
            // Enum is checked first; when it holds a declared member, its string is written and
            // Integer is ignored. An undeclared numeric Enum value falls out of the switch to the
            // Integer check.
            if (value.Enum != null)
            {
                switch (value.Enum)
                {
                    case DReferencePowerHigh1.Empty:
                        serializer.Serialize(writer, "");
                        return;
                    case DReferencePowerHigh1.The031PowerDiff:
                        serializer.Serialize(writer, "-0.31 PowerDiff");
                        return;
                    case DReferencePowerHigh1.The033PowerDiff:
                        serializer.Serialize(writer, "-0.33 PowerDiff");
                        return;
                    case DReferencePowerHigh1.The034PowerDiff:
                        serializer.Serialize(writer, "-0.34 PowerDiff");
                        return;
                    case DReferencePowerHigh1.The000999999999999979PowerDiff:
                        serializer.Serialize(writer, "0.00999999999999979 PowerDiff");
                        return;
                    case DReferencePowerHigh1.The004PowerDiff:
                        serializer.Serialize(writer, "0.04 PowerDiff");
                        return;
                    case DReferencePowerHigh1.The15:
                        serializer.Serialize(writer, "1.5");
                        return;
                    case DReferencePowerHigh1.The182:
                        serializer.Serialize(writer, "1.82");
                        return;
                    case DReferencePowerHigh1.The2828:
                        serializer.Serialize(writer, "2,828");
                        return;
                    case DReferencePowerHigh1.The200:
                        serializer.Serialize(writer, "20.0");
                        return;
                }
            }
            // Integer goes out as text inside a JSON string, so 42 is written as "42", which
            // ReadJson parses back into Integer.
            if (value.Integer != null)
            {
                serializer.Serialize(writer, value.Integer.Value.ToString());
                return;
            }
            // Reached when neither member is set, or Enum holds an undeclared value while Integer
            // is null.
            throw new Exception("Cannot marshal type UpperLimit");
        }
    }

    /// <summary>
    /// Converts the bare enum, and its nullable form, with the same string table as
    /// UpperLimitConverter but without the Integer case.
    /// </summary>
    internal class DReferencePowerHigh1Converter : JsonConverter
    {
        public static readonly DReferencePowerHigh1Converter Singleton = new DReferencePowerHigh1Converter();

        public override bool CanConvert(Type t) => t == typeof(DReferencePowerHigh1) || t == typeof(DReferencePowerHigh1?);

        public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
        {
            // A JSON null returns null, which suits DReferencePowerHigh1? properties.
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }

            var value = serializer.Deserialize<string>(reader);
            switch (value)
            {
                case "":
                    return DReferencePowerHigh1.Empty;
                case "-0.31 PowerDiff":
                    return DReferencePowerHigh1.The031PowerDiff;
                case "-0.33 PowerDiff":
                    return DReferencePowerHigh1.The033PowerDiff;
                case "-0.34 PowerDiff":
                    return DReferencePowerHigh1.The034PowerDiff;
                case "0.00999999999999979 PowerDiff":
                    return DReferencePowerHigh1.The000999999999999979PowerDiff;
                case "0.04 PowerDiff":
                    return DReferencePowerHigh1.The004PowerDiff;
                case "1.5":
                    return DReferencePowerHigh1.The15;
                case "1.82":
                    return DReferencePowerHigh1.The182;
                case "2,828":
                    return DReferencePowerHigh1.The2828;
                case "20.0":
                    return DReferencePowerHigh1.The200;
            }
            // Any other string, including an integer like "42", becomes Empty, so its text is lost
            // and is written back as "" later.
            return DReferencePowerHigh1.Empty;
        }

        public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
        {
            // Null is written as JSON null, the counterpart of the null check in ReadJson.
            if (untypedValue == null)
            {
                serializer.Serialize(writer, null);
                return;
            }
            var value = (DReferencePowerHigh1)untypedValue;
            switch (value)
            {
                case DReferencePowerHigh1.Empty:
                    serializer.Serialize(writer, "");
                    return;
                case DReferencePowerHigh1.The031PowerDiff:
                    serializer.Serialize(writer, "-0.31 PowerDiff");
                    return;
                case DReferencePowerHigh1.The033PowerDiff:
                    serializer.Serialize(writer, "-0.33 PowerDiff");
                    return;
                case DReferencePowerHigh1.The034PowerDiff:
                    serializer.Serialize(writer, "-0.34 PowerDiff");
                    return;
                case DReferencePowerHigh1.The000999999999999979PowerDiff:
                    serializer.Serialize(writer, "0.00999999999999979 PowerDiff");
                    return;
                case DReferencePowerHigh1.The004PowerDiff:
                    serializer.Serialize(writer, "0.04 PowerDiff");
                    return;
                case DReferencePowerHigh1.The15:
                    serializer.Serialize(writer, "1.5");
                    return;
                case DReferencePowerHigh1.The182:
                    serializer.Serialize(writer, "1.82");
                    return;
                case DReferencePowerHigh1.The2828:
                    serializer.Serialize(writer, "2,828");
                    return;
                case DReferencePowerHigh1.The200:
                    serializer.Serialize(writer, "20.0");
                    return;
            }
            // Reached only for a numeric value cast to the enum outside its declared members, such
            // as (DReferencePowerHigh1)99.
            throw new Exception("Cannot marshal type DReferencePowerHigh1");
        }
    }
}
