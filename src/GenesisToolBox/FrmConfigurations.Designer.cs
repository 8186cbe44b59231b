namespace MiviZo.GenesisToolBox
{
    partial class FrmConfigurations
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
            this.lblFile = new System.Windows.Forms.Label();
            this.dgvApplications = new System.Windows.Forms.DataGridView();
            this.dgvRegisters = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dgvApplications)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvRegisters)).BeginInit();
            this.SuspendLayout();
            // 
            // lblFile
            // 
            this.lblFile.Location = new System.Drawing.Point(12, 9);
            this.lblFile.Name = "lblFile";
            this.lblFile.Size = new System.Drawing.Size(736, 20);
            // 
            // dgvApplications
            // 
            this.dgvApplications.ReadOnly = true;
            this.dgvApplications.AllowUserToAddRows = false;
            this.dgvApplications.Location = new System.Drawing.Point(12, 32);
            this.dgvApplications.Name = "dgvApplications";
            this.dgvApplications.Size = new System.Drawing.Size(200, 436);
            // 
            // dgvRegisters
            // 
            this.dgvRegisters.ReadOnly = true;
            this.dgvRegisters.AllowUserToAddRows = false;
            this.dgvRegisters.Location = new System.Drawing.Point(220, 32);
            this.dgvRegisters.Name = "dgvRegisters";
            this.dgvRegisters.Size = new System.Drawing.Size(528, 436);
            // 
            // FrmConfigurations
            // 
            this.ClientSize = new System.Drawing.Size(760, 480);
            this.Controls.Add(this.lblFile);
            this.Controls.Add(this.dgvApplications);
            this.Controls.Add(this.dgvRegisters);
            this.Name = "FrmConfigurations";
            this.Text = "Configuration";
            this.Load += new System.EventHandler(this.FrmConfigurations_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvApplications)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvRegisters)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblFile;
        private System.Windows.Forms.DataGridView dgvApplications;
        private System.Windows.Forms.DataGridView dgvRegisters;
    }
}
