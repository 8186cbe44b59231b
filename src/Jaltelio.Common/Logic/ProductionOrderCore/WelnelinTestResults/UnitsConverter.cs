/*
 * Converts Units values to and from JSON strings for Newtonsoft.Json, reached through a shared
 * Singleton instance. ReadJson and WriteJson use the same string table, so a value written comes
 * back unchanged: Empty is the empty string, Db is "db", ΜA is "µA". Units? is handled too, with
 * JSON null read and written as null.
 */
namespace Jaltelio.Common.Logic.ProductionOrderCore.WelnelinTestResults
{
    using Newtonsoft.Json;
    using System;

    internal class UnitsConverter : JsonConverter
    {
        public static readonly UnitsConverter Singleton = new UnitsConverter();

        public override bool CanConvert(Type t) => t == typeof(Units) || t == typeof(Units?);

        public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
        {
            // A JSON null becomes a null result, which suits Units? targets.
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }

            var value = serializer.Deserialize<string>(reader);
            // Matching is exact and case-sensitive: "Db" or "volt" finds no case and throws.
            switch (value)
            {
                case "":
                    return Units.Empty;
                case "Volt":
                    return Units.Volt;
                case "db":
                    return Units.Db;
                case "kHz":
                    return Units.KHz;
                case "mA":
                    return Units.MA;
                case "µA":
                    return Units.ΜA;
            }
            // Any other string, such as "V", ends here with an exception.
            throw new Exception("Cannot unmarshal type Units");
        }

        public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
        {
            if (untypedValue == null)
            {
                serializer.Serialize(writer, null);
                return;
            }
            var value = (Units)untypedValue;
            switch (value)
            {
                case Units.Empty:
                    serializer.Serialize(writer, "");
                    return;
                case Units.Volt:
                    serializer.Serialize(writer, "Volt");
                    return;
                case Units.Db:
                    serializer.Serialize(writer, "db");
                    return;
                case Units.KHz:
                    serializer.Serialize(writer, "kHz");
                    return;
                case Units.MA:
                    serializer.Serialize(writer, "mA");
                    return;
                case Units.ΜA:
                    serializer.Serialize(writer, "µA");
                    return;
            }
            // Reached only for a numeric value cast to Units outside the declared members.
            throw new Exception("Cannot marshal type Units");
        }
    }
}
