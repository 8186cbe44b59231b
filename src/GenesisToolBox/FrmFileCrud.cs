/*
 * FileControl: the files of a slot's meter. Lists a drive's catalogue, reads a meter file to disk,
 * writes a disk file to the meter, creates an empty file and erases one.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisCore;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisFile;
using Jaltelio.Common.Hardware.WaterMeter.WaterMeterCore;

namespace MiviZo.GenesisToolBox
{
    public partial class FrmFileCrud : Form
    {
        private readonly MeterBatch _meterBatch = new MeterBatch("");
        private GenesisMeter _currentGenesis;
        private MeterFile _meterFile;

        public FrmFileCrud()
        {
            InitializeComponent();
            MeterSlots.Fill(cbSlot);
            cbDrive.SelectedIndex = 0;
        }

        /// <summary>The file chosen in the list, or else the name typed in.</summary>
        private string FileName => lstFiles.SelectedItem?.ToString() ?? cbDrive.SelectedItem + txtName.Text;

        private void btnConnect_Click(object sender, EventArgs e)
        {
            try
            {
                _currentGenesis = MeterSlots.Connect<GenesisMeter>(_meterBatch, (int)cbSlot.SelectedItem);
                _meterFile = new MeterFile(_currentGenesis);
                lblState.Text = MeterSlots.LoginState(_currentGenesis);
            }
            catch (Exception ex)
            {
                lblState.Text = ex.Message;
            }
        }

        private void btnCatalogue_Click(object sender, EventArgs e)
        {
            if (_meterFile == null)
                return;
            lstFiles.Items.Clear();
            _meterFile.ReadMeterFileCatalog(out var files, cbDrive.SelectedItem.ToString(), MeterFile.WildcardAll.ToString());
            foreach (var file in files)
                lstFiles.Items.Add(file);
            lblState.Text = $"{files.Count} file(s)";
        }

        private void btnRead_Click(object sender, EventArgs e)
        {
            if (_meterFile == null || saveFileDialog.ShowDialog() != DialogResult.OK)
                return;
            var success = _meterFile.ReadMeterFile(FileName, out var data, (int)nudSize.Value);
            File.WriteAllBytes(saveFileDialog.FileName, data.ToArray());
            lblState.Text = success ? $"{data.Count} bytes read" : "Read failed";
        }

        private void btnWrite_Click(object sender, EventArgs e)
        {
            if (_meterFile == null || openFileDialog.ShowDialog() != DialogResult.OK)
                return;
            var name = cbDrive.SelectedItem + Path.GetFileName(openFileDialog.FileName);
            _meterFile.UnlockEraseWriteMeterFile(name);
            lblState.Text = _meterFile.WriteMeterFile(name, File.ReadAllBytes(openFileDialog.FileName)) ? $"{name} written" : "Write failed";
        }

        private void btnCreate_Click(object sender, EventArgs e)
        {
            if (_meterFile == null)
                return;
            var name = cbDrive.SelectedItem + txtName.Text;
            _meterFile.UnlockEraseWriteMeterFile(name);
            lblState.Text = _meterFile.CreateEmptyMeterFile(name, (int)nudSize.Value) ? $"{name} created" : "Create failed";
        }

        private void btnErase_Click(object sender, EventArgs e)
        {
            if (_meterFile == null)
                return;
            var name = FileName;
            _meterFile.UnlockEraseWriteMeterFile(name);
            lblState.Text = _meterFile.EraseMeterFile(name) ? $"{name} erased" : "Erase failed";
        }

        private void FrmFileCrud_FormClosing(object sender, FormClosingEventArgs e)
        {
            _meterBatch.Dispose();
        }
    }
}
