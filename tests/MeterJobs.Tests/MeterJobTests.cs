using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Jaltelio.Common.Hardware.Interfaces.Ports.PortCore.EventArguments;
using Jaltelio.Common.Hardware.Interfaces.Ports.SerialPorts;
using Jaltelio.Common.Hardware.Interfaces.Protocols.TransmitProtocol;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisCore;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisFile;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers;
using Jaltelio.Common.Hardware.WaterMeter.WaterMeterCore;
using Jaltelio.Common.Metrology.Measurements.Consts;
using Xunit;

namespace MeterJobs.Tests
{
    [Collection("meter")]
    public class MeterJobTests
    {
        private readonly MeterFixture _fixture;

        /// <summary>
        /// xUnit passes in the single fixture of the "meter" collection.
        /// </summary>
        public MeterJobTests(MeterFixture fixture) => _fixture = fixture;

        [Fact]
        public void UartFrameIsReadBackByTheBytePort()
        {
            var transmit = new UartTransmitProtocol(_fixture.Meter.RequestPort);
            var port = new UartSerialPort("frame test", new System.IO.Ports.SerialPort(_fixture.Meter.RequestPort), transmit.GetTransmitPortSettings());
            var received = new List<byte>();
            var done = new ManualResetEventSlim();
            // Collects the raw frame bytes and signals, so the test can wait up to two seconds for
            // the answer.
            port.OnRawRecordReceived += (s, e) => { received.AddRange((List<byte>)e.GetData()); done.Set(); };
            port.Open();
            try
            {
                port.PortWrite(transmit.EncodeDataForPhysicalLayer("t", 0x01, new byte[0], false).ToArray());
                Assert.True(done.Wait(2000));
                Assert.Equal(new byte[] { 0x02, 0, 0, 1, 0, 0, 0 }, transmit.DecodeDataForLogicLayer("t", received, false));
            }
            finally
            {
                // Releases the serial port even when an assertion fails, so later tests can open
                // the same port.
                port.Dispose();
            }
        }

        [Fact]
        public void LoginReadsPcbIdAndFirmware()
        {
            using (var batch = new MeterBatch(""))
            {
                var meter = _fixture.Connect<GenesisMeter>(batch);
                Assert.Equal(MeterFixture.PcbId, meter.PcbId);
                Assert.Equal("1.2.3", meter.CoreRevision);
                Assert.All(meter.MeterAppListVersion, a => Assert.Equal("2.15", a.StrVersion));
                Assert.Equal(MeterFixture.PcbId, meter.GetPcbId(12, 2));
                Assert.True(meter.Logout());
                // a wrong password is refused, and so is the next read, while the process goes on
                Assert.False(meter.Login("NotThePassword"));
                // After the refused login, the read returns null rather than throwing.
                Assert.Null(meter.ReadRegister(Register.Genesisflow.SampleRate));
            }
        }

        [Fact]
        public void RegistersAreWrittenReadAndStored()
        {
            using (var batch = new MeterBatch(""))
            {
                var meter = _fixture.Connect<GenesisMeter>(batch);
                Assert.True(meter.WriteRegister(Register.Genesisflow.CalFactor1, (ushort)15700, true, true));
                Assert.Equal(15700, RegisterConverter.ConvertTo<ushort>(meter.ReadRegister(Register.Genesisflow.CalFactor1)));
                Assert.Equal(new byte[] { 0x54, 0x3D, 0, 0 }, _fixture.Meter.Value(Register.Genesisflow.CalFactor1));
                Assert.True(meter.StoreAllApps());
            }
        }

        [Fact]
        public void RadioResetBringsBackItsStateAndAlarmMask()
        {
            using (var batch = new MeterBatch(""))
            {
                // RegisterStore's radio reset, in its order
                var meter = _fixture.Connect<GenesisMeter>(batch);
                // The steps are: store all apps, set SystemState to 0x01, clear both alarm masks,
                // then set SystemState to 0xff. After logout and login the state reads 0x02 and
                // the main alarm mask is non-zero again.
                Assert.True(meter.StoreAllApps());
                Assert.True(meter.WriteRegister("SENSUSRADIO_SystemState", 0x01));
                Assert.True(meter.WriteRegister("SENSUSRADIO_MainAlarmMask", 0));
                Assert.True(meter.WriteRegister("SENSUSRADIO_ExtendedAlarmMask", 0));
                Assert.True(meter.WriteRegister("SENSUSRADIO_SystemState", 0xff));
                meter.Logout();
                Assert.True(meter.Login());
                Assert.Equal(0x02, meter.ReadRegister("SENSUSRADIO_SystemState")[0]);
                Assert.NotEqual(0, meter.ReadRegister("SENSUSRADIO_MainAlarmMask")[0]);
            }
        }

