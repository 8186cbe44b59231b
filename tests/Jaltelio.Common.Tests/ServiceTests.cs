using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using Jaltelio.Common.CommonCore.Configuration;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.DataPackages;
using Jaltelio.Common.Logic.RelatePcb;
using Jaltelio.Common.Logic.SoftwareAccessHelper;
using Logic.ProductionToProductMapper.Cordonel;
using Newtonsoft.Json;
using Xunit;

namespace Jaltelio.Common.Tests
{
    /// <summary>The service stand-in on the port this project's ServiceConfig.json names.</summary>
    public sealed class ServiceFixture : IDisposable
    {
        public readonly ServiceStandIn.ServiceStandIn Service = new ServiceStandIn.ServiceStandIn("meters.json", "http://127.0.0.1:5081/");

        public void Dispose() => Service.Dispose();
    }

    /// <summary>
    /// Tests that carry [Collection("services")] share this fixture and do not run in parallel with
    /// each other.
    /// </summary>
    [CollectionDefinition("services")]
    public class ServiceCollection : ICollectionFixture<ServiceFixture>
    {
    }

    [Collection("services")]
    public class ServiceTests
    {
        [Fact]
        public void MarriedPcbIsFoundBothWays()
        {
            var url = ServiceUrls.MarriageServiceUrl();
            // -1 means the PCB id is not yet paired.
            Assert.Equal(-1, RelatePcb.GetSerialNumber(url, "000000000777"));
            Assert.True(RelatePcb.MarriagePcbIdWithSerialNumber(url, "000000000777", "123456"));
            Assert.Equal(123456, RelatePcb.GetSerialNumber(url, "000000000777"));
            // Once paired, the lookup works from either side; the serial number comes back as the
            // number 123456.
            Assert.Equal("000000000777", RelatePcb.GetPcbId(url, "123456"));
            // a second PCB cannot take the same serial number
            var conflict = Assert.Throws<WebException>(() => RelatePcb.MarriagePcbIdWithSerialNumber(url, "000000000778", "123456"));
            // The refusal arrives as a WebException whose response status is 409 Conflict.
            Assert.Equal(HttpStatusCode.Conflict, ((HttpWebResponse)conflict.Response).StatusCode);
        }

        [Fact]
        public void PostedRegistersComeBackAsHistory()
        {
            var url = ServiceUrls.RegisterWatchServiceUrl();
            // Addresses are two bytes, app then register, and the second entry has no value. 3,27
            // is what the history query asks for as "03-1B".
            var registers = new List<RegisterToDb> { new RegisterToDb(new byte[] { 3, 27 }, new byte[] { 16 }), new RegisterToDb(new byte[] { 2, 1 }, null) };
            Assert.True(LocalWebRequest.PostRequest(url + "FullRegisters?PcbID=000000000555", 2000, registers));
            var history = JsonConvert.DeserializeObject<List<RegisterHistory>>(LocalWebRequest.GetRequest(url + "GetRegisterHistory?PcbID=000000000555&Address=03-1B"));
            Assert.Equal(new byte[] { 16 }, history.Single().Value);
            Assert.Equal("000000000555", history.Single().PcbId);
            // an unknown service is refused
            Assert.False(LocalWebRequest.PostRequest(url + "NoSuchAction", 2000, registers));
            Assert.Throws<WebException>(() => LocalWebRequest.GetRequest(url + "NoSuchAction"));
        }

        [Fact]
        public void PasswordComesFromTheDataFile()
        {
            // The body is a JSON string, so the quotes are part of the expected text.
            Assert.Equal("\"GenesisTest1\"", LocalWebRequest.GetRequest(ServiceUrls.GenesisGetPasswordServiceUrl() + "000000012345", 2000));
        }

        [Fact]
        public void LicenceIsRefused()
        {
            Assert.False(Access.HasAccess(new AssemblyName("GenesisToolBox") { Version = new Version(1, 0, 0) }));
        }
    }
}
