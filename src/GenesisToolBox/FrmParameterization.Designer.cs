namespace MiviZo.GenesisToolBox
{
    partial class FrmParameterization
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
            this.cbSlot = new System.Windows.Forms.ComboBox();
            this.btnConnect = new System.Windows.Forms.Button();
            this.lblPcbId = new System.Windows.Forms.Label();
            this.txtPcbId = new System.Windows.Forms.TextBox();
            this.btnGet = new System.Windows.Forms.Button();
            this.btnWrite = new System.Windows.Forms.Button();
            this.dgvParameters = new System.Windows.Forms.DataGridView();
            this.lblState = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dgvParameters)).BeginInit();
            this.SuspendLayout();
            // 
            // cbSlot
            // 
            this.cbSlot.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSlot.Location = new System.Drawing.Point(12, 12);
            this.cbSlot.Name = "cbSlot";
            this.cbSlot.Size = new System.Drawing.Size(80, 21);
            // 
            // btnConnect
            // 
            this.btnConnect.Location = new System.Drawing.Point(100, 10);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(80, 24);
            this.btnConnect.Text = "Connect";
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // lblPcbId
            // 
            this.lblPcbId.Location = new System.Drawing.Point(190, 15);
            this.lblPcbId.Name = "lblPcbId";
            this.lblPcbId.Size = new System.Drawing.Size(50, 20);
            this.lblPcbId.Text = "PCB id";
            // 
            // txtPcbId
            // 
            this.txtPcbId.Location = new System.Drawing.Point(245, 12);
            this.txtPcbId.Name = "txtPcbId";
            this.txtPcbId.Size = new System.Drawing.Size(130, 20);
            // 
            // btnGet
            // 
            this.btnGet.Location = new System.Drawing.Point(385, 10);
            this.btnGet.Name = "btnGet";
            this.btnGet.Size = new System.Drawing.Size(80, 24);
            this.btnGet.Text = "Get";
            this.btnGet.Click += new System.EventHandler(this.btnGet_Click);
            // 
            // btnWrite
            // 
            this.btnWrite.Location = new System.Drawing.Point(470, 10);
            this.btnWrite.Name = "btnWrite";
            this.btnWrite.Size = new System.Drawing.Size(80, 24);
            this.btnWrite.Text = "Write";
            this.btnWrite.Click += new System.EventHandler(this.btnWrite_Click);
            // 
            // dgvParameters
            // 
            this.dgvParameters.ReadOnly = true;
            this.dgvParameters.AllowUserToAddRows = false;
            this.dgvParameters.Location = new System.Drawing.Point(12, 42);
            this.dgvParameters.Name = "dgvParameters";
            this.dgvParameters.Size = new System.Drawing.Size(538, 320);
            // 
            // lblState
            // 
            this.lblState.Location = new System.Drawing.Point(12, 370);
            this.lblState.Name = "lblState";
            this.lblState.Size = new System.Drawing.Size(538, 20);
            // 
            // FrmParameterization
            // 
            this.ClientSize = new System.Drawing.Size(560, 400);
            this.Controls.Add(this.cbSlot);
            this.Controls.Add(this.btnConnect);
            this.Controls.Add(this.lblPcbId);
            this.Controls.Add(this.txtPcbId);
            this.Controls.Add(this.btnGet);
            this.Controls.Add(this.btnWrite);
            this.Controls.Add(this.dgvParameters);
            this.Controls.Add(this.lblState);
            this.Name = "FrmParameterization";
            this.Text = "Parameterization";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmParameterization_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.dgvParameters)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ComboBox cbSlot;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.Label lblPcbId;
        private System.Windows.Forms.TextBox txtPcbId;
        private System.Windows.Forms.Button btnGet;
        private System.Windows.Forms.Button btnWrite;
        private System.Windows.Forms.DataGridView dgvParameters;
        private System.Windows.Forms.Label lblState;
    }
}
