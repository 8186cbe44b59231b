namespace MiviZo.GenesisToolBox
{
    partial class FrmFwUpdate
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
            this.btnChoose = new System.Windows.Forms.Button();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.dgvFile = new System.Windows.Forms.DataGridView();
            this.dgvMeter = new System.Windows.Forms.DataGridView();
            this.lstSteps = new System.Windows.Forms.ListBox();
            ((System.ComponentModel.ISupportInitialize)(this.dgvFile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMeter)).BeginInit();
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
            // btnChoose
            // 
            this.btnChoose.Location = new System.Drawing.Point(190, 10);
            this.btnChoose.Name = "btnChoose";
            this.btnChoose.Size = new System.Drawing.Size(110, 24);
            this.btnChoose.Text = "Choose firmware...";
            this.btnChoose.Click += new System.EventHandler(this.btnChoose_Click);
            // 
            // btnUpdate
            // 
            this.btnUpdate.Location = new System.Drawing.Point(310, 10);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(80, 24);
            this.btnUpdate.Text = "Update";
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // dgvFile
            // 
            this.dgvFile.ReadOnly = true;
            this.dgvFile.AllowUserToAddRows = false;
            this.dgvFile.Location = new System.Drawing.Point(12, 42);
            this.dgvFile.Name = "dgvFile";
            this.dgvFile.Size = new System.Drawing.Size(616, 80);
            // 
            // dgvMeter
            // 
            this.dgvMeter.ReadOnly = true;
            this.dgvMeter.AllowUserToAddRows = false;
            this.dgvMeter.Location = new System.Drawing.Point(12, 130);
            this.dgvMeter.Name = "dgvMeter";
            this.dgvMeter.Size = new System.Drawing.Size(616, 150);
            // 
            // lstSteps
            // 
            this.lstSteps.Location = new System.Drawing.Point(12, 288);
            this.lstSteps.Name = "lstSteps";
            this.lstSteps.Size = new System.Drawing.Size(616, 170);
            // 
            // FrmFwUpdate
            // 
            this.ClientSize = new System.Drawing.Size(640, 470);
            this.Controls.Add(this.cbSlot);
            this.Controls.Add(this.btnConnect);
            this.Controls.Add(this.btnChoose);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.dgvFile);
            this.Controls.Add(this.dgvMeter);
            this.Controls.Add(this.lstSteps);
            this.Name = "FrmFwUpdate";
            this.Text = "Firmware Update";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmFwUpdate_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.dgvFile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMeter)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ComboBox cbSlot;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.Button btnChoose;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.DataGridView dgvFile;
        private System.Windows.Forms.DataGridView dgvMeter;
        private System.Windows.Forms.ListBox lstSteps;
        private System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
    }
}
