using System;
using System.IO;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisCore;
using Jaltelio.Common.Hardware.WaterMeter.WaterMeterCore;
using Xunit;

namespace MeterJobs.Tests
{
    /// <summary>
    /// The meter stand-in as slot 1 of a SerialConfig.json in an application-data folder of the
    /// tests' own, and the service stand-in that knows its password.
    /// </summary>
    public sealed class MeterFixture : IDisposable
    {
        public const string PcbId = "000000012345";
        public readonly ServiceStandIn.ServiceStandIn Service = new ServiceStandIn.ServiceStandIn("meters.json", "http://127.0.0.1:5083/");
        public readonly MeterStandIn.MeterStandIn Meter = new MeterStandIn.MeterStandIn("configuration.json", PcbId, "GenesisTest1");
        public readonly string SerialConfigFile;

        public MeterFixture()
        {
            var appData = Path.Combine(Path.GetTempPath(), "MeterJobs" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", appData);
            Directory.CreateDirectory(Path.Combine(appData, "Genesis"));
            SerialConfigFile = Path.Combine(appData, "Genesis", "SerialConfig.json");
            File.WriteAllText(SerialConfigFile, Meter.SerialConfig(1));
        }

        /// <summary>A meter of slot 1, set up, added to the batch and logged in, as the forms do it.</summary>
        public T Connect<T>(MeterBatch batch) where T : GenesisMeter, new()
        {
            var meter = new T();
            meter.SetupFromConfigFile(1, true);
            batch.AddMeter(meter);
            Assert.True(meter.Login());
            return meter;
        }

        public void Dispose()
        {
            Meter.Dispose();
            Service.Dispose();
        }
    }

    [CollectionDefinition("meter")]
    public class MeterCollection : ICollectionFixture<MeterFixture>
    {
    }
}
