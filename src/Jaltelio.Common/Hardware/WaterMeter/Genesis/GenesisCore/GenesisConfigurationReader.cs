/*
 * Reads a JSON configuration file into two lists, application definitions and register
 * definitions. The root object holds one entry per application. In each entry, a numeric "id"
 * becomes AppId, and a "registers" object holds one property per register with its own "id" and a
 * "details" array; each detail element becomes one RegisterDefinition. Malformed pieces are
 * swallowed by nested catches, so parsing keeps whatever it managed to read. Afterwards only the
 * highest-version definition per register identity is kept. Settings and LvlConverter map
 * privilege text such as "RO" onto the Access enum.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Applications;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers.DataTypes;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers.Json;
using Jaltelio.Common.Hardware.WaterMeter.WaterMeterRegisters;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisCore
{
    public class GenesisConfigurationReader
    {
        //Attributes
        public List<IRegister> ConfigRegistersDefinitions;
        /// <summary>
        /// Filled during construction. An application appears here only once its "id" has been
        /// parsed as a byte.
        /// </summary>
        public List<ApplicationDefinition> ConfigApplicationDefinitions;

        /// <summary>
        /// Parses the whole file synchronously in the constructor. A null or empty path, or a file
        /// that does not exist, throws ApplicationException before anything is read.
        /// </summary>
        public GenesisConfigurationReader(string configFilePath)
        {
            if (string.IsNullOrEmpty(configFilePath))
            {
                throw new ApplicationException("JsonFileRegisterReader needs at least one file path");
            }
            if (File.Exists(configFilePath) == false)
            {
                throw new ApplicationException(" " + configFilePath + " doesn't exists");
            }
            Convert(File.ReadAllText(configFilePath));
        }

        private void Convert(string fileContent)
        {
            // This cast sits outside every try block, so a root that is a JSON array or scalar
            // throws to the caller instead of being swallowed.
            var rawObject = (JObject)JsonConvert.DeserializeObject(fileContent);
            // Both lists are recreated here, so the reader holds only what this file produced.
            ConfigRegistersDefinitions = new List<IRegister>();
            ConfigApplicationDefinitions = new List<ApplicationDefinition>();
            try
            {
                foreach (var jApplicationDef in rawObject)
                {
                    // An entry that is not an object holds no application and is passed over.
                    if (!(jApplicationDef.Value is JObject jApplicationObject))
                        continue;

                    var appDef = new ApplicationDefinition();
                    // appId is set only when the "id" pair is reached. Registers listed before
                    // "id" in the same application are therefore stamped with address 0.
                    byte appId = 0;
                    foreach (var levelOnePair in jApplicationObject)
                    {
                        try
                        {
                            if (levelOnePair.Key == "id")
                            {
                                // Value<byte>() throws for non-numeric values or values outside
                                // 0..255. The per-pair catch then skips this pair, and the
                                // application is never added.
                                appId = levelOnePair.Value.Value<byte>();
                                appDef.AppName = jApplicationDef.Key;
                                appDef.AppId = appId;
                                // An application without an "id" is left out of this list, but its
                                // registers are still collected.
                                ConfigApplicationDefinitions.Add(appDef);
                            }
                            else if (levelOnePair.Key == "registers")
                            {
                                // Each child of "registers" is a property named after the
                                // register, whose value is an object holding "id" and "details".
                                foreach (JToken jRegistersElement in levelOnePair.Value)
                                {
                                    var jRegister = (JProperty)jRegistersElement;
                                    // This catch is scoped to one register name, so a failure in
                                    // one register does not stop the other registers or the rest
                                    // of the application.
                                    try
                                    {
                                        foreach (var jRegisterElement in jRegister.Value)
                                        {
                                            var jReg = (JProperty)jRegisterElement;
                                            byte? rAddress = null;
                                            if (jReg.Name == "id")
                                            {
                                                rAddress = (byte)jReg.Value;

                                            }
                                            if (jReg.Name == "details")
                                            {
                                                var jRegisterDetailArray = (JArray)jReg.Value;
                                                foreach (JToken jRegisterDetail in jRegisterDetailArray.Children())
                                                {
                                                    var regDef = new RegisterDefinition();
                                                    // Finds the sibling "id" of the current "details"
                                                    // property within the register object. First throws
                                                    // when that property is absent, so a register
                                                    // without an id produces no definitions.
                                                    var jRegAppAddress = jReg.Parent.First(f => ((JProperty)f).Name == "id");
                                                    // The explicit byte conversion reads the property's
                                                    // value and throws for anything outside 0..255.
                                                    var regInAppAddress = (byte)(JProperty)jRegAppAddress;

                                                    if (rAddress != null)
                                                    {
                                                        throw new Exception("invalid json cast");
                                                    }
                                                    regDef.RegAddressInApp = regInAppAddress;
                                                    regDef.AppName = jApplicationDef.Key;
                                                    regDef.AppAddress = appId;
                                                    regDef.RegisterDetail = new Details();
                                                    regDef.RegisterName = jRegister.Name;
                                                    // Each element of the details array must be an
                                                    // object. Any other token makes this cast throw, and
                                                    // the remaining details of this register are
                                                    // skipped.
                                                    var jRegisterDetailObject = (JObject)jRegisterDetail;
                                                    // Property returns null when the key is absent, so a
                                                    // detail without "privilege", "type" or "version"
                                                    // throws here and the catch drops the whole
                                                    // register; "description" may be left out.
                                                    var jProp = jRegisterDetailObject.Property("privilege");
                                                    if (jProp.Name == "privilege")
                                                    {
                                                        // Privilege is deserialized with Settings so that
                                                        // LvlConverter turns access strings like "RW" into
                                                        // Access values. An unknown string throws.
                                                        regDef.RegisterDetail.Privilege =
                                                            JsonConvert.DeserializeObject<Privilege>(
                                                                jProp.Value.ToString(), Settings);
                                                    }
                                                    jProp = jRegisterDetailObject.Property("type");
                                                    if (jProp.Name == "type")
                                                    {
                                                        // Preset to string so that a type name missing from
                                                        // the switch still leaves a usable data type.
                                                        // Matching ignores case because of ToLower.
                                                        regDef.DataType = typeof(string);
                                                        switch (jProp.Value.ToString().ToLower())
                                                        {
                                                            case "bool_t":
                                                                regDef.DataType = typeof(bool);
                                                                break;
                                                            case "rpc":
                                                                regDef.DataType = typeof(Rpc);
                                                                break;
                                                            case "string":
                                                                regDef.DataType = typeof(string);
                                                                break;
                                                            case "uint32_t":
                                                                regDef.DataType = typeof(uint);
                                                                break;
                                                            case "time_t":
                                                                regDef.DataType = typeof(TimeT);
                                                                break;
                                                            case "status_t":
                                                                regDef.DataType = typeof(StatusT);
                                                                break;
                                                            case "uint16_t":
                                                                regDef.DataType = typeof(UInt16);
                                                                break;
                                                            case "uint8_t":
                                                                regDef.DataType = typeof(byte);
                                                                break;
                                                            case "enum8":
                                                                regDef.DataType = typeof(Enum8);
                                                                break;
                                                            case "uint64_t":
                                                                regDef.DataType = typeof(UInt64);
                                                                break;
                                                            case "uint96_t":
                                                                regDef.DataType = typeof(UInt96);
                                                                break;
                                                            case "int8_t":
                                                                regDef.DataType = typeof(SByte);
                                                                break;
                                                            case "int32_t":
                                                                regDef.DataType = typeof(int);
                                                                break;
                                                            case "int64_t":
                                                                regDef.DataType = typeof(Int64);
                                                                break;
                                                            case "int16_t":
                                                                regDef.DataType = typeof(Int16);
                                                                break;
                                                            
                                                        }
                                                    }
                                                    // Description is optional; the null check avoids the
                                                    // throw that the required keys produce when absent.
                                                    jProp = jRegisterDetailObject.Property("description");
                                                    if (jProp != null && jProp.Name == "description")
                                                    {
                                                        regDef.RegisterDetail.Description = jProp.Value.ToString();
                                                    }
                                                    jProp = jRegisterDetailObject.Property("version");
                                                    if (jProp.Name == "version")
                                                    {
                                                        // Version is parsed with the default serializer
                                                        // settings, not Settings. Its Last value decides
                                                        // which duplicate survives the revision clean-up
                                                        // below.
                                                        regDef.RegisterDetail.Version =
                                                            JsonConvert.DeserializeObject<FwVersion>(
                                                                jProp.Value.ToString());
                                                    }
                                                    jProp = jRegisterDetailObject.Property("values");
                                                    if (jProp != null && jProp.Name == "values")
                                                    {
                                                        // "values" is read through its first child, whose
                                                        // properties named "default", "maximum" and
                                                        // "minimum" are taken. Other names are ignored, and
                                                        // an absent name leaves that member unset here.
                                                        foreach (JToken jValues in jProp.Value.First().Children())
                                                        {
                                                            switch (((JProperty)jValues).Name)
                                                            {
                                                                case "default":
                                                                    // The Int64 casts throw on values that are not
                                                                    // integers or are out of range, which ends this
                                                                    // register's parsing through its catch.
                                                                    regDef.Default = (Int64)((JProperty)jValues).Value;
                                                                    break;
                                                                case "maximum":
                                                                    regDef.Maximum = (Int64)((JProperty)jValues).Value;
                                                                    break;
                                                                case "minimum":
                                                                    regDef.Minimum = (Int64)((JProperty)jValues).Value;
                                                                    break;
                                                            }
                                                        }
                                                    }
                                                    jProp = jRegisterDetailObject.Property("statictype");
                                                    if (jProp != null && jProp.Name == "statictype")
                                                    {
                                                        // Optional. When present, its text is handed to
                                                        // StaticType and stored as the definition's
                                                        // RestoreCapability.
                                                        regDef.RestoreCapability = new StaticType(jProp.Value.ToString());
                                                    }
                                                    // One definition is added per detail element, so a
                                                    // register with several details yields several
                                                    // entries until the clean-up below narrows them.
                                                    ConfigRegistersDefinitions.Add(regDef);
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }

                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            #region Clean lower revision
            // Keeps one definition per GetIdent() value. A later entry replaces the kept one only
            // when its Version.Last is strictly greater: e.g. Last 3 then 5 keeps 5, while two
            // entries with Last 5 keep the first. A replacement moves to the end, so the output
            // order can differ from the file order.
            var newestRegisters = new List<RegisterDefinition>();
            foreach (var r in ConfigRegistersDefinitions)
            {
                // Only RegisterDefinition instances take part, and Convert adds no other kind, so
                // this filter drops nothing.
                if (r is RegisterDefinition registerDefinition)
                {
                    if (newestRegisters.Any(a => a.GetIdent() == registerDefinition.GetIdent()))
                    {
                        var keptRegister = newestRegisters.First(a => a.GetIdent() == registerDefinition.GetIdent());
                        if (keptRegister.RegisterDetail.Version.Last < registerDefinition.RegisterDetail.Version.Last)
                        {
                            newestRegisters.Remove(keptRegister);
                            newestRegisters.Add(registerDefinition);
                        }
                    }
                    else
                    {
                        newestRegisters.Add(registerDefinition);
                    }
                }
            }
            ConfigRegistersDefinitions = new List<IRegister>(newestRegisters);
            #endregion
        }
        /// <summary>
        /// Shared serializer settings. Metadata keys such as "$type" are read as plain properties,
        /// and date-like strings stay strings while reading. The two converters handle Access
        /// values and ISO dates, and a date without an offset is taken as UTC.
        /// </summary>
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters =
            {
                LvlConverter.Singleton,
                new Newtonsoft.Json.Converters.IsoDateTimeConverter { DateTimeStyles = System.Globalization.DateTimeStyles.AssumeUniversal },
            },
        };
        //--------------------------------------------------------------------------------------------------------------
        //------------------ Converters -------------------------------------------------------------------------------
        //--------------------------------------------------------------------------------------------------------------
        internal class LvlConverter : JsonConverter
        {
            /// <summary>
            /// Claims both Access and nullable Access, so optional privilege levels use the same
            /// mapping.
            /// </summary>
            public override bool CanConvert(Type t) => t == typeof(Access) || t == typeof(Access?);
            /// <summary>
            /// A JSON null yields null. Otherwise the token is read as a string and must match one
            /// of the four upper-case codes exactly, so e.g. "ro" throws.
            /// </summary>
            public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null) return null;
                var value = serializer.Deserialize<string>(reader);
                switch (value)
                {
                    case "NA":
                        return Access.NA;
                    case "RO":
                        return Access.RO;
                    case "RW":
                        return Access.RW;
                    case "WO":
                        return Access.WO;

                }
                throw new Exception("Cannot unmarshal type Lvl");
            }

            /// <summary>
            /// The reverse of ReadJson: null writes JSON null, and each known Access value writes
            /// its two-letter code. Any other enum value throws.
            /// </summary>
            public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
            {
                if (untypedValue == null)
                {
                    serializer.Serialize(writer, null);
                    return;
                }
                switch ((Access)untypedValue)
                {
                    case Access.NA:
                        serializer.Serialize(writer, "NA");
                        break;
                    case Access.RO:
                        serializer.Serialize(writer, "RO");
                        break;
                    case Access.RW:
                        serializer.Serialize(writer, "RW");
                        break;
                    case Access.WO:
                        serializer.Serialize(writer, "WO");
                        break;
                    default:
                        throw new Exception("Cannot marshal type Lvl");
                }
            }

            /// <summary>
            /// The converter holds no state, so one shared instance serves every use; Settings
            /// registers it.
            /// </summary>
            public static readonly LvlConverter Singleton = new LvlConverter();
        }
    }
}
