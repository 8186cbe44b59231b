namespace MiviZo.GenesisToolBox
{
    partial class FrmPassword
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
            // FrmPassword
            // 
            this.ClientSize = new System.Drawing.Size(300, 120);
            this.Name = "FrmPassword";
            this.Text = "Password";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
