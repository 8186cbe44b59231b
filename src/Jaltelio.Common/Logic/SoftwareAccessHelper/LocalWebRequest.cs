/*
 * Plain HTTP calls to the program's web services. GetRequest returns the body; an error status or
 * an unreachable service throws. PostRequest sends its body as JSON and tells only whether the
 * service took it.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace Jaltelio.Common.Logic.SoftwareAccessHelper
{
    public static class LocalWebRequest
    {
        /// <summary>
        /// Opens the request through CreateRequest. Both the response and the reader are disposed,
        /// which releases the connection. Default credentials are sent unless the caller passes
        /// false.
        /// </summary>
        public static string GetRequest(string url, int? timeoutMs = null, Dictionary<string, string> headers = null, bool useDefaultCredentials = true)
        {
            var request = CreateRequest(url, "GET", timeoutMs, headers, useDefaultCredentials);
            using (var response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                // The StreamReader decodes the body as UTF-8 unless the body starts with a byte
                // order mark.
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Unlike GetRequest, this method always sends the default credentials. Errors that arise
        /// while the request is being built or the body serialized are not caught here.
        /// </summary>
        public static bool PostRequest(string url, int? timeoutMs = null, object body = null, Dictionary<string, string> headers = null)
        {
            var request = CreateRequest(url, "POST", timeoutMs, headers, true);
            request.ContentType = "application/json";
            // A null body sends zero bytes, not the JSON text null. Any other body is serialized
            // with Json.NET's default settings.
            var content = Encoding.UTF8.GetBytes(body == null ? "" : JsonConvert.SerializeObject(body));
            try
            {
                // The body must be written and its stream closed before GetResponse sends the
                // request.
                using (var stream = request.GetRequestStream())
                {
                    stream.Write(content, 0, content.Length);
                }
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    // For example, 200 and 204 give true. HttpWebRequest throws a WebException for
                    // 4xx and 5xx answers, so those answers end in the catch block.
                    return (int)response.StatusCode < 300;
                }
            }
            catch (WebException)
            {
                // Timeouts, refused connections and error statuses all land here as false. Only
                // WebException is caught.
                return false;
            }
        }

        /// <summary>
        /// The url must be http or https, because the cast to HttpWebRequest fails for other
        /// schemes.
        /// </summary>
        private static HttpWebRequest CreateRequest(string url, string method, int? timeoutMs, Dictionary<string, string> headers, bool useDefaultCredentials)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            request.UseDefaultCredentials = useDefaultCredentials;
            // With no value, HttpWebRequest keeps its default timeout of 100 seconds.
            if (timeoutMs.HasValue)
                request.Timeout = timeoutMs.Value;
            if (headers != null)
                foreach (var header in headers)
                    request.Headers[header.Key] = header.Value;
            return request;
        }
    }
}
