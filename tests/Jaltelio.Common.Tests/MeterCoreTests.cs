/*
 * Tests the meter core without real hardware. A recording IMeter checks the order in which
 * MeterBatch drives its meters, and GenesisMeter instances on a port name that does not exist
 * check connection, state and retry handling. BaseMeasurement is fed FlowTestRecord values to show
 * how a counter rollover enters the intermediate and short-term results. The last test points
 * XDG_CONFIG_HOME at an empty folder to see where settings files go, then restores it.
 */
using System;
using System.Collections.Generic;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisConfig;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.DataPackages.MeasurementRecords;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisCore;
using Jaltelio.Common.Hardware.WaterMeter.WaterMeterCore;
using Jaltelio.Common.Hardware.WaterMeter.WaterMeterCore.Consts;
using Jaltelio.Common.Metrology.Measurements;
using Jaltelio.Common.Metrology.Measurements.Consts;
using Xunit;

namespace Jaltelio.Common.Tests
{
    public class MeterCoreTests
    {
        /// <summary>Records the calls a batch makes on it.</summary>
        private class RecordingMeter : IMeter
        {
            public readonly List<string> Calls = new List<string>();
            /// <summary>
            /// When set, ConnectMeter records the call and then throws, standing in for a port that
            /// cannot be opened.
            /// </summary>
            public bool FailToConnect;
            public event EventHandler OnDisposeCompleted;
            public int Slot { get; set; }
            public string SerialNumber => "";
            public void ConnectMeter() { Calls.Add("Connect"); if (FailToConnect) throw new ApplicationException("port"); }
            public bool Login() { Calls.Add("Login"); return true; }
            public void InitMeasurement() => Calls.Add("InitMeasurement");
            public void StartMeasurement() => Calls.Add("StartMeasurement");
            public void StopMeasurement() => Calls.Add("StopMeasurement");
            public void InitCalibration() => Calls.Add("InitCalibration");
            public void StartCalibration() => Calls.Add("StartCalibration");
            public void StopCalibration() => Calls.Add("StopCalibration");
            public MeasurementStates GetMeasurementState(int? onlyChannelNr = null) => MeasurementStates.NotStarted;
            public MeasurementStates GetCalibrationState() => MeasurementStates.NotStarted;
            public MeasurementResults GetMainMeasurementResult(double? refVolume = null, double? refTimeS = null, bool intermediateMeasurement = false) => default;
            public void SetProcessState(DisplayCodes newState, bool webRequest = true) { }
            public void WriteLog(string text) { }
            public void Dispose() => Calls.Add("Dispose");
        }

        [Fact]
        public void BatchRunsEachStepOnEveryMeter()
        {
            var one = new RecordingMeter { Slot = 1 };
            var two = new RecordingMeter { Slot = 2 };
            using (var batch = new MeterBatch(""))
            {
                // AddMeter connects each meter, which is why Connect is the first recorded call.
                batch.AddMeter(one);
                batch.AddMeter(two);
                // GetMeter finds a meter by its Slot and gives null for a slot that no meter has.
                Assert.Same(two, batch.GetMeter(2));
                Assert.Null(batch.GetMeter(3));
                batch.MetersLogin();
                batch.MetersInitMeasurement();
                batch.MetersStartMeasurement();
                batch.MetersStopMeasurement();
                batch.MetersInitCalibration();
                batch.MetersStartCalibration();
                batch.MetersStopCalibration();
                // Meter one is removed before the batch is disposed, yet its calls also end with
                // Dispose, as meter two's do.
                batch.RemoveMeter(one);
                Assert.Equal(new[] { two }, batch.ListOfMeters);
            }
            // Each step is expected exactly once per meter, in the order the batch methods were
            // called.
            var steps = new[] { "Connect", "Login", "InitMeasurement", "StartMeasurement", "StopMeasurement", "InitCalibration", "StartCalibration", "StopCalibration", "Dispose" };
            Assert.Equal(steps, one.Calls);
            Assert.Equal(steps, two.Calls);
        }

        [Fact]
        public void MeterThatFailsToConnectIsDisposedAndLeftOut()
        {
            var broken = new RecordingMeter { Slot = 1, FailToConnect = true };
            var batch = new MeterBatch("");
            // The meter's own ApplicationException reaches the caller after the batch has disposed
            // the meter and left it out of its list.
            Assert.Throws<ApplicationException>(() => batch.AddMeter(broken));
            Assert.Empty(batch.ListOfMeters);
            Assert.Equal(new[] { "Connect", "Dispose" }, broken.Calls);
        }

        [Fact]
        public void AddMeterLoadsTheRegisterDefinitions()
        {
            using (var batch = new MeterBatch(""))
            {
                var meter = new GenesisMeter();
                // no ports are set up, so connecting opens nothing
                batch.AddMeter(meter);
                // Register idents join the application name and the register name, as in
                // GENESISFLOW_SampleRate.
                Assert.Contains(meter.GetRegistersDic().Keys, r => r.GetIdent() == "GENESISFLOW_SampleRate");
            }
            using (var batch = new MeterBatch("no-such-folder"))
            {
                var meter = new GenesisMeter();
                // With "no-such-folder" given to the batch, adding a GenesisMeter throws
                // ApplicationException.
                Assert.Throws<ApplicationException>(() => batch.AddMeter(meter));
            }
        }