        [Fact]
        public void AlarmsAreReadAndReset()
        {
            using (var batch = new MeterBatch(""))
            {
                var meter = _fixture.Connect<GenesisMeter>(batch);
                _fixture.Meter.Alarms = (uint)(GenesisMeter.Alarm.REBOOT | GenesisMeter.Alarm.EMPTY_PIPE);
                Assert.True(meter.HasAlarms(GenesisMeter.Alarm.REBOOT | GenesisMeter.Alarm.EMPTY_PIPE));
                // Only the REBOOT bit is cleared, so EMPTY_PIPE stays set.
                meter.ResetAlarm(GenesisMeter.Alarm.REBOOT);
                Assert.Equal(GenesisMeter.Alarm.EMPTY_PIPE, meter.GetAlarms());
                // one of the two alarms is enough
                Assert.True(meter.CheckStateAfterMeasurement());
                meter.ResetAlarm(GenesisMeter.Alarm.EMPTY_PIPE);
                Assert.Equal((GenesisMeter.Alarm)0, meter.GetAlarms());
            }
        }

        [Fact]
        public void MeterFilesAreWrittenReadListedAndErased()
        {
            using (var batch = new MeterBatch(""))
            {
                var meter = _fixture.Connect<GenesisMeter>(batch);
                var files = new MeterFile(meter);
                // 150 bytes holding 0 to 149.
                var content = Enumerable.Range(0, 150).Select(i => (byte)i).ToArray();
                Assert.True(files.UnlockEraseWriteMeterFile("1\\app.bin"));
                Assert.True(files.WriteMeterFile("1\\app.bin", content));
                Assert.Equal(content, _fixture.Meter.Files["1\\app.bin"]);
                var progress = new List<double>();
                // Progress is sampled from ProcessCtrPercent on each update; its largest value
                // must lie between 1 and 100.
                files.OnProcessUpdate += (s, e) => progress.Add(files.ProcessCtrPercent);
                Assert.True(files.ReadMeterFile("1\\app.bin", out var read, content.Length));
                Assert.Equal(content, read);
                Assert.InRange(progress.Max(), 1, 100);
                Assert.True(files.VerifyMeterFile("1\\app.bin", content));
                Assert.Equal(0, _fixture.Meter.OpenFileCount);
                Assert.True(files.CreateEmptyMeterFile("1\\app.bin"));
                Assert.Empty(_fixture.Meter.Files["1\\app.bin"]);
                Assert.True(files.CreateEmptyMeterFile("1\\app.bin", 20));
                // The "*" listing of drive 1 names the file with its drive prefix.
                Assert.True(files.ReadMeterFileCatalog(out var catalogue, MeterFile.StrMeterDrive1, "*"));
                Assert.Equal(new[] { "1\\app.bin" }, catalogue);
                // a second listing starts anew
                Assert.True(files.ReadMeterFileCatalog(out var again, MeterFile.StrMeterDrive1, "*"));
                Assert.Equal(catalogue, again);
                Assert.True(files.EraseMeterFile("1\\app.bin"));
                // After the erase the drive has no files, and the listing returns false.
                Assert.False(files.ReadMeterFileCatalog(out catalogue, MeterFile.StrMeterDrive1, "*"));
                // a file that is not there is not erased
                Assert.False(files.EraseMeterFile("1\\app.bin"));
            }
        }

