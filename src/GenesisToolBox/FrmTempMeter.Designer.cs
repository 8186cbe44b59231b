namespace MiviZo.GenesisToolBox
{
    partial class FrmTempMeter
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
            this.SuspendLayout();
            // 
            // FrmTempMeter
            // 
            this.ClientSize = new System.Drawing.Size(300, 120);
            this.Name = "FrmTempMeter";
            this.Text = "TempLogger";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
