/*
 * Alarm: shows the alarms a slot's meter has set and resets the checked ones.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisCore;
using Jaltelio.Common.Hardware.WaterMeter.WaterMeterCore;

namespace MiviZo.GenesisToolBox
{
    public partial class FrmAlarmMng : Form
    {
        private readonly MeterBatch _meterBatch = new MeterBatch("");
        private GenesisMeter _currentGenesis;

        public FrmAlarmMng()
        {
            InitializeComponent();
            foreach (var alarm in Enum.GetValues(typeof(GenesisMeter.Alarm)).Cast<GenesisMeter.Alarm>().Where(a => a != GenesisMeter.Alarm.ALL))
                clbAlarms.Items.Add(alarm);
            MeterSlots.Fill(cbSlot);
        }

        private void btnConnect_Click(object sender, EventArgs e)
        {
            try
            {
                _currentGenesis = MeterSlots.Connect<GenesisMeter>(_meterBatch, (int)cbSlot.SelectedItem);
                lblState.Text = MeterSlots.LoginState(_currentGenesis);
                ReadAlarms();
            }
            catch (Exception ex)
            {
                lblState.Text = ex.Message;
            }
        }

        private void btnRead_Click(object sender, EventArgs e)
        {
            ReadAlarms();
        }

        private void btnReset_Click(object sender, EventArgs e)
        {
            if (_currentGenesis == null)
                return;
            var clear = clbAlarms.CheckedItems.Cast<GenesisMeter.Alarm>().Aggregate((GenesisMeter.Alarm)0, (all, a) => all | a);
            _currentGenesis.ResetAlarm(clear);
            ReadAlarms();
        }

        /// <summary>Each alarm the meter has set is checked.</summary>
        private void ReadAlarms()
        {
            if (_currentGenesis == null)
                return;
            var alarms = _currentGenesis.GetAlarms();
            for (var i = 0; i < clbAlarms.Items.Count; i++)
                clbAlarms.SetItemChecked(i, alarms.HasFlag((GenesisMeter.Alarm)clbAlarms.Items[i]));
        }

        private void FrmAlarmMng_FormClosing(object sender, FormClosingEventArgs e)
        {
            _meterBatch.Dispose();
        }
    }
}
