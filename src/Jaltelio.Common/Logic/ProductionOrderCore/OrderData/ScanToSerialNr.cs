/*
 * Turns a scanned code into an internal serial number and returns any text before the first comma
 * as the customer serial; any error, including a null or too-short scan, is caught and reported as
 * false.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using Service.Core;
using Jaltelio.Common.Logic.ProductionOrderCore.Vako;
using Newtonsoft.Json;
using System.Security.Cryptography;
using Jaltelio.Common.Logic.SoftwareAccessHelper;

namespace Jaltelio.Common.Logic.ProductionOrderCore.OrderData
{
    public static class ScanToSerialNr
    {
        public static bool ConvertScanToSerialNr(string Scan, out int internalSerialNr, out string customerSr)
        {
            // internalSerialNr stays -1 unless parsing succeeds, while customerSr may already be
            // set when false is returned.
            customerSr = "";
            internalSerialNr = -1;
            try
            {
                int serialValue = 0;
                string prefix = "8SEN20";
                int numLength = 9;
                if (Scan.Contains(","))
                {
                    customerSr = Scan.Substring(0, Scan.IndexOf(","));
                }
                if (Scan.StartsWith(prefix))
                {
                    // The nine characters after the prefix must end with a comma, which leaves at
                    // most eight digits: a tail of 00001234, yields 1234.
                    Scan = Scan.Substring(prefix.Length, numLength);
                    if (!Scan.EndsWith(","))
                    {
                        throw new System.ApplicationException("Could not parse serial number");
                    }
                    else
                    {
                        Scan = Scan.TrimEnd(',');
                    }
                }
                if (int.TryParse(Scan, out serialValue))
                {
                    internalSerialNr = serialValue;
                    return true;

                }
                else
                {
                    throw new System.ApplicationException("Could not parse serial number");
                }
            }
            catch (Exception)
            {

                return false;
            }


        }
    }
}
