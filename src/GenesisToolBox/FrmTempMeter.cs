/*
 * TempLogger: its button in the main window is disabled in the designer and nothing enables it, so no
 * user reaches this form; it stays a bare window.
 */
using System.Windows.Forms;

namespace MiviZo.GenesisToolBox
{
    public partial class FrmTempMeter : Form
    {
        public FrmTempMeter()
        {
            InitializeComponent();
        }
    }
}
