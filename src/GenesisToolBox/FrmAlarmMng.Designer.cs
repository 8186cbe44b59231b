namespace MiviZo.GenesisToolBox
{
    partial class FrmAlarmMng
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
            this.lblState = new System.Windows.Forms.Label();
            this.clbAlarms = new System.Windows.Forms.CheckedListBox();
            this.btnRead = new System.Windows.Forms.Button();
            this.btnReset = new System.Windows.Forms.Button();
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
            // lblState
            // 
            this.lblState.Location = new System.Drawing.Point(190, 15);
            this.lblState.Name = "lblState";
            this.lblState.Size = new System.Drawing.Size(180, 20);
            // 
            // clbAlarms
            // 
            this.clbAlarms.Location = new System.Drawing.Point(12, 45);
            this.clbAlarms.Name = "clbAlarms";
            this.clbAlarms.Size = new System.Drawing.Size(260, 230);
            // 
            // btnRead
            // 
            this.btnRead.Location = new System.Drawing.Point(285, 45);
            this.btnRead.Name = "btnRead";
            this.btnRead.Size = new System.Drawing.Size(85, 24);
            this.btnRead.Text = "Read";
            this.btnRead.Click += new System.EventHandler(this.btnRead_Click);
            // 
            // btnReset
            // 
            this.btnReset.Location = new System.Drawing.Point(285, 75);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(85, 24);
            this.btnReset.Text = "Reset checked";
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // FrmAlarmMng
            // 
            this.ClientSize = new System.Drawing.Size(384, 290);
            this.Controls.Add(this.cbSlot);
            this.Controls.Add(this.btnConnect);
            this.Controls.Add(this.lblState);
            this.Controls.Add(this.clbAlarms);
            this.Controls.Add(this.btnRead);
            this.Controls.Add(this.btnReset);
            this.Name = "FrmAlarmMng";
            this.Text = "Alarm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmAlarmMng_FormClosing);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ComboBox cbSlot;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.Label lblState;
        private System.Windows.Forms.CheckedListBox clbAlarms;
        private System.Windows.Forms.Button btnRead;
        private System.Windows.Forms.Button btnReset;
    }
}
