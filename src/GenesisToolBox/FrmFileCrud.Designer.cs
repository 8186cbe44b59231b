namespace MiviZo.GenesisToolBox
{
    partial class FrmFileCrud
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
            this.cbDrive = new System.Windows.Forms.ComboBox();
            this.btnCatalogue = new System.Windows.Forms.Button();
            this.lstFiles = new System.Windows.Forms.ListBox();
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblSize = new System.Windows.Forms.Label();
            this.nudSize = new System.Windows.Forms.NumericUpDown();
            this.btnRead = new System.Windows.Forms.Button();
            this.btnWrite = new System.Windows.Forms.Button();
            this.btnCreate = new System.Windows.Forms.Button();
            this.btnErase = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudSize)).BeginInit();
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
            this.lblState.Size = new System.Drawing.Size(280, 20);
            // 
            // cbDrive
            // 
            this.cbDrive.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDrive.Items.AddRange(new object[] { "0\\", "1\\" });
            this.cbDrive.Location = new System.Drawing.Point(12, 45);
            this.cbDrive.Name = "cbDrive";
            this.cbDrive.Size = new System.Drawing.Size(60, 21);
            // 
            // btnCatalogue
            // 
            this.btnCatalogue.Location = new System.Drawing.Point(80, 43);
            this.btnCatalogue.Name = "btnCatalogue";
            this.btnCatalogue.Size = new System.Drawing.Size(90, 24);
            this.btnCatalogue.Text = "Catalogue";
            this.btnCatalogue.Click += new System.EventHandler(this.btnCatalogue_Click);
            // 
            // lstFiles
            // 
            this.lstFiles.Location = new System.Drawing.Point(12, 75);
            this.lstFiles.Name = "lstFiles";
            this.lstFiles.Size = new System.Drawing.Size(250, 200);
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(275, 75);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(55, 20);
            this.lblName.Text = "Name";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(335, 72);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(135, 20);
            // 
            // lblSize
            // 
            this.lblSize.Location = new System.Drawing.Point(275, 102);
            this.lblSize.Name = "lblSize";
            this.lblSize.Size = new System.Drawing.Size(55, 20);
            this.lblSize.Text = "Bytes";
            // 
            // nudSize
            // 
            this.nudSize.Maximum = new decimal(new int[] { 1048576, 0, 0, 0 });
            this.nudSize.Location = new System.Drawing.Point(335, 100);
            this.nudSize.Name = "nudSize";
            this.nudSize.Size = new System.Drawing.Size(135, 20);
            // 
            // btnRead
            // 
            this.btnRead.Location = new System.Drawing.Point(275, 130);
            this.btnRead.Name = "btnRead";
            this.btnRead.Size = new System.Drawing.Size(95, 24);
            this.btnRead.Text = "Read to disk";
            this.btnRead.Click += new System.EventHandler(this.btnRead_Click);
            // 
            // btnWrite
            // 
            this.btnWrite.Location = new System.Drawing.Point(375, 130);
            this.btnWrite.Name = "btnWrite";
            this.btnWrite.Size = new System.Drawing.Size(95, 24);
            this.btnWrite.Text = "Write from disk";
            this.btnWrite.Click += new System.EventHandler(this.btnWrite_Click);
            // 
            // btnCreate
            // 
            this.btnCreate.Location = new System.Drawing.Point(275, 160);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(95, 24);
            this.btnCreate.Text = "Create";
            this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
            // 
            // btnErase
            // 
            this.btnErase.Location = new System.Drawing.Point(375, 160);
            this.btnErase.Name = "btnErase";
            this.btnErase.Size = new System.Drawing.Size(95, 24);
            this.btnErase.Text = "Erase";
            this.btnErase.Click += new System.EventHandler(this.btnErase_Click);
            // 
            // FrmFileCrud
            // 
            this.ClientSize = new System.Drawing.Size(484, 290);
            this.Controls.Add(this.cbSlot);
            this.Controls.Add(this.btnConnect);
            this.Controls.Add(this.lblState);
            this.Controls.Add(this.cbDrive);
            this.Controls.Add(this.btnCatalogue);
            this.Controls.Add(this.lstFiles);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblSize);
            this.Controls.Add(this.nudSize);
            this.Controls.Add(this.btnRead);
            this.Controls.Add(this.btnWrite);
            this.Controls.Add(this.btnCreate);
            this.Controls.Add(this.btnErase);
            this.Name = "FrmFileCrud";
            this.Text = "FileControl";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmFileCrud_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.nudSize)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ComboBox cbSlot;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.Label lblState;
        private System.Windows.Forms.ComboBox cbDrive;
        private System.Windows.Forms.Button btnCatalogue;
        private System.Windows.Forms.ListBox lstFiles;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label lblSize;
        private System.Windows.Forms.NumericUpDown nudSize;
        private System.Windows.Forms.Button btnRead;
        private System.Windows.Forms.Button btnWrite;
        private System.Windows.Forms.Button btnCreate;
        private System.Windows.Forms.Button btnErase;
        private System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
        private System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
    }
}
