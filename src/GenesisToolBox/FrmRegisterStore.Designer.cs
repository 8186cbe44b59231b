namespace MiviZo.GenesisToolBox
{
    partial class FrmRegisterStore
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
            this.components = new System.ComponentModel.Container();
            this.cbComSlot = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnRead = new System.Windows.Forms.Button();
            this.registerGridView = new System.Windows.Forms.DataGridView();
            this.btnConnect = new System.Windows.Forms.Button();
            this.lblState = new System.Windows.Forms.Label();
            this.timProgress = new System.Windows.Forms.Timer(this.components);
            this.btnGetPCbID = new System.Windows.Forms.Button();
            this.pnlBussy = new System.Windows.Forms.Panel();
            this.lblProgress = new System.Windows.Forms.Label();
            this.lblAction = new System.Windows.Forms.Label();
            this.probarBussy = new System.Windows.Forms.ProgressBar();
            this.label3 = new System.Windows.Forms.Label();
            this.btnReadFwVersions = new System.Windows.Forms.Button();
            this.btn_MultiReadWrite = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.btnStoreAll = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.button4 = new System.Windows.Forms.Button();
            this.button5 = new System.Windows.Forms.Button();
            this.button7 = new System.Windows.Forms.Button();
            this.button6 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.registerGridView)).BeginInit();
            this.pnlBussy.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbComSlot
            // 
            this.cbComSlot.FormattingEnabled = true;
            this.cbComSlot.Location = new System.Drawing.Point(79, 12);
            this.cbComSlot.Name = "cbComSlot";
            this.cbComSlot.Size = new System.Drawing.Size(104, 21);
            this.cbComSlot.TabIndex = 0;
            this.cbComSlot.Text = "1";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(25, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Slot";
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // btnRead
            // 
            this.btnRead.Location = new System.Drawing.Point(205, 55);
            this.btnRead.Name = "btnRead";
            this.btnRead.Size = new System.Drawing.Size(185, 30);
            this.btnRead.TabIndex = 2;
            this.btnRead.Text = "Read Meter";
            this.btnRead.UseVisualStyleBackColor = true;
            this.btnRead.Click += new System.EventHandler(this.btnRead_Click);
            // 
            // registerGridView
            // 
            this.registerGridView.AllowUserToAddRows = false;
            this.registerGridView.AllowUserToDeleteRows = false;
            this.registerGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.registerGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.registerGridView.Location = new System.Drawing.Point(8, 184);
            this.registerGridView.Name = "registerGridView";
            this.registerGridView.Size = new System.Drawing.Size(670, 370);
            this.registerGridView.TabIndex = 3;
            this.registerGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.registerGridView_CellClick);
            this.registerGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.registerGridView_CellEndEdit);
            // 
            // btnConnect
            // 
            this.btnConnect.Location = new System.Drawing.Point(214, 12);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(85, 30);
            this.btnConnect.TabIndex = 4;
            this.btnConnect.Text = "Connect";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // lblState
            // 
            this.lblState.AutoSize = true;
            this.lblState.Location = new System.Drawing.Point(5, 55);
            this.lblState.Name = "lblState";
            this.lblState.Size = new System.Drawing.Size(78, 13);
            this.lblState.TabIndex = 5;
            this.lblState.Text = "Not connected";
            this.lblState.Click += new System.EventHandler(this.lblState_Click);
            // 
            // timProgress
            // 
            this.timProgress.Tick += new System.EventHandler(this.TimeProgress_tick);
            // 
            // btnGetPCbID
            // 
            this.btnGetPCbID.Location = new System.Drawing.Point(305, 12);
            this.btnGetPCbID.Name = "btnGetPCbID";
            this.btnGetPCbID.Size = new System.Drawing.Size(85, 30);
            this.btnGetPCbID.TabIndex = 11;
            this.btnGetPCbID.Text = "Get PCB ID";
            this.btnGetPCbID.UseVisualStyleBackColor = true;
            this.btnGetPCbID.Click += new System.EventHandler(this.btnGetPCbID_Click);
            // 
            // pnlBussy
            // 
            this.pnlBussy.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlBussy.BackColor = System.Drawing.Color.Transparent;
            this.pnlBussy.Controls.Add(this.lblProgress);
            this.pnlBussy.Controls.Add(this.lblAction);
            this.pnlBussy.Controls.Add(this.probarBussy);
            this.pnlBussy.Controls.Add(this.label3);
            this.pnlBussy.Location = new System.Drawing.Point(5, 156);
            this.pnlBussy.Name = "pnlBussy";
            this.pnlBussy.Size = new System.Drawing.Size(695, 398);
            this.pnlBussy.TabIndex = 51;
            this.pnlBussy.Visible = false;
            // 
            // lblProgress
            // 
            this.lblProgress.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblProgress.AutoSize = true;
            this.lblProgress.Location = new System.Drawing.Point(240, 334);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(0, 13);
            this.lblProgress.TabIndex = 3;
            // 
            // lblAction
            // 
            this.lblAction.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAction.AutoSize = true;
            this.lblAction.Location = new System.Drawing.Point(240, 312);
            this.lblAction.Name = "lblAction";
            this.lblAction.Size = new System.Drawing.Size(0, 13);
            this.lblAction.TabIndex = 2;
            // 
            // probarBussy
            // 
            this.probarBussy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.probarBussy.Location = new System.Drawing.Point(12, 286);
            this.probarBussy.Name = "probarBussy";
            this.probarBussy.Size = new System.Drawing.Size(671, 23);
            this.probarBussy.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(240, 270);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(60, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "please wait";
            // 
            // btnReadFwVersions
            // 
            this.btnReadFwVersions.Location = new System.Drawing.Point(396, 12);
            this.btnReadFwVersions.Name = "btnReadFwVersions";
            this.btnReadFwVersions.Size = new System.Drawing.Size(114, 30);
            this.btnReadFwVersions.TabIndex = 52;
            this.btnReadFwVersions.Text = "Read FW Versions";
            this.btnReadFwVersions.UseVisualStyleBackColor = true;
            this.btnReadFwVersions.Click += new System.EventHandler(this.btnReadFwVersions_Click);
            // 
            // btn_MultiReadWrite
            // 
            this.btn_MultiReadWrite.Location = new System.Drawing.Point(516, 12);
            this.btn_MultiReadWrite.Name = "btn_MultiReadWrite";
            this.btn_MultiReadWrite.Size = new System.Drawing.Size(110, 30);
            this.btn_MultiReadWrite.TabIndex = 58;
            this.btn_MultiReadWrite.Text = "MultiReadWrite";
            this.btn_MultiReadWrite.UseVisualStyleBackColor = true;
            this.btn_MultiReadWrite.Click += new System.EventHandler(this.btn_MultiReadWrite_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(396, 48);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(114, 30);
            this.button1.TabIndex = 60;
            this.button1.Text = "Battery Idle";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click_4);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(516, 46);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(114, 30);
            this.button2.TabIndex = 61;
            this.button2.Text = "Set default Pulse";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click_2);
            // 
            // btnStoreAll
            // 
            this.btnStoreAll.Location = new System.Drawing.Point(636, 12);
            this.btnStoreAll.Name = "btnStoreAll";
            this.btnStoreAll.Size = new System.Drawing.Size(52, 73);
            this.btnStoreAll.TabIndex = 62;
            this.btnStoreAll.Text = "Store All";
            this.btnStoreAll.UseVisualStyleBackColor = true;
            this.btnStoreAll.Click += new System.EventHandler(this.btnStoreAll_Click);
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(114, 55);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(85, 30);
            this.button3.TabIndex = 63;
            this.button3.Text = "applist to db";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // timer1
            // 
            this.timer1.Interval = 5000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(396, 80);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(114, 30);
            this.button4.TabIndex = 64;
            this.button4.Text = "Get pos. Radio";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(5, 91);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(129, 43);
            this.button5.TabIndex = 65;
            this.button5.Text = "RadioReset probably good";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new System.EventHandler(this.button5_Click);
            // 
            // button7
            // 
            this.button7.Location = new System.Drawing.Point(140, 91);
            this.button7.Name = "button7";
            this.button7.Size = new System.Drawing.Size(129, 43);
            this.button7.TabIndex = 67;
            this.button7.Text = "RadioReset probably bad";
            this.button7.UseVisualStyleBackColor = true;
            this.button7.Click += new System.EventHandler(this.button7_Click);
            // 
            // button6
            // 
            this.button6.Location = new System.Drawing.Point(516, 80);
            this.button6.Name = "button6";
            this.button6.Size = new System.Drawing.Size(110, 30);
            this.button6.TabIndex = 68;
            this.button6.Text = "Seal Display Test";
            this.button6.UseVisualStyleBackColor = true;
            this.button6.Click += new System.EventHandler(this.button6_Click);
            // 
            // FrmRegisterStore
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(695, 553);
            this.Controls.Add(this.button6);
            this.Controls.Add(this.button7);
            this.Controls.Add(this.button5);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.btnStoreAll);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.btn_MultiReadWrite);
            this.Controls.Add(this.btnReadFwVersions);
            this.Controls.Add(this.pnlBussy);
            this.Controls.Add(this.btnGetPCbID);
            this.Controls.Add(this.lblState);
            this.Controls.Add(this.btnConnect);
            this.Controls.Add(this.registerGridView);
            this.Controls.Add(this.btnRead);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbComSlot);
            this.Name = "FrmRegisterStore";
            this.Text = "frmRegisterStore";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmRegisterStore_FormClosing);
            this.Load += new System.EventHandler(this.frmRegisterStore_Load);
            ((System.ComponentModel.ISupportInitialize)(this.registerGridView)).EndInit();
            this.pnlBussy.ResumeLayout(false);
            this.pnlBussy.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.ComboBox cbComSlot;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnRead;
        private System.Windows.Forms.DataGridView registerGridView;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.Label lblState;
        private System.Windows.Forms.Timer timProgress;
        private System.Windows.Forms.Button btnGetPCbID;
        private System.Windows.Forms.Panel pnlBussy;
        private System.Windows.Forms.Label lblProgress;
        private System.Windows.Forms.Label lblAction;
        private System.Windows.Forms.ProgressBar probarBussy;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnReadFwVersions;
        private System.Windows.Forms.Button btn_MultiReadWrite;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button btnStoreAll;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.Button button7;
        private System.Windows.Forms.Button button6;
    }
}
