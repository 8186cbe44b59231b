/*
 * Exercises the PelmeZa user controls, each added to a shown host form and driven while WaitFor
 * pumps the message loop. The pre-adjustment tests follow the polling handshake step by step:
 * start, wait for DoFlush, report the flush as done, wait for RequestTemp, hand over the bench
 * temperature, then read IsDone or IsOnError. The other tests check the bench-ready, batch and
 * auto-detect controls against the fixture's folder, which has no SerialConfig.json.
 */
using System;
using System.Windows.Forms;
using PelmeZa;
using PelmeZa.DataPackage;
using Xunit;
using static GenesisToolBox.Tests.FormExtensions;

namespace GenesisToolBox.Tests
{
    [Collection("forms")]
    public class PelmeZaTests
    {
        public PelmeZaTests(FormFixture fixture)
        {
        }

        [Fact]
        public void PreAdjustmentPollsFlushTemperatureAndDone()
        {
            using (var host = new Form())
            {
                var preAdjustment = new PreAdjWr();
                host.Controls.Add(preAdjustment);
                host.Show();
                preAdjustment.PrepareAction(3, 2, "de-DE", 50);
                preAdjustment.EnableMeter(1, true, "100001");
                preAdjustment.EnableMeter(2, true, "100002");
                // Before StartAction the control reports IsBusy rather than a request for the
                // caller.
                Assert.Equal(PollingAction.IsBusy, preAdjustment.GetPollingAction());
                preAdjustment.StartAction();
                // WaitFor keeps pumping messages between checks and gives up with false after its
                // five-second default.
                Assert.True(WaitFor(() => preAdjustment.GetPollingAction() == PollingAction.DoFlush));
                Assert.Equal(7, preAdjustment.GetFlushDurationS());
                Assert.Equal(5, preAdjustment.GetFlushFlowrateQmH());
                // Reporting the flush as done clears the requested duration from 7 to 0.
                preAdjustment.SetFlushIsDone();
                Assert.Equal(0, preAdjustment.GetFlushDurationS());
                Assert.True(WaitFor(() => preAdjustment.GetPollingAction() == PollingAction.RequestTemp));
                // A bench temperature of 22.5 leads to IsDone, while the next test hands over 40
                // and ends on IsOnError.
                preAdjustment.SetTestBenchTemp(22.5);
                Assert.True(WaitFor(() => preAdjustment.GetPollingAction() == PollingAction.IsDone));
                // Slot 2 was enabled and finishes; slot 3 was never enabled and is not done.
                Assert.True(preAdjustment.GetMeterIsDone(2));
                Assert.False(preAdjustment.GetMeterIsDone(3));
            }
        }

        [Fact]
        public void PreAdjustmentOutOfTemperatureEndsOnError()
        {
            using (var host = new Form())
            {
                var preAdjustment = new PreAdjWr();
                host.Controls.Add(preAdjustment);
                host.Show();
                preAdjustment.PrepareAction(3, 1, "de-DE");
                preAdjustment.EnableMeter(1, true, "100001");
                preAdjustment.StartAction();
                Assert.True(WaitFor(() => preAdjustment.GetPollingAction() == PollingAction.DoFlush));
                preAdjustment.SetFlushIsDone();
                Assert.True(WaitFor(() => preAdjustment.GetPollingAction() == PollingAction.RequestTemp));
                preAdjustment.SetTestBenchTemp(40);
                Assert.True(WaitFor(() => preAdjustment.GetPollingAction() == PollingAction.IsOnError));
                // A meter whose run ended on error is not marked done.
                Assert.False(preAdjustment.GetMeterIsDone(1));
            }
        }

        [Fact]
        public void BenchReadyCheckMakesARowPerSlotAndAnswersFromThem()
        {
            using (var host = new Form())
            {
                var bench = new ctlBenchRdy();
                host.Controls.Add(bench);
                host.Show();
                // Init(6) builds one meter setting per slot, numbered 1 to 6 in order, so slot n
                // sits at index n − 1.
                bench.Init(6);
                Application.DoEvents();
                var container = bench.GetContainer();
                Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, Array.ConvertAll(container.meterTestSettings, m => m.Slot));
                // no SerialConfig.json here: no meter is present
                Assert.False(bench.GetSlotPresent(1));
                // Slot 7 lies outside 1..6: it reports as not present and, two lines down, gives
                // an empty serial number instead of throwing.
                Assert.False(bench.GetSlotPresent(7));
                // Slot 3's flow adjustment target is 0.35 even though no meter is present.
                Assert.Equal(0.35m, bench.GetFlowAdjustmentTarget(3));
                Assert.Equal(string.Empty, bench.GetSlotSerialNr(7));
                // GetPreAdjustment(1) returns the setting at index 0, which matches the
                // slot-to-index offset.
                Assert.Equal(container.meterTestSettings[0].PreAdjustment, bench.GetPreAdjustment(1));
                bench.Kill();
                Assert.Empty(bench.GetContainer().meterTestSettings);
            }
        }

        [Fact]
        public void BatchInitShowsTheTestPoint()
        {
            using (var host = new Form())
            {
                var batch = new ctlBatch();
                host.Controls.Add(batch);
                host.Show();
                // The DN goes in as text and comes back unchanged from MeterDn; the third and
                // fourth arguments come back as PredictedQFlow and PredictedTs.
                batch.Init("50", 1, 3.5, 60, 2);
                Application.DoEvents();
                Assert.Equal("50", batch.MeterDn);
                Assert.Equal(3.5, batch.PredictedQFlow);
                Assert.Equal(60, batch.PredictedTs);
            }
        }

        [Fact]
        public void AutoDetectKeepsEachSlotsError()
        {
            using (var host = new Form())
            {
                var detect = new ctlAutoDetect();
                host.Controls.Add(detect);
                host.Show();
                // before Init and before a search there is no serial number yet
                Assert.Equal("", detect.GetSerialNumber(1));
                detect.Init(2);
                Assert.Equal("", detect.GetSerialNumber(1));
                detect.Start();
                // Start does not block, so the test waits until slot 2 has an error text before it
                // reads either slot.
                Assert.True(WaitFor(() => detect.GetErrorText(2) != ""));
                // Without SerialConfig.json the error text names that file, and the serial number
                // stays empty.
                Assert.Contains("SerialConfig.json", detect.GetErrorText(1));
                // A slot beyond the two set up by Init gives an empty error text.
                Assert.Equal("", detect.GetErrorText(9));
                Assert.Equal("", detect.GetSerialNumber(1));
                detect.Kill();
            }
        }
    }
}
