/*
 * Blank Genesis toolbox user control whose constructor only runs the designer setup, which creates
 * an empty component container and uses font scaling.
 */
using System.Windows.Forms;
using Jaltelio.Common.Hardware.Interfaces.Ports.PortCore;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisCore;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisFile;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisPwd;
using Jaltelio.Common.Utils.ByteArrayStyle;

namespace MiviZo.GenesisToolBox
{
    public partial class ctlConnectInterface : UserControl
    {
        public ctlConnectInterface()
        {
            InitializeComponent();
        }
    }
}
