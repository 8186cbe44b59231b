/*
 * Shows a batch of water meters as a COM-visible WinForms user control: a grid with one column per
 * slot and one row per measured quantity, an info box of reference values, and a calibration panel
 * for per-slot adjustment targets. PrepareBatch creates the batch object that almost every other
 * member reads, so it has to run first; meters are then added with AddMeter, and PrepareMeters or
 * Init rebuild the grid for a test point. StartMeasurement, repeated SetBatchInfos calls and
 * StopMeasurement drive a run, and GetResults returns per-slot results. For adjustment,
 * StartStoreCalibration and btnOk_Click write calibration factors, and GetCalibrationResult and
 * GetCalibrationIsDone report the outcome. Slow work runs on Task threads, reaches the controls
 * through TryInvoke, and raises IsBusy through setBusy so the caller can wait.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using NLog;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisCore;
using Jaltelio.Common.Metrology.Measurements;
using Jaltelio.Common.Hardware.WaterMeter.WaterMeterCore;
using Jaltelio.Common.Utils.Logging;
using Jaltelio.Common.Hardware.WaterMeter.Genesis;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.DataPackages;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers;
using MeterConsts = Jaltelio.Common.Hardware.WaterMeter.WaterMeterCore.Consts;
using MeasurementConsts = Jaltelio.Common.Metrology.Measurements.Consts;

namespace PelmeZa
{

    [ClassInterface(ClassInterfaceType.None)]
    [Guid("034A00BD-27BB-4DF7-97F3-43D0CBF8A805")]
    [ComSourceInterfaces(typeof(ICtlBatch))]
    [ComVisible(true)]
    public partial class ctlBatch : UserControl, ICtlBatch
    {

        /// <summary>
        /// Logger for this control. Most catch blocks below write to it and then return normally,
        /// so errors are logged instead of reaching the COM caller.
        /// </summary>
        private NLog.ILogger _logger;

        #region Variables
        /// <summary>
        /// Controls modes
        /// </summary>
        private enum Mode : int
        {
            /// <summary>
            /// Set by initAction and StartMeasurement, and by UpdateBatch while any meter is not
            /// yet Finished. RefreshTimerWatch_Tick shows pgbUpdate only in this mode.
            /// </summary>
            AutoRefresh = 0,
            /// <summary>
            /// Set by Clear, and by UpdateBatch once all meter states are Finished.
            /// </summary>
            View = 1
        }
        /// <summary>
        /// Starts in View. Only the tick handler and UpdateBatch read or write it after setup.
        /// </summary>
        private Mode currentMode = Mode.View;

        /// <summary>
        /// Show if any meter is wait for answear.
        /// </summary>
        /// <returns></returns>
        public bool IsBusy { get; private set; }

        /// <summary>
        /// Written by initAction from its isFlyingStartStop argument. UpdateBatch reads it to
        /// decide whether RefTestTime is passed to the result queries as the reference time.
        /// </summary>
        public bool IsFlyingStartStop { get; private set; }

        /// <summary>
        /// Created by PrepareBatch. AddMeter, PrepareMeters, UpdateBatch and the other members all
        /// go through batch.ListOfMeters, so they need PrepareBatch to have run first. Dispose
        /// removes all meters and disposes it.
        /// </summary>
        public MeterBatch batch;
        /// <summary>
        /// Backing table of dgvBatch, rebuilt by initDt. Column 0 holds the row caption and columns
        /// "1" to "10" hold the slots, so a slot number is used directly as the column index.
        /// </summary>
        private DataTable dtBatch;
        /// <summary>
        /// Per-slot adjustment outcome. PrepareMeters replaces it in adjustment mode and seeds
        /// Pending entries only when polling by request. btnOk_Click writes Good or BadRetry and
        /// then BadAbort or BadIgnor. GetCalibrationResult and GetCalibrationIsDone read it.
        /// </summary>
        private ConcurrentDictionary<int, Enums.LegacyCalibrationResult> CalibrationIsDone = new ConcurrentDictionary<int, Enums.LegacyCalibrationResult>();
        /// <summary>
        /// Mask passed to HasFlag in GetResults. It is only assigned here, at its default value.
        /// </summary>
        private GenesisMeter.Alarm TestBenchReleAlarms = default(GenesisMeter.Alarm);
        /// <summary>
        /// The two alarm maps are replaced by empty ones on every PrepareMeters call. GetResults
        /// looks up ErrorMetersAlarms by slot.
        /// </summary>
        private ConcurrentDictionary<int, GenesisMeter.Alarm> WarningMetersAlarms = new ConcurrentDictionary<int, GenesisMeter.Alarm>();
        private ConcurrentDictionary<int, GenesisMeter.Alarm> ErrorMetersAlarms = new ConcurrentDictionary<int, GenesisMeter.Alarm>();

        #region HeaderInfosFrom AMF
        /// <summary>
        /// Header values for the info box. initAction sets them and updateLabelCollection formats
        /// them. PredictedTs also sets pgbEndTime.Maximum and drives the end-time estimate in
        /// updateTotalProgress.
        /// </summary>
        public string MeterDn = "-";
        public double RefPulseValence = 0;
        public double PredictedQFlow = 0;
        public double PredictedTs = 0;
        public double RefError = 0;
        #endregion

        #region Batch Info
        /// <summary>
        /// Live values written by SetBatchInfos. CurrentRefVolume is also the reference volume that
        /// UpdateBatch passes to each meter's result query.
        /// </summary>
        public int CurrentPulse = 0;
        public double CurrentRefVolume = 0;
        public int RemainingPulse = 0;
        public string Period = "-";
        public double RefFlowrate = 0;
        public double RefTestTime = 0;
        public double RefFlowUncorrected = 0;
        /// <summary>
        /// Default adjustment target in percent. It is set by StartStoreCalibrationAuto and written
        /// into every slot's target cell by StartStoreCalibration.
        /// </summary>
        public double MeterDefaultCorrection = 0;
        /// <summary>
        /// Progress counters for the busy overlay. While either is null or zero, timProgress_Tick
        /// cycles the bar instead of showing a fraction. setBusy(false) resets both to null.
        /// </summary>
        private int? ProgressTotal = null;
        private int? ProgressCurrent = null;
        /// <summary>
        /// Reference volume and time captured by StartStoreCalibration. btnOk_Click later builds
        /// the calibration factors from them, even if SetBatchInfos has changed the live values in
        /// between.
        /// </summary>
        private double StoreRefVolume;
        private double StoreTestTimeRef;

        #endregion
        /// <summary>
        /// Error limit per slot in percent, set by SetErrorFrame and read by getErrorColor. Neither
        /// Clear nor initAction empties it, so a limit stays until the same slot is set again.
        /// </summary>
        private Dictionary<int, double> slotErrorFrameDic = new Dictionary<int, double>();
        private bool isFlyingStartStop = true;

        #region internals
        /// <summary>
        /// Reset at the start of UpdateBatch and started at its end, so its elapsed time is the
        /// time since the last grid refresh. RefreshTimerWatch_Tick shows it on pgbUpdate. Close
        /// stops it and sets it to null.
        /// </summary>
        private Stopwatch stopWatch = new Stopwatch();
        /// <summary>
        /// Maps grid row index to row caption. Lookups go from caption to index through First, so a
        /// caption that is not in the map throws InvalidOperationException. The captions must match
        /// the strings passed to updateCell character for character.
        /// </summary>
        private Dictionary<int, string> rowIndex = new Dictionary<int, string>();
        /// <summary>
        /// Info-box key mapped to its value label and current text. addInfoLbls fills it and Clear
        /// empties it.
        /// </summary>
        private Dictionary<string, Tuple<Label, string>> labelValueCollection;
        /// <summary>
        /// True: PrepareMeters logs meters in, seeds calibration entries and initializes the batch.
        /// False: it only adds the grid columns. The value is also handed to SetupFromConfigFile in
        /// AddMeter.
        /// </summary>
        private bool _useRequest = false;
        /// <summary>
        /// Handed to each new meter's LogRawData call in AddMeter.
        /// </summary>
        private bool _rawLogging = true;
        /// <summary>
        /// Set by PrepareMeters. It makes StartMeasurement and StopMeasurement use the calibration
        /// calls instead of the measurement calls.
        /// </summary>
        private bool _isAdjustment = false;
        /// <summary>
        /// True: states are read over all channels and all channel results are shown. False: only
        /// channel 0 and the main result are used, in UpdateBatch and StopMeasurement.
        /// </summary>
        private bool _checkAllChannels = true;
        #endregion

        #endregion
        #region Consts
        /// <summary>
        /// Info labels are placed LblPositionTop pixels per row, so the label at index 4 sits at y
        /// = 20 × 5 = 100. addInfoLbls uses this constant together with LblPositionLeft,
        /// LblPositionSize and LblPositionHeight.
        /// </summary>
        private const int LblPositionLeft = 5;
        private const int LblPositionTop = 20;
        private const int LblPositionSize = 70;
        private const int LblPositionHeight = 70;
        private const int LblPositionSpace = 15;
        private const int SizeOfMeter = 140;

        #endregion
        #region Contructors
        /// <summary>
        /// Builds the designer controls and then the info labels with their default values. The
        /// info labels need labelValueCollection to exist before initLabelValueCollection adds to
        /// it.
        /// </summary>
        public ctlBatch()
        {
            _logger = NLogHelper.CreateOrGetMultiLogger("ctlBatch", "", "Batch", "", "");
            _logger.Info("start construct ctlBatch");
            InitializeComponent();
            labelValueCollection = new Dictionary<string, Tuple<Label, string>>();
            initLabelValueCollection();
            grbInfo.SuspendLayout();
            this.SuspendLayout();
            // Makes disposal run Close, which stops the refresh stopwatch.
            Disposed += CtlBatch_Disposed;
            _logger.Info("construct ctlBatch end");
        }

        private void CtlBatch_Disposed(object sender, EventArgs e)
        {
            // Any exception from Close is logged and swallowed here, so disposal carries on.
            try
            {
                Close();
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "error at CtlBatch_Disposed");
            }
        }
        #endregion

        #region Timer
        /// <summary>
        /// shows a progress bar to users, that application is bussy.
        /// </summary>
        /// <param name="val">show or hide the progress bar</param>
        private void setBusy(bool val, string action = "", bool hideToExternal = false)
        {
            // IsBusy and the overlay are handled separately so that callers can change one without
            // the other.
            try
            {
                // With hideToExternal true only the overlay changes and IsBusy keeps its value.
                // PrepareMeters uses this to hide the overlay during its readiness check while the
                // caller still sees IsBusy true until the task's continuation clears it.
                if (!hideToExternal)
                {
                    IsBusy = val;
                }
                if (val)
                {
                    // The overlay is sized to the whole control and its labels are centred. For a
                    // 697-pixel-wide client and a 100-pixel label, Left = (697 − 100) / 2 = 298.
                    // lblAction ends up about two headline heights above lblBussyHealine.
                    TryInvoke(new Action(() =>
                    {
                        pnlBussy.Visible = true;
                        // Enabling timProgress starts the bar animation in timProgress_Tick.
                        timProgress.Enabled = true;
                        lblAction.Text = action;

                        pnlBussy.Size = this.Size;
                        pnlBussy.Location = new Point(0, 0);
                        lblAction.Left = (ClientSize.Width - lblAction.Width) / 2;
                        lblAction.Top = (ClientSize.Height - lblAction.Height) / 2 - (lblBussyHealine.Height * 4);

                        lblBussyHealine.Left = (ClientSize.Width - lblBussyHealine.Width) / 2;
                        lblBussyHealine.Top = (ClientSize.Height - lblBussyHealine.Height) / 2 - (lblBussyHealine.Height * 2);


                    }));
                }
                else
                {
                    // The counters are cleared on every hide, so the next busy period starts in
                    // cycling mode.
                    ProgressTotal = null;
                    ProgressCurrent = null;
                    TryInvoke(new Action(() =>
                    {
                        pnlBussy.Visible = false;
                        timProgress.Enabled = false;
                        lblAction.Text = action;
                        lblProgress.Text = "";
                    }));
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, string.Format("error at setBusy(val={0},action={1}", val, action));
            }
        }

        /// <summary>
        /// Stores total and current for timProgress_Tick and shows "text (current/total)" right
        /// away, for example "Lese (3/10)". The bar itself changes only on the next tick.
        /// </summary>
        private void setProgress(string text, int total = 0, int current = 0)
        {
            try
            {
                ProgressTotal = total;
                ProgressCurrent = current;
                TryInvoke(new Action(() =>
                {
                    lblProgress.Text = string.Format("{0} ({1}/{2})", text, current, total);
                }));
            }
            catch (Exception ex)
            {
                _logger.Error(ex, string.Format("error at setProgress(text={0},total={1},current={2}", text, total, current));
            }
        }

        /// <summary>
        /// Returns true once the control is disposing. If the sender is a WinForms timer, it is
        /// first disabled and disposed, so tick handlers stop before they touch disposed controls.
        /// </summary>
        private bool AvoidDisposedTimer(object sender)
        {
            if (this.Disposing || Disposing)
            {
                if (sender is System.Windows.Forms.Timer)
                {
                    ((System.Windows.Forms.Timer)sender).Enabled = false;
                    ((System.Windows.Forms.Timer)sender).Dispose();
                }
                return true;
            }
            return false;
        }

        private void timProgress_Tick(object sender, EventArgs e)
        {
            try
            {
                if (AvoidDisposedTimer(sender))
                {
                    return;
                }
                // Only animates while IsBusy is true. In PrepareMeters' hidden-overlay phase the
                // timer is already disabled by setBusy(false, "", true).
                if (IsBusy == true)
                {

                    // With a known nonzero total and current, the bar shows the rounded
                    // percentage: 1 of 3 gives Round(33.33) = 33.
                    if (ProgressTotal != null && ProgressCurrent != null && !ProgressTotal.Value.Equals(0) && !ProgressCurrent.Value.Equals(0))
                    {
                        try
                        {
                            TryInvoke(new Action(() =>
                            {
                                // probarBussy keeps ProgressBar's default range of 0 to 100. If
                                // current exceeds total, setting the bar throws, and the empty
                                // catch below discards that tick.
                                probarBussy.Value = (int)Math.Round((ProgressCurrent.Value / (double)ProgressTotal.Value) * 100, 0);
                            }));
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        // Without counters the bar advances one step per tick and wraps: at 100,
                        // current is set to 0 and the bar shows 1.
                        var current = probarBussy.Value;
                        if (current + 1 > 100)
                        {
                            current = 0;
                        }
                        TryInvoke(new Action(() =>
                        {

                            probarBussy.Value = current + 1;
                        }));
                    }
                }

            }
            catch (Exception ex)
            {
                _logger.Error(ex, "timProgress_Tick");
            }
        }

        /// <summary>
        /// In AutoRefresh mode this shows pgbUpdate filled with the milliseconds since the last
        /// UpdateBatch. Otherwise pgbUpdate is hidden.
        /// </summary>
        private void RefreshTimerWatch_Tick(object sender, EventArgs e)
        {
            try
            {
                if (AvoidDisposedTimer(sender))
                {
                    return;
                }
                if (currentMode == Mode.AutoRefresh)
                {
                    TryInvoke(new Action(() =>
                    {
                        pgbUpdate.Visible = true;
                    }));

                    // stopWatch is null after Close, and it is idle between Reset and Start in
                    // UpdateBatch, so both conditions are checked.
                    if (stopWatch != null && stopWatch.IsRunning)
                    {
                        int progress = (int)stopWatch.ElapsedMilliseconds;
                        // The value is clamped to the bar's Maximum, which initAction sets to
                        // 10000. An elapsed time of 12,500 ms therefore shows a full bar instead
                        // of throwing.
                        progress = progress > pgbUpdate.Maximum ? pgbUpdate.Maximum : progress;
                        TryInvoke(new Action(() =>
                        {
                            pgbUpdate.Value = progress;
                        }));
                    }
                }
                else
                {
                    TryInvoke(new Action(() =>
                    {
                        pgbUpdate.Visible = false;
                    }));
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "error at RefreshTimerWatch_Tick()");
            }
        }


        private void RefreshTimer_Tick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Does nothing unless both PredictedTs and the elapsed reference time are positive.
        /// </summary>
        private void updateTotalProgress(double refTestTime)
        {

            try
            {
                if (PredictedTs > 0 && refTestTime > 0)
                {
                    // Remaining seconds = predicted − elapsed. With PredictedTs 300 and
                    // refTestTime 120, the end time shown is now + 180 s, formatted as HH:mm:ss.
                    double timeLeft = PredictedTs - refTestTime;
                    TryInvoke(new Action(() =>
                    {
                        lblEndTime.Text = DateTime.Now.AddSeconds(timeLeft).ToString("HH:mm:ss");
                        // pgbEndTime.Maximum is (int)PredictedTs from initAction, and the elapsed
                        // seconds are clamped to it because ProgressBar rejects values above
                        // Maximum. At 350 s of a 300 s run the bar stays at 300.
                        pgbEndTime.Value = ((int)refTestTime) >= pgbEndTime.Maximum ? pgbEndTime.Maximum : (int)refTestTime;
                        pnlEndTime.Visible = true;
                    }));
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, string.Format("error at updateTotalProgress(refTestTime={0}", refTestTime));
            }
        }

        #endregion

        #region Lables

        /// <summary>
        /// init placeholder for info lables
        /// </summary>
        private void initLabelValueCollection()
        {
            // The index fixes the row at y = 20 × (index + 1). Indexes 5 and 10 are skipped, which
            // leaves empty rows between the groups. Each key here must also appear in
            // updateLabelCollection, which looks every key up with the indexer.
            addInfoLbls("MeterDn", "MID", 0, MeterDn);
            addInfoLbls("PulseValence", "Impulswertigkeit", 1, doubleToStringFormat(RefPulseValence, 2));
            addInfoLbls("PredictedQFlow", "Q soll[m³/ h]", 2, doubleToStringFormat(PredictedQFlow, 6));
            addInfoLbls("PredictedTs", "T soll[s]", 3, doubleToStringFormat(PredictedTs, 1));
            addInfoLbls("RefError", "RZ Fehler[%]", 4, doubleToStringFormat(RefError, 3));
            addInfoLbls("CurrentPulse", "Impulse", 6, CurrentPulse.ToString());
            addInfoLbls("CurrentRefVolume", "RZ Volumen m³", 7, doubleToStringFormat(CurrentRefVolume, 6));
            addInfoLbls("RemainingPulse", "Verbleib.Imp", 8, RemainingPulse.ToString());
            addInfoLbls("Period", "Periodendauer", 9, Period);
            addInfoLbls("RefFlow", "Ref Q", 11, doubleToStringFormat(RefFlowrate, 6));
            addInfoLbls("RefFlowUncorrected", "unkor. Ref Q", 12, doubleToStringFormat(RefFlowUncorrected, 6));

        }
        /// <summary>
        /// creats the info labels
        /// </summary>
        /// <param name="Name">Label name suffix i.e. "MeterDn"</param>
        /// <param name="Text">displayed text</param>
        /// <param name="index">position in list</param>
        /// <param name="Value">value string.</param>
        private void addInfoLbls(string Name, string Text, int index, string Value)
        {
            // Creates a caption label at x = 5 and a value label at x = 90 on the same row, adds
            // both to grbInfo, and records the value label under Name.
            var infoLabelText = new Label();
            var infoLabelValue = new Label();
            this.grbInfo.Controls.Add(infoLabelText);
            this.grbInfo.Controls.Add(infoLabelValue);
            infoLabelText.AutoSize = true;
            infoLabelText.Location = new Point(LblPositionLeft, (LblPositionTop * (index + 1)));
            infoLabelText.Name = "lblInfo" + Name + "Text";
            infoLabelText.Size = new Size(LblPositionSize, LblPositionHeight);
            infoLabelText.TabIndex = index;
            infoLabelText.Text = Text;
            infoLabelValue.AutoSize = true;
            infoLabelValue.Location = new Point(90, (LblPositionTop * (index + 1)));
            infoLabelValue.Name = "lblInfo" + Name + "Value";
            infoLabelValue.Size = new Size(LblPositionSize, LblPositionHeight);
            infoLabelValue.TabIndex = index + 1;
            infoLabelValue.Text = Value.ToString();
            // Dictionary.Add throws ArgumentException for a Name that is already present.
            // labelValueCollection therefore has to be emptied (Clear does this) before
            // initLabelValueCollection runs again, as initAction does.
            labelValueCollection.Add(Name, new Tuple<Label, string>(infoLabelValue, Value));
        }

        /// <summary>
        /// updates the label values.
        /// </summary>
        public void updateLabelCollection()
        {
            //change values
            labelValueCollection["MeterDn"] = new Tuple<Label, string>(labelValueCollection["MeterDn"].Item1, MeterDn);
            // Each entry is replaced by a new tuple that keeps the same label and carries the
            // newly formatted text. A missing key throws KeyNotFoundException, so this must not
            // run between Clear and initLabelValueCollection.
            labelValueCollection["PulseValence"] = new Tuple<Label, string>(labelValueCollection["PulseValence"].Item1, doubleToStringFormat(RefPulseValence, 2));
            labelValueCollection["PredictedQFlow"] = new Tuple<Label, string>(labelValueCollection["PredictedQFlow"].Item1, doubleToStringFormat(PredictedQFlow, 6));
            labelValueCollection["PredictedTs"] = new Tuple<Label, string>(labelValueCollection["PredictedTs"].Item1, doubleToStringFormat(PredictedTs, 1));
            labelValueCollection["RefError"] = new Tuple<Label, string>(labelValueCollection["RefError"].Item1, doubleToStringFormat(RefError, 3));
            labelValueCollection["CurrentPulse"] = new Tuple<Label, string>(labelValueCollection["CurrentPulse"].Item1, CurrentPulse.ToString());
            labelValueCollection["CurrentRefVolume"] = new Tuple<Label, string>(labelValueCollection["CurrentRefVolume"].Item1, doubleToStringFormat(CurrentRefVolume, 6));
            labelValueCollection["RemainingPulse"] = new Tuple<Label, string>(labelValueCollection["RemainingPulse"].Item1, RemainingPulse.ToString());
            labelValueCollection["Period"] = new Tuple<Label, string>(labelValueCollection["Period"].Item1, Period);
            labelValueCollection["RefFlow"] = new Tuple<Label, string>(labelValueCollection["RefFlow"].Item1, doubleToStringFormat(RefFlowrate, 6));
            labelValueCollection["RefFlowUncorrected"] = new Tuple<Label, string>(labelValueCollection["RefFlowUncorrected"].Item1, doubleToStringFormat(RefFlowUncorrected, 6));
            //change text
            TryInvoke(new Action(() =>
            {
                // The texts are copied to the labels in one pass on the UI thread. If the handle
                // does not exist yet, TryInvoke skips this and the labels keep their old text
                // while the map already holds the new values.
                foreach (var tuple in labelValueCollection)
                {
                    tuple.Value.Item1.Text = tuple.Value.Item2;
                }
            }));
        }

        #endregion
        /// <summary>
        /// Returns Green when |error| is below the slot's limit and LightYellow when it is at or
        /// above it. Yellow wins if either value is NaN. With a limit of 2.0, −1.5 gives Green and
        /// 2.0 gives LightYellow.
        /// </summary>
        private Color? getErrorColor(double meterError, int slot)
        {
            Color? c = Color.Green;
            // A slot with no limit gets the default pair, so frame is 0 and every error, 0
            // included, comes out LightYellow.
            double frame = slotErrorFrameDic.FirstOrDefault(e => e.Key.Equals(slot)).Value;
            if (frame <= Math.Abs(meterError))
            {
                c = Color.LightYellow;
            }
            if (double.IsNaN(meterError) || double.IsNaN(frame))
            {
                c = Color.Yellow;
            }
            return c;
        }
        #region  AddMeter Remove Meter

        /// <summary>
        /// Shows or hides a grid row found by caption, on the UI thread. An unknown caption throws
        /// before the call is marshalled.
        /// </summary>
        private void updateRowVisible(string Row, bool Value)
        {
            TryInvoke(new Action(() =>
            {
                dgvBatch.Rows[rowIndex.First(k => k.Value == Row).Key].Visible = Value;
            }));
        }
        /// <summary>
        /// Value true makes the cell read-only and false makes it editable. The bounds check
        /// requires the row index below the row count and the slot below the cell count (11: the
        /// header plus slots 1–10). Outside that range nothing happens.
        /// </summary>
        private void updateCellToInput(string Row, int Slot, bool Value)
        {
            if (dgvBatch != null && dgvBatch.Rows.Count > rowIndex.First(k => k.Value == Row).Key && dgvBatch.Rows[rowIndex.First(k => k.Value == Row).Key].Cells.Count > Slot)
            {
                TryInvoke(new Action(() =>
                {
                    dgvBatch.Rows[rowIndex.First(k => k.Value == Row).Key].Cells[Slot].ReadOnly = Value;
                }));
            }

        }
        /// <summary>
        /// Reads a cell as T. Out-of-range rows or slots return default(T), which is 0 for double.
        /// </summary>
        private T getCellValue<T>(string Row, int Slot)
        {


            if (dgvBatch != null && dgvBatch.Rows.Count > rowIndex.First(k => k.Value == Row).Key && dgvBatch.Rows[rowIndex.First(k => k.Value == Row).Key].Cells.Count > Slot)
            {
                int row = rowIndex.First(k => k.Value == Row).Key;
                // Reads from dtBatch. Because the grid is bound to this table, the text updateCell
                // wrote, or a value the user typed and committed in an editable cell, is what gets
                // read. TypeDescriptor's converter then turns that text into T.
                string theValue = dtBatch.Rows[row][Slot].ToString();
                var converter = TypeDescriptor.GetConverter(typeof(T));
                if (converter != null)
                {
                    return (T)converter.ConvertFrom(theValue);
                }
                else
                {
                    return default(T);
                }
            }
            return default(T);
        }


        /// <summary>
        /// Changes only the background colour of a cell, leaving its text as it is. btnOk_Click
        /// uses this to mark calibration results.
        /// </summary>
        private void setColor(string Row, int Slot, Color c)
        {
            if (dgvBatch != null && dgvBatch.Rows.Count > rowIndex.First(k => k.Value == Row).Key && dgvBatch.Rows[rowIndex.First(k => k.Value == Row).Key].Cells.Count > Slot)
            {
                TryInvoke(new Action(() =>
                {
                    int row = rowIndex.First(k => k.Value == Row).Key;
                    var target = dgvBatch.Rows[row].Cells[Slot];
                    if (dgvBatch.InvokeRequired)
                    {
                        setColor(Row, Slot, c);
                    }
                    else
                    {
                        target.Style.BackColor = c;
                    }
                }));
            }
        }

        /// <summary>
        /// Formats the number with doubleToStringFormat before storing it. NaN becomes "-", and
        /// 1234.567 with 2 digits becomes "1,234.57" in an English culture.
        /// </summary>
        private void updateCell(string Row, int Slot, double Value, int digits = 2, Color? c = null)
        {

            updateCell(Row, Slot, doubleToStringFormat(Value, digits), c);
        }
        /// <summary>
        /// Writes the text into dtBatch, which the bound grid then shows. Rows or slots outside the
        /// grid are ignored, but an unknown caption throws at First before the check completes.
        /// </summary>
        private void updateCell(string Row, int Slot, string Value, Color? c = null)
        {

            if (dgvBatch != null && dgvBatch.Rows.Count > rowIndex.First(k => k.Value == Row).Key && dgvBatch.Rows[rowIndex.First(k => k.Value == Row).Key].Cells.Count > Slot)
            {

                TryInvoke(new Action(() =>
                {
                    int row = rowIndex.First(k => k.Value == Row).Key;

                    dtBatch.Rows[row][Slot] = Value;
                    // A null colour resets the cell to Color.Empty, which returns it to the grid's
                    // default style. Without this, a colour from an earlier value would stay.
                    if (c != null)
                    {
                        dgvBatch.Rows[row].Cells[Slot].Style.BackColor = c.Value;
                    }
                    else
                    {
                        dgvBatch.Rows[row].Cells[Slot].Style.BackColor = Color.Empty;
                    }
                }));

            }
        }
        #endregion

        #region Init

        /// <summary>
        /// Rebuilds the row map and the table. The order of Add calls fixes each caption's index:
        /// "Status" is 3, "Fehler [%]" is 4 and "Pfad 1 Fehler [%]" is 10.
        /// </summary>
        private void initDt()
        {
            rowIndex = new Dictionary<int, string>();
            rowIndex.Add(rowIndex.Count, "Einbauplatz");
            rowIndex.Add(rowIndex.Count, "Seriennummer");
            rowIndex.Add(rowIndex.Count, "PcbId");
            rowIndex.Add(rowIndex.Count, "Status");
            rowIndex.Add(rowIndex.Count, "Fehler [%]");
            rowIndex.Add(rowIndex.Count, "Druchfluss [m³/h]");
            rowIndex.Add(rowIndex.Count, "Volumen [m³]");
            rowIndex.Add(rowIndex.Count, "Zeit [S]");
            rowIndex.Add(rowIndex.Count, "Fehlergrenze [%]");
            rowIndex.Add(rowIndex.Count, "Zielwert Justage [%]");
            // Channel rows are named "Pfad N " plus the main caption, matching the strings
            // UpdateBatch builds for channel N. Only channels 1–3 have rows; a result for a higher
            // channel throws at lookup and is caught by UpdateBatch's per-meter handler.
            rowIndex.Add(rowIndex.Count, "Pfad 1 Fehler [%]");
            rowIndex.Add(rowIndex.Count, "Pfad 1 Druchfluss [m³/h]");
            rowIndex.Add(rowIndex.Count, "Pfad 1 Volumen [m³]");
            rowIndex.Add(rowIndex.Count, "Pfad 1 Zeit [S]");
            rowIndex.Add(rowIndex.Count, "Pfad 2 Fehler [%]");
            rowIndex.Add(rowIndex.Count, "Pfad 2 Druchfluss [m³/h]");
            rowIndex.Add(rowIndex.Count, "Pfad 2 Volumen [m³]");
            rowIndex.Add(rowIndex.Count, "Pfad 2 Zeit [S]");
            rowIndex.Add(rowIndex.Count, "Pfad 3 Fehler [%]");
            rowIndex.Add(rowIndex.Count, "Pfad 3 Druchfluss [m³/h]");
            rowIndex.Add(rowIndex.Count, "Pfad 3 Volumen [m³]");
            rowIndex.Add(rowIndex.Count, "Pfad 3 Zeit [S]");

            // The header column is followed by ten slot columns named "1" to "10", so column index
            // equals slot number. Slots above 10 fail the bounds checks in the cell helpers and
            // are ignored.
            dtBatch = new DataTable();
            dtBatch.Columns.Add("RowHeader");
            dtBatch.Columns.Add("1"); dtBatch.Columns.Add("2"); dtBatch.Columns.Add("3"); dtBatch.Columns.Add("4"); dtBatch.Columns.Add("5"); dtBatch.Columns.Add("6"); dtBatch.Columns.Add("7"); dtBatch.Columns.Add("8"); dtBatch.Columns.Add("9"); dtBatch.Columns.Add("10");
            foreach (var kp in rowIndex)
            {
                dtBatch.Rows.Add();
                // Column 0 of each new row receives its caption, in the same order as the row map
                // keys.
                dtBatch.Rows[dtBatch.Rows.Count - 1][0] = kp.Value;

            }
            // Binding makes the grid generate one column per table column. All columns are then
            // made read-only, and the slot columns are hidden until AddMeterToGrid shows a slot's
            // column.
            dgvBatch.DataSource = dtBatch;
            foreach (var c in dgvBatch.Columns)
            {
                if (c is DataGridViewColumn)
                {
                    DataGridViewColumn dc = (DataGridViewColumn)c;
                    dc.ReadOnly = true;
                    if (dc.Name != "RowHeader")
                    {
                        dc.Visible = false;
                    }
                }
            }

        }

        /// <summary>
        /// shows additional Rows to user.
        /// </summary>
        /// <param name="visible"></param>
        private void ExpertMode(bool visible)
        {
            // Only the twelve per-channel rows are toggled; the main rows stay visible. initAction
            // calls this right after initDt, so a rebuilt table follows the current checkbox
            // state.
            updateRowVisible("Pfad 1 Fehler [%]", visible);
            updateRowVisible("Pfad 1 Druchfluss [m³/h]", visible);
            updateRowVisible("Pfad 1 Volumen [m³]", visible);
            updateRowVisible("Pfad 1 Zeit [S]", visible);
            updateRowVisible("Pfad 2 Fehler [%]", visible);
            updateRowVisible("Pfad 2 Druchfluss [m³/h]", visible);
            updateRowVisible("Pfad 2 Volumen [m³]", visible);
            updateRowVisible("Pfad 2 Zeit [S]", visible);
            updateRowVisible("Pfad 3 Fehler [%]", visible);
            updateRowVisible("Pfad 3 Druchfluss [m³/h]", visible);
            updateRowVisible("Pfad 3 Volumen [m³]", visible);
            updateRowVisible("Pfad 3 Zeit [S]", visible);

        }



        #endregion

        #region interface ICtlBatch
        /// <summary>
        /// Initialize  the usercontrol.
        /// </summary>
        /// <param name="useRequest">if true than it polls the registers with a onces per second otherwise it use streaming.</param>
        /// <param name="rawLogging">if true all responses and requests will be written to the log file.</param>
        /// <param name="checkAllChannels">if true it checks all channels</param>
        public void PrepareBatch(bool useRequest, bool rawLogging, bool checkAllChannels = true, bool manualAdjustment = false, string ControlSrt = "JustToCheckUpdate")
        {
            // Stores the options for later calls. manualAdjustment and ControlSrt are accepted but
            // not read in this body.
            try
            {
                _logger.Trace(string.Format("PrepareBatch useRequest:{0}, rawLogging:{1}", useRequest, rawLogging));
                // Replaces any earlier batch object with an empty one, so meters added before this
                // call are no longer listed.
                batch = new MeterBatch("");
                _useRequest = useRequest;
                _rawLogging = rawLogging;
                _checkAllChannels = checkAllChannels;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, string.Format("error at PrepareBatch(useRequest={0},rawLogging={1}", useRequest, rawLogging));
            }
        }

        /// <summary>
        /// Adds an slot with a meter to the batch action.
        /// </summary>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="slot">The slot.</param>
        public void AddMeter(string serialNumber, int slot)
        {
            // The busy flag is raised first, then the meter is set up on a worker task so the
            // caller returns at once. The continuation clears busy whether the task succeeded or
            // faulted, so a caller polling IsBusy waits until setup has ended. This catch block
            // only covers starting the task.
            try
            {
                setBusy(true, "Füge " + serialNumber + " hinzu");
                var t = Task.Factory.StartNew(() =>
                {
                    // The meter is configured, set to log raw data and auto logon, and only then
                    // added to the batch, so it is listed only once setup has completed.
                    GenesisMeter g = new GenesisMeter();
                    g.SerialNumber = serialNumber;
                    g.CurrentActionText = "FlowTest";
                    g.SetupFromConfigFile(slot, false, _useRequest, true);
                    g.LogRawData(_rawLogging);
                    // The extra retry timeout is set only when the meter has a request protocol
                    // object.
                    if (g.RequestProtocol != null)
                        g.RequestProtocol.AdditionalRetryTimeoutMs = 100;
                    g.EnableAutoLogon();
                    batch.AddMeter(g);
                });
                t.ContinueWith((a) =>
                {
                    setBusy(false, "");
                });
            }
            catch (Exception ex)
            {
                _logger.Error(ex, string.Format("error at AddMeter(serialNumber={0},slot={1}", serialNumber, slot));
            }
        }

        /// <summary>
        /// Removes an slot with a meter to the batch action.
        /// </summary>
        /// <param name="slot">The slot.</param>
        public void RemoveMeter(int slot)
        {
            // The lookup runs on a worker task. First throws when no meter has the slot, which
            // faults the task; the continuation still clears busy.
            try
            {
                setBusy(true, string.Format("Entferne EP. {0}", slot));
                var t = Task.Factory.StartNew(() =>
                {
                    var g = (from a in batch.ListOfMeters where a.Slot == slot select a).First();
                    if (g != null)
                    {
                        batch.RemoveMeter(g);
                    }
                });
                t.ContinueWith((a) =>
                {
                    setBusy(false, "");
                });
            }
            catch (Exception ex)
            {
                _logger.Error(ex, string.Format("error at RemoveMeter(slot={0}", slot));
            }
        }

        /// <summary>
        /// Sets meter on display legacy genesis code 0x5555
        /// </summary>
        /// <param name="slot"></param>
        /// <param name="Succeed"></param>
        public void MeterDone(int slot, bool Succeed)
        {
            try
            {
                // Runs on a worker task with the busy flag raised, and the continuation always
                // clears it. A slot that is not in the batch makes First throw inside the task.
                setBusy(true, string.Format("Set {0} LCD", slot));
                var t = Task.Factory.StartNew(() =>
                {
                    var g = (from a in batch.ListOfMeters where a.Slot == slot select a).First();
                    if (g == null)
                    {

                    }
                    else
                    {
                        // This value is written on success. It is also written on failure when the
                        // meter is not a logged-on GenesisMeter, because those cases skip the
                        // register check below.
                        MeterConsts.DisplayCodes displaycode = (MeterConsts.DisplayCodes)0x5555;
                        //in case of failure, if its no den klemmen fehler all over on display.
                        if ((Succeed == false))
                        {
                            if (g is GenesisMeter)
                            {
                                if (((GenesisMeter)g).IsLoggedOn)
                                {
                                    //read the current display code
                                    byte[] DisplaysCodes = ((GenesisMeter)g).ReadRegister(Register.Genesisflow.TriggerIdle, null, Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisConfig.CommunicationConfig.SkipRetryErrorCode);
                                    //its the basic display code which was writen after "end of sw test" code aka 0xFF FF FF 00
                                    string hexRepresentation = Jaltelio.Common.Utils.ByteArrayStyle.ByteStyler.ToString(DisplaysCodes);
                                    // The first two hex characters are the first byte of the
                                    // register. FF, the basic code, selects 0xFF55.
                                    if (hexRepresentation.Substring(0, 2) == "FF")
                                    {
                                        //if its the basic display code.
                                        displaycode = (MeterConsts.DisplayCodes)0xFF55;
                                    }
                                    else
                                    {
                                        //in case of hardware error code. write Log, continue.
                                        ((GenesisMeter)g).WriteLog("meter not active because display code has an error on code:"  + hexRepresentation);
                                        // With any other first byte, no display code is written.
                                        // Only the log entry records the slot.
                                        return;
                                    }
                                }
                            }
                        }
                        // The chosen code is applied with SetProcessState and recorded in the
                        // meter's own log. The early return above skips both.
                        g.SetProcessState(displaycode, true);//redundant but helpfull for debug.
                        g.WriteLog(string.Format("MeterIsDone {0}", displaycode));
                    }
                });
                t.ContinueWith((a) =>
                {
                    setBusy(false, "");
                });
            }
            catch (Exception ex)
            {
                _logger.Error(ex, string.Format("error at MeterDone(slot={0},Succeed={1})", slot, Succeed));
            }
        }


        /// <summary>
        /// Sets error limit for slot.
        /// </summary>
        /// <param name="slot">The slot.</param>
        /// <param name="errorFrame">The error frame.</param>
        public void SetErrorFrame(int slot, double errorFrame = 0)
        {
            // Runs synchronously. It writes the limit into the grid with two decimals and replaces
            // any earlier limit for the slot, so the next UpdateBatch colours errors against the
            // new value.
            try
            {
                setBusy(true, "Setze Fehlergrenze");
                // initAction rebuilds the table, so a limit set before PrepareMeters or Init
                // disappears from the grid. It stays in slotErrorFrameDic and is still used for
                // colouring.
                updateCell("Fehlergrenze [%]", slot, errorFrame);
                if (slotErrorFrameDic.ContainsKey(slot))
                {
                    slotErrorFrameDic.Remove(slot);
                }
                slotErrorFrameDic.Add(slot, errorFrame);
                setBusy(false, "", false);
            }
            catch (Exception ex)
            {
                _logger.Error(ex, string.Format("error at SetErrorFrame(slot={0},errorFrame={1}", slot, errorFrame));
            }
        }
        /// <summary>
        /// writes custom log for meter by slot.
        /// </summary>
        /// <param name="slot">The slot.</param>
        /// <param name="message">The message.</param>
        public void LogMeter(int slot, string message)
        {
            try
            {
                // Fire-and-forget: no busy flag and no continuation. For an unknown slot First
                // throws inside the task, and nothing here observes that exception.
                var t = Task.Factory.StartNew(() =>
                {
                    var g = (from a in batch.ListOfMeters where a.Slot == slot select a).First();
                    if (g == null)
                    {

                    }
                    else
                        g.WriteLog(message);
                });
            }
            catch (Exception ex)
            {
                _logger.Error(ex, string.Format("error at LogMeter(slot={0},message={1}", slot, message));
            }
        }

        /// <summary>
        /// method that gets called by CST, initialize the usercontrol with lable informations.
        /// </summary>
        /// <param name="meterDn"></param>
        /// <param name="refPulseValence"></param>
        /// <param name="predictedQFlow"></param>
        /// <param name="predictedTs"></param>
        /// <param name="refError"></param>
        public void PrepareMeters(string meterDn = "-", double refPulseValence = 0, double predictedQFlow = 0, double predictedTs = 0, double refError = 0, bool isAdjustment = false, bool IsFlyingStartStop = true)
        {
            // The alarm maps are cleared synchronously. Everything else runs on a worker task that
            // rebuilds the grid, adds the meter columns, logs meters in and initializes them in
            // request mode, and finally waits for the readiness check.
            try
            {
                _logger.Trace(string.Format("Start PrepareMeters(meterDn={0},refPulseValence={1},predictedQFlow ={2},predictedTs={3},refError={4},isAdjustment={5},IsFlyingStartStop={6}", meterDn, refPulseValence, predictedQFlow, predictedTs, refError, isAdjustment, IsFlyingStartStop));
                WarningMetersAlarms = new ConcurrentDictionary<int, GenesisMeter.Alarm>();
                ErrorMetersAlarms = new ConcurrentDictionary<int, GenesisMeter.Alarm>();


                // IsBusy stays true from here until the continuation at the end, covering the
                // logins, initialization and readiness check.
                setBusy(true, "Bereite Zähler vor");


                var t = Task.Factory.StartNew(() =>
                {
                    // initAction runs on the UI thread through TryInvoke and blocks this task
                    // until the grid and labels are rebuilt, so the columns added below land in
                    // the new table.
                    initAction(meterDn, refPulseValence, predictedQFlow, predictedTs, refError, IsFlyingStartStop);
                    _isAdjustment = isAdjustment;
                    List<Task> taskList = new List<Task>();
                    if (isAdjustment)
                    {
                        // The map is replaced only in adjustment mode. Otherwise results of an
                        // earlier adjustment stay readable through GetCalibrationResult.
                        CalibrationIsDone = new ConcurrentDictionary<int, Enums.LegacyCalibrationResult>();
                    }

                    foreach (var meter in batch.ListOfMeters)
                    {
                        _logger.Trace(string.Format("Meter {0} Start PrepareMeters(meterDn={1},refPulseValence={2},predictedQFlow ={3},predictedTs={4},refError={5},isAdjustment={6},IsFlyingStartStop={7}", meter.Slot, meterDn, refPulseValence, predictedQFlow, predictedTs, refError, isAdjustment, IsFlyingStartStop));
                        //if we do somthing special.we have to take care of this meter types; any changes/additinals have to be discussed in CST
                        if (!(meter is GenesisMeter))
                        {
                            // Meters that are not GenesisMeter get no grid column and no login.
                            continue;
                        }
                        else
                        {
                            //tell the grid that is has an new meter.
                            _logger.Debug(string.Format("Add Meter To Grid {0}", meter.Slot));
                            // AddMeterToGrid runs on the UI thread and itself calls UpdateBatch,
                            // so each added meter causes a full grid refresh there.
                            TryInvoke(new Action(() =>
                            {
                                AddMeterToGrid(meter.Slot, meter.SerialNumber, IsFlyingStartStop);
                            }));
                            if (!_useRequest)
                            {
                                // In streaming mode the loop stops here: no Pending entry and no
                                // login. GetCalibrationResult then finds an empty map and returns
                                // CheckAllMeters after logging.
                                continue;
                            }
                            if (isAdjustment)
                            {
                                // Only slots added here can later report Good, BadRetry and so on.
                                // A slot that appears twice keeps its first entry.
                                CalibrationIsDone.TryAdd(meter.Slot, Enums.LegacyCalibrationResult.Pending);
                            }

                            if (!((GenesisMeter)meter).IsLoggedOn)
                            {
                                // Login tasks are created unstarted so that all of them can be
                                // started together after the loop and run in parallel.
                                taskList.Add(new Task(() =>
                                {

                                    bool loginresult = ((GenesisMeter)meter).Login();
                                }));
                            }
                        }

                    }
                    // WaitAll blocks the worker until every login has ended. If a login throws,
                    // WaitAll throws AggregateException, the batch is not initialized, and the
                    // continuation still clears busy.
                    taskList.ForEach(task => task.Start());
                    Task.WaitAll(taskList.ToArray());

                    // Batch-wide initialization happens only in request mode; isAdjustment chooses
                    // calibration or measurement.
                    if (_useRequest)
                    {
                        _logger.Debug("Prepare Meters for Measurement/Adjustment");
                        if (isAdjustment)
                        {
                            batch.MetersInitCalibration();
                        }
                        else
                        {
                            batch.MetersInitMeasurement();
                        }
                        _logger.Debug("Start CheckMetersAreReadyForTest");
                    }
                    // The overlay is hidden while IsBusy stays true. The check that follows can
                    // block for about 56 s when a meter shows no progress.
                    setBusy(false, "", true);
                    CheckMetersAreReadyForTestStatic();
                });
                // The continuation runs whether the task completed or faulted, and only here is
                // IsBusy set back to false.
                t.ContinueWith((a) =>
                {
                    setBusy(false, "");
                }); ;

            }
            catch (Exception ex)
            {
                _logger.Error(ex, string.Format("error at PrepareMeters(meterDn={0},refPulseValence={1},predictedQFlow ={2},predictedTs={3},refError={4},isAdjustment={5},IsFlyingStartStop={6}", meterDn, refPulseValence, predictedQFlow, predictedTs, refError, isAdjustment, IsFlyingStartStop));
            }

        }

        /// <summary>
        /// Checks each meter in parallel: it starts a measurement, polls until the main result
        /// shows nonzero volume, stops the measurement, and marks the Status cell pink if no change
        /// was seen. The caller blocks until every meter's check has ended.
        /// </summary>
        private void CheckMetersAreReadyForTestStatic()
        {
            List<Task> CheckList = new List<Task>();
            foreach (var meter in batch.ListOfMeters)
            {
                CheckList.Add(new Task(() =>
                {
                    // Meters that are not GenesisMeter get an empty task that ends at once.
                    if (!(meter is GenesisMeter))
                    {
                        return;
                    }
                    // The counter runs from 1 to 7 and each round sleeps 2 × round seconds: 2 + 4
                    // + … + 14 = 56 s at most. delay is only logged.
                    int loopsleftTimeBeat = 1;
                    int delay = 1;
                    _logger.Debug(string.Format(" Meter {0} CheckMetersAreReadyForTest loops {1};delay {2}S", meter.Slot, loopsleftTimeBeat, delay));
                    ((GenesisMeter)meter).StartMeasurement();
                    bool changeDetected = false;

                    while (loopsleftTimeBeat <= 7)
                    {
                        ((GenesisMeter)meter).RequestIntermediateMeasurementState(0);
                        Thread.Sleep((loopsleftTimeBeat * 1000) * 2);
                    
                        loopsleftTimeBeat = loopsleftTimeBeat + 1;
                        // A read that throws is logged as a warning and still uses up its round.
                        try
                        {
                            var state = ((GenesisMeter)meter).GetMeasurementState(0);
                            // Progress counts only once the state is past WaitInit and NotStarted
                            // and the main result's volume is nonzero. The break then skips this
                            // round's Status update.
                            if (state != MeasurementConsts.MeasurementStates.WaitInit && state != MeasurementConsts.MeasurementStates.NotStarted)
                            {
                                var main = ((GenesisMeter)meter).GetMainMeasurementResult(null, null, true);
                                if (main.DutVolumeCm != 0)
                                {
                                    _logger.Info(string.Format(" Meter {0} Meter has progress (Volume{1})", meter.Slot, main.DutVolumeCm));
                                    changeDetected = true;
                                    break;
                                }
                            }
                            _logger.Info(string.Format(" Meter {0} Meter no update display; loops left {1}; state {2}", meter.Slot, loopsleftTimeBeat, state));
                        }
                        catch (Exception ex)
                        {
                            _logger.Warn(ex, string.Format(" Meter {0} state or result not read", meter.Slot));
                        }

                        // Each round without progress rewrites the yellow waiting text on the UI
                        // thread.
                        TryInvoke(new Action(() =>
                        {
                            updateCell("Status", meter.Slot, "Warte auf Zählerstand wechsel ", Color.LightYellow);
                        }));
                    }

                    ((GenesisMeter)meter).StopMeasurement();

                    // After the last round with no volume change, the Status cell turns pink. The
                    // measurement has already been stopped in both cases.
                    if (!changeDetected)
                    {
                        _logger.Info(string.Format(" Meter {0} Meter has NO! progress", meter.Slot));
                        TryInvoke(new Action(() =>
                        {
                            updateCell("Status", meter.Slot, "Zählerstand wechsel nicht erfasst", Color.LightPink);
                        }));
                    }
                }
                ));
            }
            CheckList.ForEach(t => t.Start());
            Task.WaitAll(CheckList.ToArray());
        }
        /// <summary>
        /// Same check with a fixed 5 s delay and a budget counter that starts at 120.
        /// </summary>
        private void CheckMetersAreReadyForTest()
        {
            _logger.Trace("CheckMetersAreReadyForTest");
            TryInvoke(new Action(() =>
            {
                lblAction.Text = "Warte auf Zählerstand wechsel von allen Zählern";
            }));

            List<Task> CheckList = new List<Task>();
            foreach (var meter in batch.ListOfMeters)
            {
                if (!(meter is GenesisMeter))
                {
                    if (!(meter is GenesisMeter))
                    {
                        continue;
                    }
                }
                TryInvoke(new Action(() =>
                {
                    updateCell("Status", meter.Slot, "Warte auf Zählerstand wechsel", Color.LightYellow);
                }));
                CheckList.Add(new Task(() =>
                {
                    int loopsleftTimeBeat = 120;
                    int delay = 5;
                    _logger.Debug(string.Format(" Meter {0} CheckMetersAreReadyForTest loops {1};delay {2}S", meter.Slot, loopsleftTimeBeat, delay));
                    ((GenesisMeter)meter).StartMeasurement();
                    bool changeDetected = false;

                    // The counter drops by 5 only after a successful read, so with no progress and
                    // no read errors the loop runs 25 times (120 down to −5), about 125 s. A read
                    // that throws leaves the counter unchanged and adds a round.
                    while (loopsleftTimeBeat >= 0)
                    {
                        Thread.Sleep(delay * 1000);
                        try
                        {
                            var main = ((GenesisMeter)meter).GetMainMeasurementResult(null, null, true);
                            loopsleftTimeBeat = loopsleftTimeBeat - delay;
                            if (main.DutVolumeCm != 0)
                            {
                                _logger.Info(string.Format(" Meter {0} Meter has progress {1}", meter.Slot, main.DutVolumeCm));
                                TryInvoke(new Action(() =>
                                {
                                }));
                                changeDetected = true;
                                break;
                            }
                            _logger.Info(string.Format(" Meter {0} Meter no update display {1}; loops left {2}", meter.Slot, main.DutVolumeCm, loopsleftTimeBeat));
                        }
                        catch (Exception ex)
                        {
                            _logger.Warn(ex, string.Format(" Meter {0} state or result not read", meter.Slot));
                        }

                        TryInvoke(new Action(() =>
                        {
                            updateCell("Status", meter.Slot, "Warte auf Zählerstand wechsel ", Color.LightYellow);
                        }));
                    }

                    ((GenesisMeter)meter).StopMeasurement();

                    if (changeDetected)
                    {
                        _logger.Info(string.Format(" Meter {0} Meter has NO! progress", meter.Slot));
                        TryInvoke(new Action(() =>
                        {
                            updateCell("Status", meter.Slot, "Zählerstand wechsel nicht erfasst", Color.LightPink);
                        }));
                    }
                }));
            }
            CheckList.ForEach(t => t.Start());
            Task.WaitAll(CheckList.ToArray());
        }

        /// <summary>
        /// start the measurement.
        /// </summary>
        public void StartMeasurement()
        {

            // Calibration or measurement is chosen by _isAdjustment from the last PrepareMeters
            // call. If the batch call throws, the error is logged and the mode is left unchanged.
            try
            {
                if (_isAdjustment)
                {
                    batch.MetersStartCalibration();
                }
                else
                {
                    batch.MetersStartMeasurement();
                }
                // AutoRefresh makes RefreshTimerWatch_Tick show the refresh bar until UpdateBatch
                // finds every meter Finished.
                currentMode = Mode.AutoRefresh;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "StartMeasurement");
            }
        }

        /// <summary>
        /// Updates the custom action text on each meter. (called by CST)
        /// </summary>
        /// <param name="ActionText">The action text.</param>
        public void SetLoggerActionText(string ActionText)
        {
            // A null text becomes an empty string. There is no try block here, so an exception
            // reaches the caller.
            foreach (var m in batch.ListOfMeters)
            {
                if (m is GenesisMeter)
                {
                    ((GenesisMeter)m).CurrentActionText = ActionText == null ? "" : ActionText;
                }
            }
        }

        /// <summary>
        /// stop the measurement.
        /// </summary>
        public void StopMeasurement()
        {
            try
            {
                // Up to 40 polls at 100 ms each, about 4 s. After 20 polls, about 2 s in,
                // MetersStopMeasurement is sent once more.
                const int retrycount = 40;
                if (_isAdjustment)
                {
                    // In adjustment mode the stop is sent as calibration stop and completion is
                    // read with GetCalibrationState. The re-send at the halfway point is still
                    // MetersStopMeasurement.
                    batch.MetersStopCalibration();
                    int retrys = 0;
                    // The loop goes on while any meter has not reported Finished. It ends when all
                    // meters have finished, or after 40 passes of 100 ms, which is about 4 s.
                    while (batch.ListOfMeters.Any(a => a.GetCalibrationState() != MeasurementConsts.MeasurementStates.Finished) && retrys < retrycount)
                    {
                        if (retrys == retrycount / 2)
                        {
                            batch.MetersStopMeasurement();
                        }
                        System.Threading.Thread.Sleep(100);
                        retrys++;
                    }


                }
                else
                {
                    batch.MetersStopMeasurement();
                    int retrys = 0;
                    // Null means all channels; 0 limits the state check to the main channel,
                    // matching UpdateBatch.
                    int? onlyChnl = _checkAllChannels ? null : (int?)0;
                    // This uses the same wait rule as the calibration branch: leave once every meter
                    // is Finished, or after 40 × 100 ms.
                    while (batch.ListOfMeters.Any(a => a.GetMeasurementState(onlyChnl) !=
                                                       MeasurementConsts.MeasurementStates.Finished) && retrys < retrycount)
                    {
                        if (retrys == retrycount / 2)
                        {
                            batch.MetersStopMeasurement();
                        }
                        System.Threading.Thread.Sleep(100);
                        retrys++;
                    }
                }
                // After the wait, whether or not every meter reported Finished, the action text
                // goes back to "FlowTest", the value AddMeter sets.
                foreach (var m in batch.ListOfMeters)
                {
                    if (m is GenesisMeter)
                    {
                        ((GenesisMeter)m).CurrentActionText = "FlowTest";
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "StopMeasurement");
            }

        }

        /// <summary>
        /// returns the current busy value.
        /// </summary>
        /// <returns></returns>
        bool ICtlBatch.IsBusy()
        {
            // COM-facing method form of the IsBusy property.
            return IsBusy;
        }

        /// <summary>
        /// Returns one result for the slot, or null when the meter is missing, the lookup throws,
        /// or an all-channels meter has not finished.
        /// </summary>
        private MeasurementResults? GetMeasurementResult(int Slot, int Chnnl, double refVolQm, double refTimeS)
        {
            try
            {
                // First throws for an unknown slot. The catch below turns that into null, which
                // GetResults answers with an empty Results.
                IMeter b = (from f in batch.ListOfMeters
                            where f.Slot == Slot
                            select f).First();
                MeasurementResults mr = new MeasurementResults();
                if (Chnnl != 0 && b is GenesisMeter)
                {
                    // A nonzero channel is taken from the full channel list. FirstOrDefault gives
                    // a default-valued result, not null, when that channel is absent, so the
                    // caller gets zeros instead of the empty-result path.
                    mr = ((GenesisMeter)b).GetAllMeasurementResults(refVolQm, refTimeS, false).FirstOrDefault(f => f.Channel == Chnnl);
                    return mr;
                }
                else if (((GenesisMeter)b).AllChannelsRequired)
                {
                    if (b == null || b.GetMeasurementState() != MeasurementConsts.MeasurementStates.Finished)
                    {
                        return null;
                    }
                }
                // A reference time of 0 is passed on as null, so the main result is computed
                // without a reference time.
                if (refTimeS == 0)
                {
                    mr = b.GetMainMeasurementResult(refVolQm, null, false);
                }
                else
                {
                    mr = b.GetMainMeasurementResult(refVolQm, refTimeS, false);
                }
                return mr;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, string.Format("error on GetResults Slot={0},Chnnl={1},refVolQm={2},refTimeS={3}", Slot, Chnnl, refVolQm, refTimeS));
                return null;
            }
        }

        /// <summary>
        /// The Result Method for CST.
        /// </summary>
        /// <param name="Slot"></param>
        /// <param name="Chnnl"></param>
        /// <returns></returns>
        public DataPackage.Results GetResults(int Slot, int Chnnl, double refVolQm, double refTimeS)
        {
            // Fetches the result, logs every field at Debug level, and returns it with an alarm
            // text. A missing result gives an empty Results instead of throwing.
            try
            {
                var mr = GetMeasurementResult(Slot, Chnnl, refVolQm, refTimeS);
                if (mr == null)
                {
                    _logger.Warn(string.Format("No Result found for GetResults(Slot={0},Chnnl={1},refVolQm={2},refTimeS={3})", Slot, Chnnl, refVolQm, refTimeS));
                    return new DataPackage.Results();
                }

                _logger.Debug(string.Format("Result request by caller for Slot={0} and Channel={1} with refVolQm={2} and refTimeS={3} are:", Slot, Chnnl, refVolQm, refTimeS));
                _logger.Debug(string.Format("AccuDutOverflowTimeS = {0}", mr.Value.AccuDutOverflowTimeS));
                _logger.Debug(string.Format("AccuDutOverflowVolumeCm = {0}", mr.Value.AccuDutOverflowVolumeCm));
                _logger.Debug(string.Format("DeviationDutToRefPer = {0}", mr.Value.DeviationDutToRefPer));
                _logger.Debug(string.Format("DeviationDutToRefRel = {0}", mr.Value.DeviationDutToRefRel));
                _logger.Debug(string.Format("DutFlowRateCmPh = {0}", mr.Value.DutFlowRateCmPh));
                _logger.Debug(string.Format("DutTimeS = {0}", mr.Value.DutTimeS));
                _logger.Debug(string.Format("DutVolumeCm = {0}", mr.Value.DutVolumeCm));
                _logger.Debug(string.Format("RefTimeS = {0}", mr.Value.RefTimeS));
                _logger.Debug(string.Format("RefVolumeCm = {0}", mr.Value.RefVolumeCm));
                _logger.Debug(string.Format("ScaleFactorRefToDut = {0}", mr.Value.ScaleFactorRefToDut));
                _logger.Debug(string.Format("Start Record: TimeS={0}, VolumeCm={1}", mr.Value.DutStartRecord.GetTimeS(), mr.Value.DutStartRecord.GetVolumeCm()));
                _logger.Debug(string.Format("End Record: TimeS={0}, VolumeCm={1}", mr.Value.DutStopRecord.GetTimeS(), mr.Value.DutStopRecord.GetVolumeCm()));
                string AlarmDescription = string.Empty;
                // An alarm text is added only for slots stored in ErrorMetersAlarms. HasFlag with
                // the zero-valued mask is true for any value, so every stored alarm yields
                // "ErrorCode" followed by the enum value's hash code.
                if (ErrorMetersAlarms.ContainsKey(Slot))
                {
                    if (ErrorMetersAlarms[Slot].HasFlag(TestBenchReleAlarms))
                    {

                        int ei = ErrorMetersAlarms[Slot].GetHashCode();
                        AlarmDescription = string.Format("ErrorCode{0}", ei);

                    }
                }

                return new DataPackage.Results(mr.Value, AlarmDescription);

            }
            catch (Exception ex)
            {
                _logger.Error(ex, string.Format("error on GetResults Slot={0},Chnnl={1},refVolQm={2},refTimeS={3}", Slot, Chnnl, refVolQm, refTimeS));
                return new DataPackage.Results();
            }
        }

        /// <summary>
        /// Gets the calibration is done.
        /// </summary>
        /// <returns></returns>
        public Enums.LegacyCalibrationResult GetCalibrationResult(int slot)
        {
            // Both failure cases throw inside the try, get logged, and return CheckAllMeters. A
            // caller therefore sees the same value for no calibration at all and for an unknown
            // slot.
            try
            {
                if (CalibrationIsDone == null || !CalibrationIsDone.Any())
                {
                    throw new ApplicationException("No Calibration is running");
                }
                if (!CalibrationIsDone.ContainsKey(slot))
                {
                    throw new ApplicationException(string.Format("No Calibration is running on slot {0}", slot));
                }
                return CalibrationIsDone[slot];
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "error on GetCalibrationIsDone");
                return Enums.LegacyCalibrationResult.CheckAllMeters;
            }
        }

        /// <summary>
        /// Gets the calibration is done.
        /// </summary>
        /// <returns></returns>
        public Enums.LegacyCalibrationResult GetCalibrationIsDone()
        {
            // Precedence: any Pending gives Pending, all Good gives Good, any BadAbort gives
            // BadAbort, anything else gives CheckAllMeters. {1: Good, 2: BadIgnor} gives
            // CheckAllMeters. An empty map passes the All test and returns Good.
            try
            {
                if (CalibrationIsDone.Any(any => any.Value == Enums.LegacyCalibrationResult.Pending))
                {
                    return Enums.LegacyCalibrationResult.Pending;
                }
                if (CalibrationIsDone.All(all => all.Value == Enums.LegacyCalibrationResult.Good))
                {
                    return Enums.LegacyCalibrationResult.Good;
                }
                if (CalibrationIsDone.Any(any => any.Value == Enums.LegacyCalibrationResult.BadAbort))
                {
                    return Enums.LegacyCalibrationResult.BadAbort;
                }
                return Enums.LegacyCalibrationResult.CheckAllMeters;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "error on GetCalibrationIsDone");
                return Enums.LegacyCalibrationResult.CheckAllMeters;
            }

        }

        /// <summary>
        /// Prefills every target cell with AdjustmentPerc and then runs the Ok handler directly,
        /// storing without user input. updateCell marshals synchronously, so the cells are written
        /// before btnOk_Click reads them back.
        /// </summary>
        public void StartStoreCalibrationAuto(double refVolume, double testTimeRef, double AdjustmentPerc = 0)
        {
            MeterDefaultCorrection = AdjustmentPerc;
            StartStoreCalibration(refVolume, testTimeRef);
            btnOk_Click(null, EventArgs.Empty);
        }
        /// <summary>
        /// Start the process to store the calibration on meters.
        /// </summary>
        public void StartStoreCalibration(double refVolume, double testTimeRef)
        {
            // Sets control properties directly rather than through TryInvoke, so it is meant to be
            // called on the UI thread.
            try
            {
                pnlEndTime.Visible = false;
                // Kept for btnOk_Click, which builds the calibration factors from these values
                // instead of the live ones.
                StoreRefVolume = refVolume;
                StoreTestTimeRef = testTimeRef;
                UpdateBatch();
                pnlCalibration.Visible = true;
                foreach (var m in batch.ListOfMeters)
                {
                    //Clean cell;
                    updateCellToInput("Zielwert Justage [%]", m.Slot, false);
                    updateCell("Zielwert Justage [%]", m.Slot, MeterDefaultCorrection, 2, Color.Beige);
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, string.Format("error on StartStoreCalibration refVolume={0},testTimeRef={1}", refVolume, testTimeRef));
            }

        }

        /// <summary>
        /// Add the Meter to Grid
        /// </summary>
        /// <param name="Slot"></param>
        /// <param name="SerialNumber"></param>
        /// <param name="IsFlyingStartStop"></param>
        public void AddMeterToGrid(int Slot, string SerialNumber, bool IsFlyingStartStop)
        {
            // Fills slot number, serial number and PcbId for the GenesisMeter in this slot and
            // shows that slot's column. The SerialNumber argument is only logged; the cell takes
            // the meter's own serial.
            try
            {
                foreach (var b in batch.ListOfMeters.Where(m => m.Slot.Equals(Slot)))
                {
                    GenesisMeter g = b as GenesisMeter;
                    if (g == null)
                    {
                        continue;
                    }
                    updateCell("Einbauplatz", Slot, Slot.ToString());
                    updateCell("Seriennummer", Slot, g.SerialNumber);
                    updateCell("PcbId", Slot, g.GetPcbId(12, 2));
                    TryInvoke(new Action(() =>
                    {
                        // Column index equals slot number because of the layout built in initDt.
                        dgvBatch.Columns[Slot].Visible = true;
                    }));
                }
                // Refreshes the whole grid, so states and results appear for every meter added so
                // far.
                UpdateBatch();
            }
            catch (Exception ex)
            {
                _logger.Error(ex, string.Format("error on AddMeterToGrid Slot={0},SerialNumber={1},IsFlyingStartStop={2}", Slot, SerialNumber, IsFlyingStartStop));
            }
        }

        /// <summary>
        /// Clears busy, starts a refresh that runs after a 1 s pause on a worker, and shows the
        /// end-time panel.
        /// </summary>
        public void ShowTest()
        {
            setBusy(false);
            ManualUpdate();
            TryInvoke(new Action(() =>
            {
                pnlEndTime.Visible = true;
            }));
        }

        /// <summary>
        /// Method that iinitiate the component
        /// </summary>
        /// <param name="meterDn"></param>
        /// <param name="refPulseValence"></param>
        /// <param name="predictedQFlow"></param>
        /// <param name="predictedTs"></param>
        /// <param name="refError"></param>
        private void initAction(string meterDn = "-", double refPulseValence = 0, double predictedQFlow = 0, double predictedTs = 0, double refError = 0, bool isFlyingStartStop = true)
        {
            // The whole body runs on the UI thread. If the handle does not exist yet, TryInvoke
            // drops it and nothing is reset.
            TryInvoke(new Action(() =>
            {
                // initDt comes first so that the rows exist for ExpertMode at the end.
                initDt();
                pnlEndTime.Visible = false;
                pnlCalibration.Visible = false;
                IsFlyingStartStop = isFlyingStartStop;
                // Clear removes the info labels and their map. They have to be created again
                // before updateLabelCollection, which looks them up by name.
                Clear();
                initLabelValueCollection();
                MeterDn = meterDn;
                RefPulseValence = refPulseValence;
                PredictedQFlow = predictedQFlow;
                PredictedTs = predictedTs;
                RefError = refError;
                // Clear has just set View; AutoRefresh is set again for the new test point.
                currentMode = Mode.AutoRefresh;
                pgbUpdate.Maximum = 10000;
                updateLabelCollection();
                ExpertMode(cbxExpert.Checked);
                // Whole seconds of the predicted time become the end-time bar's range, so 300.7
                // gives 300.
                pgbEndTime.Maximum = (int)predictedTs;
            }));
        }
        /// <summary>
        /// initialize the UserControl to show Meters.
        /// </summary>
        public void Init(string meterDn = "-", double refPulseValence = 0, double predictedQFlow = 0, double predictedTs = 0, double refError = 0, bool isFlyingStartStop = true)
        {
            // Synchronous counterpart of the first step of PrepareMeters. It rebuilds grid and
            // labels for a new test point without touching meters or logins.
            try
            {
                setBusy(true, "lade Prüfpunkt");
                initAction(meterDn, refPulseValence, predictedQFlow, predictedTs, refError, isFlyingStartStop);
                setBusy(false);
            }
            catch (Exception ex)
            {
                _logger.Error(ex, string.Format("error on Init meterDn={0},refPulseValence={1},predictedQFlow={2},predictedTs={3},refError={4},isFlyingStartStop={5}", meterDn, refPulseValence, predictedQFlow, predictedTs, refError, isFlyingStartStop));
            }

        }

        /// <summary>
        /// set the current info.
        /// </summary>
        /// <param name="refFlowrate">reference flow rate in according to the IsFlyingStartStop behavior</param>
        /// <param name="refTestTime">reference testtime in according to the IsFlyingStartStop behavior</param>
        /// <param name="refFlowUncorrected">uncorrected reference flow</param>
        /// <param name="currentPulse">count of current pulse</param>
        /// <param name="currentRefVolume">the counted reference volume</param>
        /// <param name="remainingPulse">missing amount of pulses.</param>
        /// <param name="period">for thermal rMD</param>
        public void SetBatchInfos(double refFlowrate = 0, double refTestTime = 0, double refFlowUncorrected = 0, int currentPulse = 0, double currentRefVolume = 0, int remainingPulse = 0, string period = "-", bool forceMeterUpdate = false)
        {
            try
            {
                CurrentPulse = currentPulse;
                CurrentRefVolume = currentRefVolume;
                // When the caller sends no volume after more than 9 s of a nonzero flow, the
                // volume is derived as seconds / 3600 × m³/h. For example, 120 s at 2.5 m³/h gives
                // 0.083333 m³.
                if (refTestTime > 9 && currentRefVolume == 0 && refFlowrate != 0)
                {
                    CurrentRefVolume = (refTestTime / 3600) * refFlowrate;
                }
                RemainingPulse = remainingPulse;
                Period = period;
                RefFlowrate = refFlowrate;
                RefTestTime = refTestTime;
                RefFlowUncorrected = refFlowUncorrected;
                // Labels, end-time estimate and grid are refreshed in that order. UpdateBatch
                // queries every meter on the calling thread, so this call lasts as long as those
                // queries.
                updateLabelCollection();
                updateTotalProgress(refTestTime);
                UpdateBatch();
            }
            catch (Exception ex)
            {
                _logger.Error(ex, string.Format("error on SetBatchInfos refFlowrate={0},refTestTime={1},refFlowUncorrected={2},currentPulse={3},currentRefVolume={4},remainingPulse={5},period={6}", refFlowrate, refTestTime, refFlowUncorrected, currentPulse, currentRefVolume, remainingPulse, period));
            }
        }
        #endregion

        /// <summary>
        /// Writes all values around the batch to the dgvBatch
        /// </summary>
        private void UpdateBatch()
        {
            // Refreshes state, status text and results of every GenesisMeter in the grid, then
            // sets the mode from the collected states. An error for one meter is logged and the
            // next meter is still processed.
            try
            {

                // Reset now and Start at the end, so the refresh bar counts from the end of this
                // refresh.
                stopWatch.Reset();
                List<MeasurementConsts.MeasurementStates> MeterMeasureStates = new List<MeasurementConsts.MeasurementStates>();
                foreach (IMeter m1 in batch.ListOfMeters)
                {

                    try
                    {
                        if (!(m1 is GenesisMeter))
                        {
                            continue;
                        }

                        GenesisMeter theMeter = (GenesisMeter)m1;
                        int? onlyChnl = _checkAllChannels ? null : (int?)0;
                        MeasurementConsts.MeasurementStates currentMeterMeasurementState = m1.GetMeasurementState(onlyChnl);
                        MeterMeasureStates.Add(currentMeterMeasurementState);
                        string MeasureState = "-";
                        Color MeasureColor = Color.Empty;

                        // Finished is green and the wait states are yellow. Running, Thermal,
                        // NotStarted and any other state keep the default colour.
                        switch (currentMeterMeasurementState)
                        {
                            case MeasurementConsts.MeasurementStates.Finished:
                                MeasureState = "Messung beendet";
                                MeasureColor = Color.Green;
                                break;
                            case MeasurementConsts.MeasurementStates.Thermal:
                            case MeasurementConsts.MeasurementStates.Running:
                                MeasureState = "Messung läuft";
                                break;
                            case MeasurementConsts.MeasurementStates.NotStarted:
                            default:
                                MeasureState = "nicht gestartet";
                                break;
                            case MeasurementConsts.MeasurementStates.WaitForData:
                            case MeasurementConsts.MeasurementStates.WaitInit:
                                MeasureState = "warte auf Daten";
                                MeasureColor = Color.Yellow;
                                break;
                        }
                        updateCell("Status", theMeter.Slot, MeasureState, MeasureColor);
                        // The reference time is passed only in flying start-stop mode; otherwise
                        // the queries receive null.
                        double? refTimeS = null;
                        if (IsFlyingStartStop)
                        {
                            refTimeS = RefTestTime;
                        }
                        // NotStarted skips the results. States other than Running, Thermal and
                        // Finished leave Measures empty, so nothing is written.
                        if (currentMeterMeasurementState != MeasurementConsts.MeasurementStates.NotStarted)
                        {
                            List<MeasurementResults> Measures = new List<MeasurementResults>();
                            // While a meter is running, intermediate results are taken (the last
                            // parameter true). Once it is Finished, that parameter is passed as
                            // false, as in GetMeasurementResult.
                            if (currentMeterMeasurementState == MeasurementConsts.MeasurementStates.Running || currentMeterMeasurementState == MeasurementConsts.MeasurementStates.Thermal)
                            {
                                if (_checkAllChannels)
                                {
                                    Measures = theMeter.GetAllMeasurementResults(CurrentRefVolume, refTimeS, true);
                                }
                                else
                                {
                                    Measures.Add(theMeter.GetMainMeasurementResult(CurrentRefVolume, refTimeS, true));
                                }
                            }
                            else if (currentMeterMeasurementState == MeasurementConsts.MeasurementStates.Finished)
                            {
                                if (_checkAllChannels)
                                {
                                    Measures = theMeter.GetAllMeasurementResults(CurrentRefVolume, refTimeS, false);
                                }
                                else
                                {
                                    Measures.Add(theMeter.GetMainMeasurementResult(CurrentRefVolume, refTimeS, false));
                                }
                            }

                            if (Measures != null && Measures.Any())
                            {
                                foreach (MeasurementResults main in Measures)
                                {
                                    string channelAppendix = "";
                                    // Channel 0 writes the main rows, channel 2 writes "Pfad 2
                                    // Fehler [%]" and so on. Channel numbers above 3 have no row
                                    // and throw at lookup.
                                    if (main.Channel > 0)
                                    {
                                        channelAppendix = string.Format("Pfad {0} ", main.Channel);
                                    }
                                    updateCell(channelAppendix + "Druchfluss [m³/h]", theMeter.Slot, main.DutFlowRateCmPh ?? 0, 4);
                                    // Volume is written as an absolute value with four decimals,
                                    // and time with two.
                                    updateCell(channelAppendix + "Volumen [m³]", theMeter.Slot, Math.Abs(main.DutVolumeCm), 4);
                                    updateCell(channelAppendix + "Zeit [S]", theMeter.Slot, main.DutTimeS);
                                    // Without a deviation the cell shows "NaN", coloured through
                                    // getErrorColor(100). That is LightYellow unless the slot's
                                    // limit is above 100.
                                    if (main.DeviationDutToRefPer != null)
                                    {
                                        updateCell(channelAppendix + "Fehler [%]", theMeter.Slot, (double)(main.DeviationDutToRefPer ?? 0), 2, getErrorColor((double)(main.DeviationDutToRefPer ?? 0), theMeter.Slot));
                                    }
                                    else
                                    {
                                        updateCell(channelAppendix + "Fehler [%]", theMeter.Slot, "NaN", getErrorColor(100, theMeter.Slot));
                                    }
                                }
                            }
                        }
                    }

                    catch (Exception ex)
                    {
                        _logger.Error(ex, "error on UpdateBatch for meter " + ex.Message + " ");
                    }
                }
                // All is true on an empty list, so a batch without GenesisMeters also switches to
                // View.
                if (MeterMeasureStates.All(a => a.Equals(MeasurementConsts.MeasurementStates.Finished)))
                {
                    currentMode = Mode.View;
                    TryInvoke(new Action(() =>
                    {
                    }));
                }
                else
                {
                    currentMode = Mode.AutoRefresh;
                }

                TryInvoke(new Action(() =>
                {
                }));
                stopWatch.Start();
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "error on UpdateBatch " + ex.Message + " ");
            }
        }

        /// <summary>
        /// Clears the infos and show nothing, we stop checking results.
        /// </summary>
        public void Clear()
        {
            // Removes the info labels and their map, and resets some header values.
            // PredictedQFlow, the live batch values and the grid are left as they are. Until
            // initLabelValueCollection runs again, updateLabelCollection throws
            // KeyNotFoundException.
            try
            {
                grbInfo.Controls.Clear();
                labelValueCollection.Clear();



                MeterDn = string.Empty;
                RefPulseValence = 0;
                PredictedTs = 0;
                RefError = 0;
                currentMode = Mode.View;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "error on Clear()");
            }
        }

        private void ManualUpdate()
        {
            try
            {
                // The overlay is raised, and a worker waits 1 s and then refreshes the grid. The
                // continuation hides the overlay whatever the outcome.
                setBusy(true, "Update");
                var t = Task.Factory.StartNew(() =>
                {
                    foreach (var meter in batch.ListOfMeters)
                    {
                        if (!(meter is GenesisMeter))
                        {
                            continue;
                        }
                    }
                    System.Threading.Thread.Sleep(1000);
                    // UpdateBatch runs off the UI thread here; its cell writes still reach the
                    // grid through TryInvoke.
                    UpdateBatch();
                });
                t.ContinueWith((a) =>
                {
                    setBusy(false);
                });
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "error on ManuleUpdate()");
            }
        }


        #region Calibration UI Events
        /// <summary>
        /// InitializeComponent limits nudFactor to −25 to 25. NumericUpDown rejects a value outside
        /// that with ArgumentOutOfRangeException, so pressing +1 at 24.5 throws. Each accepted
        /// change raises ValueChanged, which copies the value into every target cell.
        /// </summary>
        private void btnPlus1_Click(object sender, EventArgs e)
        {
            this.nudFactor.Value = this.nudFactor.Value + 1;
        }

        private void btnPlus01_Click(object sender, EventArgs e)
        {
            // Adds 0.1 percentage points, for example 1.0 to 1.1, with the same range limit as the
            // ±1 buttons.
            this.nudFactor.Value = this.nudFactor.Value + 0.1M;
        }

        private void btnMinus01_Click(object sender, EventArgs e)
        {
            this.nudFactor.Value = this.nudFactor.Value - 0.1M;
        }

        private void btnMinus1_Click(object sender, EventArgs e)
        {
            this.nudFactor.Value = this.nudFactor.Value - 1;
        }

        /// <summary>
        /// Stores calibration factors for every GenesisMeter in parallel, marks the result in the
        /// grid and in CalibrationIsDone, and asks the user how to proceed when any meter failed.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                // Each task returns whether storing succeeded, paired with its slot, so the
                // results can be matched to grid columns after WaitAll.
                List<Task<Tuple<bool, int>>> taskList = new List<Task<Tuple<bool, int>>>();
                TryInvoke(new Action(() =>
                {
                    pnlCalibration.Visible = false;
                }));
                foreach (var basemeter in batch.ListOfMeters)
                {
                    // The target is read before the task is created, so the value that counts is
                    // the one present when Ok runs. A slot outside the grid reads as 0.
                    double calfactor =getCellValue<double>("Zielwert Justage [%]", basemeter.Slot);

                    if (basemeter is GenesisMeter)
                    {
                        Task<Tuple<bool, int>> t = new Task<Tuple<bool, int>>(() =>
                        {
                            try
                            {
                                GenesisMeter meter = (GenesisMeter)basemeter;
                                // Each meter logs in again, builds and checks factors from the
                                // stored reference volume and time and the slot's target, and then
                                // writes them. Any exception marks that slot as failed rather than
                                // failing the whole batch.
                                meter.ReLogin();
                                meter.BuildAndCheckCalibFactorsAllChannels(StoreRefVolume, StoreTestTimeRef,calfactor, 100);
                                meter.SetCalibFactorsAllChannels(false);
                                return new Tuple<bool, int>(true, basemeter.Slot);
                            }
                            catch (Exception ex)
                            {
                                _logger.Error(ex, "Calibration went wrong");
                                return new Tuple<bool, int>(false, basemeter.Slot);
                            }
                        });
                        taskList.Add(t);
                    }
                }
                // The busy flag is raised before the tasks start and is cleared only after all of
                // them have been evaluated.
                setBusy(true, "Speicher Zielwert Justage");
                taskList.ForEach(ct => ct.Start());
                // Waiting happens on a separate task, so the calling thread, the UI thread when Ok
                // is clicked, is not blocked by WaitAll.
                var ExecTask = new Task(() =>
                {
                    DateTimeOffset dt = DateTimeOffset.UtcNow;
                    var waitall = taskList.ToArray();
                    Task.WaitAll(waitall);
                    bool all = true;
                    foreach (var t in taskList)
                    {
                        if (t.Result.Item1)
                        {
                            setColor("Zielwert Justage [%]", t.Result.Item2, Color.Green);
                            setColor("Seriennummer", t.Result.Item2, Color.Green);
                            // The indexer adds the slot if PrepareMeters did not seed it, for
                            // example in streaming mode.
                            CalibrationIsDone[t.Result.Item2] = Enums.LegacyCalibrationResult.Good;
                        }
                        else
                        {
                            setColor("Zielwert Justage [%]", t.Result.Item2, Color.LightYellow);
                            setColor("Seriennummer", t.Result.Item2, Color.LightYellow);
                            CalibrationIsDone[t.Result.Item2] = Enums.LegacyCalibrationResult.BadRetry;
                            all = false;
                        }
                    }
                    setBusy(false);
                    // Abort turns every entry that is not Good into BadAbort, and Ignore turns it
                    // into BadIgnor. Retry leaves BadRetry, which GetCalibrationIsDone reports as
                    // CheckAllMeters: {1: Good, 2: BadRetry} gives CheckAllMeters, and after
                    // Abort, BadAbort.
                    if (!all)
                    {
                        var result = MessageBox.Show("Calibration went wrong", "Retry", MessageBoxButtons.AbortRetryIgnore);
                        foreach (var item in CalibrationIsDone.ToList())
                        {
                            if (item.Value != Enums.LegacyCalibrationResult.Good)
                            {
                                switch (result)
                                {
                                    case DialogResult.Abort:
                                        CalibrationIsDone[item.Key] = Enums.LegacyCalibrationResult.BadAbort;
                                        break;
                                    case DialogResult.Ignore:
                                        CalibrationIsDone[item.Key] = Enums.LegacyCalibrationResult.BadIgnor;
                                        break;
                                }
                            }
                        }
                    }
                });
                ExecTask.Start();
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "error on btnOk_Click()");
            }
        }
        #endregion

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            // Same one-second-delayed refresh as ShowTest, without showing the end-time panel.
            ManualUpdate();
        }

        private void cbxExpert_CheckedChanged(object sender, EventArgs e)
        {
            // The selection is cleared before rows are shown or hidden.
            dgvBatch.ClearSelection();
            ExpertMode(cbxExpert.Checked);
        }

        private void nudFactor_ValueChanged(object sender, EventArgs e)
        {
            // Every slot's target cell is overwritten with the spinner's decimal as text, so a
            // single spinner change replaces values typed into individual cells. For example 0 +
            // 0.1 writes "0.1" in the current culture.
            foreach (var m in batch.ListOfMeters)
            {
                updateCell("Zielwert Justage [%]", m.Slot, nudFactor.Value.ToString(), Color.Beige);
            }
        }

        private void ctlBatch_ControlRemoved(object sender, ControlEventArgs e)
        {
            // ControlRemoved fires when a direct child is removed from this control.
            Close();
        }

        private void Close()
        {
            // The null check makes a second call do nothing; both Disposed and ControlRemoved call
            // this.
            if (stopWatch != null)
            {
                stopWatch.Stop();
                // Setting the stopwatch to null is why RefreshTimerWatch_Tick checks it before use.
                stopWatch = null;
            }
        }
        #region Helper
        private string doubleToStringFormat(double Value, int digits = 2)
        {
            // NaN becomes "-". Other values use the culture-dependent "N" format with the given
            // number of decimals, so 1234.5 with 2 becomes "1,234.50" in en-US.
            string s = "-";
            if (!double.IsNaN(Value))
            {
                s = string.Format("{0:N" + digits + "}", Value);
            }
            return s;
        }
        #endregion

        /// <summary>
        /// just to use the Delegate by Com interface.
        /// </summary>
        /// <param name="d"></param>
        public void TryInvoke(Delegate d)
        {
            // Runs the delegate synchronously on the UI thread and blocks the calling worker until
            // it finishes. Without a window handle the delegate is skipped, so updates made before
            // the control is shown are lost.
            if (this.IsHandleCreated)
            {
                this.Invoke(d);
            }
        }

        #region interface ICtlBatch
        void ICtlBatch.Dispose(bool fromCode)
        {
            // Lets a COM caller choose disposing true or false. True also disposes the designer
            // components.
            Dispose(fromCode);
        }
        #endregion

        #region New Code
        private void ctlBatch_Resize(object sender, EventArgs e)
        {
            // Keeps the grid's right edge tied to the control. 181 is the grid's left offset from
            // InitializeComponent, so a 697-pixel control gives a 516-pixel grid.
            dgvBatch.Width = Width - 181;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Meters are removed and the batch disposed whether or not disposing is true, before
            // the designer components. base.Dispose then raises Disposed, which runs Close.
            if (batch != null)
            {
                batch.RemoveAllMeters();
                batch.Dispose();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public string GetVersion()
        {
            // Pushes this assembly's version to every GenesisMeter in parallel under the name
            // "LegacyGenCtl". A failed push is logged and returns false.
            List<Task<Boolean>> taskList = new List<Task<Boolean>>();
            foreach (var basemeter in batch.ListOfMeters)
            {
                if (basemeter is GenesisMeter)
                {
                    Task<Boolean> t = new Task<Boolean>(() =>
                    {
                        try
                        {
                            GenesisMeter meter = (GenesisMeter)basemeter;
                            meter.PushProgress("LegacyGenCtl", Assembly.GetExecutingAssembly().GetName().Version.ToString());
                            return true;
                        }
                        catch (Exception ex)
                        {
                            _logger.Error(ex, "PushProgress went wrong");
                            return false;
                        }
                    });
                    taskList.Add(t);
                }
            }
            taskList.ForEach(ct => ct.Start());
            var waitall = taskList.ToArray();
            // The caller's thread blocks until every push has ended. The returned string does not
            // depend on whether the pushes succeeded.
            Task.WaitAll(waitall);
            string clientVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            return clientVersion;
        }

        public void SetTestSetupContainer(DataPackage.TestSetupContainer container)
        {
            // Formats the container's settings as Name=value lines, followed by five lines for
            // each meter setting: slot, serial and the three adjustment values.
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(string.Format("WatingForDecision={0}", container.WatingForDecision));
            sb.AppendLine(string.Format("DirectStart={0}", container.DirectStart));
            sb.AppendLine(string.Format("TempSouce={0}", container.TempSouce));
            sb.AppendLine(string.Format("MeterSize={0}", container.MeterSize));
            sb.AppendLine(string.Format("DelayInSBeforStart={0}", container.DelayInSBeforStart));
            sb.AppendLine(string.Format("AllChanelsRequired={0}", container.AllChanelsRequired));
            sb.AppendLine(string.Format("ProductionMode={0}", container.ProductionMode));
            foreach (var meterTestSetting in container.meterTestSettings)
            {
                sb.AppendLine(string.Format("Slot={0}", meterTestSetting.Slot));
                sb.AppendLine("SerialNr=" + meterTestSetting.SerialNr);
                sb.AppendLine(string.Format("PreAdjustment={0}", meterTestSetting.PreAdjustment));
                sb.AppendLine(string.Format("FlowAdjustment={0}", meterTestSetting.FlowAdjustment));
                sb.AppendLine(string.Format("FlowAdjustmentTarget={0}", meterTestSetting.FlowAdjustmentTarget));
            }
        }
    }

}
