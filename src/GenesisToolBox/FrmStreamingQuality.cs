/*
 * Streaming quality: collects a slot's streamed lines between Start and Stop and shows how many
 * arrived, decoded and passed their validation.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisCore;
using Jaltelio.Common.Hardware.WaterMeter.WaterMeterCore;

namespace MiviZo.GenesisToolBox
{
    public partial class FrmStreamingQuality : Form
    {
        /// <summary>
        /// One batch serves the form's whole life: every Connect adds to it, and closing the form
        /// disposes it.
        /// </summary>
        private readonly MeterBatch _meterBatch = new MeterBatch("");
        /// <summary>
        /// Stays null until a Connect succeeds; a Connect that throws keeps the previous meter.
        /// </summary>
        private GenesisMeterStreamingQuality _currentGenesis;

        public FrmStreamingQuality()
        {
            InitializeComponent();
            MeterSlots.Fill(cbSlot);
        }

        private void btnConnect_Click(object sender, EventArgs e)
        {
            try
            {
                // With no slot selected, unboxing the null SelectedItem throws, and its message
                // lands in the result box.
                _currentGenesis = MeterSlots.Connect<GenesisMeterStreamingQuality>(_meterBatch, (int)cbSlot.SelectedItem);
                txtResult.Text = MeterSlots.LoginState(_currentGenesis);
            }
            catch (Exception ex)
            {
                txtResult.Text = ex.Message;
            }
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            // switches the meter's stream on: 4 Hz (SampleRate 16), LED flow-test mode
            _currentGenesis?.InitMeasurement();
            // Measurement init comes first; without a meter both calls are skipped, yet the box
            // still says Collecting.
            _currentGenesis?.StartStreamingQualityCheck();
            txtResult.Text = "Collecting...";
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            // Stop is ignored unless a check is running, and the text then stays as it was.
            if (_currentGenesis == null || !_currentGenesis.IsRunning)
                return;
            var result = _currentGenesis.StopStreamingQualityCheck((int)nudSampleRate.Value);
            // Five fixed lines, then one line per validation code in four hex digits, so code 10
            // shows as "Validation 0x000A".
            txtResult.Text = string.Join(Environment.NewLine, new[]
            {
                $"Time: {result.TotalTime}",
                $"Lines: {result.TotalLinesCount} (expected {result.ExpectedLinesCount})",
                $"Decoded: {result.TotalDecodedCount}",
                $"Transport errors: {result.TotalTransportErrorCount}",
                $"Without validation errors: {result.TotalValidationWithoutErrorsCount}"
            }.Concat(result.ErrorOccurredCounter.Select(c => $"Validation 0x{c.Key:X4}: {c.Value}")));
        }

        private void FrmStreamingQuality_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Disposing the batch on close is the only cleanup this form does.
            _meterBatch.Dispose();
        }
    }
}
