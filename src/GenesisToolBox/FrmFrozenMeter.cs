/*
 * Runs a repeated register-write and measurement loop against several Genesis meters at once and
 * shows each meter's progress in its own progress bar. Loading the form reads the slot list from a
 * JSON file in the user's application data folder and fills a checked list. Pressing Start builds
 * a meter batch from the checked slots, parses two register lists from text boxes, and starts one
 * task per meter that logs in, runs the preparation list once and then runs the main list the
 * chosen number of times. A watcher task waits for all meter tasks, disposes the batch and clears
 * the shared requestStop flag, which is how the button asks running loops to end.
 */
using Jaltelio.Common.Utils.ByteArrayStyle;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisConfig;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisCore;
using Jaltelio.Common.Hardware.WaterMeter.WaterMeterCore;
using MiviZo.GenesisToolBox.Ctls;
using Jaltelio.Common.Utils.Logging;

namespace MiviZo.GenesisToolBox
{
    public partial class FrmFrozenMeter : Form
    {
        /// <summary>
        /// Replaced at the start of each run and disposed by the watcher task once every meter loop
        /// has returned.
        /// </summary>
        private MeterBatch _meterBatch = new MeterBatch("");
        /// <summary>
        /// Set by a Stop click on the UI thread, read by every meter task before each pass, and
        /// cleared by the watcher task in start.
        /// </summary>
        private bool requestStop = false;

        public FrmFrozenMeter()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The button text doubles as the run state: "Start" launches a run, "Stop" requests an
        /// end, and "Stopping" matches neither branch, so further clicks do nothing until the run
        /// finishes.
        /// </summary>
        private void btnStart_Click(object sender, EventArgs e)
        {
            if (btnStart.Text == "Stop")
            {
                btnStart.Text = "Stopping";
                requestStop = true;
                // Polls until the watcher task in start clears requestStop after every meter loop
                // has returned, and only then puts the button back to "Start".
                Task t = new Task(new Action(() =>
                {
                    while (requestStop)
                    {
                        System.Threading.Thread.Sleep(10);
                    }
                }));

                t.ContinueWith((a) =>
                {
                    // ContinueWith runs on a pool thread, so the button change is marshalled to
                    // the UI thread.
                    this.Invoke(new Action(() =>
                    {
                        btnStart.Text = "Start";
                    }));
                });

                t.Start();
            }
            else if (btnStart.Text == "Start")
            {
                btnStart.Text = "Stop";
                start();
            }
        }

        private void start()
        {
            _meterBatch = new MeterBatch("");

            for (int i = 0; i < clbSlots.Items.Count; i++)
            {
                if (clbSlots.GetItemChecked(i))
                {
                    var meter = new GenesisMeter();
                    // The checked list holds the int slot numbers added in FrmFrozenMeter_Load,
                    // which this cast relies on.
                    meter.SetupFromConfigFile((int)clbSlots.Items[i], false, true, cbxStreaming.Checked);
                    _meterBatch.AddMeter(meter);
                    meter.RequestProtocol.AdditionalRetryTimeoutMs = 100;
                }
            }
            // Each non-empty line has the form name=bytes:mode. The text before '=' becomes the
            // key, the text between '=' and ':' is parsed as bytes, and the text after the first
            // ':' is the mode, passed to WriteRegister as true only when it is "WR". A repeated
            // name makes Dictionary.Add throw and aborts the start.
            var regLoop = txtRegisterLoop.Text.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            var regPrep = txtRegister.Text.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            var reg = new System.Collections.Generic.Dictionary<string, Tuple<byte[], string>>();

            foreach (string parser in regLoop)
            {
                //GENESIS_COMPASS_SecessHwKey=00-00-00-08:WR"
                reg.Add(parser.Split('=')[0], new Tuple<byte[], string>(ByteStyler.Parse(parser.Split('=')[1].Split(':')[0], true), parser.Split(':')[1]));
            }
            var regPreps = new System.Collections.Generic.Dictionary<string, Tuple<byte[], string>>();

            foreach (string parser in regPrep)
            {
                //GENESIS_COMPASS_SecessHwKey=00-00-00-08:WR"
                regPreps.Add(parser.Split('=')[0], new Tuple<byte[], string>(ByteStyler.Parse(parser.Split('=')[1].Split(':')[0], true), parser.Split(':')[1]));
            }

            List<Task> MeterLoopList = new List<Task>();
            // These values are read once here on the UI thread and then captured by the meter
            // tasks.
            bool useStream = cbxStreaming.Checked;
            // Removes the label and bar pairs of the previous run, so addProgressLoop places rows
            // from the top again.
            groupBox2.Controls.Clear();
            int errorCount = (int)nudErros.Value;
            foreach (GenesisMeter item in _meterBatch.ListOfMeters)
            {
                // The bar is created on the UI thread before the task starts; the task only
                // changes it through Invoke in RunLoop.
                TextProgressBar updateCtls = addProgressLoop(item.Slot, (int)nudRep.Value);
                Task t = new Task(() =>
                {
                    // The preparation pass uses one iteration, no wait, no streaming and no
                    // progress bar, so it never touches the UI.
                    item.Login();
                    //preparation run
                    RunLoop(item, 1, 0, regPreps, false);
                    //eigentliche loop
                    RunLoop(item, (int)nudRep.Value, (int)nudTesttime.Value, reg, useStream, errorCount, updateCtls);
                });
                MeterLoopList.Add(t);
                t.Start();
            }
            // Runs off the UI thread so the form stays responsive while Task.WaitAll blocks.
            Task t2 = new Task(new Action(() =>
            {
                // The batch is released and the stop request cleared even when a meter's loop
                // threw.
                try
                {
                    Task.WaitAll(MeterLoopList.ToArray());
                }
                finally
                {
                    _meterBatch.Dispose();
                    requestStop = false;
                }
            }));

            t2.ContinueWith((a) =>
            {
                this.Invoke(new Action(() =>
                {
                    btnStart.Text = "Start";
                }));
            });

            t2.Start();
        }

