/*
 * Looks up and records pairings between circuit boards and device serial numbers through a web
 * service, each method sending one GET request. The base URL is joined directly to the action
 * name, so it must end with its path separator. Each method returns early when the status is not
 * OK, otherwise reads the whole body. The methods share no state and need no call order.
 */
using System;
using System.IO;
using System.Net;

namespace Jaltelio.Common.Logic.RelatePcb
{
    public static class RelatePcb
    {
        public static string GetPcbId(string baseUrl, string serialNumber)
        {
            string result = string.Empty;

            using HttpWebResponse res = (HttpWebResponse)WebRequest.Create($"{baseUrl}GetPcbId?SerialNumber={serialNumber}").GetResponse();

            if (res.StatusCode != HttpStatusCode.OK)
                return result;

            using (var sr = new StreamReader(res.GetResponseStream() ?? throw new InvalidOperationException()))
            {
                // Trim strips any leading and trailing double quotes, so a body of "A123" in
                // quotes becomes A123.
                result = sr.ReadToEnd().Trim('"');
                return result;
            }

        }

        public static int GetSerialNumber(string baseUrl, string pcbId)
        {
            int result = -1;

            // A null or empty id returns -1 without sending any request.
            if (string.IsNullOrEmpty(pcbId))
                return result;

            using HttpWebResponse res = (HttpWebResponse)WebRequest.Create($"{baseUrl}GetSerialNumber?PcbId={pcbId}").GetResponse();

            if (res.StatusCode != HttpStatusCode.OK)
                return result;

            using (var sr = new StreamReader(res.GetResponseStream() ?? throw new InvalidOperationException()))
            {
                // TryParse sets result to 0 on unparsable text, so a failed parse returns 0, not
                // -1.
                int.TryParse(sr.ReadToEnd().Trim('"'), out result);
                return result;
            }
        }

        public static bool MarriagePcbIdWithSerialNumber(string baseUrl, string pcbId, string serialNumber)
        {
            using HttpWebResponse res = (HttpWebResponse)WebRequest.Create($"{baseUrl}SetPcbToSerial?PcbId={pcbId}&SerialNumber={serialNumber}").GetResponse();

            // Success depends only on the status code, and the body is not inspected.
            if (res.StatusCode == HttpStatusCode.OK)
                return true;

            using (var sr = new StreamReader(res.GetResponseStream() ?? throw new InvalidOperationException()))
            {
                sr.ReadToEnd();
                return false;
            }
        }
    }
}
