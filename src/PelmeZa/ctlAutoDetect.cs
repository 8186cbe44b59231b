/*
 * Detects which meters sit in numbered test-bench slots and maps each meter's PCB id to a serial
 * number through a web service. Init fixes the slot numbers, and Start runs search on a background
 * task. The search sets up one GenesisMeter per slot from its configuration, reads all PCB ids in
 * parallel tasks and looks up each mapping. Results go into three arrays kept parallel to slots
 * and addressed through getSlotIndex; UpdateUi shows them in the grid, and the host reads them per
 * slot with GetSerialNumber and GetErrorText. The take button cancels a running search and marks
 * the control done, which the host sees through IsDone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisCore;
using Jaltelio.Common.Hardware.WaterMeter.WaterMeterCore;
using Jaltelio.Common.Utils.Logging;
using NLog;
using Jaltelio.Common.Logic.SoftwareAccessHelper;
using Newtonsoft.Json;
using Jaltelio.Common.CommonCore.Configuration;
using System.Runtime.InteropServices;
using System.Threading;

namespace PelmeZa
{
    /// <summary>
    /// A control that searches meters and looks for PCBIds
    /// </summary>
    [Guid("34DE1F5F-BC96-4A28-9ED3-87C1A3E00920")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(ICtlAutoDetect))]
    [ComVisible(true)]

    public partial class ctlAutoDetect : UserControl, ICtlAutoDetect
    {
        /// <summary>
        /// The exception, status and serial number arrays share their index with slots. search
        /// reallocates all three at its start, so every new search drops the earlier results.
        /// </summary>
        private Exception[] exs;
        private int[] slots;
        private string[] slotStatus;
        private string[] slotSerialNumbers;
        private NLog.ILogger _logger;
        /// <summary>
        /// Owns the meters of the current search. search disposes and replaces it, and it is null
        /// after a search completes.
        /// </summary>
        private MeterBatch batch = new MeterBatch("");
        /// <summary>
        /// Replaced on every Start, so cancelling one search from the take button does not cancel
        /// the next one.
        /// </summary>
        private CancellationTokenSource Stop = new CancellationTokenSource();
        /// <summary>
        /// True after the take button, or when Start is called while a search is still running.
        /// </summary>
        private Boolean isDone = false;

        public Boolean IsDone()
        {
            return isDone;
        }

        private Task searchTask = null;

        public ctlAutoDetect()
        {
            _logger = NLogHelper.CreateOrGetMultiLogger("ctlBatch", "", "Batch", "", "");

            _logger.Info("start construct ctlAutoDetect");
            InitializeComponent();


        }

        #region ICtlAutoDetect implemenatation

        public event EventHandler ErrorOnSlot;

        /// <summary>
        /// The message of the exception the slot's search ended with, String.Empty when there was
        /// none or the slot is unknown.
        /// </summary>
        public string GetErrorText(int Slot)
        {
            // The length check covers calls made after Init changed slots but before search
            // reallocated the arrays.
            var index = getSlotIndex(Slot);
            if (index == -1 || exs == null || exs.Length <= index || exs[index] == null)
                return String.Empty;
            return exs[index].Message;
        }

        /// <summary>
        /// Returns the serial number the mapping service gave for the slot; it is empty when no
        /// search ran, the PCB id was not read or no mapping was found.
        /// </summary>
        public string GetSerialNumber(int Slot)
        {
            var index = getSlotIndex(Slot);
            if (index == -1 || slotSerialNumbers == null || slotSerialNumbers.Length <= index || slotSerialNumbers[index] == null)
            {
                _logger.Info($"GetSerialNumber for slot {Slot} return Empty");
                return String.Empty;
            }
            _logger.Info($"GetSerialNumber for slot {Slot} return {slotSerialNumbers[index]}");
            return slotSerialNumbers[index];
        }
        /// <summary>
        /// Initializes the meters
        /// </summary>
        /// <param name="Slots">slots</param>
        public void Init(int Slots)
        {
            _logger.Info($"Init {Slots} Slots");
            // Slots are numbered from 1. Init(3) gives [1, 2, 3], so slot 2 has array index 1.
            slots = new int[Slots];
            for (int i = 0; i < Slots; i++)
            {
                slots[i] = i + 1;
            }
        }

        /// <summary>
        /// Starts detection
        /// </summary>
        public void Start()
        {
 
            // Only one search runs at a time; a new one starts only when none exists or the last
            // one has finished.
            if (searchTask == null || searchTask.IsCompleted)
            {
                Stop = new CancellationTokenSource();
                isDone = false;
                // Invoke needs the control's window handle and blocks until the UI thread has
                // disabled both buttons; search re-enables them at its end.
                this.Invoke((Action)(() => { btnSearch.Enabled = false; btnTake.Enabled = false; }));
                // The token is also passed to the task, so a task cancelled before it starts never
                // runs.
                searchTask = new Task(() => { search(Stop.Token); },Stop.Token);
                searchTask.Start();
            }

            else
            {
                // When called during a running search, no second search starts; the control is
                // marked done instead.
                isDone = true;
            }
        }

        #endregion

        #region private function


        /// <summary>
        /// Updates the ui.
        /// </summary>
        private void UpdateUi()
        {
            // Rows are built on the calling thread, and only the grid change is marshalled to the
            // UI thread. It expects Init and search to have set slots and the arrays.
            var rowsToInsert = new List<object[]>();
            foreach (var s in slots)
            {
                string status = slotStatus[getSlotIndex(s)];
                Exception ex = exs[getSlotIndex(s)];
                // An empty status shows as None, and a recorded exception appends [error]; for
                // example, status "detect 1234" with an error shows as "detect 1234[error]".
                if (string.IsNullOrEmpty(status))
                {
                    status = "None";
                }
                if (ex != null)
                {
                    status += "[error]";
                }
                rowsToInsert.Add(new object[] { s, status });
            }
            this.Invoke((Action)(() =>
            {
                dgvDetect.Rows.Clear();
                foreach (var item in rowsToInsert)
                {
                    dgvDetect.Rows.Add(item);
                }
            }));
        }
        private void btnSearch_Click(object sender, EventArgs e)
        {
            Start();
        }

        /// <summary>
        /// Returns index in slot to exs array
        /// </summary>
        /// <param name="Slot">Slot</param>
        /// <returns>array index</returns>
        private int getSlotIndex(int Slot)
        {
            // Before Init no slot is known.
            if (slots == null)
                return -1;
            // Linear search returning -1 for an unknown slot number. Callers that index the arrays
            // without checking pass only numbers taken from slots or from meters set up from them.
            int i = 0;
            foreach (var item in slots)
            {
                if (Slot == item)
                {
                    return i;
                }
                i++;
            }
            return -1;
        }

        /// <summary>
        /// Runs on the background task. Phase one sets up the meters one after another and records
        /// per-slot failures. Phase two reads the PCB ids of all set-up meters in parallel and
        /// waits for all of them before refreshing the grid and releasing the batch.
        /// </summary>
        private void search(CancellationToken cancellation)
        {
            _logger.Info("start search");
            if (slots == null)
            {
                _logger.Info("search was not initialized");
                // Thrown inside the task, so the caller of Start does not receive it; the task
                // ends faulted.
                throw new ApplicationException("Not Init");
            }

            exs = new Exception[slots.Length];
            slotStatus = new string[slots.Length];
            slotSerialNumbers = new string[slots.Length];
            
            List<Task> tasks = new List<Task>();

            // The previous batch is disposed before a new one replaces it.
            if (batch != null)
            {
                batch.Dispose();
            }

            batch = new MeterBatch("");
            //Create meters and verfiy their configuration.
            foreach (var s in slots)
            {
                try
                {
                    // Cancellation is checked only between slots, so a meter already being set up
                    // finishes first.
                    if (cancellation.IsCancellationRequested)
                    {
                        return;
                    }
                    GenesisMeter newMeter = new GenesisMeter();
                    _logger.Info($"Try to setup meter at slot {s}");
                    newMeter.SetupFromConfigFile(s, true);
                    batch.AddMeter(newMeter);
                }
                catch (Exception ex)
                {
                    slotStatus[getSlotIndex(s)] = "None";
                    exs[getSlotIndex(s)] = ex;
                    _logger.Error(ex, $"failed to setup slot setup task at slot {s}");
                }
            }

            // Shows setup failures before the slower PCB id reads start.
            UpdateUi();

            foreach (var meter in batch.ListOfMeters)
            {
                var searchSlot = meter as GenesisMeter;
                if (searchSlot != null)
                {
                    try
                    {
                        // Each task captures its own meter through searchSlot and catches its own
                        // exceptions, so a failing slot does not fault the WaitAll below.
                        Task newTask = new Task(() =>
                        {
                            try
                            {
                                if (cancellation.IsCancellationRequested)
                                {
                                    return;
                                }
                                SearchPcbId(searchSlot, searchSlot.Slot, cancellation);
                            }
                            catch (Exception ex)
                            {
                                _logger.Error(ex, $"failed to setup meter at slot {searchSlot.Slot}");
                                slotStatus[getSlotIndex(searchSlot.Slot)] = "None";
                                exs[getSlotIndex(searchSlot.Slot)] = ex;
                            }
                        });

                        tasks.Add(newTask);
                    }
                    catch (Exception ex)
                    {
                        slotStatus[getSlotIndex(searchSlot.Slot)] = "None";
                        exs[getSlotIndex(searchSlot.Slot)] = ex;
                        _logger.Error(ex, $"failed to start slot setup task at slot {searchSlot.Slot}");
                    }
                }
            } 
            // All tasks are created first and started together here, so slot reads run
            // concurrently, and each task writes only its own array index.
            tasks.ForEach((t) => t.Start());

            Task.WaitAll(tasks.ToArray());
            UpdateUi();
            // By now each SearchPcbId has removed its meter in its finally block; disposing here
            // releases the batch itself.
            batch.Dispose();
            batch = null;
            _logger.Info($"Batch is disposed");
            this.Invoke((Action)(() => { btnSearch.Enabled = true;btnTake.Enabled = true; }));
        }

        public delegate void OnSearchCompletedDelegate();

        private event OnSearchCompletedDelegate OnSearchCompleted;

        /// <summary>
        /// Asks the marriage service for the serial and order number of a PCB id and returns the
        /// first element of the JSON string array it answers with. An empty id, an empty answer or
        /// any error gives an empty string.
        /// </summary>
        private string GetPcbMapping(string pcbID)
        {

            if (string.IsNullOrEmpty(pcbID))
            {
                return "";
            }


            var searchUrlSrn = ServiceUrls.MarriageServiceUrl() + "GetSerialNumberAndOrderNumber?PcbId=" + pcbID;
            try
            {
                string responseQuery = LocalWebRequest.GetRequest(searchUrlSrn, 2000);
                if (!string.IsNullOrEmpty(responseQuery))
                {
                    var response = JsonConvert.DeserializeObject<string[]>(responseQuery);

                    return response[0];
                }

                return "";
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "failed to get pcb mapping for pcbid " + pcbID);
                return "";
            }
        }

        /// <summary>
        /// Reads the PCB id and then its mapping, writing the status and serial number for the
        /// slot. An empty id leaves the status null, which the grid shows as None. The meter is
        /// removed from the batch whether or not the read succeeds.
        /// </summary>
        private void SearchPcbId(GenesisMeter newTryMeter, int slot, CancellationToken cancellation)

        {
            try
            {
                if (cancellation.IsCancellationRequested)
                {
                    return;
                }
                string pcbId = newTryMeter.GetPcbId(12, 2);
                if (cancellation.IsCancellationRequested)
                {
                    return;
                }
                if (!string.IsNullOrEmpty(pcbId))
                {
                    slotStatus[getSlotIndex(slot)] = "detect " + pcbId;

                    string rf1 = GetPcbMapping(pcbId);
                    // For example, id X mapped to serial S gives status "found meter S" and serial
                    // S; without a mapping the status becomes "no mapping found for PCBId X" and
                    // no serial is stored.
                    if (!string.IsNullOrEmpty(rf1))
                    {
                        slotStatus[getSlotIndex(slot)] = "found meter " + rf1;
                        slotSerialNumbers[getSlotIndex(slot)] = rf1;
                    }
                    else
                    {
                        slotStatus[getSlotIndex(slot)] = "no mapping found for PCBId " + pcbId;
                    }
                }

            }
            catch (Exception ex)
            {
                _logger.Error(ex, $"failed to search pcbid at slot {slot}");
                exs[getSlotIndex(slot)] = ex;
            }
            finally
            {
                // Guarded because batch is null between searches.
                if (batch != null)
                {
                    batch.RemoveMeter(newTryMeter);
                }
            }
        }

        /// <summary>
        /// Brutally kills all resources
        /// </summary>
        public void Kill()
        {
            // Removes the meters before disposing the batch, then disposes the control itself.
            if (batch != null)
            {
                batch.RemoveAllMeters();
                batch.Dispose();
            }
            base.Dispose();
        }

        #endregion

        private void btnTake_Click(object sender, EventArgs e)
        {
            // Cancelling stops work only at the next token check, so Wait can block the UI thread
            // until running PCB id reads return.
            if (searchTask != null && (searchTask.Status == TaskStatus.Running || searchTask.Status == TaskStatus.WaitingToRun))
            {
                Stop.Cancel();
                searchTask.Wait();
            }
            searchTask?.Dispose();
            // Marks the control done for a host polling IsDone and raises OnSearchCompleted if it
            // has subscribers.
            isDone = true;
            if (OnSearchCompleted != null) OnSearchCompleted();
            if (batch != null) batch.Dispose();
            btnTake.Enabled = false;
        }

        private void dgvDetect_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        private void ctlAutoDetect_Load(object sender, EventArgs e)
        {

        }
    }
}
