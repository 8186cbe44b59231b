/*
 * Builds the radio settings for one PCB id from its stored radio test results and order data, then
 * adds serial number, radio address and encryption key from a second query. The first query looks
 * up the nominal width and length of the article linked to the PCB and returns every radio test
 * row for it. Each non-failing test's JSON is parsed to pick a frequency offset, plus a calibrated
 * power level and antenna-matching code whose length code matches that width, length and optional
 * pressure suffix. If the power level is still 0 for width 50 at other lengths, the tests are
 * scanned again as if the length were 200. The second query gives the serial number and, when a
 * key index is present, leads to an HTTP request through getRadioRandomKey whose hex reply becomes
 * the key; otherwise a built-in default key is used.
 */
using System;
using System.Linq;
using System.Text;
using Service.Core;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.DataPackages;
using Jaltelio.Common.Logic.ProductionOrderCore.WelnelinTestResults;

namespace Jaltelio.Common.Logic.ProductionOrderCore.OrderData
{
    /// <summary>
    /// Stateless helper with a single public entry point, GetRadioParams, backed by the private key
    /// request.
    /// </summary>
    public static class OrderRadioParameter
    {
        /// <summary>
        /// pressure is appended directly after the length in the length-code match, so the empty
        /// default matches the plain length code. Exceptions from parsing, the database or the key
        /// request propagate to the caller; the result may come back only partly filled when the
        /// second query does not yield exactly one row.
        /// </summary>
        public static RadioConfigurationParams GetRadioParams(string PcbId, string connectionString, string pressure = "")
        {
            RadioConfigurationParams radioParams = new RadioConfigurationParams() { PcbId = PcbId }; ;

            // Sixteen bytes built as four groups of four; used as the key only when the key index
            // column is null or "0".
            List<byte> defaultEncryptionKey = new List<byte>();

            defaultEncryptionKey.AddRange(new byte[] { 0x00, 0x00, 0x00, 0x00 });
            defaultEncryptionKey.AddRange(new byte[] { 0x00, 0x00, 0x00, 0x00 });
            defaultEncryptionKey.AddRange(new byte[] { 0x00, 0x00, 0x00, 0x00 });
            defaultEncryptionKey.AddRange(new byte[] { 0x00, 0x00, 0x00, 0x00 });

            // The first SELECT only assigns @DN and @Length from the article found through PCB id,
            // serial number, order position and ident number. If no mapping exists they stay NULL,
            // and the DN and Length columns below read as empty strings.
            StringBuilder dQI = new StringBuilder();
            dQI.AppendLine(" declare @PcbId nvarchar(50) ");
            dQI.AppendLine(" declare @DN nvarchar(50) ");
            dQI.AppendLine(" declare @Length nvarchar(50) ");
            dQI.AppendLine(" set @PcbId= @PcbIdValue ");
            dQI.AppendLine(" SELECT distinct  ");
            dQI.AppendLine(" @DN = ident.Nennweite, ");
            dQI.AppendLine(" @Length = ident.Baulaenge ");
            dQI.AppendLine(" from  MapPcbIdToSerialNumber map  ");
            dQI.AppendLine(" inner join AuftragPositionSerienNr apinfo on  apinfo.SerienNr = map.MapPcbIdToSerialNumber_SerialNumber ");
            dQI.AppendLine(" inner join AuftragPosition_Gesamt ap on  apinfo.AuftragNr = ap.AuftragNr and apinfo.PositionNr = ap.PositionNr ");
            dQI.AppendLine(" inner join [Identnr] ident  on ap.Identnr  = ident.IdentNr ");
            dQI.AppendLine(" where map.MapPcbIdToSerialNumber_PcbId = @PcbId  ");

            // Every radio test for the PCB, newest ID_TEST first, with the same DN and Length
            // values repeated on each row.
            dQI.AppendLine(" SELECT  [DS_ID] ,[ID_PCB]  ,[ID_TEST]  ,[JSON], @DN as [DN] ,@Length  as [Length] FROM [MyOraDB]..[DELTACHEF].[GENESIS_PCBRADIOTEST_PD]   ");
            dQI.AppendLine(" where [ID_PCB] = @PcbId ");
            dQI.AppendLine(" order by ID_TEST desc ");



            using (SqlDataAccess dataAccessDatabase = new SqlDataAccess(connectionString))
            {
                // A null PcbId is sent as an empty string rather than as a null parameter value.
                DataTable dbRadio = dataAccessDatabase.ExecuteQuery(dQI.ToString(), new List<SqlParameter> { new SqlParameter("@PcbIdValue", PcbId ?? string.Empty) });

                // Declared outside the loop so the values from the last row read are still there
                // for the width-50 check after it.
                string LengthString = "";
                string dnString = "";


                // Rows come newest first (ID_TEST desc) and are walked oldest first, so each passing
                // test overwrites the older values and the newest non-failing test is the one
                // that counts.
                foreach (DataRow drRadio in dbRadio.Select().Reverse())
                {
                    string jsonContent = drRadio["JSON"].ToString();
                    LengthString = drRadio["Length"].ToString();
                    // DataRow column lookup ignores case, so "Dn" finds the DN column.
                    dnString = drRadio["Dn"].ToString();

                    RadioTest radioTest = RadioTest.FromJson(jsonContent);
                    // Only tests marked Fail are skipped; any other result is used.
                    if (radioTest.TestResult != Result.Fail)
                    {
                        try
                        {
                            // Among passing "PCB Send Set Frq Offset" steps, the one with the
                            // highest Id wins. Int16Converter accepts a decimal string or one with
                            // a "0x" hex prefix.
                            var freqOffsetData = radioTest.TestStepResults.Values
                                .Where(s => s.Result.HasValue && s.Result.Value == Result.Pass &&
                                            s.TestStepType == "PCB Send Set Frq Offset").OrderByDescending(o => o.Id);


                            if (freqOffsetData.Any())
                            {
                                radioParams.FrqOffset = (short)new Int16Converter().ConvertFromString(freqOffsetData.First().TestValue);
                            }
                        }
                        catch (Exception e)
                        {
                            // Reached when reading or parsing the step results throws. The offset
                            // is then taken from the first calibration entry's lookup table name:
                            // containing "868" gives 868, anything else 434. If this also throws,
                            // the exception leaves GetRadioParams.
                            try
                            {
                                if (radioTest.TestStepLoopCalibrate.Values.First().SLookupTablePower.Contains("868"))
                                {
                                    radioParams.FrqOffset = 868;
                                }
                                else
                                {
                                    radioParams.FrqOffset = 434;
                                }
                            }
                            catch (Exception e1)
                            {
                                throw;
                            }

                        }

                        // Keeps "ok" entries (any case) for the article's width and length.
                        // Example with dn "50", length "110", pressure "": "DN50-110" lands here,
                        // while "DN50-110o" is excluded and goes to the option list below.
                        List<Value> calibratedPower = radioTest.TestStepLoopCalibrate.Values.Where(w => w.ResultCalibration.ToLower() == "ok"
                                                                                                        && w.LengthCode.StartsWith("DN" + dnString)
                                                                                                        && w.LengthCode.Contains("-" + LengthString + pressure)
                                                                                                        && !w.LengthCode.Contains("-" + LengthString + pressure + "o")).ToList();

                        List<Value> calibratedPowerOption = radioTest.TestStepLoopCalibrate.Values.Where(w => w.ResultCalibration.ToLower() == "ok"
                                                                                                        && w.LengthCode.StartsWith("DN" + dnString)
                                                                                                        && w.LengthCode.Contains("-" + LengthString + pressure + "o")).ToList();

                        // Collects every length code of this test.
                        List<string> lengthCodes = new List<string>();
                        foreach (Value tlv in radioTest.TestStepLoopCalibrate.Values)
                        {
                            lengthCodes.Add(tlv.LengthCode);
                        }

                        // With both a primary and an option entry, values are taken only when the
                        // primary power level parses to a nonzero number; a zero keeps what an
                        // older test set. uint.Parse throws on a negative or non-numeric level.
                        if (calibratedPower.Any() && calibratedPowerOption.Any())
                        {
                            if (uint.Parse(calibratedPower.First().IPowerLevelCalculated) != 0)
                            {
                                radioParams.PowerLevel = uint.Parse(calibratedPower.First().IPowerLevelCalculated);
                                radioParams.PowerLevelOption = uint.Parse(calibratedPowerOption.First().IPowerLevelCalculated);
                                radioParams.ImpedanceCodeNew = (uint)new UInt32Converter().ConvertFromString(calibratedPower.First().IAntennaMatching);
                                radioParams.ImpedanceCodeOption = (uint)new UInt32Converter().ConvertFromString(calibratedPowerOption.First().IAntennaMatching);
                            }
                        }

                        // With only a primary entry, the option fields copy the primary values.
                        // When there is no primary entry, nothing changes and older values stay.
                        if (calibratedPower.Any() && !calibratedPowerOption.Any())
                        {
                            radioParams.PowerLevel = uint.Parse(calibratedPower.First().IPowerLevelCalculated);
                            radioParams.PowerLevelOption = uint.Parse(calibratedPower.First().IPowerLevelCalculated);
                            radioParams.ImpedanceCodeNew = (uint)new UInt32Converter().ConvertFromString(calibratedPower.First().IAntennaMatching);
                            radioParams.ImpedanceCodeOption = (uint)new UInt32Converter().ConvertFromString(calibratedPower.First().IAntennaMatching);
                        }
                    }
                }


                // if powerlevel === 0 then proceed to look for the 200mm powerlevel
                if (radioParams.PowerLevel == 0 && dnString == "50" && LengthString != "200" && LengthString != "311")
                {

                    // Second pass over the same rows, entered only when the first pass left
                    // PowerLevel at 0, the last row read had width "50", and its length was
                    // neither "200" nor "311". dnString stays as read.
                    foreach (DataRow drRadio in dbRadio.Select().Reverse())
                    {
                        string jsonContent = drRadio["JSON"].ToString();
                        // Forces the length-code filters below to look for "-200" followed by the
                        // pressure suffix.
                        LengthString = "200";

                        RadioTest radioTest = RadioTest.FromJson(jsonContent);
                        if (radioTest.TestResult != Result.Fail)
                        {
                            // Unlike the first pass, the fallback here is chosen by a null or
                            // empty check instead of an exception: a lookup table name containing
                            // "433" gives 433, one containing "868" gives 868, and otherwise the
                            // offset is left as is.
                            if (radioTest.TestStepResults != null && radioTest.TestStepResults.Values.Any())
                            {
                                var freqOffsetData = radioTest.TestStepResults.Values
                                    .Where(s => s.Result.HasValue && s.Result.Value == Result.Pass &&
                                                s.TestStepType == "PCB Send Set Frq Offset").OrderByDescending(o => o.Id);
                                if (freqOffsetData.Any())
                                {
                                    radioParams.FrqOffset = (short)new Int16Converter().ConvertFromString(freqOffsetData.First().TestValue);
                                }
                            }
                            else
                            {
                                if (radioTest.TestStepLoopCalibrate.Values.First().SLookupTablePower.Contains("433"))
                                {
                                    radioParams.FrqOffset = 433;
                                }
                                else if (radioTest.TestStepLoopCalibrate.Values.First().SLookupTablePower.Contains("868"))
                                {
                                    radioParams.FrqOffset = 868;
                                }
                            }



                            List<Value> calibratedPower = radioTest.TestStepLoopCalibrate.Values.Where(w => w.ResultCalibration.ToLower() == "ok"
                                                                                                            && w.LengthCode.StartsWith("DN" + dnString)
                                                                                                            && w.LengthCode.Contains("-" + LengthString + pressure)
                                                                                                            && !w.LengthCode.Contains("-" + LengthString + pressure + "o")).ToList();

                            List<Value> calibratedPowerOption = radioTest.TestStepLoopCalibrate.Values.Where(w => w.ResultCalibration.ToLower() == "ok"
                                                                                                            && w.LengthCode.StartsWith("DN" + dnString)
                                                                                                            && w.LengthCode.Contains("-" + LengthString + pressure + "o")).ToList();

                            List<string> lengthCodes = new List<string>();
                            foreach (Value tlv in radioTest.TestStepLoopCalibrate.Values)
                            {
                                lengthCodes.Add(tlv.LengthCode);
                            }

                            // No nonzero check in this pass, so a primary level of 0 is copied as
                            // well.
                            if (calibratedPower.Any() && calibratedPowerOption.Any())
                            {
                                radioParams.PowerLevel = uint.Parse(calibratedPower.First().IPowerLevelCalculated);
                                radioParams.PowerLevelOption = uint.Parse(calibratedPowerOption.First().IPowerLevelCalculated);
                                radioParams.ImpedanceCodeNew = (uint)new UInt32Converter().ConvertFromString(calibratedPower.First().IAntennaMatching);
                                radioParams.ImpedanceCodeOption = (uint)new UInt32Converter().ConvertFromString(calibratedPowerOption.First().IAntennaMatching);
                            }

                            if (calibratedPower.Any() && !calibratedPowerOption.Any())
                            {
                                radioParams.PowerLevel = uint.Parse(calibratedPower.First().IPowerLevelCalculated);
                                radioParams.PowerLevelOption = uint.Parse(calibratedPower.First().IPowerLevelCalculated);
                                radioParams.ImpedanceCodeNew = (uint)new UInt32Converter().ConvertFromString(calibratedPower.First().IAntennaMatching);
                                radioParams.ImpedanceCodeOption = (uint)new UInt32Converter().ConvertFromString(calibratedPower.First().IAntennaMatching);
                            }
                        }

                    }

                }
            }

            // Reads serial number, radio address and key index for the PCB. The left join means
            // rows without a temporary radio config still come back, but the inner join to the
            // meter table drops PCBs whose serial number has no meter record.
            StringBuilder sbQueryCheck = new StringBuilder();
            sbQueryCheck.AppendLine(" SELECT distinct  [MapPcbIdToSerialNumber_SerialNumber],Adresse,FunkschluesselIndex,SENSUSRADIO_PowerLevel, SENSUSRADIO_PowerLevelOption, SENSUSRADIO_ImpedanceCodeNew,SENSUSRADIO_ImpedanceCodeOption ");
            sbQueryCheck.AppendLine(" FROM [Auftrag].[dbo].[MapPcbIdToSerialNumber] pcb ");
            sbQueryCheck.AppendLine(" left outer join tmpRadioConfig radio on radio.pcbID = pcb.MapPcbIdToSerialNumber_PcbId");
            sbQueryCheck.AppendLine(" inner join Genesis_Meter meter on meter.Seriennummer = pcb.MapPcbIdToSerialNumber_SerialNumber");
            sbQueryCheck.AppendLine(" where [MapPcbIdToSerialNumber_PcbId] = @PcbIdValue");

            using (SqlDataAccess dataAccessDatabase = new SqlDataAccess(connectionString))
            {
                DataTable pcbTestData = dataAccessDatabase.ExecuteQuery(sbQueryCheck.ToString(), new List<SqlParameter> { new SqlParameter("@PcbIdValue", PcbId ?? string.Empty) });

                // Zero or several rows return the parameters without serial number, address or key
                // being set here.
                if (pcbTestData.Rows.Count != 1)
                {
                    return radioParams;
                }

                if (pcbTestData.Rows[0]["MapPcbIdToSerialNumber_SerialNumber"] is DBNull && string.IsNullOrEmpty(pcbTestData.Rows[0]["MapPcbIdToSerialNumber_SerialNumber"].ToString()))
                {
                    return radioParams;
                }
                else
                {
                    // Convert.ToUInt32 throws if the serial number is not numeric or lies outside
                    // the uint range.
                    radioParams.SerialNumber = Convert.ToUInt32(pcbTestData.Rows[0]["MapPcbIdToSerialNumber_SerialNumber"]);
                }

                // The column is unboxed as long, so it must be a 64-bit integer; 10000000000 is
                // subtracted, e.g. 10012345678 gives 12345678. A result below 0 or above
                // uint.MaxValue makes Convert.ToUInt32 throw.
                if (!(pcbTestData.Rows[0]["Adresse"] is DBNull) && pcbTestData.Rows[0]["Adresse"].ToString() != "0")
                    radioParams.RadioAddress = Convert.ToUInt32((long)pcbTestData.Rows[0]["Adresse"] - 10000000000);

                if (!(pcbTestData.Rows[0]["FunkschluesselIndex"] is DBNull) && pcbTestData.Rows[0]["FunkschluesselIndex"].ToString() != "0")
                {
                    radioParams.EncryptionKey = null;
                    //get the keys from the server
                    string[] radioConfigData = pcbTestData.Rows[0]["FunkschluesselIndex"].ToString().Split('|');
                    // The key index is split on '|': the second part goes in as order number and
                    // the third as radio address; fewer than three parts throws
                    // IndexOutOfRangeException.
                    string convertToHexaKey = getRadioRandomKey("YOUR_NODE_TOKEN", radioConfigData[1], radioConfigData[2]);

                    List<byte> rKey = new List<byte>();
                    // Turns each pair of hex characters into one byte, e.g. "0A1F" becomes 0x0A,
                    // 0x1F. Integer division drops a trailing odd character, and a non-hex pair
                    // throws FormatException.
                    for (int i = 0; i < (convertToHexaKey.Length / 2); i++) // convert to hex
                    {
                        rKey.Add(byte.Parse((convertToHexaKey.Substring(i * 2, 2)), System.Globalization.NumberStyles.HexNumber));
                    }
                    radioParams.EncryptionKey = rKey.ToArray();

                }
                else
                {
                    radioParams.EncryptionKey = defaultEncryptionKey.ToArray();
                }
            }

            return radioParams;

        }


        /// <summary>
        /// Sends a GET with the order number and radio address as query values and returns the
        /// response body as the hex key string.
        /// </summary>
        private static string getRadioRandomKey(string Token, string orderNumber, string radioAdress)
        {
            string url = @"https://keys.example/keygenproxy/api/v2/keys/devices?orderNumber=" + orderNumber + "&radioaddress=" + radioAdress;

            Dictionary<string, string> headersList = new Dictionary<string, string>();
            headersList.Add("Cache-Control", "no-cache");
            headersList.Add("X-Node-Token", Token);

            string result;

            try
            {
                result = Jaltelio.Common.Logic.SoftwareAccessHelper.LocalWebRequest.GetRequest(url, 10000, headersList, false);
                // Removes surrounding double quotes, so a body sent as a quoted JSON string yields
                // the bare hex text.
                result = result.Trim(new char[] { '"' });
                return result;
            }
            catch (Exception e)
            {
                // Any failure of the request is rethrown as ApplicationException with the original
                // as inner exception, which GetRadioParams passes on unchanged.
                throw new ApplicationException("Fatal exception while getting keys from server", e);

            }
        }

    }
}
