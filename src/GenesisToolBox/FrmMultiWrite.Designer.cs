namespace MiviZo.GenesisToolBox
{
    partial class FrmMultiWrite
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
            this.dgvRegisters = new System.Windows.Forms.DataGridView();
            this.btnWrite = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvRegisters)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvRegisters
            // 
            this.dgvRegisters.AllowUserToAddRows = false;
            this.dgvRegisters.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.colRegister, this.colValue, this.colState });
            this.dgvRegisters.AllowUserToDeleteRows = false;
            this.dgvRegisters.Location = new System.Drawing.Point(12, 12);
            this.dgvRegisters.Name = "dgvRegisters";
            this.dgvRegisters.Size = new System.Drawing.Size(536, 360);
            // 
            // btnWrite
            // 
            this.btnWrite.Location = new System.Drawing.Point(448, 380);
            this.btnWrite.Name = "btnWrite";
            this.btnWrite.Size = new System.Drawing.Size(100, 26);
            this.btnWrite.Text = "Write";
            this.btnWrite.Click += new System.EventHandler(this.btnWrite_Click);
            // 
            // FrmMultiWrite
            // 
            this.ClientSize = new System.Drawing.Size(560, 420);
            this.Controls.Add(this.dgvRegisters);
            this.Controls.Add(this.btnWrite);
            this.Name = "FrmMultiWrite";
            this.Text = "Multi read/write";
            ((System.ComponentModel.ISupportInitialize)(this.dgvRegisters)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.DataGridView dgvRegisters;
        private System.Windows.Forms.Button btnWrite;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRegister = new System.Windows.Forms.DataGridViewTextBoxColumn { HeaderText = "Register", ReadOnly = true, Width = 240 };
        private System.Windows.Forms.DataGridViewTextBoxColumn colValue = new System.Windows.Forms.DataGridViewTextBoxColumn { HeaderText = "Value (hex)", Width = 150 };
        private System.Windows.Forms.DataGridViewTextBoxColumn colState = new System.Windows.Forms.DataGridViewTextBoxColumn { HeaderText = "State", ReadOnly = true, Width = 100 };
    }
}
