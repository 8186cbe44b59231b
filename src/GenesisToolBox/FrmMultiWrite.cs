/*
 * Multi read/write: the meter's registers with their values as hex. "Write" writes each changed
 * value and reads it back.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Windows.Forms;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisCore;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers;
using Jaltelio.Common.Utils.ByteArrayStyle;

namespace MiviZo.GenesisToolBox
{
    public partial class FrmMultiWrite : Form
    {
        private readonly GenesisMeter _currentGenesis;

        /// <summary>
        /// Rows are sorted by register identifier; a null value shows as an empty cell.
        /// </summary>
        public FrmMultiWrite(GenesisMeter currentGenesis, ConcurrentDictionary<RegisterDefinition, byte[]> registers)
        {
            InitializeComponent();
            _currentGenesis = currentGenesis;
            foreach (var register in registers.OrderBy(r => r.Key.GetIdent()))
            {
                var hex = register.Value == null ? "" : ByteStyler.ToString(register.Value);
                var row = dgvRegisters.Rows[dgvRegisters.Rows.Add(register.Key.GetIdent(), hex, "")];
                // The Tag keeps the shown hex, so btnWrite_Click can tell which cells the user
                // changed.
                row.Tag = hex;
            }
        }

        private void btnWrite_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dgvRegisters.Rows)
            {
                // A cleared cell has a null Value and compares as "".
                var hex = row.Cells[colValue.Index].Value?.ToString() ?? "";
                // Unchanged rows are skipped, so only edited registers are written.
                if (hex == (string)row.Tag)
                    continue;
                var name = row.Cells[colRegister.Index].Value.ToString();
                try
                {
                    var written = _currentGenesis.WriteRegister(name, hex.Parse());
                    var read = _currentGenesis.ReadRegister(name);
                    // The value read back replaces both cell and Tag, so a second click does not
                    // write this row again.
                    row.Tag = read == null ? "" : ByteStyler.ToString(read);
                    row.Cells[colValue.Index].Value = row.Tag;
                    // "not written" still shows the value read back from the meter.
                    row.Cells[colState.Index].Value = written ? "written" : "not written";
                }
                catch (Exception ex)
                {
                    // On an exception the Tag keeps its old value, so the row counts as changed
                    // and is tried again on the next click.
                    row.Cells[colState.Index].Value = ex.Message;
                }
            }
        }
    }
}
