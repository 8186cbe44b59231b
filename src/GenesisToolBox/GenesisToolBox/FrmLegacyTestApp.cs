/*
 * Drives a batch of Genesis meters from a WinForms form through the PelmeZa ctlBatch and PreAdjWr
 * controls, reading the selectable slots from a SerialConfig.json file. Long calls (PrepareBatch,
 * PrepareMeters, StartMeasurement, StopMeasurement) run on thread-pool tasks, and their
 * ContinueWith continuations come back to the UI thread with Invoke. The buttons build up a
 * sequence: PrepareBatch creates controlBatch, AddMetersToControl adds the checked slots, then
 * Preparation, Start, SetBatchInfos, Stop and Store Calibration act on it. The startTime and
 * endTime fields, set by Start and Stop, link those steps to the elapsed-time and volume values.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.DataPackages.EventArguments;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.DataPackages.MeasurementRecords;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisConfig;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisCore;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisFile;
using Jaltelio.Common.Hardware.WaterMeter.WaterMeterCore;
using Jaltelio.Common.Metrology.Measurements;
using Jaltelio.Common.Utils.Logging;
using PelmeZa;

namespace GenesisToolBox
{
    public partial class FrmLegacyTestApp : Form
    {
        /// <summary>
        /// Lazy defers creating the NLog logger until the first Value access, which here only
        /// happens in the catch blocks and in the record-decoded handler.
        /// </summary>
        private static readonly Lazy<ILogger> Logger =
            new
                Lazy<ILogger>(() => Jaltelio.Common.Utils.Logging.NLogHelper.CreateOrGetLogger("GenesisToolBox"));

        /// <summary>
        /// These state flags are only set inside this form; the click handlers and their task
        /// continuations update them, and then call stateChanged.
        /// </summary>
        public bool isMeasurement { get; private set; }
        public bool isSlotSelect { get; private set; }
        public bool isInit { get; private set; }
        public bool isConnected { get; private set; }
        public bool isMeasurementStarted { get; private set; }
        public bool isCalibrationCalculated { get; private set; }
        public bool IsBusy { get; private set; }

        private void SetBusy(bool val, string action = "")
        {
            IsBusy = val;
            if (IsBusy)
            {
                this.Invoke(new Action(() =>
               {
               }));
            }
            else
            {
                this.Invoke(new Action(() =>
               {
               }));
            }

        }

        private void setProgress(String text)
        {
            this.Invoke(new Action(() =>
               {
               }));
        }

        private void stateChanged()
        {
            this.Invoke(new Action(() =>
          {
          }));
        }

        /// <summary>
        /// The login and disconnect helpers use this batch object; ctlBatch handles the measurement
        /// steps.
        /// </summary>
        private Jaltelio.Common.Hardware.WaterMeter.WaterMeterCore.MeterBatch mb = new MeterBatch("");
        private DataTable dt = new DataTable();

        /// <summary>
        /// Start sets startTime and clears endTime; Stop sets endTime; only a Start followed by a
        /// Stop gives both values, which the duration message and Store Calibration need.
        /// </summary>
        private DateTime? startTime = null;
        private DateTime? endTime = null;

        /// <summary>
        /// Fills the slot list from %AppData%\Genesis\SerialConfig.json, where each SlotConfig
        /// contributes its Slot number; a missing file aborts form construction with
        /// ApplicationException.
        /// </summary>
        public FrmLegacyTestApp()
        {
            InitializeComponent();
            string file = Path.Combine(
                          Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                          "Genesis", "SerialConfig.json");

            if (!File.Exists(file))
            {
                throw new ApplicationException("Configuration file " + file + " not found ");
            }
            // With `using var`, the reader is disposed when the constructor returns, after the
            // whole file has been read.
            using var jsonFile = new StreamReader(file);

            var slotConfigs = Newtonsoft.Json.JsonConvert.DeserializeObject<SlotConfig[]>(jsonFile.ReadToEnd());
            cblSlots.Items.Clear();
            List<int> sl = new List<int>();
            foreach (SlotConfig slotConfig in slotConfigs)
            {
                cblSlots.Items.Add(slotConfig.Slot);
                sl.Add(slotConfig.Slot);
            }
        }

        private void TestForm_Load(object sender, EventArgs e)
        {
            // Initialises the auto-detect control with 3 when the form loads.
            ctlAutoDetect1.Init(3);
        }

        /// <summary>
        /// The radio choice is stored in isMeasurement before the task starts. That way Start and
        /// Stop pick their busy text without reading the radio button again.
        /// </summary>
        private void btnInit_Click(object sender, EventArgs e)
        {

            if (rbMeasurement.Checked)
            {
                isMeasurement = true;
            }
            else
            {
                isMeasurement = false;
            }
            SetBusy(true, "Init");
            Task.Factory.StartNew(() =>
            {
                init();
            }).ContinueWith(a =>
            {
                this.Invoke(new Action(() =>
                {
                    this.Controls.Add(controlBatch);
                    controlBatch.Location = new Point(0, 200);
                    // Resizes the form to the batch control's width and its height plus 300,
                    // leaving room for the 200-pixel offset above it.
                    this.Size = new Size(controlBatch.Size.Width, controlBatch.Size.Height + 300);
                    SetBusy(false);
                    isInit = true;
                    isCalibrationCalculated = false;
                    stateChanged();
                }));
            });
        }

        /// <summary>
        /// Logs the meters of mb in on a background task, then marks the form connected.
        /// </summary>
        private void btnLogin_Click(object sender, EventArgs e)
        {
            SetBusy(true, "Connect");
            Task.Factory.StartNew(() =>
            {
                conntect();
            }).ContinueWith(a =>
            {
                this.Invoke(new Action(() =>
                {
                    SetBusy(false);
                    isConnected = true;
                    stateChanged();

                }));
            });
        }

        /// <summary>
        /// Removes all meters from mb in the background, then resets the init, calibration and
        /// connection flags together.
        /// </summary>
        private void btnDisconnect_Click(object sender, EventArgs e)
        {
            SetBusy(true, "Disconnect");
            Task.Factory.StartNew(() =>
            {
                disconnect();
            }).ContinueWith(a =>
            {
                this.Invoke(new Action(() =>
                {
                    SetBusy(false);
                    isInit = false;
                    isCalibrationCalculated = false;
                    isConnected = false;
                    stateChanged();

                }));
            });
        }

        private void btnMeasurementPreparation_Click(object sender, EventArgs e)
        {
            SetBusy(true, "Preparation");
            Task.Factory.StartNew(() =>
            {
                Preparation();
            }).ContinueWith(a =>
            {
                this.Invoke(new Action(() =>
                {
                    SetBusy(false);
                }));
            });

        }

        private void btnMeasurementStart_Click(object sender, EventArgs e)
        {
            if (isMeasurement)
            {
                SetBusy(true, "Start Measurement");
            }
            else
            {
                SetBusy(true, "Start Calibration");
            }
            // Clearing endTime keeps a Stop from an earlier run from pairing with this new start.
            startTime = DateTime.Now;
            endTime = null;
            Task.Factory.StartNew(() =>
            {
                StartMeasurement();
            }).ContinueWith(a =>
            {
                this.Invoke(new Action(() =>
                {

                }));
                SetBusy(false);
                isMeasurementStarted = true;
                stateChanged();
            });


        }

        /// <summary>
        /// TryParse always overwrites val, so the 0.23 initialiser never reaches SetBatchInfos.
        /// When parsing fails, val is 0 plus NextDouble()/100 from a Random seeded with 1, which
        /// gives the same value in [0, 0.01) on every click. Elapsed seconds since Start are sent,
        /// or 0 if Start was never pressed.
        /// </summary>
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            double val = 0.23;
            if (!double.TryParse(textBox1.Text, out val))
            {
                Random r = new Random(1);
                val += r.NextDouble() / 100.0;
            }
            double timeInS = 0;
            if (startTime.HasValue)
            {
                timeInS = (DateTime.Now - startTime.Value).TotalSeconds;
            }
            controlBatch?.SetBatchInfos(val, timeInS, 11, 5, 0, 20, "b", false);
        }

        private void btnMeasurementStop_Click(object sender, EventArgs e)
        {
            if (isMeasurement)
            {
                SetBusy(true, "Stop Measurement and wait for result");
            }
            else
            {
                SetBusy(true, "Stop Calibration and wait for result");
            }
            endTime = DateTime.Now;
            Task.Factory.StartNew(() =>
            {
                StopMeasurement();
            }).ContinueWith(a =>
            {
                this.Invoke(new Action(() =>
                {
                    SetBusy(false);
                    isMeasurementStarted = false;
                    stateChanged();

                    // diff is a TimeSpan formatted with its default ToString; a 90-second run
                    // shows "00:01:30.xxxxxxx" followed by S.
                    if (endTime.HasValue && startTime.HasValue)
                    {
                        var diff = endTime.Value - startTime.Value;
                        MessageBox.Show(string.Format("MeasurementBuffered rund for {0}S", diff));
                    }
                }));
            });
        }

        /// <summary>
        /// Clicking a row flips its check state. SetItemChecked raises ItemCheck itself, and the
        /// count is then taken again here after the change has been applied.
        /// </summary>
        private void cblSlots_SelectedIndexChanged(object sender, EventArgs e)
        {
            cblSlots.SetItemChecked(cblSlots.SelectedIndex, !cblSlots.GetItemChecked(cblSlots.SelectedIndex));
            isSlotSelect = cblSlots.CheckedItems.Count >= 1;
            stateChanged();
        }

        /// <summary>
        /// ItemCheck is raised before the new check state is stored, so CheckedItems.Count here
        /// reflects the state before this change; SelectedIndexChanged recounts afterward.
        /// </summary>
        private void cblSlots_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            isSlotSelect = cblSlots.CheckedItems.Count >= 1;
            stateChanged();
        }

        /// <summary>
        /// Creates the batch control on the calling task thread and prepares it, passing the
        /// Request checkbox as the first argument; any exception is only logged.
        /// </summary>
        private void init()
        {
            try
            {
                controlBatch = new PelmeZa.ctlBatch();
                controlBatch.PrepareBatch(cbRequest.Checked, true, true, false, "JustToCheckUpdate");
            }
            catch (Exception exc)
            {
                Logger.Value.Error(exc, exc.Message);
            }



        }

        private void conntect()
        {
            try
            {
                mb.MetersLogin();
            }
            catch (Exception exc)
            {
                Logger.Value.Error(exc, exc.Message);
            }
        }

        private void disconnect()
        {
            try
            {
                mb.RemoveAllMeters();
            }
            catch (Exception exc)
            {
                Logger.Value.Error(exc, exc.Message);
            }
        }

        /// <summary>
        /// The flag is refreshed from the radio button here. In Flow Calibration mode,
        /// !isMeasurement passes true as the sixth PrepareMeters argument.
        /// </summary>
        private void Preparation()
        {
            try
            {
                if (rbMeasurement.Checked)
                {
                    isMeasurement = true;
                }
                else
                {
                    isMeasurement = false;
                }
                controlBatch.PrepareMeters("50", 12, 1, 60, 1.7, !isMeasurement, true);
            }
            catch (Exception exc)
            {
                Logger.Value.Error(exc, exc.Message);
            }



        }

        private void StartMeasurement()
        {
            try
            {
                controlBatch.StartMeasurement();
            }
            catch (Exception exc)
            {
                Logger.Value.Error(exc, exc.Message);
            }
        }

        /// <summary>
        /// Stops the run and then requests results from the batch control with fixed arguments, all
        /// inside one try, so a failure in either call is only logged.
        /// </summary>
        private void StopMeasurement()
        {
            try
            {
                controlBatch.StopMeasurement();
                var dps=controlBatch.GetResults(1, 0, 10.0, 0.0);
                          
            }
            catch (Exception exc)
            {
                Logger.Value.Error(exc, exc.Message);
            }
        }

        /// <summary>
        /// Builds the batch control once, with fixed demonstration values, if no PrepareBatch has
        /// created it yet; later clicks do nothing.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (controlBatch == null)
            {
                controlBatch = new PelmeZa.ctlBatch();
                this.Controls.Add(controlBatch);
                controlBatch.Location = new Point(0, 200);
                this.Size = new Size(controlBatch.Size.Width, controlBatch.Size.Height + 300);
                controlBatch.MeterDn = "1";
                controlBatch.RefPulseValence = 2;
                controlBatch.PredictedQFlow = 3;
                controlBatch.PredictedTs = 60;
                controlBatch.RefError = 5;
                controlBatch.CurrentPulse = 6;
                controlBatch.CurrentRefVolume = 7;
                controlBatch.RemainingPulse = 8;
                controlBatch.Period = "9";
                controlBatch.RefFlowUncorrected = 11.5;
            }

        }

        /// <summary>
        /// Volume is elapsed hours times val. For example, text "36" and a 100-second run give
        /// 100/3600*36 = 1.0. Nothing is stored unless both Start and Stop have been pressed.
        /// </summary>
        private void btnStoreCal_Click(object sender, EventArgs e)
        {
            double val = 0.23;
            if (!double.TryParse(textBox1.Text, out val))
            {
                Random r = new Random(1);
                val += r.NextDouble() / 100.0;
            }
            double timeInS = 0;
            double volume = 0;
            if (startTime.HasValue && endTime.HasValue)
            {
                var diff = endTime.Value - startTime.Value;
                timeInS = diff.TotalSeconds;
                volume = timeInS / 3600 * val;
                controlBatch?.StartStoreCalibration(volume, timeInS);
            }
        }

        /// <summary>
        /// Each checked slot that parses as an integer is added with an id made of the slot number
        /// and "9991", so slot 3 becomes "39991"; other items are skipped.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            foreach (var val in cblSlots.CheckedItems)
            {
                int slot = 0;
                if (int.TryParse(val.ToString(), out slot))
                {
                    controlBatch?.AddMeter(slot.ToString() + "9991", slot);
                }
            }
        }

        private void btnshow_Click(object sender, EventArgs e)
        {
            controlBatch?.ShowTest();
        }

        /// <summary>
        /// Same lazy creation with demo values as button1_Click; this handler is the one attached
        /// to button1's Click.
        /// </summary>
        private void button1_Click_1(object sender, EventArgs e)
        {
            if (controlBatch == null)
            {
                controlBatch = new PelmeZa.ctlBatch();
                this.Controls.Add(controlBatch);
                controlBatch.Location = new Point(0, 200);
                this.Size = new Size(controlBatch.Size.Width, controlBatch.Size.Height + 300);
                controlBatch.MeterDn = "1";
                controlBatch.RefPulseValence = 2;
                controlBatch.PredictedQFlow = 3;
                controlBatch.PredictedTs = 60;
                controlBatch.RefError = 5;
                controlBatch.CurrentPulse = 6;
                controlBatch.CurrentRefVolume = 7;
                controlBatch.RemainingPulse = 8;
                controlBatch.Period = "9";
                controlBatch.RefFlowUncorrected = 11.5;
            }
        }

        /// <summary>
        /// Only CalibrationRecord events are logged, with the meter label, channel and temperature;
        /// all other decoded records are ignored.
        /// </summary>
        private void StreamingProtocolOnRecordIsDecoded(object sender, BaseDataEventArgs e, String meter)
        {
            object eventData = e.GetEventData();

            if (eventData is IMeasurementRecord)
            {
                if (eventData is CalibrationRecord)
                {
                    CalibrationRecord cr = (CalibrationRecord)eventData;
                    Logger.Value.Info(string.Format("Meter{0}; Channel: {1} ;  TemperatureDegC = {2}", meter, cr.Channel, cr.TemperatureDegC));

                }
              
            }
        }

        /// <summary>
        /// These two wrappers fix the meter label at "1" and "10" for the shared handler.
        /// </summary>
        private void StreamingProtocolOnRecordIsDecoded1(object sender, BaseDataEventArgs e)
        {
            StreamingProtocolOnRecordIsDecoded(sender, e,"1");
        }
        private void StreamingProtocolOnRecordIsDecoded10(object sender, BaseDataEventArgs e)
        {
            StreamingProtocolOnRecordIsDecoded(sender, e, "10");
        }

        /// <summary>
        /// Creates the preadjustment control once, prepares it and enables meter 1. A polling task
        /// is then started before StartAction, so it is already running when the action begins.
        /// </summary>
        private void btnPreadjustment_Click(object sender, EventArgs e)
        {
            if (controlPreAdjWr == null)
            {
                controlPreAdjWr = new PelmeZa.PreAdjWr();
                this.Controls.Add(controlPreAdjWr);
                controlPreAdjWr.Location = new Point(0, 200);
                this.Size = new Size(controlPreAdjWr.Size.Width, controlPreAdjWr.Size.Height + 300);

                controlPreAdjWr.PrepareActionAuto(3, 4, "de-DE", 50);
                controlPreAdjWr.EnableMeter(1, true, "srn 1");
                var pollingtask = new Task(() =>
                {
                    bool f = true;
                    // Loops on GetPollingAction until IsDone or IsOnError. DoFlush shows a message
                    // and then reports the flush done. Any other value polls again at once.
                    while (f) {
                        var val = controlPreAdjWr.GetPollingAction();
                        switch (val)
                        {
                            case PelmeZa.DataPackage.PollingAction.IsDone:
                                f = false;
                                MessageBox.Show("isDone");
                                break;
                            case PelmeZa.DataPackage.PollingAction.IsOnError:
                                f = false;
                                MessageBox.Show("IsOnError");
                                break;
                            case PelmeZa.DataPackage.PollingAction.DoFlush:
                                MessageBox.Show("Request flush");
                                controlPreAdjWr.SetFlushIsDone();
                                break;
                            default:
                                break;
                        }
                    
                    }
                });
                pollingtask.Start();
                controlPreAdjWr.StartAction();
            }
        }

        private void groupBox1_Enter(object sender, EventArgs e)
        {

        }

        private void btnCheckAll_Click(object sender, EventArgs e)
        {
            // Initialises the bench-ready check control with 6.
            ctlCheckTestBenchReady1.Init(6);
        }
    }
}
