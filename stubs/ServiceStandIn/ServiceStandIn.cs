/*
 * STAND-IN, not the real services: one small HTTP server on this machine that answers every web
 * service call of GenesisToolBox, keeping what the calls send in memory. Meter passwords, test-bench
 * meter info, radio lengths and update files come from a data file the tester gives (meters.json).
 * The licence service always refuses.
 *   mono ServiceStandIn.exe [data file] [prefix, default http://127.0.0.1:5080/]
 * The base URLs in ServiceConfig.json name these routes: /api/<service>/<action>.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ServiceStandIn
{
    public class ServiceStandIn : IDisposable
    {
        public const string DefaultPrefix = "http://127.0.0.1:5080/";

        private class MeterData
        {
            public string PcbId;
            public string Password;
            public string[] MeterInfo;
            public int[] RadioLengths;
        }

        private class UpdateFile
        {
            public int FileId;
            public string FileName;
            public string FileContent;
            public DateTimeOffset UploadDate;
            public bool IsLatest = true;
            public bool ForDeveloper;
        }

        private class History
        {
            public string PcbId;
            public byte[] Address;
            public byte[] Value;
            public DateTimeOffset Date;
        }

        private readonly HttpListener _listener = new HttpListener();
        private readonly object _lock = new object();
        private readonly List<MeterData> _meters;
        private readonly List<UpdateFile> _files;
        private readonly Dictionary<string, string> _serialOfPcb = new Dictionary<string, string>();
        private readonly Dictionary<string, int> _lastState = new Dictionary<string, int>();
        private readonly Dictionary<string, JToken> _progress = new Dictionary<string, JToken>();
        private readonly List<History> _registers = new List<History>();
        private readonly List<JObject> _calibrations = new List<JObject>();

        public ServiceStandIn(string dataFile, string prefix = DefaultPrefix)
        {
            var data = dataFile != null && File.Exists(dataFile) ? JObject.Parse(File.ReadAllText(dataFile)) : new JObject();
            _meters = data["Meters"]?.ToObject<List<MeterData>>() ?? new List<MeterData>();
            _files = data["Files"]?.ToObject<List<UpdateFile>>() ?? new List<UpdateFile>();
            _listener.Prefixes.Add(prefix);
            _listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "ServiceStandIn" }.Start();
        }

        public static void Main(string[] args)
        {
            using (new ServiceStandIn(args.Length > 0 ? args[0] : "meters.json", args.Length > 1 ? args[1] : DefaultPrefix))
            {
                Console.WriteLine("Service stand-in listening; Ctrl+C ends it.");
                Thread.Sleep(Timeout.Infinite);
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var status = 200;
            string body;
            try
            {
                string requestBody;
                using (var reader = new StreamReader(context.Request.InputStream))
                    requestBody = reader.ReadToEnd();
                var path = context.Request.Url.AbsolutePath.Trim('/').Split('/');
                var query = context.Request.QueryString;
                // query keys are matched without regard to case (PcbID and PcbId both occur)
                string Q(string key) => query.AllKeys.Where(k => k != null && k.Equals(key, StringComparison.OrdinalIgnoreCase)).Select(k => query[k]).FirstOrDefault();
                lock (_lock)
                {
                    // The service is path[1] and the action path[2], so /api/Marriage/GetPcbId
                    // gives Marriage and GetPcbId; the lock lets one request at a time touch the
                    // stored data.
                    body = Route(path.Length > 1 ? path[1] : "", path.Length > 2 ? path[2] : "", Q, requestBody, out status);
                }
            }
            catch (Exception ex)
            {
                status = 400;
                body = JsonConvert.SerializeObject(ex.Message);
            }
            var bytes = Encoding.UTF8.GetBytes(body ?? "");
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static string Json(object value) => JsonConvert.SerializeObject(value);

        private MeterData Meter(string pcbId) => _meters.FirstOrDefault(m => m.PcbId == pcbId);

        private string Route(string service, string action, Func<string, string> q, string requestBody, out int status)
        {
            status = 200;
            // the password and the meter info are asked for under /api/<service>/<PCB id>
            var id = action;
            switch (service == "Password" || service == "MeterInfo" ? service + "/" : service + "/" + action)
            {
                case "Licence/HasAccess":
                    return "false";

                case "Marriage/GetPcbId":
                    return Json(_serialOfPcb.FirstOrDefault(p => p.Value == q("SerialNumber")).Key ?? "");
                case "Marriage/GetSerialNumber":
                    // The serial goes back as bare text and an unmarried PCB gets -1, while
                    // GetPcbId answers with a JSON string, empty when no PCB has that serial.
                    return _serialOfPcb.TryGetValue(q("PcbId") ?? "", out var serial) ? serial : "-1";
                case "Marriage/SetPcbToSerial":
                    var pcb = q("PcbId");
                    if (string.IsNullOrEmpty(pcb) || !int.TryParse(q("SerialNumber"), out _))
                    {
                        status = 400;
                        return Json("PcbId and a numeric SerialNumber are needed");
                    }
                    // A PCB may be married again only to the serial it already has, and a serial
                    // belongs to one PCB only; either clash gives 409.
                    if (_serialOfPcb.TryGetValue(pcb, out var married) && married != q("SerialNumber")
                        || _serialOfPcb.Any(p => p.Key != pcb && p.Value == q("SerialNumber")))
                    {
                        status = 409;
                        return Json("already married");
                    }
                    _serialOfPcb[pcb] = q("SerialNumber");
                    return "true";
                case "Marriage/GetSerialNumberAndOrderNumber":
                    return _serialOfPcb.TryGetValue(q("PcbId") ?? "", out var s)
                        ? Json(new[] { s, Meter(q("PcbId"))?.MeterInfo?.ElementAtOrDefault(1) ?? "" })
                        : "";

                case "Password/":
                    var withPassword = Meter(id);
                    if (withPassword?.Password == null)
                    {
                        status = 404;
                        return Json("unknown PCB");
                    }
                    return Json(withPassword.Password);

                case "MeterInfo/":
                    // Unknown PCBs get seven empty strings; a married PCB's serial replaces entry
                    // 0, even one given in the data file.
                    var info = (Meter(id)?.MeterInfo ?? new string[7]).Select(i => i ?? "").ToArray();
                    if (id != null && _serialOfPcb.TryGetValue(id, out var infoSerial))
                        info[0] = infoSerial;
                    return Json(info);

                case "FinalCheck/GetPossibleRadioLengths":
                    var lengths = Meter(q("CheckPcbId"))?.RadioLengths;
                    if (lengths == null)
                    {
                        status = 404;
                        return Json("unknown PCB");
                    }
                    return Json(lengths);

                case "MeterProcessState/setState":
                    _lastState[q("PcbID") ?? ""] = int.Parse(q("code"));
                    return "true";
                case "MeterProcessState/GetLastState":
                    return _lastState.TryGetValue(q("PcbID") ?? "", out var state) ? state.ToString() : "";
                case "MeterProcessState/SetCordonelProgress":
                case "MeterProcessState/SetGalravelProgress":
                    _progress[q("PcbId") + "/" + q("ProgressName")] = JToken.Parse(requestBody);
                    return "true";

                case "RegisterWatch/FullRegisters":
                    foreach (var register in JArray.Parse(requestBody))
                        _registers.Add(new History { PcbId = q("PcbID"), Address = register["Address"].ToObject<byte[]>(), Value = register["Value"]?.ToObject<byte[]>(), Date = DateTimeOffset.UtcNow });
                    return "true";
                case "RegisterWatch/RegisterWrite":
                    var value = q("value");
                    _registers.Add(new History { PcbId = q("PcbID"), Address = Bytes(q("Address")), Value = value == null || value == "NULL" ? null : Bytes(value), Date = DateTimeOffset.UtcNow });
                    return "true";
                case "RegisterWatch/GetRegisterHistory":
                    var address = Bytes(q("Address"));
                    // no address: every register of the PCB
                    return Json(_registers.Where(r => r.PcbId == q("PcbID") && (address.Length == 0 || r.Address.SequenceEqual(address))).OrderByDescending(r => r.Date).ToList());

                case "GenesisMeter/PostCalibrationResult":
                    // Every posted result is stored as successful, with DbId counting from 1 in
                    // posting order.
                    _calibrations.Add(new JObject
                    {
                        ["PcbId"] = q("PcbID"),
                        ["CalFactor1"] = uint.Parse(q("flowCalibrationPath1")),
                        ["CalFactor2"] = uint.Parse(q("flowCalibrationPath2")),
                        ["CalFactor3"] = uint.Parse(q("flowCalibrationPath3")),
                        ["Date"] = DateTimeOffset.UtcNow,
                        ["DbId"] = _calibrations.Count + 1,
                        ["Succesfull"] = true,
                        ["AdditionalLogInfos"] = new JObject { ["Version"] = q("version") ?? "", ["Posted"] = DateTimeOffset.UtcNow.ToString("o") }
                    });
                    return "true";
                case "GenesisMeter/GetCalibrationResults":
                    return Json(_calibrations.Where(c => (string)c["PcbId"] == q("PcbId")));

                case "FileContent/GetUpdateFileContent":
                    var clientDate = DateTimeOffset.Parse(q("ClientFileDate"));
                    // Only a file newer than the client's date counts, and developer files only
                    // with isDeveloper=1; of several, the newest upload wins, and none gives an
                    // empty JSON string.
                    var newer = _files.Where(f => f.FileName == q("FileName") && f.UploadDate > clientDate && (q("isDeveloper") == "1" || !f.ForDeveloper))
                        .OrderByDescending(f => f.UploadDate).FirstOrDefault();
                    return Json(newer == null ? (object)"" : newer);
            }
            status = 404;
            return Json($"no such service: {service}/{action}");
        }

        /// <summary>Hex bytes as "AA-BB" (or without dashes).</summary>
        private static byte[] Bytes(string hex)
        {
            hex = (hex ?? "").Replace("-", "");
            // An odd last digit is dropped, so AB-C gives the single byte 0xAB; null or empty
            // gives no bytes, which GetRegisterHistory takes as every register.
            return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(2 * i, 2), 16)).ToArray();
        }
    }
}
