/*
 * Parameterization: the register values the order database gives a PCB, and their writing to a
 * slot's meter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Jaltelio.Common.CommonCore.Configuration;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisCore;
using Jaltelio.Common.Hardware.WaterMeter.WaterMeterCore;
using Jaltelio.Common.Logic.ProductionOrderCore;
using Jaltelio.Common.Logic.ProductionOrderCore.OrderData;

namespace MiviZo.GenesisToolBox
{
    public partial class FrmParameterization : Form
    {
        /// <summary>
        /// Passed to MeterSlots.Connect and disposed when the form closes.
        /// </summary>
        private readonly MeterBatch _meterBatch = new MeterBatch("");
        private GenesisMeter _currentGenesis;
        /// <summary>
        /// Starts empty, so Write before Get attempts nothing and reports "All written".
        /// </summary>
        private List<ProgrammingParameters> _parameters = new List<ProgrammingParameters>();

        public FrmParameterization()
        {
            InitializeComponent();
            MeterSlots.Fill(cbSlot);
        }

        private void btnConnect_Click(object sender, EventArgs e)
        {
            try
            {
                _currentGenesis = MeterSlots.Connect<GenesisMeter>(_meterBatch, (int)cbSlot.SelectedItem);
                // The PCB id box takes the meter's id but stays editable, so Get can look up
                // another id.
                txtPcbId.Text = _currentGenesis.PcbId;
                lblState.Text = MeterSlots.LoginState(_currentGenesis);
            }
            catch (Exception ex)
            {
                lblState.Text = ex.Message;
            }
        }

        private void btnGet_Click(object sender, EventArgs e)
        {
            try
            {
                // If the lookup throws, the previous list and grid stay as they were.
                _parameters = OrderProgrammingParameters.GetProgrammingParameters(txtPcbId.Text, ServiceUrls.OrderDatabase());
                dgvParameters.DataSource = _parameters
                    .Select(p => new { p.RegisterName, Value = BitConverter.ToString(p.RegisterValue ?? new byte[0]), p.Source }).ToList();
                lblState.Text = $"{_parameters.Count} parameter(s)";
            }
            catch (Exception ex)
            {
                lblState.Text = ex.Message;
            }
        }

        private void btnWrite_Click(object sender, EventArgs e)
        {
            // Ignored unless a meter is connected and logged on.
            if (_currentGenesis == null || !_currentGenesis.IsLoggedOn)
                return;
            // ToList runs the Where over every parameter, so each is written even after a failure,
            // and the ones whose write returned false are collected.
            var failed = _parameters.Where(p => !_currentGenesis.WriteRegister(p.RegisterName, p.RegisterValue, true, true)).ToList();
            lblState.Text = failed.Any() ? "Not written: " + string.Join(", ", failed.Select(p => p.RegisterName)) : "All written";
        }

        private void FrmParameterization_FormClosing(object sender, FormClosingEventArgs e)
        {
            _meterBatch.Dispose();
        }
    }
}