        /// <summary>
        /// Counts passes down from loopCount to 1. Each pass writes every register in reg, records
        /// one result per write plus a false if the measurement step throws, and appends them to
        /// the LoopCount history. That history drives the meter-gone check and the progress text.
        /// requestStop is checked only at the start of a pass, so a running pass always finishes
        /// first.
        /// </summary>
        public void RunLoop(GenesisMeter _currentGenesis, int loopCount, int testtime, Dictionary<string, Tuple<byte[], string>> reg, bool useStreaming = true, int errorCount = 20, TextProgressBar ctls = null)
        {
            List<bool> LoopCount = new List<bool>();
            bool meterIsGoneMarker = false;
            int offset = 1;
            int errorsOnLastRows = 0;
            // Because i counts down, the pass number shown is loopCount - i + 1; with loopCount 5,
            // i = 5 is pass 1.
            for (int i = loopCount; i > 0; i--)
            {
                List<bool> results = new List<bool>();
                if (requestStop)
                    break;

                //set registerconfiguration
                foreach (var par in reg)
                {
                    results.Add(_currentGenesis.WriteRegister(par.Key, par.Value.Item1, true, par.Value.Item2 == "WR", CommunicationConfig.SkipRetryErrorCode));
                }

                if (results.Any(a => a == false))
                {
                    DebugMessage(_currentGenesis, loopCount, i, "Error on communcication ");
                }
                try
                {
                    if (useStreaming)
                    {
                        // Each meter's loop starts and stops its own measurement only.
                        _currentGenesis.StartMeasurement();
                        // The test time is split into a measuring half and an idle half; 3000 ms
                        // gives 1500 + 1500, and integer division drops an odd millisecond.
                        Thread.Sleep(testtime / 2);
                        _currentGenesis.StopMeasurement();
                        Thread.Sleep(testtime / 2);
                        var status = _currentGenesis.GetMeasurementState(0);
                    }
                    else
                    {
                        Thread.Sleep(testtime);
                    }
                }
                catch (Exception ex)
                {
                    DebugMessage(_currentGenesis, loopCount, i, "Error on Testing ");
                    results.Add(false);
                }


                bool allPassed = results.All(a => a);

                LoopCount.AddRange(results);

                // The window is the last errorCount entries, counted per register write rather
                // than per pass. The meter is marked gone only when every entry in it is false;
                // with errorCount 20, 19 failures still count as reachable. Messages are logged
                // only when the marker changes.
                if (LoopCount.Count > errorCount)
                {
                    errorsOnLastRows = LoopCount.GetRange(LoopCount.Count - errorCount, errorCount).Count(a => !a);
                    if (!(errorsOnLastRows < errorCount))
                    {
                        if (!meterIsGoneMarker)
                        {
                            DebugMessage(_currentGenesis, loopCount, i, "looks like meter is gone", true);
                        }
                        meterIsGoneMarker = true;
                    }
                    else
                    {
                        if (meterIsGoneMarker)
                        {
                            DebugMessage(_currentGenesis, loopCount, i, "meter is reachable again", true);
                        }
                        meterIsGoneMarker = false;
                    }
                }

                // offset starts at 1, so the first UI update happens on pass 2 and then every 100
                // passes: 102, 202 and so on.
                if (offset <= 0)
                {
                    offset = 100;

                    DebugMessage(_currentGenesis, loopCount, i, $"End with {results.Count(a => !a)} errors");
                    if (ctls != null)
                    {
                        this.Invoke(new Action(() =>
                        {
                            ctls.CustomText = string.Format("Loop {0}/{1}- Total Errors {2}- Errors on the last {3} rows:{4}", (loopCount - i + 1), loopCount, LoopCount.Count(a => !a), errorCount, errorsOnLastRows);
                            // Green marks the pass that reaches the bar's Maximum; the gone check
                            // below can still override the colours.
                            if ((loopCount - i + 1) == ctls.Maximum)
                            {
                                ctls.BackColor = Color.Gray;
                                ctls.ProgressColor = Color.Green;

                            }
                            if (meterIsGoneMarker)
                            {
                                ctls.BackColor = Color.Orange;
                                ctls.ProgressColor = Color.OrangeRed;

                            }
                            else
                            {
                                ctls.BackColor = Color.Gray;
                            }
                            ctls.Value = loopCount - i + 1;
                        }));
                    }
                }
                offset--;
            }
            // Runs after the loop ends, whether by finishing or by a stop request, and sets the
            // text and value to loopCount.
            if (ctls != null)
            {
                this.Invoke(new Action(() =>
                {
                    ctls.CustomText = string.Format("Loop {0}/{1}- Total Errors {2}- Errors on the last {3} rows:{4}", loopCount, loopCount, LoopCount.Count(a => !a), errorCount, errorsOnLastRows);

                    if ((loopCount + 1) >= ctls.Maximum)
                    {
                        ctls.BackColor = Color.Gray;
                        ctls.ProgressColor = Color.Green;

                    }
                    if (meterIsGoneMarker)
                    {
                        ctls.BackColor = Color.Orange;
                        ctls.ProgressColor = Color.OrangeRed;

                    }
                    else
                    {
                        ctls.BackColor = Color.Gray;
                    }
                    ctls.Value = loopCount;
                }));
            }
        }

