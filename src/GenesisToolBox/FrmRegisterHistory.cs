/*
 * Shows a PCB's register history, fetched from the register watch web service. The parameterless
 * constructor reads configuration.json, first from the working folder and then from the Genesis
 * folder under application data. It fills the register box with an ALL entry plus each distinct
 * configured register definition. The other constructor fixes one PCB and one register and
 * disables the PCB box, and that makes the Load handler fetch at once. dgvHist_CellFormatting
 * turns the byte-array address and value cells back into register names or hex text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Logic.ProductionToProductMapper.Cordonel;
using Newtonsoft.Json;
using Jaltelio.Common.CommonCore.Configuration;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisCore;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers;
using Jaltelio.Common.Hardware.WaterMeter.WaterMeterRegisters;
using Jaltelio.Common.Logic.SoftwareAccessHelper;

namespace MiviZo.GenesisToolBox
{
    public partial class FrmRegisterHistory : Form
    {
        private string pcbID { get; set; }
        /// <summary>
        /// Maps the text shown in the combo box to a register address, and lets the grid formatter
        /// map addresses back to names.
        /// </summary>
        private Dictionary<string, byte[]> registerSelection { get; set; }
        private List<RegisterDefinition> ConfigRegistersDefinitions { get; set; }

        public FrmRegisterHistory()
        {
            InitializeComponent();
            // Binding to the type gives the grid its column schema before any data arrives.
            registerHistoryBindingSource.DataSource =  typeof(RegisterHistory);
            string configurationFileName = "configuration.json";
            FileInfo fileInfo = new FileInfo(configurationFileName);
            if (!fileInfo.Exists)
            {
                configurationFileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Genesis", configurationFileName);
                fileInfo = new FileInfo(configurationFileName);
                // Without a configuration file in either place, construction fails with
                // ApplicationException.
                if (!fileInfo.Exists)
                    throw new ApplicationException("No configuration.json found. invalid setup");
            }
            registerSelection = new Dictionary<string, byte[]>();
            GenesisConfigurationReader GenesisConfigReader = new GenesisConfigurationReader(configurationFileName);
            ConfigRegistersDefinitions = new List<RegisterDefinition>();
            // It is added first so that it sits at index 0, and its empty address stands for every
            // register.
            registerSelection.Add("ALL", new byte[0]);
            foreach (IRegister item in GenesisConfigReader.ConfigRegistersDefinitions)
            {
                if (item as RegisterDefinition is RegisterDefinition rd)
                {
                    // A definition with ident X and address {0x01, 0x2A} is listed as "X[01-2A]".
                    // A later definition with the same ident and address is skipped.
                    string ident = item.GetIdent() + "[" + BitConverter.ToString(rd.RegisterAddress) + "]";
                    if (!registerSelection.ContainsKey(ident))
                    {
                        ConfigRegistersDefinitions.Add(rd);

                        registerSelection.Add(ident, rd.RegisterAddress);
                    }
                }
            }

            // Wrapping the dictionary makes each item a KeyValuePair<string, byte[]>, which is the
            // type btnLoadHistory_Click casts SelectedItem to.
            cbxRegister.DataSource = new BindingSource(registerSelection, null);
            cbxRegister.DisplayMember = "Key";
            cbxRegister.ValueMember = "Value";
        }

        public FrmRegisterHistory(string _pcbID, RegisterDefinition _registerDefinition)
        {
            InitializeComponent();
            registerHistoryBindingSource.DataSource = typeof(RegisterHistory);
            pcbID = _pcbID;
            registerSelection = new Dictionary<string, byte[]>();
            registerSelection.Add(_registerDefinition.GetIdent(), _registerDefinition.RegisterAddress);
            cbxRegister.DataSource = new BindingSource(registerSelection, null);
            cbxRegister.DisplayMember = "Key";
            cbxRegister.ValueMember = "Value";
            cbxRegister.SelectedIndex = 0;
            txtPcbId.Text = _pcbID;
            txtPcbId.Enabled = false;
        }

        private void btnLoadHistory_Click(object sender, EventArgs e)
        {
            // With nothing selected, unboxing null throws NullReferenceException.
            var regAdd = ((KeyValuePair<string, byte[]>)cbxRegister.SelectedItem).Value;
            // The "ALL" entry has an empty address.
            if (regAdd.Length == 0)
            {
                regAdd = null;
            }
            // The address goes out as dashed hex, e.g. "01-2A"; the "ALL" entry sends an empty
            // string, which asks for every register of the PCB.
            var url = ServiceUrls.RegisterWatchServiceUrl() + "GetRegisterHistory?PcbID=" + txtPcbId.Text +"&Address=" + (regAdd == null ? "" : BitConverter.ToString(regAdd));
            var historyRaw = LocalWebRequest.GetRequest(url);
            var history= JsonConvert.DeserializeObject<List<RegisterHistory>>(historyRaw);

            // Assigning the list directly replaces the binding source, and the fixed columns still
            // find Address, Value and Date by DataPropertyName.
            dgvHist.DataSource = history;

        }

        private void lblReg_Click(object sender, EventArgs e)
        {

        }

        private void cbxRegister_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void dgvHist_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Column 0 is the hidden PcbId, so columns 1 and 2 are Address and Value, and their
            // bound values must be byte arrays for the cast below.
            if (e.ColumnIndex == 1 || e.ColumnIndex == 2)
            {
                if (e.Value != null)
                {
                    byte[] valueArr = (byte[])e.Value;
                    if (e.ColumnIndex == 1 && registerSelection != null)
                    {
                        // When nothing matches, FirstOrDefault returns a default pair whose Key is
                        // null, and the ALL entry matches only an empty address. For example,
                        // {0x01, 0x2A} shows "X[01-2A]" if that register is listed, otherwise
                        // "01-2A".
                        var item = registerSelection.FirstOrDefault(f => f.Value.SequenceEqual(valueArr));
                        if (item.Key != null)
                        {
                            e.Value = item.Key;
                        }
                        else
                        {
                            e.Value = BitConverter.ToString(valueArr);
                        }
                    }
                    else
                    {
                        e.Value = BitConverter.ToString(valueArr);
                    }
                    // Marking the formatting as applied makes the grid show the replaced string as
                    // it is.
                    e.FormattingApplied = true;
                }

                else e.FormattingApplied = false;

            }
        }

        private void FrmRegisterHistory_Load(object sender, EventArgs e)
        {
            // Only the PCB-specific constructor disables the box, so that PCB's register history
            // loads as soon as the form opens.
            if (!txtPcbId.Enabled)
            {
                btnLoadHistory_Click(sender, e);
            }
        }
    }
}
