/*
 * Builds the list of register names and byte values to program into a device identified by its PCB
 * id, tagging each entry with the source it came from. GetProgrammingParameters first finds the
 * production order number in the pressure-test table. It then adds radio registers, registers
 * mapped from the parsed Vako order data, display and flow registers looked up from values decoded
 * out of those mapped registers, and finally CSD stampings fetched over HTTP. The steps must run
 * in this order, because later lookups need the order number, the mapped registers and the parsed
 * Vako keys from earlier steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.DataPackages;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers;
using Service.Core;
using Jaltelio.Common.Logic.ProductionOrderCore.Vako;
using System.Data;
using System.Data.SqlClient;
using Newtonsoft.Json;
using Jaltelio.Common.Utils.ByteArrayStyle;
using Jaltelio.Common.Logic.SoftwareAccessHelper;
using Jaltelio.Common.Logic.ProductionOrderCore.Csd;

namespace Jaltelio.Common.Logic.ProductionOrderCore.OrderData
{
    public static class OrderProgrammingParameters
    {
        /// <summary>
        /// Returns the parameters in the order they were gathered; database, parsing and HTTP
        /// errors are not caught here, so any failure ends the call with an exception instead of a
        /// partial list.
        /// </summary>
        public static List<ProgrammingParameters> GetProgrammingParameters(string PcbID, string connectionString)
        {
            var programmingParameters = new List<ProgrammingParameters>();
            var prodOrderNumber = 0;
            using (var da = new SqlDataAccess(connectionString))
            {
                var query = new StringBuilder();
                query.AppendLine(" SELECT distinct[MapPcbIdToSerialNumber_SerialNumber],  mapOrder.CordonelPressureTest_FertigungsAuftragsNr  ");
                query.AppendLine(" FROM  Auftrag.dbo.Cordonel_PressureTest mapOrder ");
                query.AppendLine("     left outer join [Auftrag].[dbo].[MapPcbIdToSerialNumber] map  on mapOrder.CordonelPressureTest_PcbId = map.MapPcbIdToSerialNumber_PcbId ");
                query.AppendLine("     left outer join Auftrag.dbo.AuftragPositionSerienNr mapSrn on map.[MapPcbIdToSerialNumber_SerialNumber] = mapSrn.SerienNr and mapSrn.Pruefgangnr = 0 ");
                query.AppendLine("     left outer join Auftrag.dbo.AlleAuftragPositionen auftraginfo on auftraginfo.AuftragNr = mapSrn.AuftragNr and auftraginfo.PositionNr = mapSrn.PositionNr ");
                query.AppendLine(" where mapOrder.CordonelPressureTest_PcbId = @PcbId");
                var baseParameters = new List<SqlParameter> { new SqlParameter("@PcbId", (object)PcbID ?? string.Empty) };
                var comInfoData = da.ExecuteQuery(query.ToString(), baseParameters);

                // Exactly one row is required, so zero rows and several distinct serial number and
                // order combinations for the same PCB both abort with an exception.
                if (comInfoData.Rows.Count != 1)
                {
                    throw new System.ApplicationException("No base data found");
                }
                prodOrderNumber = (Int32)comInfoData.Rows[0]["CordonelPressureTest_FertigungsAuftragsNr"];
            }

            var radioParams = OrderRadioParameter.GetRadioParams(PcbID, connectionString);
            // BitConverter gives host byte order, least significant byte first on little-endian
            // machines; reversing puts the most significant byte first, so a 4-byte value
            // 0x01020304 becomes 01 02 03 04. Every numeric radio register below is converted the
            // same way.
            programmingParameters.Add(new ProgrammingParameters("SENSUSRADIO_RadioAddress", BitConverter.GetBytes(radioParams.RadioAddress).Reverse().ToArray(), ProgrammingSource.Vako));
            if (radioParams.FrqOffset != null)
            {
                programmingParameters.Add(new ProgrammingParameters("SENSUSRADIO_FrequencyOffset", BitConverter.GetBytes(radioParams.FrqOffset.Value).Reverse().ToArray(), ProgrammingSource.Vako));
            }
            // The key bytes are reversed as a whole, with no numeric conversion.
            programmingParameters.Add(new ProgrammingParameters(Register.Sensusradio.EncryptionKey, radioParams.EncryptionKey.Reverse().ToArray(), ProgrammingSource.Vako));
            // All four power and impedance registers are written together or not at all: three
            // values must be positive, but the impedance option only has to be non-zero, so a
            // negative option still passes.
            if (radioParams.PowerLevel > 0 &&
                radioParams.PowerLevelOption > 0 &&
                radioParams.ImpedanceCodeNew > 0 &&
                radioParams.ImpedanceCodeOption != 0)
            {
                programmingParameters.Add(new ProgrammingParameters("SENSUSRADIO_PowerLevel", BitConverter.GetBytes(radioParams.PowerLevel).Reverse().ToArray(), ProgrammingSource.Vako));
                programmingParameters.Add(new ProgrammingParameters("SENSUSRADIO_PowerLevelOption", BitConverter.GetBytes(radioParams.PowerLevelOption).Reverse().ToArray(), ProgrammingSource.Vako));
                programmingParameters.Add(new ProgrammingParameters("SENSUSRADIO_ImpedanceCodeNew", BitConverter.GetBytes(radioParams.ImpedanceCodeNew).Reverse().ToArray(), ProgrammingSource.Vako));
                programmingParameters.Add(new ProgrammingParameters("SENSUSRADIO_ImpedanceCodeOption", BitConverter.GetBytes(radioParams.ImpedanceCodeOption).Reverse().ToArray(), ProgrammingSource.Vako));
            }
            // The raw order data is fetched with the order number from the first query, and its
            // type selects the mapping used to parse it into key values.
            var rawVako = VakoDbAdapter.GetRawVako(connectionString, prodOrderNumber);
            var vakoMapping = VakoDbAdapter.GetVakoMapping(connectionString, rawVako.Type);
            var vakoData = VakoParser.Parse(rawVako, vakoMapping);
            // The CSD identifier comes from the C_GEN_CSD key and is used only for the HTTP
            // request near the end.
            var csdId = vakoData.KeyValues.FirstOrDefault(a => a.Name == "C_GEN_CSD").Value;
            using (var da = new SqlDataAccess(connectionString))
            {
                //create a query from the vakovalues to search in mapping table

                var query = new StringBuilder();
                query.AppendLine(" SELECT ");
                query.AppendLine(" RegisterName	,");
                query.AppendLine(" RegisterValue ");
                query.AppendLine("  from [Auftrag].[dbo].[Cordonel_ProgrammingMapper] ");
                // Starting from a false condition lets each key pair be appended as an OR clause;
                // if there are no key values, the query matches no rows.
                query.AppendLine(" where 1=0 ");
                var keyParameters = new List<SqlParameter>();
                var keyIndex = 0;
                foreach (var keyValue in vakoData.KeyValues)
                {
                    // Each key gets its own numbered pair of parameters, so the third key is bound
                    // as @KeyName2 and @KeyValue2. The key's Charcode, not its Value, is matched,
                    // and null name or code is bound as an empty string.
                    query.AppendLine(string.Format("  or  (KEYNAME = @KeyName{0} and KeyValue = @KeyValue{0}) ", keyIndex));
                    keyParameters.Add(new SqlParameter("@KeyName" + keyIndex, (object)keyValue.Name ?? string.Empty));
                    keyParameters.Add(new SqlParameter("@KeyValue" + keyIndex, (object)keyValue.Charcode ?? string.Empty));
                    keyIndex++;
                }
                var mapping = da.ExecuteQuery(query.ToString(), keyParameters);
                foreach (DataRow row in mapping.Rows)
                {
                    // Each matched row adds one register, and its stored bytes are used as they
                    // are, with no reversing.
                    programmingParameters.Add(new ProgrammingParameters(row["RegisterName"].ToString(), (byte[])row["RegisterValue"], ProgrammingSource.Vako));
                }
            }

            // All three registers must have come from the mapper query above. Their stored bytes
            // are most significant first, so they are reversed before decoding: 00 00 00 19
            // becomes 19 00 00 00 and reads as 25.
            var meterSize = BitConverter.ToUInt32(programmingParameters.Find(a => a.RegisterName == Register.Genesisflow.MeterSize).RegisterValue.Reverse().ToArray(), 0);
            var displayUnits = BitConverter.ToInt32(programmingParameters.Find(a => a.RegisterName == Register.Genesisflow.DisplayUnits).RegisterValue.Reverse().ToArray(), 0);
            var flowUnit = BitConverter.ToInt32(programmingParameters.Find(a => a.RegisterName == Register.Metrologyasst.FlowUnits).RegisterValue.Reverse().ToArray(), 0);

            using (var da = new SqlDataAccess(connectionString))
            {
                //create a query from the vakovalues to search in mapping table

                var query = new StringBuilder();
                // Both halves of the union filter on the meter size; the first also filters on the
                // display unit and the second on the flow unit. Each half returns register names
                // with values cast to varbinary, so they can be read as byte arrays.
                query.AppendLine(" SELECT                                                                                         ");
                query.AppendLine("     CordonelDnDisplayunitDisplaypow10_RegisterIdent as RegisterName,                           ");
                query.AppendLine(" 	 CAST([CordonelDnDisplayunitDisplaypow10_DisplayPow10] AS varbinary) as RegisterValue       ");
                query.AppendLine(" FROM [Auftrag].[dbo].[CordonelDnDisplayunitDisplaypow10]                                       ");
                query.AppendLine(string.Format("     where [CordonelDnDisplayunitDisplaypow10_MeterSize] = {0}                          ", meterSize));
                query.AppendLine(string.Format("    and [CordonelDnDisplayunitDisplaypow10_DisplayUnit] = {0}                        ", displayUnits));
                query.AppendLine(" union                                                                                          ");
                query.AppendLine(" SELECT                                                                                         ");
                query.AppendLine("   CordonelDnFlowUnitFlowPoint_RegisterIdent as RegisterName,                                   ");
                query.AppendLine("      CAST([CordonelDnFlowUnitFlowPoint_FlowPoint] AS varbinary)  as RegisterValue              ");
                query.AppendLine("   FROM [Auftrag].[dbo].[CordonelDnFlowUnitFlowPoint]                                           ");
                query.AppendLine(string.Format("    where[CordonelDnFlowUnitFlowPoint_FlowUnit] = {0}                                   ", flowUnit));
                query.AppendLine(string.Format("    and[CordonelDnFlowUnitFlowPoint_MeterSize] = {0}                                    ", meterSize));

                var mapping = da.ExecuteQuery(query.ToString());
                foreach (DataRow row in mapping.Rows)
                {
                    programmingParameters.Add(new ProgrammingParameters(row["RegisterName"].ToString(), (byte[])row["RegisterValue"], ProgrammingSource.Vako));
                }
            }


            // The request combines the CSD identifier from the parsed keys with the Dn of the raw
            // order data, and the JSON reply is read as a list of entries with a name and a value
            // text.
            var jsonResultValue = LocalWebRequest.GetRequest(string.Format("http://csd-server.example/csdcore/csdservice/getstampings?CsdIdent={0}&GroupId=1&ProductIdent=GNS&ProductDn={1}&ShowOnlyValidStampings=0", csdId,rawVako.Dn));
            var result = JsonConvert.DeserializeObject<List<CsdParameterResult>>(jsonResultValue);
            if (result.Any())
            {
                foreach (var data in result)
                {
                    // Only entries whose value text contains a hyphen are kept; they are converted
                    // to bytes by the Parse extension and tagged as CSD, and all other entries are
                    // dropped.
                    if (data.ValueText.Contains("-"))
                    {
                        programmingParameters.Add(new ProgrammingParameters(data.Name, data.ValueText.Parse(), ProgrammingSource.Csd));
                    }
                }
            }


            var debugValue = new StringBuilder();
            foreach (var programmingParameter in programmingParameters) 
            {
                // Each line has the form name=bytes (FromSource), with the bytes formatted by
                // ByteStyler.
                debugValue.AppendLine(string.Format("{0}={1} (From{2})", programmingParameter.RegisterName, ByteStyler.ToString(programmingParameter.RegisterValue), programmingParameter.Source));
            }

            var debugvalue = debugValue.ToString();
            return programmingParameters;
        }
    }
}