        private void DebugMessage(GenesisMeter _currentGenesis, int loopCount, int currentLoop, string v, bool MBox = false)
        {
            // Prefixes the message with time, slot and the pass number computed the same way as in
            // RunLoop, then writes it to the meter's own log.
            v = $"{DateTime.Now.ToString("HH:mm:ss")} Slot{_currentGenesis.Slot} - Loop{loopCount - currentLoop + 1}/{loopCount} - {v}";
            _currentGenesis.WriteLog(v);
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
        }

        private void FrmFrozenMeter_Load(object sender, EventArgs e)
        {
            // Read from the per-user application data folder, so each Windows user has a separate
            // slot configuration.
            string ConfigFile = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Genesis", "SerialConfig.json");

            if (!System.IO.File.Exists(ConfigFile))
            {
                // Thrown from the Load handler, so the form never receives a slot list.
                throw new ApplicationException("Configuration file " + ConfigFile + " not found ");
            }
            using System.IO.StreamReader responsestream = new System.IO.StreamReader(ConfigFile);
            var array = JsonConvert.DeserializeObject<SlotConfig[]>(responsestream.ReadToEnd());
            clbSlots.Items.Clear();
            List<int> Slots = new List<int>();
            foreach (var item in array)
            {
                // Slots are added unchecked, in file order, as int items that start casts back.
                clbSlots.Items.Add(item.Slot, false);
            }
        }

        private void calcEndDate()
        {
            //nudtesttime in gerundet milliseekunden -> extra zeit dazu 2000 ms für den Reset
            decimal TimeInMilliseconds = nudRep.Value * (nudTesttime.Value + 2000);
            if (TimeInMilliseconds >= int.MaxValue)
            {
                lblEstDate.Text = "-";
                MessageBox.Show("you really think a software from kevin can run that long without a fatal crash? No way!");
            }
            else
            {
                lblEstDate.Text = DateTime.Now.AddMilliseconds((int)TimeInMilliseconds).ToString("dd.MM.yyyy HH:mm:ss");
            }
        }

        private void nudRep_ValueChanged(object sender, EventArgs e)
        {
            calcEndDate();
        }

        private void nudTesttime_ValueChanged(object sender, EventArgs e)
        {
            calcEndDate();
        }

        private TextProgressBar addProgressLoop(int slot = -1, int LoopsTodo = 100)
        {
            // Each row adds two controls, so Count / 2 is the number of rows already placed; the
            // first row sits at y 20 and the next at 55.
            var y = (groupBox2.Controls.Count / 2 * 35) + 20;
            TextProgressBar newProgressBar = new TextProgressBar();
            Label newLabel = new Label();

            // progressbar
            newProgressBar.Location = new Point(60, y);
            newProgressBar.Name = "proTotal";
            newProgressBar.Size = new Size(450, 30);
            newProgressBar.TabIndex = 1;
            newProgressBar.Maximum = LoopsTodo;
            newProgressBar.CustomText = "0/0";
            newProgressBar.VisualMode = ProgressBarDisplayMode.CustomText;

            //label
            newLabel.AutoSize = true;
            newLabel.Location = new Point(6, y + 8);
            newLabel.Name = "lblTotal";
            newLabel.Size = new Size(31, 13);
            newLabel.TabIndex = 3;
            // The default slot of -1 labels the row "Total" instead of a slot number.
            newLabel.Text = slot == -1 ? "Total" : string.Format("Slot {0}", slot);
            groupBox2.Controls.Add(newLabel);
            groupBox2.Controls.Add(newProgressBar);
            return newProgressBar;
        }
    }
}
