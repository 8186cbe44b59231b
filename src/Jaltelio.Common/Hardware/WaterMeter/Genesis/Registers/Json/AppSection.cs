/*
 * Plain classes that Json.NET fills from the register configuration. An AppSection carries an id,
 * a firmware version range, builds grouped under string keys, registers keyed by name and status
 * entries. Each register carries one or more Details, and each Details has its own version range,
 * privileges, restore type and value limits. JsonVersionsConverter lets a version appear either as
 * a bare number or as an object.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers.Json
{
    public class AppSection
    {
        public ushort Id { get; set; }
        
        public FwVersion Version { get; set; }

        /// <summary>
        /// Each key maps to a list of Build entries, and each entry pairs a numeric id with a
        /// firmware string.
        /// </summary>
        public Dictionary<string, List<Build>> Builds { get; set; }

        public IDictionary<string, Register> Registers { get; set; }

        public IDictionary<string, Status> Status { get; set; }
    }
    
    public class Build
    {
        public int Id { get; set; }

        public string FW { get; set; }
    }

    public class JsonVersionsConverter : JsonConverter<FwVersion>
    {
        /// <summary>
        /// A non-object token whose text parses as an int becomes a version with only First set.
        /// For example, 5 gives First 5 while Last and Exclude stay null. Any other token is mapped
        /// property by property through ToObject.
        /// </summary>
        public override FwVersion ReadJson(JsonReader reader, 
                                                System.Type objectType,
                                                FwVersion existingValue,
                                                bool hasExistingValue, 
                                                JsonSerializer serializer)
        {
            Newtonsoft.Json.Linq.JToken jsonObject = Newtonsoft.Json.Linq.JToken.Load(reader);

            if (jsonObject.Type != Newtonsoft.Json.Linq.JTokenType.Object && int.TryParse($"{jsonObject}", out int verNumb))
            {
                return new FwVersion
                {
                    First = verNumb
                };    
            }
            
            return jsonObject.ToObject<FwVersion>();
        }

        /// <summary>
        /// Always writes the object form, so a version read from 5 is written back as an object
        /// with First 5 and null Last and Exclude.
        /// </summary>
        public override void WriteJson(JsonWriter writer, FwVersion value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
                return;
            }

            Newtonsoft.Json.Linq.JToken.FromObject(value).WriteTo(writer);
        }
    }

    public class FwVersion
    {
        /// <summary>
        /// Nullable so that a bound absent from the JSON stays null rather than becoming 0.
        /// </summary>
        public int? First { get; set; }
        
        public int? Last { get; set; }

        public int[] Exclude { get; set; }
    }

    public class Register
    {
        public byte Id { get; set; }

        public IEnumerable<Details> Details { get; set; }
    }

    public class Details
    {
        public string Type { get; set; }
        public Privilege Privilege { get; set; }
        public string Description { get; set; }

        public FwVersion Version { get; set; }
        public string StaticType { get; set; }

        public Value Values { get; set; }
    }

    public class Status
    {
        public byte Id { get; set; }
        public string Action { get; set; }
        public string Description { get; set; }
    }

    public class Value
    {
        /// <summary>
        /// Typed as object, so Json.NET stores whatever the JSON holds here, such as a long, a
        /// double, a string or a JToken.
        /// </summary>
        public object Minimum { get; set; }
        public object Maximum { get; set; }
        public object Default { get; set; }
    }
}
