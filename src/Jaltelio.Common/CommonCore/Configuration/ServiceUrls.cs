/*
 * Base URLs of the web services the program calls, each ending in '/', and the order database's
 * connection string. They are read once from ServiceConfig.json, looked up as MeterConfig.json is:
 * the Genesis folder under the application data first, then the working folder.
 */
using System;
using System.IO;
using Newtonsoft.Json;

namespace Jaltelio.Common.CommonCore.Configuration
{
    public static class ServiceUrls
    {
        public const string ConfigFileName = "ServiceConfig.json";

        private static readonly Lazy<ServiceConfig> Config = new Lazy<ServiceConfig>(() =>
        {
            var filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Genesis", ConfigFileName);
            if (!File.Exists(filePath))
                filePath = ConfigFileName;
            if (!File.Exists(filePath))
                throw new ApplicationException($"Missing service settings ({ConfigFileName})");
            return JsonConvert.DeserializeObject<ServiceConfig>(File.ReadAllText(filePath));
        });

        public static string GenesisMeter() => Config.Value.GenesisMeter;
        public static string RegisterWatchServiceUrl() => Config.Value.RegisterWatchServiceUrl;
        public static string MeterProcessStateUrl() => Config.Value.MeterProcessStateUrl;
        public static string GenesisFinalCheckServiceUrl() => Config.Value.GenesisFinalCheckServiceUrl;
        public static string GenesisGetPasswordServiceUrl() => Config.Value.GenesisGetPasswordServiceUrl;
        public static string FileContentControllerUrl() => Config.Value.FileContentControllerUrl;
        public static string MarriageServiceUrl() => Config.Value.MarriageServiceUrl;
        public static string MeterInfoForTestBench() => Config.Value.MeterInfoForTestBench;
        public static string LicenceServiceUrl() => Config.Value.LicenceServiceUrl;
        public static string OrderDatabase() => Config.Value.OrderDatabase;

        private class ServiceConfig
        {
            public string GenesisMeter { get; set; }
            public string RegisterWatchServiceUrl { get; set; }
            public string MeterProcessStateUrl { get; set; }
            public string GenesisFinalCheckServiceUrl { get; set; }
            public string GenesisGetPasswordServiceUrl { get; set; }
            public string FileContentControllerUrl { get; set; }
            public string MarriageServiceUrl { get; set; }
            public string MeterInfoForTestBench { get; set; }
            public string LicenceServiceUrl { get; set; }
            public string OrderDatabase { get; set; }
        }
    }
}