        [Fact]
        public void FirmwareUpdateWritesTheFileAndTriggersTheUpgrade()
        {
            using (var batch = new MeterBatch(""))
            {
                // Firmware Update's calls, in its order
                var meter = _fixture.Connect<GenesisMeter>(batch);
                // 103 bytes of i×7 truncated to a byte.
                var firmware = Enumerable.Range(0, 103).Select(i => (byte)(i * 7)).ToArray();
                // The register values are read before the update, the file is written and the
                // upgrade triggered, and after a re-login the registers are restored.
                var restorer = new RegisterRestorer(meter);
                Assert.True(restorer.PreUpdateReadRegisters());
                meter.ReLogin();
                var meterFile = new MeterFile(meter);
                meterFile.UnlockEraseWriteMeterFile("1\\fw.bin");
                Assert.True(meterFile.WriteMeterFile("1\\fw.bin", firmware));
                Assert.True(meter.WriteRegister(Register.System.TriggerFwUpgrade, (byte)1));
                meter.ReLogin();
                restorer.PostUpdateReadRegisters();
                Assert.Equal(firmware, _fixture.Meter.Files["1\\fw.bin"]);
                Assert.Equal(1, _fixture.Meter.Value(Register.System.TriggerFwUpgrade)[0]);
            }
        }

        [Fact]
        public void StreamingQualityCountsTheLines()
        {
            using (var batch = new MeterBatch(""))
            {
                // Streaming Quality's calls, in its order: Start switches the stream on at 4 Hz
                var meter = _fixture.Connect<GenesisMeterStreamingQuality>(batch);
                try
                {
                    meter.InitMeasurement();
                    meter.StartStreamingQualityCheck();
                    Thread.Sleep(3000);
                    var result = meter.StopStreamingQualityCheck(4);
                    // A tolerance of two lines either way allows for the timing of the
                    // three-second sleep.
                    Assert.InRange(result.TotalLinesCount, result.ExpectedLinesCount - 2, result.ExpectedLinesCount + 2);
                    Assert.Equal(0, result.TotalTransportErrorCount);
                    Assert.Equal(result.TotalDecodedCount, result.TotalValidationWithoutErrorsCount);
                }
                finally
                {
                    meter.WriteRegister(Register.Genesisflow.LedMode, (byte)0);
                }
            }
        }

        [Fact]
        public void MeasurementRunsBetweenStartAndStop()
        {
            using (var batch = new MeterBatch(""))
            {
                var meter = _fixture.Connect<GenesisMeter>(batch);
                batch.MetersInitMeasurement();
                // The sample rate is written after the batch is initialised for measurement and
                // before it starts.
                Assert.True(meter.WriteRegister(Register.Genesisflow.SampleRate, (byte)40));
                try
                {
                    batch.MetersStartMeasurement();
                    Thread.Sleep(1500);
                    Assert.Equal(MeasurementStates.Running, meter.GetMeasurementState());
                    batch.MetersStopMeasurement();
                    // Polls up to 50 × 100 ms = 5 seconds for the meter to reach Finished.
                    for (var i = 0; i < 50 && meter.GetMeasurementState() != MeasurementStates.Finished; i++)
                        Thread.Sleep(100);
                    Assert.Equal(MeasurementStates.Finished, meter.GetMeasurementState());
                    var result = meter.GetMainMeasurementResult(0.0001, 1.0);
                    // The measured volume is put in the failure message.
                    Assert.True(result.DutVolumeCm > 0, result.DutVolumeCm.ToString());
                }
                finally
                {
                    meter.WriteRegister(Register.Genesisflow.LedMode, (byte)0);
                }
            }
        }

        [Fact]
        public void PortScanFindsTheMeterOfTheSlot()
        {
            // The port type is given by its full class name.
            using (var scanner = new MeterPortScanner("Jaltelio.Common.Hardware.Interfaces.Ports.SerialPorts.UartSerialPort"))
            {
                var updates = new List<string>();
                scanner.OnProcessUpdate += (s, e) => updates.Add(e.ActualProcessMessage);
                Assert.True(scanner.ScanAllSerialPorts(1, _fixture.SerialConfigFile));
                Assert.Equal(_fixture.Meter.RequestPort, scanner.AutoDetectedPortName);
                // Null progress messages are skipped before the text is checked.
                Assert.Contains(updates, u => u != null && u.EndsWith("Port successfully accessed"));
            }
        }
    }
}
