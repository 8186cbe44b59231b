namespace MiviZo.GenesisToolBox
{
    partial class FrmSetup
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
            this.lblSlot = new System.Windows.Forms.Label();
            this.nudSlot = new System.Windows.Forms.NumericUpDown();
            this.cbPortType = new System.Windows.Forms.ComboBox();
            this.btnScan = new System.Windows.Forms.Button();
            this.lstProgress = new System.Windows.Forms.ListBox();
            this.lblFound = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.nudSlot)).BeginInit();
            this.SuspendLayout();
            // 
            // lblSlot
            // 
            this.lblSlot.Location = new System.Drawing.Point(12, 15);
            this.lblSlot.Size = new System.Drawing.Size(40, 20);
            this.lblSlot.Text = "Slot";
            // 
            // nudSlot
            // 
            this.nudSlot.Location = new System.Drawing.Point(58, 12);
            this.nudSlot.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudSlot.Maximum = new decimal(new int[] { 20, 0, 0, 0 });
            this.nudSlot.Name = "nudSlot";
            this.nudSlot.Size = new System.Drawing.Size(60, 20);
            this.nudSlot.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // cbPortType
            // 
            this.cbPortType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPortType.Items.AddRange(new object[] { "UartSerialPort", "RfidSerialPort", "IrdaSerialPort" });
            this.cbPortType.Location = new System.Drawing.Point(130, 12);
            this.cbPortType.Name = "cbPortType";
            this.cbPortType.Size = new System.Drawing.Size(150, 21);
            // 
            // btnScan
            // 
            this.btnScan.Location = new System.Drawing.Point(292, 10);
            this.btnScan.Name = "btnScan";
            this.btnScan.Size = new System.Drawing.Size(80, 24);
            this.btnScan.Text = "Scan";
            this.btnScan.Click += new System.EventHandler(this.btnScan_Click);
            // 
            // lstProgress
            // 
            this.lstProgress.Location = new System.Drawing.Point(12, 45);
            this.lstProgress.Name = "lstProgress";
            this.lstProgress.Size = new System.Drawing.Size(360, 160);
            // 
            // lblFound
            // 
            this.lblFound.Location = new System.Drawing.Point(12, 215);
            this.lblFound.Name = "lblFound";
            this.lblFound.Size = new System.Drawing.Size(360, 20);
            // 
            // FrmSetup
            // 
            this.ClientSize = new System.Drawing.Size(384, 245);
            this.Controls.Add(this.lblSlot);
            this.Controls.Add(this.nudSlot);
            this.Controls.Add(this.cbPortType);
            this.Controls.Add(this.btnScan);
            this.Controls.Add(this.lstProgress);
            this.Controls.Add(this.lblFound);
            this.Name = "FrmSetup";
            this.Text = "Setup";
            ((System.ComponentModel.ISupportInitialize)(this.nudSlot)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lblSlot;
        private System.Windows.Forms.NumericUpDown nudSlot;
        private System.Windows.Forms.ComboBox cbPortType;
        private System.Windows.Forms.Button btnScan;
        private System.Windows.Forms.ListBox lstProgress;
        private System.Windows.Forms.Label lblFound;
    }
}
