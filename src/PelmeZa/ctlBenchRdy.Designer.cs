namespace PelmeZa
{
    partial class ctlBenchRdy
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
            this.pnlRows = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // pnlRows
            // 
            this.pnlRows.AutoScroll = true;
            this.pnlRows.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlRows.Name = "pnlRows";
            // 
            // ctlBenchRdy
            // 
            this.Controls.Add(this.pnlRows);
            this.Name = "ctlBenchRdy";
            this.Size = new System.Drawing.Size(543, 506);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel pnlRows;
    }
}
