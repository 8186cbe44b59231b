/*
 * PcbID -> SerialNumber: looks up and records which serial number a PCB is married to, through
 * the marriage service.
 */
using System;
using System.Windows.Forms;
using Jaltelio.Common.CommonCore.Configuration;
using Jaltelio.Common.Logic.RelatePcb;

namespace MiviZo.GenesisToolBox
{
    public partial class FrmResearchMapping : Form
    {
        public FrmResearchMapping()
        {
            InitializeComponent();
        }

        private void btnGetSerialNumber_Click(object sender, EventArgs e)
        {
            Run(() =>
            {
                // A negative number from the service means the PCB is not married, so the serial
                // box is emptied: -1 gives an empty box and "PCB not married".
                var serialNumber = RelatePcb.GetSerialNumber(ServiceUrls.MarriageServiceUrl(), txtPcbId.Text);
                txtSerialNumber.Text = serialNumber < 0 ? "" : serialNumber.ToString();
                return serialNumber < 0 ? "PCB not married" : "Serial number found";
            });
        }

        private void btnGetPcbId_Click(object sender, EventArgs e)
        {
            Run(() =>
            {
                // The returned id goes into the PCB box before the check, so the status reads that
                // box, and an empty string means no PCB.
                txtPcbId.Text = RelatePcb.GetPcbId(ServiceUrls.MarriageServiceUrl(), txtSerialNumber.Text);
                return txtPcbId.Text == "" ? "Serial number not married" : "PCB id found";
            });
        }

        private void btnMarry_Click(object sender, EventArgs e)
        {
            // Both boxes are sent exactly as typed, and the service's true or false alone picks
            // the status.
            Run(() => RelatePcb.MarriagePcbIdWithSerialNumber(ServiceUrls.MarriageServiceUrl(), txtPcbId.Text, txtSerialNumber.Text)
                ? "Married" : "Not married");
        }

        /// <summary>Shows the call's outcome, or its error.</summary>
        private void Run(Func<string> call)
        {
            try
            {
                // The call runs inside the click handler, so the window waits for the service; if
                // it throws, boxes keep whatever was already written.
                lblState.Text = call();
            }
            catch (Exception ex)
            {
                lblState.Text = ex.Message;
            }
        }
    }
}
