/*
 * Runs the "meter ready" check for one bench slot and shows its progress as label colours. SetSlot
 * stores the slot number and the shared MeterBatch, AddToBatch builds a GenesisMeter for that slot
 * and adds it to the batch, and Start then runs a worker task. That task reads the PCB ID, asks
 * the server for meter data through StartGetMeterInfos, logs in, collects decoded records into two
 * bags via StreamingProtocol_OnRecordIsDecoded, polls those bags to grade the flow and three
 * channels, and sets a final TaskState. Every state change goes through changeCurrentSlotState,
 * which raises OnStateChanged and redraws through setUi on the UI thread, while tmrBusy blinks
 * labels that are in progress. The other internal members read or set the two toggle buttons and
 * the Q3 target for the bench container.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Jaltelio.Common.CommonCore.Consts;
using Jaltelio.Common.CommonCore.Configuration;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.DataPackages;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.DataPackages.EventArguments;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.DataPackages.MeasurementRecords;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisCore;
using Jaltelio.Common.Hardware.WaterMeter.WaterMeterCore;
using Jaltelio.Common.Logic.SoftwareAccessHelper;
using Logic.ProductionToProductMapper.Cordonel;
using Newtonsoft.Json;

namespace PelmeZa
{
    /// <summary>
    /// Control for testrun string meter erady.
    /// Do login, LED and messurement.
    /// Display the PCB ID and show the results with colors.
    /// </summary>
    public partial class ctlMeterReady : UserControl
    {
        /// <summary>
        /// Status of one string.
        /// </summary>
        private enum TaskState
        {
            /// <summary>
            /// The declaration order matters: changeCurrentSlotState skips the redraw below
            /// SetPcbId, and setUi and IsPresent compare states with less-than and
            /// greater-or-equal.
            /// </summary>
            Init,
            SetSlot,
            SetPcbId,
            LoginInProgress,
            LoginDone,
            LedInProgress,
            LedDone,
            MessurementInProgress,
            MessurementDone,
            MessurementDoneWithHint,
            /// <summary>
            /// The failure states sort after every done state, so a range test such as "&gt;=
            /// LoginDone" also lets them through; setUi and IsPresent name them explicitly for that
            /// reason.
            /// </summary>
            LoginFailed,
            LedFailed,
            MessurementFailed,
            Fatal
        }

        /// <summary>
        /// Raised if status of test stand changed.
        /// </summary>
        public event EventHandler OnStateChanged;

        /// <summary>
        /// Order number of test run.
        /// </summary>
        public string OrderNumber { get; set; }

        /// <summary>
        /// Radio address of meter on this slot.
        /// </summary>
        public string RadioAdress { get; set; }

        /// <summary>
        /// Customer serial number of meter.
        /// </summary>
        public string CustomerSerialNr { get; set; }

        /// <summary>
        /// Last calibration run.
        /// </summary>
        public string CalibrationRun { get; set; }

        /// <summary>
        /// Last test bench state which was done.
        /// </summary>
        public int LastTestBechState { get; set; }

        /// <summary>
        /// Current meter size.
        /// Get from server.
        /// </summary>
        public MeterSize Metersize { get; set; }

        /// <summary>
        /// Written by the worker task in Start and read by setUi through Invoke; Start resets all
        /// four to NotStarted at the beginning of each run.
        /// </summary>
        private Enums.MeterReadyResults FlowState = Enums.MeterReadyResults.NotStarted;
        private Enums.MeterReadyResults Path1State = Enums.MeterReadyResults.NotStarted;
        private Enums.MeterReadyResults Path2State = Enums.MeterReadyResults.NotStarted;
        private Enums.MeterReadyResults Path3State = Enums.MeterReadyResults.NotStarted;
        /// <summary>
        /// Changed only through changeCurrentSlotState, which keeps the event and the labels in
        /// step with it.
        /// </summary>
        private TaskState currentState = TaskState.Init;
        /// <summary>
        /// Shown in lblPcbId by setUi; holds "-" until Start reads an ID from the meter.
        /// </summary>
        private string PcbId = "-";
        private Color NonColor = Color.LightGray;
        /// <summary>
        /// tmrBusy swaps labels between CurrentColor and alterColor to make them blink, and it
        /// finds those labels by comparing BackColor with these exact values.
        /// </summary>
        private Color CurrentColor = Color.FromArgb(255, 245, 157);
        private Color alterColor = Color.FromArgb(255, 249, 196);
        private Color ErrorColor = Color.FromArgb(239, 83, 80);
        private Color DoneColor = Color.FromArgb(129, 199, 132);

        /// <summary>
        /// Filled by the streaming event handler while the polling loop in Start reads them at the
        /// same time, which is why concurrent bags are used; Start creates new ones for each run.
        /// </summary>
        private ConcurrentBag<FlowTestRecord> FlowRecords;
        private ConcurrentBag<CalibrationRecord> PathRecords;
        private Task MainTask;
        /// <summary>
        /// Set before the worker starts and cleared in its finally block; it also decides whether
        /// tmrBusy blinks.
        /// </summary>
        private bool isBusy;
        /// <summary>
        /// Created by AddToBatch and disposed both at the end of Start and in Dispose.
        /// </summary>
        private GenesisMeter meter;
        private MeterBatch overallMeterBatch;
        private int meterSlot;
        /// <summary>
        /// Blink phase for tmrBusy: true means the last tick painted CurrentColor.
        /// </summary>
        private bool Light = false;

        public ctlMeterReady()
        {
            InitializeComponent();
        }

        private void lblPcbId_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Change current state and muste State over <see cref="OnStateChanged"/>
        /// </summary>
        /// <param name="NewState"></param>
        private void changeCurrentSlotState(TaskState NewState)
        {
            // The event fires only on a real change, but the redraw below runs on every call. Flow
            // and path results that the polling loop changes reach the labels only with the next
            // call.
            if (NewState != this.currentState)
            {
                this.currentState = NewState;
                if (this.OnStateChanged != null)
                {
                    // The sender is the boxed new TaskState, not this control.
                    this.OnStateChanged(this.currentState, EventArgs.Empty);
                }
            }

            // Init and SetSlot update only the state and the event. This lets SetSlot run without
            // the Invoke below.
            if (NewState < TaskState.SetPcbId)
            {
                return;
            }
            //use this.Invoke to run on main window.
            this.Invoke(new Action(() =>
            {
                this.setUi(this.PcbId, NewState, FlowState, Path1State, Path2State, Path3State);
            }));
        }

        internal void AddToBatch()
        {
            try
            {
                // Needs SetSlot to have run first. With no batch assigned, AddMeter throws, and
                // the catch below turns that into Fatal.
                this.meter = new GenesisMeter();
                this.meter.SetupFromConfigFile(this.meterSlot, false, true, true);
                this.overallMeterBatch.AddMeter(meter);

                // SetPcbId is the first state that makes the labels draw.
                changeCurrentSlotState(TaskState.SetPcbId);
            }
            catch (Exception)
            {
                // Any exception from creation, setup or AddMeter ends here, and setUi then paints
                // the login label with ErrorColor.
                changeCurrentSlotState(TaskState.Fatal);
            }
        }

        /// <summary>
        /// Tghe main window to new state
        /// </summary>
        /// <param name="pcbId"></param>
        /// <param name="newState"></param>
        /// <param name="path1State"></param>
        /// <param name="path2State"></param>
        /// <param name="path3State"></param>
        private void setUi(string pcbId, TaskState newState, Enums.MeterReadyResults flowState, Enums.MeterReadyResults path1State, Enums.MeterReadyResults path2State, Enums.MeterReadyResults path3State)
        {
            // Every label starts grey, so each call redraws the whole picture from newState and
            // the four results.
            lblPcbId.Text = pcbId;
            lblLogin.BackColor = this.NonColor;
            lblLed.BackColor = this.NonColor;
            lblDataOverall.BackColor = this.NonColor;
            lblDataDisplay.BackColor = this.NonColor;
            lblDataP1.BackColor = this.NonColor;
            lblDataP2.BackColor = this.NonColor;
            lblDataP3.BackColor = this.NonColor;

            // While login runs, only the login label is highlighted, and the data labels stay
            // grey.
            if (newState == TaskState.LoginInProgress)
            {
                lblLogin.BackColor = this.CurrentColor;
                return;
            }
            else if (newState == TaskState.Fatal || newState == TaskState.LoginFailed)
            {
                lblLogin.BackColor = this.ErrorColor;
                return;
            }
            else
            {
                // Reached by every other state, including SetPcbId, where all four results are
                // NotStarted and so stay grey.
                lblDataDisplay.BackColor = this.MeterStateToColor(flowState);
                lblDataP1.BackColor = this.MeterStateToColor(path1State);
                lblDataP2.BackColor = this.MeterStateToColor(path2State);
                lblDataP3.BackColor = this.MeterStateToColor(path3State);
            }

            // Stops SetPcbId here; LoginInProgress has already returned above.
            if (newState < TaskState.LoginDone)
            {
                return;
            }

            // From here on login succeeded: LoginFailed and Fatal have returned, and all later
            // states sort after LoginDone.
            lblLogin.BackColor = this.DoneColor;

            if (newState == TaskState.LedInProgress)
            {
                lblLed.BackColor = this.CurrentColor;
                return;
            }
            else if (newState == TaskState.Fatal || newState == TaskState.LedFailed)
            {
                lblLed.BackColor = this.ErrorColor;
                return;
            }

            // LoginDone stops here with only the login label green.
            if (newState < TaskState.LedDone)
            {
                return;
            }

            // Example: MessurementDoneWithHint with path1 Mixed gives green login, LED and overall
            // labels and an orange P1 label.
            lblLed.BackColor = this.DoneColor;

            if (newState == TaskState.MessurementInProgress)
            {
                lblDataOverall.BackColor = this.CurrentColor;
                return;
            }
            else if (newState == TaskState.Fatal || newState == TaskState.MessurementFailed)
            {
                lblDataOverall.BackColor = this.ErrorColor;
                return;
            }
            else if (newState == TaskState.MessurementDone || newState == TaskState.MessurementDoneWithHint)
            {
                lblDataOverall.BackColor = this.DoneColor;
                return;
            }
        }

        /// <summary>
        /// Read back by the bench container (ctlBenchRdy), which answers ICtlTestBench from its rows.
        /// </summary>
        internal bool GetPreadjustmentValue() => this.cbxDoPreajdustment.Checked;

        /// <summary>
        /// Checked state of the button-style toggle, shown as "V" or "-" by its CheckedChanged
        /// handler.
        /// </summary>
        internal bool GetFlowCalibration() => this.cbDoFlowCalibration.Checked;

        /// <summary>
        /// Designer range is -5 to 5 with two decimals, a step of 0.05 and a start value of 0.35.
        /// </summary>
        internal decimal GetCalibrationTarget() => this.nudCalibrationTarget.Value;

        /// <summary>
        /// Text is "-" from the start of each run until the server lookup supplies a serial.
        /// </summary>
        internal string GetSerialNumber() => this.lblSerialNr.Text;

        /// <summary>
        /// True once the slot's check has logged in to its meter. The check takes its meter out of
        /// the batch when it ends, so this answers from the state the check reached.
        /// </summary>
        internal bool IsPresent() => this.currentState >= TaskState.LoginDone && this.currentState != TaskState.LoginFailed && this.currentState != TaskState.Fatal;

        internal void SetPreadjustmentValue(bool p)
        {
            this.cbxDoPreajdustment.Checked = p;
        }

        internal void SetFlowCalibration(bool p)
        {
            this.cbDoFlowCalibration.Checked = p;
        }

        internal void SetCalibrationTarget(decimal value)
        {
            // NumericUpDown throws ArgumentOutOfRangeException for a value outside -5 to 5.
            this.nudCalibrationTarget.Value = value;
        }

        /// <summary>
        /// Assign the slot number and the meter batch to this control.
        /// </summary>
        internal void SetSlot(int key, MeterBatch meterBatch)
        {
            // The state is changed before the slot and batch are stored; SetSlot sorts below
            // SetPcbId, so no Invoke runs here.
            this.changeCurrentSlotState(TaskState.SetSlot);
            this.meterSlot = key;
            this.lblSlot.Text = key.ToString();
            this.overallMeterBatch = meterBatch;
        }

        /// <summary>
        /// Convert meter state to message to indicate okay or not okay
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        private Color MeterStateToColor(Enums.MeterReadyResults state)
        {
            // NotStarted is grey, no records or only invalid ones are red, mixed records are
            // orange, only valid ones are green, and any other value is red.
            switch (state)
            {
                case Enums.MeterReadyResults.NotStarted:
                    return this.NonColor;
                case Enums.MeterReadyResults.NoRecords:
                    return this.ErrorColor;
                case Enums.MeterReadyResults.OnlyInvalidRecords:
                    return this.ErrorColor;
                case Enums.MeterReadyResults.MixedInvalidRecords:
                    return Color.Orange;
                case Enums.MeterReadyResults.OnlyValidRecords:
                    return this.DoneColor;
                default:
                    return this.ErrorColor;
            }
        }

        /// <summary>
        /// Use UI element done = this invoke to update from other thread.
        /// </summary>
        /// <param name="SerialNumber"></param>
        /// <param name="Preadjustment"></param>
        /// <param name="FlowTest"></param>
        private void setMeterInfo(string SerialNumber, bool? Preadjustment, bool? FlowTest)
        {
            // Called from worker tasks; Invoke blocks until setMeterInfoUi has run on the UI
            // thread.
            this.Invoke(new Action(() =>
            {
                this.setMeterInfoUi(SerialNumber, Preadjustment, FlowTest);
            }));
        }

        /// <summary>
        /// This update UI function must run in UI thread with invoke
        /// </summary>
        /// <param name="SerialNumber"></param>
        /// <param name="Preadjustment"></param>
        /// <param name="FlowTest"></param>
        private void setMeterInfoUi(string SerialNumber, bool? Preadjustment, bool? FlowTest)
        {
            this.lblSerialNr.Text = SerialNumber;

            // Three-way display: null is grey, true is green and false is red; the flow-test value
            // below is shown the same way.
            if (Preadjustment.HasValue)
            {
                if (Preadjustment.Value)
                {
                    this.lblPreadjustment.BackColor = this.DoneColor;
                }
                else
                {
                    this.lblPreadjustment.BackColor = this.ErrorColor;
                }
            }
            else
            {
                this.lblPreadjustment.BackColor = this.NonColor;
            }

            if (FlowTest.HasValue)
            {
                if (FlowTest.Value)
                {
                    this.lblFlowTest.BackColor = this.DoneColor;
                }
                else
                {
                    this.lblFlowTest.BackColor = this.ErrorColor;
                }
            }
            else
            {
                this.lblFlowTest.BackColor = this.NonColor;
            }
        }

        /// <summary>
        /// The lookup runs on its own task and nobody waits for it, so Start goes on with login
        /// while the server answers.
        /// </summary>
        internal void StartGetMeterInfos(string PcbId)
        {
            Task t = new Task(() =>
            {
                int pcbVal = 0;
                // A PCB ID that is not an integer, such as "-" or an empty string, skips the
                // request and shows "-" with red V and H labels.
                if (int.TryParse(PcbId, out pcbVal))
                {

                    // The request address is the service base address with the raw PCB ID
                    // appended.
                    string answer = LocalWebRequest.GetRequest(ServiceUrls.MeterInfoForTestBench() + PcbId, null, null, false);

                    // The answer is read as a JSON string array, and entries 0 to 6 are used:
                    // serial, order number, radio address, customer serial, calibration run, last
                    // bench state and meter size code.
                    string[] answerArray = JsonConvert.DeserializeObject<string[]>(answer);
                    string serial = answerArray[0];
                    // An empty serial leaves every property and label as it was, so the labels
                    // keep "-" from the reset in Start.
                    if (!string.IsNullOrEmpty(serial))
                    {
                        OrderNumber = answerArray[1];
                        RadioAdress = answerArray[2];
                        CustomerSerialNr = answerArray[3];
                        CalibrationRun = answerArray[4];
                        LastTestBechState = 0;
                        bool? flowTest = null;
                        bool? preadjustment = null;

                        if (!string.IsNullOrEmpty(answerArray[5]))
                        {
                            int parsedInt = 0;
                            // If TryParse fails, parsedInt stays 0.
                            int.TryParse(answerArray[5], out parsedInt);
                            LastTestBechState = parsedInt;
                        }

                        if (!string.IsNullOrEmpty(answerArray[6]))
                        {
                            int parsedInt = 0;
                            int.TryParse(answerArray[6], out parsedInt);
                            // Metersize changes only when entry 6 is non-empty; otherwise it keeps
                            // the value from a previous lookup.
                            Metersize = MeterSizeConverter.ConvertToMeter(parsedInt);
                        }

                        // Example: a bench state of 15 or 0 gives null (grey H), 25 gives true
                        // (green) and 40 gives false (red).
                        if (LastTestBechState <= 20)
                        {
                            flowTest = null;
                        }
                        else if (LastTestBechState <= 30)
                        {
                            flowTest = true;
                        }
                        else
                        {
                            flowTest = false;
                        }

                        // Only a non-empty calibration run sets true; otherwise the V label stays
                        // grey, and this branch never gives false.
                        if (!string.IsNullOrEmpty(CalibrationRun))
                        {
                            preadjustment = true;
                        }

                        this.setMeterInfo(serial, preadjustment, flowTest);
                    }
                }
                else
                {
                    this.setMeterInfo("-", false, false);
                }
            });

            t.Start();
        }

        /// <summary>
        /// Get filer from server about meter/test run.
        /// Does task login, LED and messurment.
        /// Update ui to ne sate after urery.
        /// </summary>
        internal void Start()
        {
            // A second Start while a run is active does nothing.
            if (this.isBusy)
            {
                return; //if we are gust busy - do nithing.
            }

            this.isBusy = true; //set busy before the worker starts, so a second Start returns above.
            //start worker, for async opration
            Task preared = new Task(() =>
            {
                // Starts the run from SetPcbId, which also redraws all labels grey through setUi.
                this.changeCurrentSlotState(TaskState.SetPcbId); //re-start from init
                // Clears the serial and the V and H colours before the new lookup fills them.
                this.setMeterInfo("-", null, null); //reset meter info.
                try
                {
                    if (currentState == TaskState.Fatal)
                    {
                        return; //Die with sempathie...
                    }

                    this.FlowState = Enums.MeterReadyResults.NotStarted;
                    this.Path1State = Enums.MeterReadyResults.NotStarted;
                    this.Path2State = Enums.MeterReadyResults.NotStarted;
                    this.Path3State = Enums.MeterReadyResults.NotStarted;

                    // The meter is asked only when its PcbId property is empty; otherwise the
                    // known value is reused.
                    if (string.IsNullOrEmpty(this.meter.PcbId))
                    {
                        PcbId = this.meter.GetPcbId(12, 2);
                    }
                    else
                    {
                        PcbId = this.meter.PcbId;
                    }

                    // Runs at the same time as the login below, so the meter info can arrive in
                    // any step.
                    this.StartGetMeterInfos(PcbId);
                    this.changeCurrentSlotState(TaskState.LoginInProgress);

                    // Login is tried only when the meter's PcbId property is non-empty at this
                    // point; otherwise the run ends in LoginFailed.
                    if (!string.IsNullOrEmpty(this.meter.PcbId) && this.meter.Login())
                    {
                        this.changeCurrentSlotState(TaskState.LoginDone);
                        this.meter.InitMeasurement();

                        // New bags are created before subscribing, so records from an earlier run
                        // are not mixed in.
                        this.FlowRecords = new ConcurrentBag<FlowTestRecord>();
                        this.PathRecords = new ConcurrentBag<CalibrationRecord>();

                        this.meter.StreamingProtocol.OnRecordIsDecoded += StreamingProtocol_OnRecordIsDecoded;
                        this.meter.SyncStreamingBuffer(SyncMarkRecord.Measure);
                        this.changeCurrentSlotState(TaskState.LedInProgress);

                        // Polls every 100 ms: up to 50 passes (about 5 s) to see a first record,
                        // then a fresh 100 passes (about 10 s) of grading. Example: a first record
                        // in pass 3 ends the run about 10.3 s after the LED step starts.
                        int counter = 50;
                        while (counter > 0)
                        {
                            if (this.currentState == TaskState.LedInProgress)
                            {
                                if (this.PathRecords.Any() || this.FlowRecords.Any())
                                {
                                    this.changeCurrentSlotState(TaskState.MessurementInProgress);
                                    counter = 100; //order to record messages.
                                }
                            }
                            else //messurment
                            {
                                //Check HFlow
                                if (this.FlowRecords.Any() && this.FlowState != Enums.MeterReadyResults.MixedInvalidRecords)
                                {
                                    if (this.FlowRecords.All(a => a.IsValid))
                                    {
                                        this.FlowState = Enums.MeterReadyResults.OnlyValidRecords;
                                    }
                                    else if (this.FlowRecords.All(a => !a.IsValid))
                                    {
                                        this.FlowState = Enums.MeterReadyResults.OnlyInvalidRecords;
                                    }
                                    else //mixed
                                    {
                                        this.FlowState = Enums.MeterReadyResults.MixedInvalidRecords;
                                    }
                                }
                                else if (!this.FlowRecords.Any())
                                {
                                    this.FlowState = Enums.MeterReadyResults.NoRecords;
                                }

                                //Check Paths
                                if (this.PathRecords.Any())
                                {
                                    this.Path1State = GetPathState(Path1State, this.PathRecords.Where(c => c.Channel == 1).ToList());
                                    this.Path2State = GetPathState(Path2State, this.PathRecords.Where(c => c.Channel == 2).ToList());
                                    this.Path3State = GetPathState(Path3State, this.PathRecords.Where(c => c.Channel == 3).ToList());
                                }
                            }
                            counter--;
                            System.Threading.Thread.Sleep(100);
                        }

                        // Not a single record in about 5 s.
                        if (this.currentState == TaskState.LedInProgress)
                        {
                            //not even one record
                            this.changeCurrentSlotState(TaskState.LedFailed);
                        }
                        else
                        {
                            // All four OnlyValid gives Done, and any OnlyInvalid gives Failed.
                            // Anything else, such as Mixed, NoRecords or NotStarted for channels
                            // that never got a path record, gives DoneWithHint.
                            List<Enums.MeterReadyResults> list = new List<Enums.MeterReadyResults>();
                            list.Add(FlowState);
                            list.Add(Path1State);
                            list.Add(Path2State);
                            list.Add(Path3State);
                            if (list.All(a => a == Enums.MeterReadyResults.OnlyValidRecords))
                            {
                                this.changeCurrentSlotState(TaskState.MessurementDone);
                            }
                            else if (list.Any(a => a == Enums.MeterReadyResults.OnlyInvalidRecords))
                            {
                                this.changeCurrentSlotState(TaskState.MessurementFailed);
                            }
                            else
                            {
                                this.changeCurrentSlotState(TaskState.MessurementDoneWithHint);
                            }
                        }
                    }
                    else
                    {
                        // Covers both an empty PcbId and Login returning false.
                        this.changeCurrentSlotState(TaskState.LoginFailed);
                    }
                }
                catch (Exception ex)
                {
                    // The message box is shown from the worker thread, and the slot state stays
                    // where the exception left it.
                    MessageBox.Show(ex.Message + ex.StackTrace, "Error on check meter is ready");
                }
                finally
                {
                    // Runs on every path, so the meter made by AddToBatch leaves the batch and is
                    // disposed after each run.
                    this.isBusy = false;
                    this.overallMeterBatch.RemoveMeter(this.meter);
                    this.meter.Dispose();
                }
            });

            preared.Start();
        }

        /// <summary>
        /// I need some kind of veiw result as colores
        /// not ne, not begative and not record recived.
        /// </summary>
        /// <param name="oldstate"></param>
        /// <param name="records"></param>
        /// <returns></returns>
        private Enums.MeterReadyResults GetPathState(Enums.MeterReadyResults oldstate, List<CalibrationRecord> records)
        {
            // A Validation of 0 counts as valid. Example: validations 0, 0 and 3 give
            // MixedInvalidRecords; an empty list gives NoRecords.
            if (records.Any())
            {
                if (records.All(a => a.Validation == 0))
                {
                    return Enums.MeterReadyResults.OnlyValidRecords;
                }
                else if (records.All(a => a.Validation != 0))
                {
                    return Enums.MeterReadyResults.OnlyInvalidRecords;
                }
                else //mixed
                {
                    return Enums.MeterReadyResults.MixedInvalidRecords;
                }

            }
            else //no records for this channel
            {
                return Enums.MeterReadyResults.NoRecords;
            }
        }

        /// <summary>
        /// Collect records in to ConcurentBag
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StreamingProtocol_OnRecordIsDecoded(object sender, BaseDataEventArgs e)
        {
            try
            {
                // Runs on the streaming protocol's thread and routes records by event type; other
                // event types are ignored.
                if (e is CalibDataEventArgs)
                {
                    this.PathRecords.Add(((CalibDataEventArgs)e).CalibChl);
                }

                if (e is FlowDataEventArgs)
                {
                    this.FlowRecords.Add(((FlowDataEventArgs)e).NewData);
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Hides the inherited Dispose with new, so it runs only when called through a
        /// ctlMeterReady reference. A call through Component or IDisposable reaches the designer's
        /// Dispose(bool) instead, which does not touch the meter.
        /// </summary>
        public new void Dispose()
        {
            if (this.meter != null)
            {
                this.meter.Dispose();
            }
            base.Dispose();
        }

        /// <summary>
        /// Designer timer, enabled, ticking every second on the UI thread; it blinks only while a
        /// run is active.
        /// </summary>
        private void tmrBusy_Tick(object sender, EventArgs e)
        {
            if (this.isBusy)
            {
                List<Control> labels = new List<Control>();
                labels.Add(lblLogin);
                labels.Add(lblLed);
                labels.Add(lblDataOverall);
                labels.Add(lblDataDisplay);
                labels.Add(lblDataP1);
                labels.Add(lblDataP2);
                labels.Add(lblDataP3);

                // Only labels already in one of the two blink colours are swapped, so green, red,
                // orange and grey labels are left alone.
                if (this.Light)
                {
                    labels.Where(a => a.BackColor == this.CurrentColor).ToList().ForEach(a => a.BackColor = this.alterColor);
                    this.Light = false;
                }
                else
                {
                    labels.Where(a => a.BackColor == this.alterColor).ToList().ForEach(a => a.BackColor = this.CurrentColor);
                    this.Light = true;
                }
            }
        }

        private void numericUpDown1_ValueChanged(object sender, EventArgs e)
        {

        }

        private void label4_Click(object sender, EventArgs e)
        {

        }

        private void lblDoPreajustment_Click(object sender, EventArgs e)
        {
            // Clicking the caption label toggles the button next to it; the flow-calibration
            // caption below does the same.
            this.cbxDoPreajdustment.Checked = !this.cbxDoPreajdustment.Checked;
        }

        private void duFlowCalibration_Click(object sender, EventArgs e)
        {
            this.cbDoFlowCalibration.Checked = !this.cbDoFlowCalibration.Checked;
        }

        private void cbxDoPreajdustment_CheckedChanged(object sender, EventArgs e)
        {
            // The button shows "V" when checked and "-" when not, and the flow-calibration button
            // below follows the same rule.
            if (this.cbxDoPreajdustment.Checked)
            {
                this.cbxDoPreajdustment.Text = "V";
            }
            else
            {
                this.cbxDoPreajdustment.Text = "-";
            }
        }

        private void cbDoFlowCalibration_CheckedChanged(object sender, EventArgs e)
        {
            if (this.cbDoFlowCalibration.Checked)
            {
                this.cbDoFlowCalibration.Text = "V";
            }
            else
            {
                this.cbDoFlowCalibration.Text = "-";
            }
        }

        private void ctlMeterReady_Load(object sender, EventArgs e)
        {

        }
    }
}
