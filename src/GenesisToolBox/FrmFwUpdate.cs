/*
 * Firmware Update: writes a firmware binary into a slot's meter and triggers the upgrade. The
 * registers are read before and after (RegisterRestorer); each step shows its FwUpdateStateInfo
 * text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Applications;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Applications.Const;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisCore;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisFile;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisFile.Consts;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers;
using Jaltelio.Common.Hardware.WaterMeter.WaterMeterCore;
using Jaltelio.Common.Utils.Crc16Ccitt;

namespace MiviZo.GenesisToolBox
{
    public partial class FrmFwUpdate : Form
    {
        /// <summary>
        /// The batch handed to MeterSlots.Connect; this form owns it and disposes it when the form
        /// closes.
        /// </summary>
        private readonly MeterBatch _meterBatch = new MeterBatch("");
        /// <summary>
        /// Turns MeterAppState values into the State text of both grids.
        /// </summary>
        private readonly MeterAppStateInfo _appStates = new MeterAppStateInfo();
        /// <summary>
        /// Null until a Connect succeeds; btnUpdate_Click checks it before starting a run, and
        /// RunUpdate uses it from a worker thread.
        /// </summary>
        private GenesisMeter _currentGenesis;
        /// <summary>
        /// Null until a file is chosen; each choice replaces it, and a cancelled dialog keeps the
        /// previous one.
        /// </summary>
        private FileApplications _fileApplication;

        public FrmFwUpdate()
        {
            InitializeComponent();
            MeterSlots.Fill(cbSlot);
        }

        private void btnConnect_Click(object sender, EventArgs e)
        {
            try
            {
                // If no slot is selected, SelectedItem is null and the int cast throws, so the
                // catch below reports it as a failed step.
                _currentGenesis = MeterSlots.Connect<GenesisMeter>(_meterBatch, (int)cbSlot.SelectedItem);
                // A successful connect logs an Idle line with the login state, then lists the
                // meter's applications.
                ShowStep(FwUpdateState.Idle, MeterSlots.LoginState(_currentGenesis));
                ShowMeterApplications();
            }
            catch (Exception ex)
            {
                // Connect and listing failures both end here; if only the listing failed,
                // _currentGenesis is already set.
                ShowStep(FwUpdateState.StepFailed, ex.Message);
            }
        }

        private void btnChoose_Click(object sender, EventArgs e)
        {
            if (openFileDialog.ShowDialog() != DialogResult.OK)
                return;
            // The file is read once, so the byte list, its length and the CRC all describe the
            // same bytes.
            var data = File.ReadAllBytes(openFileDialog.FileName);
            // AppName drops the extension and MeterFilename keeps it behind the meter drive
            // prefix, so "fw.bin" gives AppName "fw" and MeterFilename StrMeterDrive1 + "fw.bin".
            // An empty file gets IsValid false, which btnUpdate_Click refuses.
            _fileApplication = new FileApplications(openFileDialog.FileName)
            {
                AppName = Path.GetFileNameWithoutExtension(openFileDialog.FileName),
                MeterFilename = MeterFile.StrMeterDrive1 + Path.GetFileName(openFileDialog.FileName),
                BinData = data.ToList(),
                Crc = Crc16Ccitt.CalculateMsb1021(data),
                IsValid = data.Length > 0
            };
            // One row for the chosen file; X4 pads the CRC to four upper-case hex digits, so 255
            // shows as "0x00FF".
            dgvFile.DataSource = new[] { _fileApplication }.Select(f => new
            {
                f.AppName, f.MeterFilename, Bytes = f.BinData.Count, Crc = $"0x{f.Crc:X4}",
                State = _appStates.GetTextFromState(f.IsValid ? MeterAppState.MeterAppInstallationRequired : MeterAppState.FileAppInvalid)
            }).ToList();
        }

        private void ShowMeterApplications()
        {
            // Rebuilt from the meter's application list after each connect and after each update
            // run, whatever its outcome.
            dgvMeter.DataSource = _currentGenesis.MeterAppListVersion.Select(a => new
            {
                a.AppName, a.AppId, Version = a.StrVersion, Crc = $"0x{a.Crc:X4}", State = _appStates.GetTextFromState(a.Status)
            }).ToList();
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            // Without a logged-on meter and a non-empty firmware file the click does nothing.
            if (_currentGenesis == null || !_currentGenesis.IsLoggedOn || _fileApplication == null || !_fileApplication.IsValid)
                return;
            // The button stays disabled until the continuation below runs, so a second run cannot
            // start during an update.
            btnUpdate.Enabled = false;
            // RunUpdate runs on a pool thread; the continuation posts back to the UI thread
            // because it touches the grid and the button. An exception thrown by RunUpdate arrives
            // wrapped in the task's AggregateException, so its inner message is logged as
            // UpdateFailed.
            Task.Factory.StartNew(RunUpdate).ContinueWith(t => BeginInvoke((Action)(() =>
            {
                if (t.Exception != null)
                    ShowStep(FwUpdateState.UpdateFailed, t.Exception.InnerException?.Message);
                ShowMeterApplications();
                btnUpdate.Enabled = true;
            })));
        }

        /// <summary>
        /// Fixed order: back up registers, log in again, erase and write the file, trigger the
        /// upgrade, log in again, read registers again. A failed write or refused trigger returns
        /// early and skips the post-update read. Output goes only through ShowStep, which is
        /// thread-aware.
        /// </summary>
        private void RunUpdate()
        {
            var restorer = new RegisterRestorer(_currentGenesis);
            // This handler stays attached for both register reads, so post-update progress is also
            // labelled StartInitial.
            restorer.OnProcessUpdate += (s, a) => ShowStep(FwUpdateState.StartInitial, a.ActualProcessMessage);
            ShowStep(FwUpdateState.StartInitial, "Read registers");
            restorer.PreUpdateReadRegisters();
            // the backup logs the meter out at its end
            _currentGenesis.ReLogin();

            var meterFile = new MeterFile(_currentGenesis);
            // OverallProcessPercent is shown without decimals, so 42.6 appears as "43%".
            meterFile.OnProcessUpdate += (s, a) => ShowStep(FwUpdateState.UploadFileApps, $"{a.OverallProcessPercent:0}%");
            ShowStep(FwUpdateState.UploadFileApps, _fileApplication.MeterFilename);
            // Only WriteMeterFile's result decides whether the run goes on.
            meterFile.UnlockEraseWriteMeterFile(_fileApplication.MeterFilename);
            if (!meterFile.WriteMeterFile(_fileApplication.MeterFilename, _fileApplication.BinData.ToArray()))
            {
                ShowStep(FwUpdateState.UpdateFailed, "Writing the file failed");
                return;
            }

            ShowStep(FwUpdateState.TriggerUpgrade, Register.System.TriggerFwUpgrade);
            // The upgrade is started by writing the single byte 1 to the trigger register.
            if (!_currentGenesis.WriteRegister(Register.System.TriggerFwUpgrade, (byte)1))
            {
                ShowStep(FwUpdateState.UpdateFailed, "The meter refused the upgrade");
                return;
            }

            ShowStep(FwUpdateState.RepeatFwUpdate, "Log in again");
            _currentGenesis.ReLogin();
            ShowStep(FwUpdateState.CompareFileApps, "Read registers");
            // The same restorer that read the registers before the update reads them again.
            restorer.PostUpdateReadRegisters();
            ShowStep(FwUpdateState.Idle, "Update done");
        }

        /// <summary>Adds a line with the step's state text; safe from any thread.</summary>
        private void ShowStep(FwUpdateState state, string text)
        {
            // Each list line reads "<state text>: <text>".
            var line = $"{FwUpdateStateInfo.GetTextFromState(state)}: {text}";
            // Calls from the update task or its event handlers are posted to the UI thread; calls
            // already on it add the line directly.
            if (InvokeRequired)
                BeginInvoke((Action)(() => lstSteps.Items.Add(line)));
            else
                lstSteps.Items.Add(line);
        }

        private void FrmFwUpdate_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing the form disposes the batch used for connecting.
            _meterBatch.Dispose();
        }
    }
}
