/*
 * Tests the register configuration reader, stored register values, and conversion between bytes,
 * values and text. It also covers range and write checks, and state text lookups. Multi-byte
 * values are little-endian: 15625 = 0x3D09 is stored as 09 3D.
 */
using System.Linq;
using Jaltelio.Common.CommonCore.Consts;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Applications.Const;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisCore;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisFile.Consts;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers;
using Xunit;

namespace Jaltelio.Common.Tests
{
    public class RegisterTests
    {
        [Fact]
        public void ShippedConfigurationIsRead()
        {
            // GENESISFLOW must come with id 3, the same app address the protocol tests use for
            // SampleRate.
            var reader = new GenesisConfigurationReader("configuration.json");
            Assert.Contains(reader.ConfigApplicationDefinitions, a => a.AppName == "GENESISFLOW" && a.AppId == 3);
            var registers = reader.ConfigRegistersDefinitions.Cast<RegisterDefinition>().ToList();
            // Registers are matched by GetIdent against the Register name constants.
            var sampleRate = registers.Single(r => r.GetIdent() == Register.Genesisflow.SampleRate);
            Assert.Equal(typeof(byte), sampleRate.DataType);
            Assert.Equal(2, sampleRate.Default);
            // Rights are kept per privilege level; at level 8 the password register is write-only.
            Assert.Equal(Access.RW, sampleRate.RegisterDetail.Privilege.Lvl8);
            Assert.Equal(Access.W, registers.Single(r => r.GetIdent() == Register.Configexchange.Password).RegisterDetail.Privilege.Lvl8);
            // every register the code names is defined
            foreach (var name in Register.GetMinRequiredRegisters())
                Assert.Contains(registers, r => r.GetIdent() == name);
        }

        [Fact]
        public void ReaderKeepsTheNewestDetailAndTheEntriesAfterABadOne()
        {
            var file = System.IO.Path.GetTempFileName();
            // The leading "comment" entry is not an application object, yet GENESISFLOW after it
            // is still read. SampleRate has two details, and only the second (version 2) carries
            // values.
            System.IO.File.WriteAllText(file, @"{ ""comment"": ""register map"",
  ""GENESISFLOW"": { ""id"": 3, ""registers"": {
    ""SampleRate"": { ""id"": 27, ""details"": [
      { ""privilege"": { ""lvl8"": ""RW"" }, ""type"": ""uint8_t"", ""description"": ""old"", ""version"": { ""first"": 1, ""last"": 1 } },
      { ""privilege"": { ""lvl8"": ""RW"" }, ""type"": ""uint8_t"", ""version"": { ""first"": 2, ""last"": 2 }, ""values"": [ { ""default"": 4, ""minimum"": 1, ""maximum"": 40 } ] } ] } } } }");
            try
            {
                var reader = new GenesisConfigurationReader(file);
                Assert.Contains(reader.ConfigApplicationDefinitions, a => a.AppName == "GENESISFLOW");
                // The two details give a single definition. It takes the version 2 detail, so Last
                // is 2 and default 4 and maximum 40 come from its values array.
                var sampleRate = Assert.Single(reader.ConfigRegistersDefinitions.Cast<RegisterDefinition>());
                Assert.Equal(2, sampleRate.RegisterDetail.Version.Last);
                Assert.Equal(4, sampleRate.Default);
                Assert.Equal(40, sampleRate.Maximum);
            }
            finally
            {
                // Runs even when an assertion fails, so the temp file does not remain.
                System.IO.File.Delete(file);
            }
        }

        [Fact]
        public void RegisterValuesAreFoundInAnyCaseAndLeftAsGiven()
        {
            var registers = new MeterRegisters();
            var sampleRate = new RegisterDefinition { AppName = "GENESISFLOW", RegisterName = "SampleRate", AppAddress = 3, RegAddressInApp = 27, DataType = typeof(byte) };
            registers.AddRegistersDefinitions(new System.Collections.Generic.List<Jaltelio.Common.Hardware.WaterMeter.WaterMeterRegisters.IRegister> { sampleRate });
            registers.Set(sampleRate, new byte[] { 10, 0, 0, 0 });
            // The value is found under app and register name joined by an underscore, in any
            // letter case.
            Assert.Equal(new byte[] { 10, 0, 0, 0 }, registers.Get("genesisflow_samplerate"));
            var raw = new byte[] { 0xFF, 0x01 };
            // The first byte 0xFF reads as -1 for sbyte and the extra byte is ignored. The check
            // on the next line shows the input array is left unchanged.
            Assert.Equal((sbyte)-1, RegisterConverter.ConvertTo<sbyte>(raw));
            Assert.Equal(new byte[] { 0xFF, 0x01 }, raw);
        }