        [Fact]
        public void MeasurementStatesReduceToTheLowestChannel()
        {
            // A port named not-a-port lets the meter be built and its states read without
            // hardware; finally disposes it.
            var meter = new GenesisMeter(1, null, new PortConfig { PortName = "not-a-port" });
            try
            {
                Assert.Equal(MeasurementStates.IDLE, meter.GetMeasurementState());
                meter.StartMeasurement();
                // After StartMeasurement the whole meter reports WaitInit while channel 2 reports
                // IsWaitingForStartData, so the meter-wide state is not simply channel 2's.
                Assert.Equal(MeasurementStates.WaitInit, meter.GetMeasurementState());
                Assert.Equal(MeasurementStates.IsWaitingForStartData, meter.GetMeasurementState(2));
                // Channel 7 reports IDLE, the same as before anything was started.
                Assert.Equal(MeasurementStates.IDLE, meter.GetMeasurementState(7));
                meter.StopMeasurement();
                Assert.Equal(MeasurementStates.IsWaitingForEndData, meter.GetMeasurementState());
                // The test relies on the enum's order, in which IsWaitingForEndData ranks below
                // Finished.
                Assert.True(MeasurementStates.IsWaitingForEndData < MeasurementStates.Finished);
            }
            finally
            {
                meter.Dispose();
            }
        }

        /// <summary>
        /// Builds a record whose volume counter wraps at 1000 and whose time counter wraps at
        /// 65536.
        /// </summary>
        private static FlowTestRecord Record(double volumeCm, double timeS, CommonCore.Consts.SyncMarkRecord mark = default) =>
            new FlowTestRecord { VolumeCm = volumeCm, OverflowVolumeCm = 1000, TimeS = timeS, OverflowTimeS = 65536, SyncMarkRecord = mark };

        [Fact]
        public void ShortTermResultLeavesOutAnEarlierRollover()
        {
            using (var measurement = new BaseMeasurement(1, typeof(FlowTestRecord), 1000))
            {
                measurement.StartMeasurement();
                measurement.AddData(Record(990, 10, CommonCore.Consts.SyncMarkRecord.SyncMarkStart));
                measurement.RequestIntermediateRecord();
                measurement.AddData(Record(10, 20));
                measurement.RequestIntermediateRecord();
                measurement.AddData(Record(30, 30));
                // With a wrap at 1000, volumes 990, 10 and 30 give steps of 1000 − 990 + 10 = 20
                // and 30 − 10 = 20, so the intermediate result is 40.
                Assert.Equal(40, measurement.GetIntermediateMeasurementResult().DutVolumeCm, 9);
                var shortTerm = measurement.GetShortTermMeasurementResult();
                // The short-term result covers only the last interval, a volume of 20 over 30 − 20
                // = 10 s, and leaves out the step across the rollover.
                Assert.Equal(20, shortTerm.DutVolumeCm, 9);
                Assert.Equal(10, shortTerm.DutTimeS, 9);
            }
        }

        [Fact]
        public void FailedLoginKeepsTheRequestRetries()
        {
            var meter = new GenesisMeter(1, null, new PortConfig { PortName = "not-a-port" });
            try
            {
                var retries = CommunicationConfig.RequestRetries;
                Assert.ThrowsAny<Exception>(() => meter.Login(""));
                // A login that fails on a port that does not exist must leave the global
                // CommunicationConfig.RequestRetries at its earlier value.
                Assert.Equal(retries, CommunicationConfig.RequestRetries);
            }
            finally
            {
                meter.Dispose();
            }
        }

        [Fact]
        public void SettingsAreSavedWhereNoGenesisFolderIsYet()
        {
            var appData = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "NoGenesis" + Guid.NewGuid().ToString("N"));
            var before = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            System.IO.Directory.CreateDirectory(appData);
            // On Unix, .NET takes the ApplicationData folder from XDG_CONFIG_HOME, so genesis
            // below points into the new empty folder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", appData);
            try
            {
                var genesis = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Genesis");
                new SirtConfig { SirtBoxNo = 3 }.Update();
                new ProcessConfig { UseMinMaxCheck = true }.Update();
                Assert.True(System.IO.File.Exists(System.IO.Path.Combine(genesis, "SirtConfig.json")));
                Assert.True(System.IO.File.Exists(System.IO.Path.Combine(genesis, "MeterConfig.json")));
                // SirtConfig.json also appears in the working directory, so finally deletes it and
                // MeterConfig.json from there.
                Assert.True(System.IO.File.Exists("SirtConfig.json"));
            }
            finally
            {
                // The variable is restored so that later tests see the application-data folder
                // they had before.
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", before);
                System.IO.Directory.Delete(appData, true);
                System.IO.File.Delete("SirtConfig.json");
                System.IO.File.Delete("MeterConfig.json");
            }
        }
    }
}
