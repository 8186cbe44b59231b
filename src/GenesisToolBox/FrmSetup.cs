/*
 * Setup: finds the request port of a slot's meter by scanning the serial ports, and saves it in
 * the Genesis folder's SerialConfig.json.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisCore;

namespace MiviZo.GenesisToolBox
{
    public partial class FrmSetup : Form
    {
        public FrmSetup()
        {
            InitializeComponent();
            // Selecting the first type up front keeps SelectedItem from being null when Scan
            // builds the type name.
            cbPortType.SelectedIndex = 0;
        }

        private void btnScan_Click(object sender, EventArgs e)
        {
            var slot = (int)nudSlot.Value;
            // Appending the list item gives a full type name, so the first entry yields one ending
            // in SerialPorts.UartSerialPort.
            var portType = "Jaltelio.Common.Hardware.Interfaces.Ports.SerialPorts." + cbPortType.SelectedItem;
            // The button stays off until the continuation turns it back on, so a second scan
            // cannot start over a running one.
            btnScan.Enabled = false;
            lstProgress.Items.Clear();
            Directory.CreateDirectory(MeterSlots.GenesisFolder);
            Task.Factory.StartNew(() =>
            {
                using (var scanner = new MeterPortScanner(portType))
                {
                    // Progress arrives on the worker thread and is posted to the list with
                    // BeginInvoke, which does not wait.
                    scanner.OnProcessUpdate += (s, a) => BeginInvoke((Action)(() =>
                        lstProgress.Items.Add($"{a.OverallProcessMessage} {a.ActualProcessMessage}")));
                    var found = scanner.ScanAllSerialPorts(slot, MeterSlots.SerialConfigFile);
                    return found ? scanner.AutoDetectedPortName : null;
                }
            }).ContinueWith(t => BeginInvoke((Action)(() =>
            {
                // A faulted task is checked first because reading Result would rethrow; a null
                // result means the scan found nothing.
                lblFound.Text = t.Exception != null ? t.Exception.InnerException?.Message
                    : t.Result == null ? "No meter found" : $"Slot {slot}: {t.Result}";
                btnScan.Enabled = true;
            })));
        }
    }
}