        [Fact]
        public void ConverterGoesBetweenTextValueAndBytes()
        {
            // 15625 = 0x3D09, written low byte first.
            Assert.Equal(new byte[] { 0x09, 0x3D }, RegisterConverter.ConvertFrom((ushort)15625));
            Assert.Equal((ushort)15625, RegisterConverter.ConvertTo<ushort>(new byte[] { 0x09, 0x3D }));
            Assert.Equal(0x12345678u, RegisterConverter.ConvertTo<uint>(RegisterConverter.ConvertFrom(0x12345678u)));
            // String bytes can come back padded with NUL characters, so they are trimmed before
            // comparing.
            Assert.Equal("abc", RegisterConverter.ConvertTo<string>(RegisterConverter.ConvertFrom("abc")).TrimEnd('\0'));
            Assert.Equal(new byte[] { 7 }, RegisterConverter.ConvertFrom((byte)7));
            Assert.True(RegisterConverter.ConvertTo<bool>(RegisterConverter.ConvertFrom(true)));
            // ConvertToText gives decimal text of the value read as the given type.
            Assert.Equal("15625", RegisterConverter.ConvertToText(new byte[] { 0x09, 0x3D }, typeof(ushort)));
        }

        [Fact]
        public void RangeCheckKnowsLimitsAndDefault()
        {
            var calFactor = new RegisterDefinition { AppName = "GENESISFLOW", RegisterName = "CalFactor1", DataType = typeof(ushort), Minimum = 0, Maximum = 31250, Default = 15625 };
            // 0x2710 = 10000 lies within 0..31250, giving Success and an empty message.
            Assert.Equal(StatusReturn.Success, RegisterCheck.CheckRange(calFactor, new byte[] { 0x10, 0x27 }, out var msg));
            Assert.Equal("", msg);
            // 0xFFFF = 65535 is above 31250, giving Failure with a message that names the maximum.
            Assert.Equal(StatusReturn.Failure, RegisterCheck.CheckRange(calFactor, new byte[] { 0xFF, 0xFF }, out msg));
            Assert.Contains("Maximum (31250)", msg);
            // CheckWrite returns the message itself: empty for an accepted value, the limit text
            // otherwise.
            Assert.Contains("Maximum (31250)", RegisterCheck.CheckWrite(calFactor, new byte[] { 0xFF, 0xFF }));
            Assert.Equal("", RegisterCheck.CheckWrite(calFactor, new byte[] { 0x09, 0x3D }));
            // With the last argument true, a value equal to the default 15625 gives IgnoreWarning
            // and a message naming the register as app_register.
            Assert.Equal(StatusReturn.IgnoreWarning, RegisterCheck.CheckRange(calFactor, new byte[] { 0x09, 0x3D }, out msg, true));
            Assert.StartsWith("Set register to default GENESISFLOW_CalFactor1", msg);
        }

        [Fact]
        public void ResourceTextsReachTheStateLookups()
        {
            // State texts come from resources. FwUpdateStateInfo is looked up statically, while
            // MeterAppStateInfo needs an instance.
            Assert.Equal("to 02", FwUpdateStateInfo.GetTextFromState(FwUpdateState.Idle));
            Assert.Equal(FwUpdateState.TriggerUpgrade, FwUpdateStateInfo.GetStateFromText("to 05"));
            var appStates = new MeterAppStateInfo();
            Assert.Equal("Application detected, version number unchecked", appStates.GetTextFromState(MeterAppState.APP_OK));
            Assert.Equal(MeterAppState.MeterAppNotRequired, appStates.GetStateFromText("No Update required"));
        }
    }
}
