/*
 * Drives a register workbench for one meter at a time. The Load handler fills the slot list from
 * SerialConfig.json, and Connect or getPcbId build a GenesisMeter for the chosen slot inside
 * _meterBatch. A successful connect loads every register into _dataTable, which the grid shows.
 * Register work then runs against _currentGenesis: read() and CompareFile fill the RawValue, Value
 * and RawValueFile columns, edits to RawValue are written back, and several buttons push fixed
 * register sequences or radio reset steps. Long operations run on pool tasks between SetBusy(true)
 * and SetBusy(false), report through SetProgress and reach controls through Invoke, while
 * timProgress animates the busy bar on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using global::Logic.ProductionToProductMapper.Cordonel;
using global::Jaltelio.Common.CommonCore.Configuration;
using global::Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisConfig;
using global::Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisCore;
using global::Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers;
using global::Jaltelio.Common.Hardware.WaterMeter.WaterMeterCore;
using static global::Jaltelio.Common.Logic.SoftwareAccessHelper.LocalWebRequest;
using global::Jaltelio.Common.Utils.Logging;
using NLog;

namespace MiviZo.GenesisToolBox
{
    public partial class FrmRegisterStore : Form
    {
        /// <summary>
        /// Static logger, created on first use and shared by every instance of the form; Connect
        /// and getPcbId write their caught exceptions to it.
        /// </summary>
        private static readonly Lazy<ILogger> Logger = new Lazy<ILogger>(() => NLogHelper.CreateOrGetLogger("GenesisToolBox"));

        /// <summary>
        /// Meter that every register action talks to. Only Connect and getPcbId create it; the
        /// connect continuation and the slot buttons then set it to the last logged-on meter found
        /// in the batch. It is null until one of these has run.
        /// </summary>
        private GenesisMeter _currentGenesis;
        /// <summary>
        /// PCB identifier of the current meter, set by Connect or getPcbId. Several handlers set it
        /// to an empty string before fetching it again, so a fetch that fails before the assignment
        /// leaves it empty.
        /// </summary>
        private string _currentPcbId;
        /// <summary>
        /// True between SetBusy(true) and SetBusy(false); the progress timer only moves the bar
        /// while it is set.
        /// </summary>
        public bool IsBusy { get; private set; }
        public int Slot = 0;
        /// <summary>
        /// Backing store for the grid. The constructor fixes its column order, and the grid binds
        /// to its DefaultView after a successful connect.
        /// </summary>
        DataTable _dataTable = new DataTable();
        /// <summary>
        /// Progress counters written by SetProgress and reset to null by SetBusy(false). While
        /// either is null or zero, the timer runs the bar as a looping animation instead of showing
        /// a ratio.
        /// </summary>
        private int? ProgressTotal = null;
        private int? ProgressCurrent = null;
        readonly ILogger logger = NLogHelper.CreateOrGetLogger("GenesisFwLogger");
        /// <summary>
        /// Snapshot built by read(): the PCB id, the creation time and one entry per checked
        /// register that could be read. storeCsv writes it out.
        /// </summary>
        private regStore regsToStore;

        /// <summary>
        /// Starting batch with an empty name. The Load handler replaces it with a new one, and
        /// FormClosing disposes whichever batch is current.
        /// </summary>
        private MeterBatch _meterBatch = new MeterBatch("");
        /// <summary>
        /// Register name lists used by selectPreset, filled once by loadPreSet from the
        /// constructor.
        /// </summary>
        List<string> preSetAmplTest = new List<string>();
        List<string> preSetTempCal = new List<string>();
        List<string> preSetZeroFlow = new List<string>();
        List<string> preSetFlowCalibration = new List<string>();
        List<string> preSetAllMeteorological = new List<string>();
        List<string> preSetDefault = new List<string>();

        /// <summary>
        /// Columns are added in a fixed order, and "Name" must stay first: WriteRegister and the
        /// cell click handler read the register name from cell index 0. The history button column
        /// added after connect comes after these, because the grid generates its columns in table
        /// order.
        /// </summary>
        public FrmRegisterStore()
        {
            InitializeComponent();
            _dataTable.Columns.Add("Name", typeof(string));
            _dataTable.Columns.Add("Type", typeof(string));
            _dataTable.Columns.Add("isChecked", typeof(bool));
            _dataTable.Columns.Add("RawValue", typeof(string));
            // RawValueFile holds the value taken from a compared file. The connect continuation
            // fills it with the meter's value and hides its column.
            _dataTable.Columns.Add("RawValueFile", typeof(string));
            _dataTable.Columns.Add("Value", typeof(string));           
            _dataTable.Columns.Add("Min", typeof(string));
            _dataTable.Columns.Add("Max", typeof(string));
            _dataTable.Columns.Add("Description", typeof(string));
            _dataTable.Columns.Add("Version", typeof(string));
            _dataTable.Columns.Add("IsAvailable", typeof(string));
            _dataTable.Columns.Add("Privilege", typeof(string));
            // Supplies the caption of the history button column through that column's
            // DataPropertyName.
            _dataTable.Columns.Add("btnHistoryText", typeof(string));
            // Runs once per form; a second call would append duplicates to every preset list.
            loadPreSet();
        }

        /// <summary>
        /// All control changes go through Invoke, so it can be called from a worker task or a
        /// continuation; Invoke waits until the UI thread has applied them. IsBusy itself is set on
        /// the calling thread before the UI update.
        /// </summary>
        private void SetBusy(bool val, string action = "")
        {
            IsBusy = val;
            if (IsBusy)
            {
                this.Invoke((Action)(() =>
                {
                    pnlBussy.Visible = true;
                    timProgress.Enabled = true;
                    lblAction.Text = action;
                }));

            }
            else
            {
                // Clearing the counters on the way out means the next busy phase starts with the
                // looping animation instead of a stale ratio.
                ProgressTotal = null;
                ProgressCurrent = null;
                this.Invoke((Action)(() =>
                {
                    pnlBussy.Visible = false;
                    timProgress.Enabled = false;
                    lblAction.Text = action;
                    lblProgress.Text = "";
                }));
            }
        }
        /// <summary>
        /// Stores total and current for the timer and shows the label as "text (current/total)".
        /// For example, SetProgress("Read Register X", 8, 3) shows "Read Register X (3/8)", and the
        /// next tick moves the bar to 38 percent.
        /// </summary>
        private void SetProgress(string text, int total = 0, int current = 0)
        {
            ProgressTotal = total;
            ProgressCurrent = current;
            this.Invoke((Action)(() =>
            {
                lblProgress.Text = string.Format("{0} ({1}/{2})", text, current, total);
            }));
        }

        /// <summary>
        /// This runs on the UI thread through the WinForms timer, while ProgressTotal and
        /// ProgressCurrent are written from worker tasks through SetProgress.
        /// </summary>
        private void TimeProgress_tick(object sender, EventArgs e)
        {
            if (IsBusy)
            {
                // Ratio mode needs both counters to be non-zero. For example, 3 of 8 gives 3 / 8 *
                // 100 = 37.5, which Math.Round rounds to the even value 38.
                if (ProgressTotal.HasValue && ProgressCurrent.HasValue && !ProgressTotal.Value.Equals(0) && !ProgressCurrent.Value.Equals(0))
                {
                    try
                    {
                        // If current exceeds total, the value goes over 100 and the progress bar
                        // rejects it with an exception; the empty catch then leaves the bar where
                        // it was.
                        probarBussy.Value = (int)Math.Round(ProgressCurrent.Value / (double)ProgressTotal.Value * 100, 0);
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    // Looping mode moves the bar one point per tick. At 100, the sum 101 exceeds
                    // the limit, so value is reset to 0 and the bar restarts at 1.
                    int value = probarBussy.Value;
                    if (value + 1 > 100)
                    {
                        value = 0;
                    }
                    probarBussy.Value = value + 1;
                }
            }
        }

        /// <summary>
        /// Acts only when the combo has a selected item whose text parses as an integer; otherwise
        /// the click does nothing. The connect runs on a pool task, so meter communication does not
        /// block the UI thread.
        /// </summary>
        private void btnConnect_Click(object sender, EventArgs e)
        {
            if (cbComSlot.SelectedItem != null)
            {
                int slotNR = 0;
                if (!string.IsNullOrEmpty(cbComSlot.SelectedItem.ToString()) && int.TryParse(cbComSlot.SelectedItem.ToString(), out slotNR))
                {
                    SetBusy(true, "Connect");
                    // ContinueWith without options runs after Connect whether it finished or
                    // threw. Connect catches its own exceptions, so the continuation always sees a
                    // completed task.
                    Task.Factory.StartNew(() => { Connect(slotNR); })
                    .ContinueWith((a) =>
                    {
                        // The continuation runs on a pool thread, so grid and label updates go
                        // through Invoke. Success requires a meter in the batch and every meter
                        // in it to be logged on.
                        this.Invoke((Action)(() =>
                        {
                            // Counts the logged-on meters. If the batch held several,
                            // _currentGenesis ends up as the last logged-on one in list order.
                            int count = 0;
                            foreach (var item in _meterBatch.ListOfMeters)
                            {
                                if (item is GenesisMeter)
                                {
                                    if (((GenesisMeter)item).IsLoggedOn)
                                    {
                                        count++;
                                        _currentGenesis = (GenesisMeter)item;
                                    }
                                }
                            }

                            // Count stays zero when setup failed and the meter never entered the
                            // batch, or when its login did not succeed. Both cases end in the red
                            // label.
                            if (count > 0 && count == _meterBatch.ListOfMeters.Count)
                            {
                                lblState.ForeColor = Color.Green;
                                lblState.Text = "Connected to PCB " + _currentPcbId;
                                // The table is rebuilt from the meter's register dictionary on
                                // every successful connect, so earlier reads, checks and file
                                // values are lost.
                                _dataTable.Rows.Clear();
                                MeterRegisters regList = new MeterRegisters();

                                foreach (var reg in _currentGenesis.GetRegistersDic())
                                {
                                    var newRow = _dataTable.NewRow();
                                    newRow["Name"] = reg.Key.GetIdent();
                                    newRow["Type"] = reg.Key.DataType.Name;
                                    newRow["isChecked"] = false;
                                    newRow["Value"] = "";
                                    // RawValue and RawValueFile both start with the dictionary
                                    // value for the register. Value stays empty until read() or
                                    // CompareFile fills it.
                                    newRow["RawValue"] = reg.Value;
                                    newRow["RawValueFile"] = reg.Value;
                                    newRow["Min"] = reg.Key.Minimum;
                                    newRow["Max"] = reg.Key.Maximum;
                                    newRow["Description"] = reg.Key.RegisterDetail.Description;
                                    // A missing bound shows as a dash. For example, First 3 with
                                    // no Last gives "from 3 to -".
                                    string fromstr = reg.Key.RegisterDetail.Version.First.HasValue ? reg.Key.RegisterDetail.Version.First.Value.ToString() : "-";
                                    string tostr = reg.Key.RegisterDetail.Version.Last.HasValue ? reg.Key.RegisterDetail.Version.Last.Value.ToString() : "-";
                                    newRow["Version"] = "from " + fromstr + " to " + tostr;
                                    newRow["IsAvailable"] = reg.Key.IsAvailable;
                                    // Only the level 8 privilege is shown, and read(), CompareFile
                                    // and the JSON check test the same level before reading.
                                    newRow["Privilege"] = reg.Key.RegisterDetail.Privilege.Lvl8.ToString();
                                    newRow["btnHistoryText"] = "View History";
                                    _dataTable.Rows.Add(newRow);
                                }
                                
                                registerGridView.DataSource = _dataTable.DefaultView;
                                // Sorting descending on isChecked puts the checked rows above the
                                // unchecked ones.
                                registerGridView.Columns["isChecked"].SortMode = DataGridViewColumnSortMode.Automatic;
                                registerGridView.Sort(registerGridView.Columns["isChecked"], ListSortDirection.Descending);
                                registerGridView.Columns["RawValueFile"].Visible = false;
                                
                                // The history button column is added on the first successful
                                // connect only.
                                DataGridViewButtonColumn btnHistory = new DataGridViewButtonColumn();
                                // DataPropertyName binds each button's caption to the row's
                                // btnHistoryText value, "View History".
                                btnHistory.Name = "btnHistory";
                                btnHistory.DataPropertyName = "btnHistoryText";
                                if (!registerGridView.Columns.Contains(btnHistory.Name))
                                    registerGridView.Columns.AddRange(btnHistory);
                            }
                            else
                            {
                                lblState.ForeColor = Color.Red;
                                lblState.Text = "Not Connected to PCB";
                            }

                        }));
                        // Called after the Invoke has returned, so the busy panel closes only once
                        // the grid has been filled.
                        SetBusy(false, "");

                    });
                }
            }
        }

        /// <summary>
        /// Reads the checked rows on a pool task; the continuation clears the busy state whether
        /// read() finished or threw.
        /// </summary>
        private void btnRead_Click(object sender, EventArgs e)
        {
            SetBusy(true, "read Registers");
            Task.Factory.StartNew(() => { read(); })
            .ContinueWith((a) =>
            {
                SetBusy(false, "");
            });
        }
        /// <summary>
        /// Uses the same busy and task pattern as btnRead_Click, around store().
        /// </summary>
        private void btnStore_Click(object sender, EventArgs e)
        {
            SetBusy(true, "Store to file");
            Task.Factory.StartNew(() => { store(); })
            .ContinueWith((a) =>
            {
                SetBusy(false, "");
            });

        }

        /// <summary>
        /// Lets the user pick one JSON file and passes its path to load() on a pool task.
        /// Cancelling the dialog starts nothing.
        /// </summary>
        private void btnFileToMeter_Click(object sender, EventArgs e)
        {
            OpenFileDialog op = new OpenFileDialog();
            op.Filter = "all JSON files (*.JSON)|*.JSON";
            op.Multiselect = false;
            if (op.ShowDialog() == DialogResult.OK)
            {
                SetBusy(true, "writing to meter");
                var filename = op.FileName;              
                Task.Factory.StartNew(() => { load(filename); })
                .ContinueWith((a) =>
                {
                    SetBusy(false, "");
                });
            }
        }

        /// <summary>
        /// Only edits in the RawValue column are written to the meter; edits elsewhere change just
        /// the table.
        /// </summary>
        private void registerGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (registerGridView.Columns[e.ColumnIndex].Name == "RawValue")
            {
                SetBusy(true, "writing register to meter");
                Task.Factory.StartNew(() => { WriteRegister(e); })
                .ContinueWith((a) =>
                {
                    SetBusy(false, "");
                });
            }
        }

        /// <summary>
        /// Parses the edited cell as dash-separated hex bytes, the format read() displays, and
        /// writes them under the register named in cell 0. It runs on a pool task started by
        /// CellEndEdit.
        /// </summary>
        private void WriteRegister(DataGridViewCellEventArgs e)
        {
            string valueText = registerGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
            string[] hexVal = valueText.Split('-');
            byte[] bytearr = new byte[hexVal.Length];
            for (int i = hexVal.Length - 1; i >= 0; i--)
            {
                // Convert.ToByte throws FormatException for text that is not hex and
                // OverflowException for a piece above FF. The task then faults, and the
                // continuation still clears the busy state.
                bytearr[i] = Convert.ToByte(hexVal[i], 16);
            }
            // Reversing undoes the display order used by read(). For example, the text
            // "00-00-27-10" parses to 00 00 27 10 and is sent as 10 27 00 00, the order the meter
            // returned.
            bytearr = bytearr.Reverse().ToArray();
            var reg = (string)registerGridView.Rows[e.RowIndex].Cells[0].Value;
            _currentGenesis.WriteRegister(reg, bytearr, true, true);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            _currentGenesis.Logout();
        }

        /// <summary>
        /// Builds the slot list from SerialConfig.json under "Genesis" in the roaming application
        /// data folder. Each SlotConfig entry adds its Slot number to the combo.
        /// </summary>
        private void frmRegisterStore_Load(object sender, EventArgs e)
        {
            _meterBatch = new MeterBatch("");
            var filepath = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Genesis", "SerialConfig.json");

            if (!File.Exists(filepath))
            {
                throw new ApplicationException("Configuration file " + filepath + " not found ");
            }
            // A missing file throws out of the Load handler.
            using var config = new StreamReader(filepath);

            var slotsConfigData = config.ReadToEnd();
            var slotConfig = Newtonsoft.Json.JsonConvert.DeserializeObject<SlotConfig[]>(slotsConfigData);
            cbComSlot.Items.Clear();
            var slotIntList = new List<int>();
            foreach (var item in slotConfig)
            {
                cbComSlot.Items.Add(item.Slot);
                slotIntList.Add(item.Slot);
            }
            // Selecting the first entry lets the slot buttons work without a manual choice. An
            // empty array leaves no selection, and every slot-based handler then does nothing.
            if (cbComSlot.Items.Count >= 1)
            {
                cbComSlot.SelectedItem = cbComSlot.Items[0];
            }            
        }

        /// <summary>
        /// Disposes the current batch when the form closes, whether or not a meter was ever
        /// connected.
        /// </summary>
        private void frmRegisterStore_FormClosing(object sender, FormClosingEventArgs e)
        {
            _meterBatch.Dispose();
        }

        /// <summary>
        /// Clears the batch and replaces it with one new meter configured for the slot. A setup
        /// failure is logged and keeps the meter out of the batch, but Login and the PcbId read are
        /// still attempted on it. Any later exception is logged by the outer catch, so callers
        /// never see Connect fail; they check IsLoggedOn on the batch's meters instead.
        /// </summary>
        private void Connect(int slotNR)
        {
            try
            {
                _meterBatch.RemoveAllMeters();
                _currentGenesis = new GenesisMeter();
                try
                {
                    _currentGenesis.SetupFromConfigFile(slotNR, true);
                    _currentGenesis.EnableAutoLogon();
                    _meterBatch.AddMeter(_currentGenesis);
                }
                catch (Exception ex)
                {
                    Logger.Value.Error(ex, string.Format("Slot #{0} failed: {1}", slotNR, ex.Message));
                }
                // Login runs after AddMeter, so the batch already holds the meter when the connect
                // continuation counts logged-on meters.
                _currentGenesis.Login();
                _currentPcbId = _currentGenesis.PcbId;
            }
            catch (Exception ex)
            {
                Logger.Value.Error(ex, ex.Message);
            }
        }

        /// <summary>
        /// Follows the same setup path as Connect but without auto logon or Login. It asks the
        /// meter for its PCB id with the arguments 12 and 2, and the new meter still replaces
        /// _currentGenesis and the batch contents.
        /// </summary>
        private void getPcbId(int slotNR)
        {
            try
            {
                _meterBatch.RemoveAllMeters();
                _currentGenesis = new GenesisMeter();
                try
                {
                    _currentGenesis.SetupFromConfigFile(slotNR, true);
                    _meterBatch.AddMeter(_currentGenesis);
                }
                catch (Exception ex)
                {
                    Logger.Value.Error(ex, string.Format("Slot #{0} failed: {1}", slotNR, ex.Message));
                }
                _currentPcbId = _currentGenesis.GetPcbId(12, 2);
            }
            catch (Exception ex)
            {
                Logger.Value.Error(ex, ex.Message);
            }
        }

        /// <summary>
        /// First unchecks every row, then checks rows by case. "All" checks each row, and each
        /// named preset checks the rows whose Name is in its list. "Own", "None" and any unknown
        /// text leave every row unchecked.
        /// </summary>
        private void selectPreset(string content)
        {
            foreach (var rowItem in _dataTable.Rows)
            {
                if (rowItem is DataRow)
                {
                    ((DataRow)rowItem)["isChecked"] = false;
                }
            }

            switch (content)
            {
                case "All":
                    foreach (var rowItem in _dataTable.Rows)
                    {
                        if (rowItem is DataRow)
                        {
                            ((DataRow)rowItem)["isChecked"] = true;
                        }
                    }
                    break;
                case "Ampl. Test":               
                    foreach (var rowItem in _dataTable.Rows)
                    {
                        if (rowItem is DataRow)
                        {
                            // Names are matched exactly with string.Equals, which is ordinal and
                            // case-sensitive.
                            if (preSetAmplTest.Any(p => p.Equals(((DataRow)rowItem)["Name"].ToString())))
                            {
                                ((DataRow)rowItem)["isChecked"] = true;
                            }
                            else
                            {
                                ((DataRow)rowItem)["isChecked"] = false;
                            }
                        }
                    }
                    break;
                case "Temp. Calibration":           
                    foreach (var rowItem in _dataTable.Rows)
                    {
                        if (rowItem is DataRow)
                        {
                            if (preSetTempCal.Any(p => p.Equals(((DataRow)rowItem)["Name"].ToString())))
                            {
                                ((DataRow)rowItem)["isChecked"] = true;
                            }
                            else
                            {
                                ((DataRow)rowItem)["isChecked"] = false;
                            }
                        }
                    }
                    break;
                case "Zero Flow":          
                    foreach (var rowItem in _dataTable.Rows)
                    {
                        if (rowItem is DataRow)
                        {
                            if (preSetZeroFlow.Any(p => p.Equals(((DataRow)rowItem)["Name"].ToString())))
                            {
                                ((DataRow)rowItem)["isChecked"] = true;
                            }
                            else
                            {
                                ((DataRow)rowItem)["isChecked"] = false;
                            }
                        }
                    }
                    break;
                case "Flow Calibration":                  
                    foreach (var rowItem in _dataTable.Rows)
                    {
                        if (rowItem is DataRow)
                        {
                            if (preSetFlowCalibration.Any(p => p.Equals(((DataRow)rowItem)["Name"].ToString())))
                            {
                                ((DataRow)rowItem)["isChecked"] = true;
                            }
                            else
                            {
                                ((DataRow)rowItem)["isChecked"] = false;
                            }
                        }
                    }
                    break;
                case "All Meteorological":          
                    foreach (var rowItem in _dataTable.Rows)
                    {
                        if (rowItem is DataRow)
                        {
                            if (preSetAllMeteorological.Any(p => p.Equals(((DataRow)rowItem)["Name"].ToString())))
                            {
                                ((DataRow)rowItem)["isChecked"] = true;
                            }
                            else
                            {
                                ((DataRow)rowItem)["isChecked"] = false;
                            }
                        }
                    }
                    break;
                case "Own":                 
                    foreach (var rowItem in _dataTable.Rows)
                    {
                        if (rowItem is DataRow)
                        {
                            ((DataRow)rowItem)["isChecked"] = false;
                        }
                    }
                    break;
                case "None":
                    foreach (var rowItem in _dataTable.Rows)
                    {
                        if (rowItem is DataRow)
                        {
                            ((DataRow)rowItem)["isChecked"] = false;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Reads each checked row from the meter, fills RawValue and Value in the table, and adds a
        /// regDefValue to a fresh regsToStore. The first loop only counts checked rows, so progress
        /// runs from "(1/n)" to "(n/n)".
        /// </summary>
        private void read()
        {
            regsToStore = new regStore() { PcbId = _currentPcbId, created = DateTimeOffset.Now, keyValues = new List<regDefValue>() };
            int max = 0;
            foreach (var rowItem in _dataTable.Rows)
            {
                if (rowItem is DataRow)
                {
                    if ((bool)((DataRow)rowItem)["isChecked"])
                    {
                        max++;
                    }
                }
            }
            int count = 0;
            foreach (var rowItem in _dataTable.Rows)
            {
                if (rowItem is DataRow)
                {
                    if ((bool)((DataRow)rowItem)["isChecked"])
                    {
                        var reg = ((DataRow)rowItem)["Name"].ToString();
                        // The register definitions are fetched again for every row and searched by
                        // the row's Name.
                        MeterRegisters regList = _currentGenesis.GetConfigRegistersDefinitions();
                        var regDef = regList.GetRegisterDefinitionByName(reg);
                        SetProgress("Read Register " + regDef.RegisterName, max, count + 1);
                        // Rows with no detail, or without R or RW access at level 8, are marked
                        // "No Access" and are not read.
                        if (regDef.RegisterDetail != null && (regDef.RegisterDetail.Privilege.Lvl8 == Access.R  || regDef.RegisterDetail.Privilege.Lvl8 == Access.RW))
                        {
                            try
                            {
                                byte[] returnvalue;
                                // String, Int64 and UInt64 registers are read with the length
                                // argument 12; every other type uses the ReadRegister default.
                                if (regDef.DataType == typeof(string) || regDef.DataType == typeof(Int64) || regDef.DataType == typeof(UInt64))
                                {
                                    returnvalue = _currentGenesis.ReadRegister(reg, 12);
                                }
                                else
                                {
                                    returnvalue = _currentGenesis.ReadRegister(reg);
                                }
                                // Display and storage use opposite byte orders. For example, bytes
                                // 10 27 00 00 from the meter show as "00-00-27-10" in RawValue,
                                // while regsToStore keeps "10-27-00-00". WriteRegister expects the
                                // first form, and CompareFile expects the second.
                                var list = returnvalue.ToList();
                                list.Reverse();
                                if (returnvalue != null)
                                {
                                    ((DataRow)rowItem)["RawValue"] =  BitConverter.ToString(list.ToArray());
                                    regsToStore.keyValues.Add(new regDefValue() { def = regDef, value = BitConverter.ToString(returnvalue) });
                                }
                                try
                                {
                                    // A conversion failure affects only the Value column. A failed
                                    // read instead sets Value to "error" and leaves RawValue as it
                                    // was.
                                    var returnvalueTxt = RegisterConverter.ConvertToText(returnvalue, regDef.DataType);
                                    ((DataRow)rowItem)["Value"] = returnvalueTxt;
                                }
                                catch (Exception)
                                {
                                    ((DataRow)rowItem)["Value"] = "not converted";
                                }
                            }
                            catch (Exception)
                            {
                                ((DataRow)rowItem)["Value"] = "error";
                            }
                        }
                        else
                        {
                            ((DataRow)rowItem)["RawValue"] = "No Access";
                            ((DataRow)rowItem)["Value"] = "";                        
                        }
                        // count advances only for checked rows, matching the max counted above.
                        count++;
                    }
                }
            }
        }

        /// <summary>
        /// Compares every table row with a JSON regStore file. For a row found in the file, it
        /// stores the file value in RawValueFile, reads the register again, and colours the
        /// RawValue and RawValueFile cells green on a match or red otherwise. Rows absent from the
        /// file are set to "Not in File" and are not read.
        /// </summary>
        private void CompareFile(string filename)
        {
            var redBackground = new DataGridViewCellStyle();
            redBackground.BackColor = Color.Red;
            redBackground.ForeColor = Color.Black;
            var greenBackground = new DataGridViewCellStyle();
            greenBackground.BackColor = Color.Green;
            greenBackground.ForeColor = Color.Black;
            // A total and current of zero put the bar into looping mode while the file is parsed.
            SetProgress("Read File " + filename, 0, 0);
            var filecontent = File.ReadAllText(filename);
            var registers = Newtonsoft.Json.JsonConvert.DeserializeObject<regStore>(filecontent);
            var count = 1;
            foreach (var rowItem in _dataTable.Rows)
            {
                if (rowItem is DataRow)
                {
                    SetProgress("Read file", registers.keyValues.Count, count);
                    var reg = ((DataRow)rowItem)["Name"].ToString();
                    MeterRegisters regList = _currentGenesis.GetConfigRegistersDefinitions();
                    var regDef = regList.GetRegisterDefinitionByName(reg);
                    // File entries are matched by RegisterName; if the name appears more than
                    // once, the first entry wins.
                    var fileRowItem = registers.keyValues.FirstOrDefault(f => f.def.RegisterName.Equals(regDef.RegisterName));
                    if (fileRowItem != null)
                    {
                        ((DataRow)rowItem)["RawValueFile"] = fileRowItem.value;
                        if (regDef.RegisterDetail.Privilege.Lvl8 == Access.R || regDef.RegisterDetail.Privilege.Lvl8 == Access.RW)
                        {
                            byte[] returnvalue;
                            if (regDef.DataType == typeof(string) || regDef.DataType == typeof(Int64) || regDef.DataType == typeof(UInt64))
                            {
                                returnvalue = _currentGenesis.ReadRegister(reg, 12);
                            }
                            else
                            {
                                returnvalue = _currentGenesis.ReadRegister(reg);
                            }
                            var list = returnvalue.ToList();
                            list.Reverse();

                            if (returnvalue != null)
                            {
                                ((DataRow)rowItem)["RawValue"] = BitConverter.ToString(list.ToArray());
                            }
                            try
                            {
                                var returnvalueTxt = RegisterConverter.ConvertToText(returnvalue, regDef.DataType);
                                ((DataRow)rowItem)["Value"] = returnvalueTxt;
                            }
                            catch (Exception)
                            {
                                ((DataRow)rowItem)["Value"] = "not converted";
                            }
                            DataGridViewCell rwmCell = null, fileCell = null;
                            // The grid row is found by scanning Name cells, because the sorted
                            // view can place it at a different position from the table row.
                            foreach (DataGridViewRow item in registerGridView.Rows)
                            {
                                if (item.Cells["Name"].Value.Equals(regDef.RegisterName))
                                {
                                    rwmCell = item.Cells["RawValue"];
                                    fileCell = item.Cells["RawValueFile"];
                                    break;
                                }
                            }
                            if (rwmCell != null && fileCell != null)
                            {
                                // Compares the meter-order string, the format read() stores in
                                // files, not the reversed text shown in RawValue.
                                if (BitConverter.ToString(returnvalue).Equals(fileRowItem.value))
                                {
                                    rwmCell.Style = greenBackground;
                                    fileCell.Style = greenBackground;
                                }
                                else
                                {
                                    rwmCell.Style = redBackground;
                                    fileCell.Style = redBackground;
                                }
                            }
                        }
                        else
                        {
                            ((DataRow)rowItem)["RawValue"] = "No Access";
                            ((DataRow)rowItem)["Value"] = "";                           
                        }
                        count++;
                    }
                    else
                    {
                        ((DataRow)rowItem)["RawValueFile"] = "Not in File";
                    }
                }
            }
        }
        /// <summary>
        /// Fills RawValueFile from a JSON regStore without reading the meter. Matched rows get the
        /// file value; all other rows get "Not in File".
        /// </summary>
        private void showFile(string filename)
        {
            SetProgress("Read File " + filename, 0, 0);
            var filecontent = File.ReadAllText(filename);
            var registers = Newtonsoft.Json.JsonConvert.DeserializeObject<regStore>(filecontent);
            var count = 1;
            foreach (var rowItem in _dataTable.Rows)
            {
                if (rowItem is DataRow)
                {                    
                    SetProgress("Compare file", registers.keyValues.Count, count);
                    var regDef = (RegisterDefinition)((DataRow)rowItem)["regDef"];
                    var fileRowItem = registers.keyValues.FirstOrDefault(f => f.def.RegisterName.Equals(regDef.RegisterName));
                    if (fileRowItem != null)
                    {
                        ((DataRow)rowItem)["RawValueFile"] = fileRowItem.value;
                    }
                    else
                    {
                        ((DataRow)rowItem)["RawValueFile"] = "Not in File";
                    }                    
                    count++;
                }
            }
        }
        private void load(string filename)
        {
        }

        private void store()
        {
        }

        /// <summary>
        /// Runs read() first, so the CSV holds only the checked registers that were read, in table
        /// order. Each line is "RegisterName;value" with the meter-order hex string, under a
        /// "name;value" header.
        /// </summary>
        private void storeCsv()
        {
            read();
            StringBuilder csv = new StringBuilder();
            var saveFileDialog = new SaveFileDialog();
            // The suggested name joins the PCB id and the snapshot date in yyyyMMdd form. For
            // example, PCB id "A1" gives "storePcbIdA1on", then the eight date digits and ".csv".
            saveFileDialog.FileName = "storePcbId" + regsToStore.PcbId + "on" + regsToStore.created.ToString("yyyyMMdd") + ".csv";
            csv.AppendLine("name;value");
            foreach (var item in regsToStore.keyValues)
            {
                csv.AppendLine(item.def.RegisterName + ";" + item.value);
            }
            // The dialog is shown through Invoke, so it opens on the UI thread even when storeCsv
            // runs on a worker. Cancelling it writes nothing.
            this.Invoke((Action)(() =>
            {
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    File.WriteAllText(saveFileDialog.FileName, csv.ToString());
                }
            }));

        }

        /// <summary>
        /// The order of steps matters. preSetAllMeteorological is built from the four specific
        /// lists before the defaults are appended to them, so each default register appears in it
        /// once. Only afterwards does every specific preset also gain the three default registers.
        /// </summary>
        private void loadPreSet()
        {
            preSetDefault.Add(Register.Genesisflow.SampleRate);
            preSetDefault.Add(Register.Genesisflow.LedMode);
            preSetDefault.Add(Register.Genesisflow.MeterSize);

            preSetAmplTest.Add(Register.Genesisflow.FirstHitUpdatePeriod);
            preSetAmplTest.Add(Register.Genesisflow.FirstHitShift);
            preSetAmplTest.Add(Register.Genesisflow.FirstHitPercent1);
            preSetAmplTest.Add(Register.Genesisflow.FirstHitPercent2);
            preSetAmplTest.Add(Register.Genesisflow.FirstHitPercent3);

            preSetTempCal.Add(Register.Genesisflow.ToFTempCalibrate);
            preSetTempCal.Add(Register.Genesisflow.ToFTempOffset1);
            preSetTempCal.Add(Register.Genesisflow.ToFTempOffset2);
            preSetTempCal.Add(Register.Genesisflow.ToFTempOffset3);

            preSetZeroFlow.Add(Register.Genesisflow.ZeroOffset1);
            preSetZeroFlow.Add(Register.Genesisflow.ZeroOffset2);
            preSetZeroFlow.Add(Register.Genesisflow.ZeroOffset3);

            preSetFlowCalibration.Add(Register.Genesisflow.CalFactor1);
            preSetFlowCalibration.Add(Register.Genesisflow.CalFactor2);
            preSetFlowCalibration.Add(Register.Genesisflow.CalFactor3);

            preSetAllMeteorological.AddRange(preSetAmplTest);
            preSetAllMeteorological.AddRange(preSetTempCal);
            preSetAllMeteorological.AddRange(preSetZeroFlow);
            preSetAllMeteorological.AddRange(preSetFlowCalibration);
            preSetAllMeteorological.AddRange(preSetDefault);

            preSetZeroFlow.AddRange(preSetDefault);
            preSetFlowCalibration.AddRange(preSetDefault);
            preSetTempCal.AddRange(preSetDefault);
            preSetAmplTest.AddRange(preSetDefault);

        }
        /// <summary>
        /// Fetches the PCB id on a pool task and shows it from the UI thread inside the
        /// continuation's Invoke. The id is cleared first, so a failed fetch shows an empty
        /// message.
        /// </summary>
        private void btnGetPCbID_Click(object sender, EventArgs e)
        {
            if (cbComSlot.SelectedItem != null)
            {
                int slotNR = 0;
                _currentPcbId = "";
                if (!string.IsNullOrEmpty(cbComSlot.SelectedItem.ToString()) && int.TryParse(cbComSlot.SelectedItem.ToString(), out slotNR))
                {
                    SetBusy(true, "GetPcbId");
                    Task.Factory.StartNew(() => { getPcbId(slotNR); })
                    .ContinueWith((a) =>
                    {
                        this.Invoke((Action)(() =>
                        {
                            MessageBox.Show(_currentPcbId);
                            SetBusy(false, "");
                        }));
                    });
                }
            }
        }

        /// <summary>
        /// Resets the EMPTY_PIPE alarm on the current meter, and does nothing when no meter exists.
        /// </summary>
        private void button1_Click_1(object sender, EventArgs e)
        {
            if (_currentGenesis != null)
            {
                _currentGenesis.ResetAlarm(Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisCore.GenesisMeter.Alarm.EMPTY_PIPE);
            }
        }

        /// <summary>
        /// Shows whether the current meter reports the EMPTY_PIPE alarm.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if (_currentGenesis != null)
            {
                MessageBox.Show(string.Format("Check alarm EMPTY_PIPE = {0}", _currentGenesis.HasAlarms(Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisCore.GenesisMeter.Alarm.EMPTY_PIPE)));
            }
        }

        /// <summary>
        /// Builds a text report with the PCB id, the UTC time, the core revision and every app
        /// sorted by AppId, and shows it in one message box.
        /// </summary>
        private void btnReadFwVersions_Click(object sender, EventArgs e)
        {
            if (_currentGenesis != null)
            {
                var infoList = new StringBuilder();
                infoList.AppendLine("PCBID: " + _currentGenesis.PcbId);
                infoList.AppendLine(string.Format("Date: {0}", DateTimeOffset.UtcNow));
                infoList.AppendLine("System Core Revision: " + _currentGenesis.CoreRevision);
                foreach (var prg in _currentGenesis.MeterAppListVersion.OrderBy(o => o.AppId))
                {
                    // Version is split by 100 into a major part and a two-digit minor part, so 205
                    // shows as "V: 2.05". The CRC prints as four hex digits, and AppId as two,
                    // such as 0x0F.
                    var versionString = prg.IsInstalled ? $"V: {(prg.Version / 100):D}.{prg.Version % 100:D2} - CRC: 0x{prg.Crc:X4}\t" : "Not installed\t\t";
                    infoList.AppendLine($"AppId: 0x{prg.AppId:X2} - {versionString} - AppName: {prg.AppName}");
                }
                MessageBox.Show(infoList.ToString());
            }
        }

        private void btnProgram_Click(object sender, EventArgs e)
        {
            if (_currentGenesis != null)
            {
                var array = new List<byte>();
                array.AddRange(new byte[] { 0x00, 0x00, 0x00, 0x00 });
                array.AddRange(new byte[] { 0x00, 0x00, 0x00, 0x00 });
                array.AddRange(new byte[] { 0x00, 0x00, 0x00, 0x00 });
                array.AddRange(new byte[] { 0x00, 0x00, 0x00, 0x00 });
                _currentGenesis.WriteRegister("SENSUSRADIO_EncryptionKey", array.ToArray());
            }
        }

        /// <summary>
        /// Pairs the register name with the boolean result of the write. The defaults wait for the
        /// result but skip the register check.
        /// </summary>
        public Tuple<string, bool> WriteRegisterAndCheck<T>(string reg, T value, bool waitForResult = true, bool checkRegister = false)
        {
            return new Tuple<string, bool>(reg, _currentGenesis.WriteRegister(reg, value, waitForResult, checkRegister));
        }
        /// <summary>
        /// Reads every register readable at level 8 and passes its bytes to
        /// RegisterCheck.CheckWrite, which returns a non-empty message for a failed check. Each
        /// failure shows its own box, and the summary reports success only when none failed.
        /// </summary>
        private void btnJsonCheck_Click(object sender, EventArgs e)
        {
            if (_currentGenesis != null)
            {
                var testSuccess = true;
                var regs = _currentGenesis.GetRegistersDic().Keys.ToList();
                foreach (var reg in regs)
                {
                    if (reg.RegisterDetail.Privilege.Lvl8 == Access.R || reg.RegisterDetail.Privilege.Lvl8 == Access.RW)
                    {
                        var readBack = _currentGenesis.ReadRegister(reg.GetIdent());
                        var test = Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers.RegisterCheck.CheckWrite(reg, readBack);
                        if (!string.IsNullOrEmpty(test))
                        {
                            MessageBox.Show(test);
                            testSuccess = false;
                        }
                    }
                }
                if (testSuccess)
                {
                    MessageBox.Show("Json Check Succeed!");
                }  else
                {
                    MessageBox.Show("Json Check Failed!"); ;
                }
            }
        }

        /// <summary>
        /// Applies a fixed set of writes in order on the UI thread. The sequence continues past a
        /// write that returns false.
        /// </summary>
        private void btnReadyForTestBench_Click(object sender, EventArgs e)
        {
            if (_currentGenesis != null)
            {
                WriteRegisterAndCheck("GENESISFLOW_LowFlowMaxPeriod", 3932160, true, true);
                _currentGenesis.ResetAlarm(Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisCore.GenesisMeter.Alarm.NO_FLOW);
                // Each byte array is sent in reverse of its listed order, so { 0, 0, 0, 0xFA }
                // goes out as FA 00 00 00.
                WriteRegisterAndCheck("GENESISFLOW_SealDisplay", new byte[] { 0, 0, 0, 0 }.Reverse().ToArray(), true, true);
                _currentGenesis.WriteRegister(Register.Genesisflow.SampleRate, (byte)10, true, true);
                _currentGenesis.WriteRegister(Register.Genesisflow.LedMode, 6, true, true);
                _currentGenesis.WriteRegister("GENESISFLOW_TriggerActive", 1);
                WriteRegisterAndCheck("GENESISFLOW_DisplayPow10", new byte[] { 0, 0, 0, 0xFA }.Reverse().ToArray(), true, true);
            }
        }

        /// <summary>
        /// Writes a fixed set of locale, pulse, flow and unit registers, each array reversed before
        /// sending. The writes sit between SealDisplay 0 at the start and SealDisplay 1 at the end,
        /// so the final write leaves it at 1.
        /// </summary>
        private void button1_Click_2(object sender, EventArgs e)
        {
            if (_currentGenesis != null)
            {

                WriteRegisterAndCheck("GENESISFLOW_SealDisplay", new byte[] { 0, 0, 0 ,0}.Reverse().ToArray(), true, true);
                WriteRegisterAndCheck("CUSTOMER_Locale", new byte[] { 0, 0, 0, 0x24 }.Reverse().ToArray(), true, true);
                WriteRegisterAndCheck("METROLOGYASST_PulseWeight", new byte[] { 0, 0, 0xE, 0xC9 }.Reverse().ToArray(), true, true);
                WriteRegisterAndCheck("METROLOGYASST_FlowPoint", new byte[] { 0, 0, 0,0 }.Reverse().ToArray(), true, true);
                WriteRegisterAndCheck("METROLOGYASST_TemperatureUnits", new byte[] { 0, 0, 0, 1 }.Reverse().ToArray(), true, true);
                WriteRegisterAndCheck("METROLOGYASST_FlowUnits", new byte[] { 0, 0, 0, 6 }.Reverse().ToArray(), true, true);
                WriteRegisterAndCheck("GENESISFLOW_DisplayUnits", new byte[] { 0, 0, 0, 2 }.Reverse().ToArray(), true, true);
                WriteRegisterAndCheck("GENESISFLOW_SealDisplay", new byte[] { 0, 0, 0, 1 }.Reverse().ToArray(), true, true);
            }
        }

        /// <summary>
        /// Writes the same registers as button1_Click_2 in the same order, with other values.
        /// Without a meter it returns at once.
        /// </summary>
        private void button2_Click_1(object sender, EventArgs e)
        {
            if (_currentGenesis == null)
                return;
            WriteRegisterAndCheck("GENESISFLOW_SealDisplay", new byte[] { 0, 0, 0, 0 }.Reverse().ToArray(), true, true);
            WriteRegisterAndCheck("CUSTOMER_Locale", new byte[] { 0, 0, 0, 0xD0 }.Reverse().ToArray(), true, true);
            WriteRegisterAndCheck("METROLOGYASST_PulseWeight", new byte[] { 0, 0, 0x3, 0xE8 }.Reverse().ToArray(), true, true);
            WriteRegisterAndCheck("METROLOGYASST_FlowPoint", new byte[] { 0, 0, 0,0x2 }.Reverse().ToArray(), true, true);
            WriteRegisterAndCheck("METROLOGYASST_TemperatureUnits", new byte[] { 0, 0, 0, 0 }.Reverse().ToArray(), true, true);
            WriteRegisterAndCheck("METROLOGYASST_FlowUnits", new byte[] { 0, 0, 0, 4 }.Reverse().ToArray(), true, true);
            WriteRegisterAndCheck("GENESISFLOW_DisplayUnits", new byte[] { 0, 0, 0, 0 }.Reverse().ToArray(), true, true);
            WriteRegisterAndCheck("GENESISFLOW_SealDisplay", new byte[] { 0, 0, 0, 1 }.Reverse().ToArray(), true, true);
        }

        /// <summary>
        /// Opens the multi-write dialog modally for a logged-on meter, passing the meter and its
        /// register dictionary.
        /// </summary>
        private void btn_MultiReadWrite_Click(object sender, EventArgs e)
        {
            if (_currentGenesis != null && _currentGenesis.IsLoggedOn)
            {
                FrmMultiWrite dialog = new FrmMultiWrite(_currentGenesis, _currentGenesis.GetRegistersDic());
                dialog.ShowDialog();                         
            }
        }

        private void btnHistory_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Reacts only to clicks on a button column, outside the header row (RowIndex -1) and the
        /// first column. The register is found by comparing each key's ident with the row's Name in
        /// cell 0. The history dialog opens modally at the mouse position.
        /// </summary>
        private void registerGridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            var btn = registerGridView.Columns[e.ColumnIndex] as DataGridViewButtonColumn;
            if (e.ColumnIndex > 0 && e.RowIndex >= 0 && btn!=null) {

                if (_currentGenesis != null && _currentGenesis.IsLoggedOn)
                {
                    var regdef = (string)registerGridView.Rows[e.RowIndex].Cells[0].Value;
                    var selRegDef = _currentGenesis.GetRegistersDic().FirstOrDefault(f=>f.Key.GetIdent()==regdef);
                    if (selRegDef.Key!=null) {
                       
                        FrmRegisterHistory dialog = new FrmRegisterHistory(_currentGenesis.PcbId,selRegDef.Key);
                        dialog.SetDesktopLocation(Cursor.Position.X, Cursor.Position.Y);
                        dialog.ShowDialog();
                    }
                }
            }
        }

        /// <summary>
        /// Clicking the connection label checks every row.
        /// </summary>
        private void lblState_Click(object sender, EventArgs e)
        {
            selectPreset("All");
        }

        private void button1_Click_3(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs synchronously on the UI thread. It connects to the selected slot again, replacing
        /// the current meter, then writes a fixed pulse, sample rate and LED configuration to the
        /// first logged-on meter. The button is yellow while working, green on success, and red
        /// when no meter logged on or a write threw; in the second case the exception message is
        /// shown first.
        /// </summary>
        private void button2_Click_2(object sender, EventArgs e)
        {
            if (cbComSlot.SelectedItem != null)
            {
                int slotNR = 0;
                if (!string.IsNullOrEmpty(cbComSlot.SelectedItem.ToString()) && int.TryParse(cbComSlot.SelectedItem.ToString(), out slotNR))
                {
                    button2.BackColor = Color.Yellow;
                    try
                    {

                        Connect(slotNR);
                        foreach (var item in _meterBatch.ListOfMeters)
                        {
                            if (item is GenesisMeter)
                            {
                                if (((GenesisMeter)item).IsLoggedOn)
                                {
                                    _currentGenesis = (GenesisMeter)item;
                                    _currentGenesis.WriteRegister("METROLOGYASST_PulseMode", 1);
                                    _currentGenesis.WriteRegister("METROLOGYASST_PulseWeight", 32000);
                                    _currentGenesis.WriteRegister("METROLOGYASST_PulseLength", 8);
                                    _currentGenesis.WriteRegister("GENESISFLOW_SampleRate", 2);
                                    _currentGenesis.WriteRegister("GENESISFLOW_LedMode", 0);
                                    _currentGenesis.WriteRegister("GENESISFLOW_TriggerActive", 1);

                                    button2.BackColor = Color.Green;
                                    return;
                                }
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                    button2.BackColor = Color.Red;
                }
            }
        }

        /// <summary>
        /// Runs synchronously on the UI thread, with the same yellow, green and red scheme as
        /// button2_Click_2. It connects to the selected slot and, on the first logged-on meter,
        /// writes SealDisplay 0, a fixed clamp warning value and the calendar seconds. It then
        /// updates TriggerIdle or the LCD text.
        /// </summary>
        private void button1_Click_4(object sender, EventArgs e)
        {
            if (cbComSlot.SelectedItem != null)
            {
                int slotNR = 0;
                if (!string.IsNullOrEmpty(cbComSlot.SelectedItem.ToString()) && int.TryParse(cbComSlot.SelectedItem.ToString(), out slotNR))
                {
                    button1.BackColor = Color.Yellow;
                    try
                    {

                        Connect(slotNR);
                        TimeSpan diff = DateTimeOffset.UtcNow - new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);
                        foreach (var item in _meterBatch.ListOfMeters)
                        {
                            if (item is GenesisMeter)
                            {
                                if (((GenesisMeter)item).IsLoggedOn)
                                {
                                    _currentGenesis = (GenesisMeter)item;

                                    _currentGenesis.WriteRegister("GENESISFLOW_SealDisplay", 0x0);
                                    _currentGenesis.WriteRegister("POWERMON_WarnFromClamp", 473040000U);
                                    // The seconds are counted from the fixed UTC epoch above.
                                    // Convert.ToInt32 rounds them to the nearest whole number and
                                    // throws OverflowException beyond the Int32 range; the catch
                                    // reports that before the button turns red.
                                    _currentGenesis.WriteRegister("SYSTEM_CalendarSeconds", Convert.ToInt32(diff.TotalSeconds));
                                    var idleReg = _currentGenesis.ReadRegister(Register.Genesisflow.TriggerIdle);
                                    // This branch needs at least two bytes in the reply. When the
                                    // second byte is 0x12, the first byte is incremented and
                                    // written back followed by two zero bytes.
                                    if (idleReg[1] == 0x12)
                                    {
                                        var nextCurrentId = idleReg[0] + 1;
                                        // For example, a reply starting 05 12 is written back as
                                        // 06 12 00 00. A first byte of FF wraps to 00 through the
                                        // byte cast.
                                        var newReg = new byte[] { (byte)nextCurrentId, idleReg[1], 0x00, 0x00 };
                                        _currentGenesis.WriteRegister(Register.Genesisflow.TriggerIdle, newReg);
                                    }
                                    else
                                    {
                                        _currentGenesis.SetLcdText(false, new byte[] { 0x12 , 0x35 });
                                    }
                                    button1.BackColor = Color.Green;
                                    return;
                                }
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                    button1.BackColor = Color.Red;
                }
            }
        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Does not connect. It walks the existing batch and calls StoreAllApps on each logged-on
        /// meter until one returns true, which turns the button green. The button ends red when no
        /// meter is logged on, none succeeded, or one threw.
        /// </summary>
        private void btnStoreAll_Click(object sender, EventArgs e)
        {
            if (cbComSlot.SelectedItem != null)
            {
                int slotNR = 0;
                if (!string.IsNullOrEmpty(cbComSlot.SelectedItem.ToString()) && int.TryParse(cbComSlot.SelectedItem.ToString(), out slotNR))
                {
                    btnStoreAll.BackColor = Color.Yellow;
                    try
                    {
                        foreach (var item in _meterBatch.ListOfMeters)
                        {
                            if (item is GenesisMeter)
                            {
                                if (((GenesisMeter)item).IsLoggedOn)
                                {
                                    _currentGenesis = (GenesisMeter)item;
                                    var success = _currentGenesis.StoreAllApps();
                                    if (success)
                                    {
                                        btnStoreAll.BackColor = Color.Green;
                                        return;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                    btnStoreAll.BackColor = Color.Red;

                }
            }
        }

        /// <summary>
        /// Runs on each timer1 tick. It connects to the selected slot, reads the reboot count and
        /// the battery quantity, and shows the reboot count's first byte on the LCD. Green means a
        /// logged-on meter was handled, gray means none was logged on, and red means an exception
        /// was thrown.
        /// </summary>
        private void bn()
        {
            if (cbComSlot.SelectedItem != null)
            {
                int slotNR = 0;
                if (!string.IsNullOrEmpty(cbComSlot.SelectedItem.ToString()) && int.TryParse(cbComSlot.SelectedItem.ToString(), out slotNR))
                {
                    // timer1 is stopped while the work runs and restarted on each path out. The
                    // next run therefore comes one full interval, 5000 ms in the designer, after
                    // this one ends, however long the connect takes.
                    timer1.Enabled = false;
                    button3.BackColor = Color.Yellow;
                    try
                    {

                        Connect(slotNR);
                        foreach (var item in _meterBatch.ListOfMeters)
                        {
                            if (item is GenesisMeter)
                            {
                                if (((GenesisMeter)item).IsLoggedOn)
                                {
                                    _currentGenesis = (GenesisMeter)item;

                                    var cnt = _currentGenesis.ReadRegister("CUSTOMER_RebootCount");
                                    var bat = _currentGenesis.ReadRegister("POWERMON_BatteryQuantity");
                                    _currentGenesis.SetLcdText(false, new byte[] { 0xAC, cnt[0] });
                                    button3.BackColor = Color.Green;
                                    timer1.Enabled = true;

                                    return;
                                }
                            }
                        }

                    }
                    catch (Exception)
                    {
                        timer1.Enabled = true;
                        button3.BackColor = Color.Red;
                        return;
                    }
                    timer1.Enabled = true;
                    button3.BackColor = Color.Gray;
                }
                else
                {

                }
            }
        }

        /// <summary>
        /// Reports the current meter's app versions to the process-state service. The list holds
        /// every app with its version string and a flag that is false only for AppId 0x0F, plus the
        /// core revision under AppId -1.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            var apps = new List<CordonelAppVersion>();
            foreach (var item in _currentGenesis.MeterAppListVersion)
            {
                apps.Add(new CordonelAppVersion(item.AppId, item.StrVersion, item.AppId != 0x0F));
            }

            apps.Add(new CordonelAppVersion(-1, _currentGenesis.CoreRevision, false));
            // The PCB id, the progress name "toolbox" and this assembly's version go into the
            // query string; the list is passed as the request body argument.
            var url = $"{ServiceUrls.MeterProcessStateUrl()}SetCordonelProgress?PcbId={_currentGenesis.PcbId}&ProgressName=toolbox&version={Assembly.GetExecutingAssembly().GetName().Version}";
            var resultCordonel = PostRequest(url, null, apps, null);
        }

        /// <summary>
        /// Each tick runs bn, which stops and restarts the timer itself.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            bn();
        }

        /// <summary>
        /// On a pool task, fetches the PCB id, queries the final-check service for the possible
        /// radio lengths for that id, and shows the reply. The continuation then shows the PCB id
        /// on the UI thread and clears the busy state.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            if (cbComSlot.SelectedItem != null)
            {
                int slotNR = 0;
                _currentPcbId = "";
                if (!string.IsNullOrEmpty(cbComSlot.SelectedItem.ToString()) && int.TryParse(cbComSlot.SelectedItem.ToString(), out slotNR))
                {
                    SetBusy(true, "GetPcbId");
                    Task.Factory.StartNew(() =>
                    {
                        getPcbId(slotNR);
                        var fromserver = GetRequest(ServiceUrls.GenesisFinalCheckServiceUrl() + "GetPossibleRadioLengths?CheckPcbId=" + _currentPcbId, 15000, null, false);
                        MessageBox.Show(fromserver);
                    })
                    .ContinueWith((a) =>
                    {
                        this.Invoke((Action)(() =>
                        {
                            MessageBox.Show(_currentPcbId);
                            SetBusy(false, "");
                        }));
                    });
                }
            }
        }

        /// <summary>
        /// Works on the current meter without connecting. It first stores all apps, then writes the
        /// radio system state and both alarm masks. It logs out, waits, logs in and reads the
        /// values back. A failed store or any exception gives black.
        /// </summary>
        private void button5_Click(object sender, EventArgs e)
        {
            if (cbComSlot.SelectedItem != null)
            {
                int slotNR = 0;
                _currentPcbId = "";
                button5.BackColor = Color.Yellow;
                if (!string.IsNullOrEmpty(cbComSlot.SelectedItem.ToString()) && int.TryParse(cbComSlot.SelectedItem.ToString(), out slotNR))
                {
                    SetBusy(true, "ResetRadio");
                    Task.Factory.StartNew(() =>
                    {
                        if (_currentGenesis.StoreAllApps())
                        {
                            try
                            {
                                var res = new List<bool>();
                                res.Add(_currentGenesis.WriteRegister("SENSUSRADIO_SystemState", 0x01));
                                res.Add(_currentGenesis.WriteRegister("SENSUSRADIO_MainAlarmMask", 0));
                                res.Add(_currentGenesis.WriteRegister("SENSUSRADIO_ExtendedAlarmMask", 0));
                                res.Add(_currentGenesis.WriteRegister("SENSUSRADIO_SystemState", 0xff));
                                _currentGenesis.Logout();
                                // The five-second sleep blocks only the pool thread running this
                                // task; the UI stays responsive.
                                Thread.Sleep(5 * 1000);
                                _currentGenesis.Login();
                                var stateReg = _currentGenesis.ReadRegister("SENSUSRADIO_SystemState");
                                var alarmreg = _currentGenesis.ReadRegister("SENSUSRADIO_MainAlarmMask");
                                var alarmextreg= _currentGenesis.ReadRegister("SENSUSRADIO_ExtendedAlarmMask");
                                // Green requires every write to return true, the state's first
                                // byte to be 0x02, and the main alarm mask's first byte to be
                                // non-zero. Any other result is red.
                                if ((stateReg[0]==0x02) && res.All(a=>a) && (alarmreg[0]!=0x00)) {
                                    return Color.Green;
                                }
                                return Color.Red;
                            }
                            catch (Exception)
                            {
                                return Color.Black;
                            }
                        }
                        else
                            return Color.Black;
                    })
                    .ContinueWith((Task<Color> antecedent) =>
                    {
                        // This continuation runs on a pool thread, so the colour goes through
                        // Invoke; a store that throws, or no meter, shows black too.
                        this.Invoke((Action)(() => button5.BackColor = antecedent.IsFaulted ? Color.Black : antecedent.Result));
                        SetBusy(false, "");
                    });
                }
            }
        }

        /// <summary>
        /// Same steps and colours as button5_Click, except for an extra five-second pause between
        /// the writes and the logout. The read-back therefore starts about ten seconds after the
        /// last write.
        /// </summary>
        private void button7_Click(object sender, EventArgs e)
        {
            if (cbComSlot.SelectedItem != null)
            {
                int slotNR = 0;
                _currentPcbId = "";
                button7.BackColor = Color.Yellow;
                if (!string.IsNullOrEmpty(cbComSlot.SelectedItem.ToString()) && int.TryParse(cbComSlot.SelectedItem.ToString(), out slotNR))
                {
                    SetBusy(true, "ResetRadio");
                    Task.Factory.StartNew(() =>
                    {
                        if (_currentGenesis.StoreAllApps())
                        {
                            try
                            {                               
                                var res = new List<bool>();
                                res.Add(_currentGenesis.WriteRegister("SENSUSRADIO_SystemState", 0x01));
                                res.Add(_currentGenesis.WriteRegister("SENSUSRADIO_MainAlarmMask", 0));
                                res.Add(_currentGenesis.WriteRegister("SENSUSRADIO_ExtendedAlarmMask", 0));
                                res.Add(_currentGenesis.WriteRegister("SENSUSRADIO_SystemState", 0xff));

                                Thread.Sleep(5 * 1000);
                                _currentGenesis.Logout();
                                Thread.Sleep(5 * 1000);
                                _currentGenesis.Login();
                                var stateReg = _currentGenesis.ReadRegister("SENSUSRADIO_SystemState");
                                var alarmreg = _currentGenesis.ReadRegister("SENSUSRADIO_MainAlarmMask");
                                var alarmextreg = _currentGenesis.ReadRegister("SENSUSRADIO_ExtendedAlarmMask");
                                if ((stateReg[0] == 0x02) && res.All(a => a) && (alarmreg[0] != 0x00))
                                {
                                    return Color.Green;
                                }
                                return Color.Red;
                            }
                            catch (Exception)
                            {
                                return Color.Black;
                            }
                        }
                        else
                            return Color.Black;
                    })
                    .ContinueWith((Task<Color> antecedent) =>
                    {
                        // Result is read only when the task did not fault, because reading Result
                        // on a faulted task rethrows its exception.
                        this.Invoke((Action)(() => button7.BackColor = antecedent.IsFaulted ? Color.Black : antecedent.Result));
                        SetBusy(false, "");
                    });
                }
            }
        }

        /// <summary>
        /// Runs the button2_Click_1 write sequence ten times in a row on the UI thread; that
        /// handler never reads its EventArgs, so passing null is harmless.
        /// </summary>
        private void button6_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < 10; i++)
                button2_Click_1(this, null);
        }

        /// <summary>
        /// Snapshot shape filled by read(), written by storeCsv, and deserialized from JSON by
        /// CompareFile and showFile.
        /// </summary>
        public class regStore
        {
            public string PcbId;
            public DateTimeOffset created;
            public List<regDefValue> keyValues;
        }

        /// <summary>
        /// One stored register: its definition and the hex text BitConverter produced in meter byte
        /// order, for example "10-27-00-00".
        /// </summary>
        public class regDefValue
        {
            public RegisterDefinition def;
            public string value;
        }
    }
}
