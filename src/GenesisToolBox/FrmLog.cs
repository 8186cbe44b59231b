/*
 * LogFile: the log files NlogConfig.xml writes (under the Genesis folder's Logs), and the chosen
 * one's text.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace MiviZo.GenesisToolBox
{
    public partial class FrmLog : Form
    {
        public static string LogFolder => Path.Combine(MeterSlots.GenesisFolder, "Logs");

        public FrmLog()
        {
            InitializeComponent();
            if (Directory.Exists(LogFolder))
                foreach (var file in Directory.GetFiles(LogFolder, "*.log", SearchOption.AllDirectories).OrderBy(f => f))
                    lstFiles.Items.Add(file.Substring(LogFolder.Length + 1));
        }

        private void lstFiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lstFiles.SelectedItem == null)
                return;
            // NLog may still be writing the file.
            using (var stream = new FileStream(Path.Combine(LogFolder, lstFiles.SelectedItem.ToString()), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = new StreamReader(stream))
                txtLog.Text = reader.ReadToEnd();
        }
    }
}
