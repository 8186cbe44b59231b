namespace MiviZo.GenesisToolBox
{
    partial class FrmResearchMapping
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblPcbId = new System.Windows.Forms.Label();
            this.txtPcbId = new System.Windows.Forms.TextBox();
            this.btnGetPcbId = new System.Windows.Forms.Button();
            this.lblSerialNumber = new System.Windows.Forms.Label();
            this.txtSerialNumber = new System.Windows.Forms.TextBox();
            this.btnGetSerialNumber = new System.Windows.Forms.Button();
            this.btnMarry = new System.Windows.Forms.Button();
            this.lblState = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblPcbId
            // 
            this.lblPcbId.Location = new System.Drawing.Point(12, 15);
            this.lblPcbId.Name = "lblPcbId";
            this.lblPcbId.Size = new System.Drawing.Size(90, 20);
            this.lblPcbId.Text = "PCB id";
            // 
            // txtPcbId
            // 
            this.txtPcbId.Location = new System.Drawing.Point(105, 12);
            this.txtPcbId.Name = "txtPcbId";
            this.txtPcbId.Size = new System.Drawing.Size(150, 20);
            // 
            // btnGetPcbId
            // 
            this.btnGetPcbId.Location = new System.Drawing.Point(265, 10);
            this.btnGetPcbId.Name = "btnGetPcbId";
            this.btnGetPcbId.Size = new System.Drawing.Size(107, 24);
            this.btnGetPcbId.Text = "Get PCB id";
            this.btnGetPcbId.Click += new System.EventHandler(this.btnGetPcbId_Click);
            // 
            // lblSerialNumber
            // 
            this.lblSerialNumber.Location = new System.Drawing.Point(12, 45);
            this.lblSerialNumber.Name = "lblSerialNumber";
            this.lblSerialNumber.Size = new System.Drawing.Size(90, 20);
            this.lblSerialNumber.Text = "Serial number";
            // 
            // txtSerialNumber
            // 
            this.txtSerialNumber.Location = new System.Drawing.Point(105, 42);
            this.txtSerialNumber.Name = "txtSerialNumber";
            this.txtSerialNumber.Size = new System.Drawing.Size(150, 20);
            // 
            // btnGetSerialNumber
            // 
            this.btnGetSerialNumber.Location = new System.Drawing.Point(265, 40);
            this.btnGetSerialNumber.Name = "btnGetSerialNumber";
            this.btnGetSerialNumber.Size = new System.Drawing.Size(107, 24);
            this.btnGetSerialNumber.Text = "Get serial number";
            this.btnGetSerialNumber.Click += new System.EventHandler(this.btnGetSerialNumber_Click);
            // 
            // btnMarry
            // 
            this.btnMarry.Location = new System.Drawing.Point(265, 70);
            this.btnMarry.Name = "btnMarry";
            this.btnMarry.Size = new System.Drawing.Size(107, 24);
            this.btnMarry.Text = "Marry";
            this.btnMarry.Click += new System.EventHandler(this.btnMarry_Click);
            // 
            // lblState
            // 
            this.lblState.Location = new System.Drawing.Point(12, 105);
            this.lblState.Name = "lblState";
            this.lblState.Size = new System.Drawing.Size(360, 20);
            // 
            // FrmResearchMapping
            // 
            this.ClientSize = new System.Drawing.Size(384, 140);
            this.Controls.Add(this.lblPcbId);
            this.Controls.Add(this.txtPcbId);
            this.Controls.Add(this.btnGetPcbId);
            this.Controls.Add(this.lblSerialNumber);
            this.Controls.Add(this.txtSerialNumber);
            this.Controls.Add(this.btnGetSerialNumber);
            this.Controls.Add(this.btnMarry);
            this.Controls.Add(this.lblState);
            this.Name = "FrmResearchMapping";
            this.Text = "PcbID -> SerialNumber";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblPcbId;
        private System.Windows.Forms.TextBox txtPcbId;
        private System.Windows.Forms.Button btnGetPcbId;
        private System.Windows.Forms.Label lblSerialNumber;
        private System.Windows.Forms.TextBox txtSerialNumber;
        private System.Windows.Forms.Button btnGetSerialNumber;
        private System.Windows.Forms.Button btnMarry;
        private System.Windows.Forms.Label lblState;
    }
}
