/*
 * File Split: splits a log file into parts of a given number of lines, written beside it as
 * <name>_1<ext>, <name>_2<ext>, ...
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace MiviZo.GenesisToolBox
{
    public partial class FrmLogSplit : Form
    {
        public FrmLogSplit()
        {
            InitializeComponent();
        }

        private void btnChoose_Click(object sender, EventArgs e)
        {
            // A cancelled dialog leaves the path box unchanged; the box is editable, and Split
            // uses whatever text it holds.
            if (openFileDialog.ShowDialog() == DialogResult.OK)
                txtFile.Text = openFileDialog.FileName;
        }

        private void btnSplit_Click(object sender, EventArgs e)
        {
            try
            {
                // nudLines is limited to 1 through 10,000,000, so the int cast fits and a part
                // holds at least one line. A missing file or bad path shows its message in the
                // label.
                lblState.Text = $"{SplitFile(txtFile.Text, (int)nudLines.Value).Count} part(s) written";
            }
            catch (Exception ex)
            {
                lblState.Text = ex.Message;
            }
        }

        /// <returns>the parts written</returns>
        public static List<string> SplitFile(string file, int linesPerPart)
        {
            // Lines are buffered and written out whenever linesPerPart is reached, then any rest
            // goes to a last part. For 250 lines at 100 per part: _1 and _2 hold 100 each, _3
            // holds 50. An empty file writes no parts.
            var parts = new List<string>();
            var lines = new List<string>();
            foreach (var line in File.ReadLines(file))
            {
                lines.Add(line);
                if (lines.Count == linesPerPart)
                    WritePart(file, parts, lines);
            }
            if (lines.Count > 0)
                WritePart(file, parts, lines);
            return parts;
        }

        private static void WritePart(string file, List<string> parts, List<string> lines)
        {
            // Parts lie beside the source and are numbered from 1: "C:\logs\app.log" gives
            // "C:\logs\app_1.log". WriteAllLines overwrites a part file that already exists.
            var part = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(file)),
                $"{Path.GetFileNameWithoutExtension(file)}_{parts.Count + 1}{Path.GetExtension(file)}");
            File.WriteAllLines(part, lines);
            parts.Add(part);
            // Emptying the buffer lets it reach linesPerPart again for the next part.
            lines.Clear();
        }
    }
}
