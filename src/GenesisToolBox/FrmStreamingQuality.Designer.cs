namespace MiviZo.GenesisToolBox
{
    partial class FrmStreamingQuality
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
            this.lblSampleRate = new System.Windows.Forms.Label();
            this.nudSampleRate = new System.Windows.Forms.NumericUpDown();
            this.btnStart = new System.Windows.Forms.Button();
            this.btnStop = new System.Windows.Forms.Button();
            this.txtResult = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.nudSampleRate)).BeginInit();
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
            // lblSampleRate
            // 
            this.lblSampleRate.Location = new System.Drawing.Point(12, 45);
            this.lblSampleRate.Name = "lblSampleRate";
            this.lblSampleRate.Size = new System.Drawing.Size(100, 20);
            this.lblSampleRate.Text = "Sample rate [Hz]";
            // 
            // nudSampleRate
            // 
            this.nudSampleRate.Location = new System.Drawing.Point(115, 43);
            this.nudSampleRate.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudSampleRate.Name = "nudSampleRate";
            this.nudSampleRate.Size = new System.Drawing.Size(65, 20);
            this.nudSampleRate.Value = new decimal(new int[] { 4, 0, 0, 0 });
            // 
            // btnStart
            // 
            this.btnStart.Location = new System.Drawing.Point(190, 41);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(80, 24);
            this.btnStart.Text = "Start";
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // btnStop
            // 
            this.btnStop.Location = new System.Drawing.Point(280, 41);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(80, 24);
            this.btnStop.Text = "Stop";
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // txtResult
            // 
            this.txtResult.Location = new System.Drawing.Point(12, 75);
            this.txtResult.Multiline = true;
            this.txtResult.Name = "txtResult";
            this.txtResult.ReadOnly = true;
            this.txtResult.Size = new System.Drawing.Size(348, 180);
            // 
            // FrmStreamingQuality
            // 
            this.ClientSize = new System.Drawing.Size(374, 270);
            this.Controls.Add(this.cbSlot);
            this.Controls.Add(this.btnConnect);
            this.Controls.Add(this.lblSampleRate);
            this.Controls.Add(this.nudSampleRate);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.btnStop);
            this.Controls.Add(this.txtResult);
            this.Name = "FrmStreamingQuality";
            this.Text = "Streaming Quality";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmStreamingQuality_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.nudSampleRate)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ComboBox cbSlot;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.Label lblSampleRate;
        private System.Windows.Forms.NumericUpDown nudSampleRate;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.TextBox txtResult;
    }
}
