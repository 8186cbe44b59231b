namespace MiviZo.GenesisToolBox
{
    partial class FrmLogSplit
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
            this.txtFile = new System.Windows.Forms.TextBox();
            this.btnChoose = new System.Windows.Forms.Button();
            this.lblLines = new System.Windows.Forms.Label();
            this.nudLines = new System.Windows.Forms.NumericUpDown();
            this.btnSplit = new System.Windows.Forms.Button();
            this.lblState = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.nudLines)).BeginInit();
            this.SuspendLayout();
            // 
            // txtFile
            // 
            this.txtFile.Location = new System.Drawing.Point(12, 12);
            this.txtFile.Name = "txtFile";
            this.txtFile.Size = new System.Drawing.Size(370, 20);
            // 
            // btnChoose
            // 
            this.btnChoose.Location = new System.Drawing.Point(390, 10);
            this.btnChoose.Name = "btnChoose";
            this.btnChoose.Size = new System.Drawing.Size(82, 24);
            this.btnChoose.Text = "Choose...";
            this.btnChoose.Click += new System.EventHandler(this.btnChoose_Click);
            // 
            // lblLines
            // 
            this.lblLines.Location = new System.Drawing.Point(12, 45);
            this.lblLines.Name = "lblLines";
            this.lblLines.Size = new System.Drawing.Size(100, 20);
            this.lblLines.Text = "Lines per part";
            // 
            // nudLines
            // 
            this.nudLines.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudLines.Maximum = new decimal(new int[] { 10000000, 0, 0, 0 });
            this.nudLines.Value = new decimal(new int[] { 100000, 0, 0, 0 });
            this.nudLines.Location = new System.Drawing.Point(115, 43);
            this.nudLines.Name = "nudLines";
            this.nudLines.Size = new System.Drawing.Size(100, 20);
            // 
            // btnSplit
            // 
            this.btnSplit.Location = new System.Drawing.Point(390, 40);
            this.btnSplit.Name = "btnSplit";
            this.btnSplit.Size = new System.Drawing.Size(82, 24);
            this.btnSplit.Text = "Split";
            this.btnSplit.Click += new System.EventHandler(this.btnSplit_Click);
            // 
            // lblState
            // 
            this.lblState.Location = new System.Drawing.Point(12, 78);
            this.lblState.Name = "lblState";
            this.lblState.Size = new System.Drawing.Size(460, 20);
            // 
            // FrmLogSplit
            // 
            this.ClientSize = new System.Drawing.Size(484, 110);
            this.Controls.Add(this.txtFile);
            this.Controls.Add(this.btnChoose);
            this.Controls.Add(this.lblLines);
            this.Controls.Add(this.nudLines);
            this.Controls.Add(this.btnSplit);
            this.Controls.Add(this.lblState);
            this.Name = "FrmLogSplit";
            this.Text = "File Split";
            ((System.ComponentModel.ISupportInitialize)(this.nudLines)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox txtFile;
        private System.Windows.Forms.Button btnChoose;
        private System.Windows.Forms.Label lblLines;
        private System.Windows.Forms.NumericUpDown nudLines;
        private System.Windows.Forms.Button btnSplit;
        private System.Windows.Forms.Label lblState;
        private System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
    }
}
