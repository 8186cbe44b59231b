/*
 * Configuration: the applications and register definitions of configuration.json (the working
 * folder's, else the Genesis folder's), as GenesisConfigurationReader reads them.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisCore;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers;

namespace MiviZo.GenesisToolBox
{
    public partial class FrmConfigurations : Form
    {
        public FrmConfigurations()
        {
            InitializeComponent();
        }

        private void FrmConfigurations_Load(object sender, EventArgs e)
        {
            var path = File.Exists("configuration.json") ? "configuration.json" : Path.Combine(MeterSlots.GenesisFolder, "configuration.json");
            try
            {
                var reader = new GenesisConfigurationReader(path);
                lblFile.Text = Path.GetFullPath(path);
                dgvApplications.DataSource = reader.ConfigApplicationDefinitions
                    .Select(a => new { a.AppName, a.AppId }).ToList();
                dgvRegisters.DataSource = reader.ConfigRegistersDefinitions.OfType<RegisterDefinition>()
                    .Select(r => new
                    {
                        Register = r.GetIdent(),
                        Address = BitConverter.ToString(r.RegisterAddress),
                        Type = r.DataType?.Name,
                        Privilege = r.RegisterDetail?.Privilege?.Lvl8.ToString(),
                        r.Default,
                        r.Minimum,
                        r.Maximum,
                        r.RegisterDetail?.Description
                    }).ToList();
            }
            catch (Exception ex)
            {
                lblFile.Text = ex.Message;
            }
        }
    }
}
