using System;
using System.Collections.Generic;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisConfig;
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
                batch.AddMeter(one);
                batch.AddMeter(two);
                Assert.Same(two, batch.GetMeter(2));
                Assert.Null(batch.GetMeter(3));
                batch.MetersLogin();
                batch.MetersInitMeasurement();
                batch.MetersStartMeasurement();
                batch.MetersStopMeasurement();
                batch.MetersInitCalibration();
                batch.MetersStartCalibration();
                batch.MetersStopCalibration();
                batch.RemoveMeter(one);
                Assert.Equal(new[] { two }, batch.ListOfMeters);
            }
            var steps = new[] { "Connect", "Login", "InitMeasurement", "StartMeasurement", "StopMeasurement", "InitCalibration", "StartCalibration", "StopCalibration", "Dispose" };
            Assert.Equal(steps, one.Calls);
            Assert.Equal(steps, two.Calls);
        }

        [Fact]
        public void MeterThatFailsToConnectIsDisposedAndLeftOut()
        {
            var broken = new RecordingMeter { Slot = 1, FailToConnect = true };
            var batch = new MeterBatch("");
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
                Assert.Contains(meter.GetRegistersDic().Keys, r => r.GetIdent() == "GENESISFLOW_SampleRate");
            }
            using (var batch = new MeterBatch("no-such-folder"))
            {
                var meter = new GenesisMeter();
                Assert.Throws<ApplicationException>(() => batch.AddMeter(meter));
            }
        }

        [Fact]
        public void MeasurementStatesReduceToTheLowestChannel()
        {
            var meter = new GenesisMeter(1, null, new PortConfig { PortName = "not-a-port" });
            try
            {
                Assert.Equal(MeasurementStates.IDLE, meter.GetMeasurementState());
                meter.StartMeasurement();
                Assert.Equal(MeasurementStates.WaitInit, meter.GetMeasurementState());
                Assert.Equal(MeasurementStates.IsWaitingForStartData, meter.GetMeasurementState(2));
                Assert.Equal(MeasurementStates.IDLE, meter.GetMeasurementState(7));
                meter.StopMeasurement();
                Assert.Equal(MeasurementStates.IsWaitingForEndData, meter.GetMeasurementState());
                Assert.True(MeasurementStates.IsWaitingForEndData < MeasurementStates.Finished);
            }
            finally
            {
                meter.Dispose();
            }
        }
    }
}
