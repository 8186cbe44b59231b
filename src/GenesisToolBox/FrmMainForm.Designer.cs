namespace MiviZo.GenesisToolBox
{
    partial class FrmMainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.GroupBox gpGerneral;
        private System.Windows.Forms.GroupBox gpLAA;
        private System.Windows.Forms.GroupBox gbDeveloper;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gpGerneral = new System.Windows.Forms.GroupBox();
            this.button1 = new System.Windows.Forms.Button();
            this.btnFreeze = new System.Windows.Forms.Button();
            this.btnConfiguration = new System.Windows.Forms.Button();
            this.btnCalender = new System.Windows.Forms.Button();
            this.btnFwUpdate = new System.Windows.Forms.Button();
            this.btnStreamingQuality = new System.Windows.Forms.Button();
            this.btnTempLogger = new System.Windows.Forms.Button();
            this.btnRegisterStore = new System.Windows.Forms.Button();
            this.btnAlarm = new System.Windows.Forms.Button();
            this.btnSetup = new System.Windows.Forms.Button();
            this.gpLAA = new System.Windows.Forms.GroupBox();
            this.btnPara = new System.Windows.Forms.Button();
            this.btnRegHistory = new System.Windows.Forms.Button();
            this.btnCalibrationResult = new System.Windows.Forms.Button();
            this.btnRelatePCbID = new System.Windows.Forms.Button();
            this.btnPassword = new System.Windows.Forms.Button();
            this.gbDeveloper = new System.Windows.Forms.GroupBox();
            this.BtnFileSplit = new System.Windows.Forms.Button();
            this.btnFiles = new System.Windows.Forms.Button();
            this.btnLegacyTestApp = new System.Windows.Forms.Button();
            this.gpGerneral.SuspendLayout();
            this.gpLAA.SuspendLayout();
            this.gbDeveloper.SuspendLayout();
            this.SuspendLayout();
            // 
            // gpGerneral
            // 
            this.gpGerneral.Controls.Add(this.button1);
            this.gpGerneral.Controls.Add(this.btnFreeze);
            this.gpGerneral.Controls.Add(this.btnConfiguration);
            this.gpGerneral.Controls.Add(this.btnCalender);
            this.gpGerneral.Controls.Add(this.btnFwUpdate);
            this.gpGerneral.Controls.Add(this.btnStreamingQuality);
            this.gpGerneral.Controls.Add(this.btnTempLogger);
            this.gpGerneral.Controls.Add(this.btnRegisterStore);
            this.gpGerneral.Controls.Add(this.btnAlarm);
            this.gpGerneral.Controls.Add(this.btnSetup);
            this.gpGerneral.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gpGerneral.Location = new System.Drawing.Point(13, 12);
            this.gpGerneral.Name = "gpGerneral";
            this.gpGerneral.Size = new System.Drawing.Size(181, 449);
            this.gpGerneral.TabIndex = 19;
            this.gpGerneral.TabStop = false;
            this.gpGerneral.Text = "General";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(5, 411);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(152, 40);
            this.button1.TabIndex = 16;
            this.button1.Text = "LogFile";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // btnFreeze
            // 
            this.btnFreeze.Enabled = false;
            this.btnFreeze.Location = new System.Drawing.Point(6, 365);
            this.btnFreeze.Name = "btnFreeze";
            this.btnFreeze.Size = new System.Drawing.Size(152, 40);
            this.btnFreeze.TabIndex = 15;
            this.btnFreeze.Text = "Freeze";
            this.btnFreeze.UseVisualStyleBackColor = true;
            this.btnFreeze.Click += new System.EventHandler(this.btnFreeze_Click);
            // 
            // btnConfiguration
            // 
            this.btnConfiguration.Location = new System.Drawing.Point(6, 321);
            this.btnConfiguration.Name = "btnConfiguration";
            this.btnConfiguration.Size = new System.Drawing.Size(152, 40);
            this.btnConfiguration.TabIndex = 14;
            this.btnConfiguration.Text = "Configuration";
            this.btnConfiguration.UseVisualStyleBackColor = true;
            this.btnConfiguration.Click += new System.EventHandler(this.btnCustomerText_Click);
            // 
            // btnCalender
            // 
            this.btnCalender.Enabled = false;
            this.btnCalender.Location = new System.Drawing.Point(6, 278);
            this.btnCalender.Name = "btnCalender";
            this.btnCalender.Size = new System.Drawing.Size(151, 39);
            this.btnCalender.TabIndex = 13;
            this.btnCalender.Text = "Calender Seconds";
            this.btnCalender.UseVisualStyleBackColor = true;
            this.btnCalender.Click += new System.EventHandler(this.btnCalender_Click);
            // 
            // btnFwUpdate
            // 
            this.btnFwUpdate.Location = new System.Drawing.Point(6, 235);
            this.btnFwUpdate.Name = "btnFwUpdate";
            this.btnFwUpdate.Size = new System.Drawing.Size(151, 39);
            this.btnFwUpdate.TabIndex = 12;
            this.btnFwUpdate.Text = "Firmware Update";
            this.btnFwUpdate.UseVisualStyleBackColor = true;
            this.btnFwUpdate.Click += new System.EventHandler(this.btnFwUpdate_Click);
            // 
            // btnStreamingQuality
            // 
            this.btnStreamingQuality.Location = new System.Drawing.Point(6, 191);
            this.btnStreamingQuality.Name = "btnStreamingQuality";
            this.btnStreamingQuality.Size = new System.Drawing.Size(152, 40);
            this.btnStreamingQuality.TabIndex = 11;
            this.btnStreamingQuality.Text = "StreamingQuality";
            this.btnStreamingQuality.UseVisualStyleBackColor = true;
            this.btnStreamingQuality.Click += new System.EventHandler(this.btnStreamingQuality_Click);
            // 
            // btnTempLogger
            // 
            this.btnTempLogger.Enabled = false;
            this.btnTempLogger.Location = new System.Drawing.Point(6, 147);
            this.btnTempLogger.Name = "btnTempLogger";
            this.btnTempLogger.Size = new System.Drawing.Size(152, 40);
            this.btnTempLogger.TabIndex = 10;
            this.btnTempLogger.Text = "TempLogger";
            this.btnTempLogger.UseVisualStyleBackColor = true;
            this.btnTempLogger.Click += new System.EventHandler(this.btnTempLogger_Click);
            // 
            // btnRegisterStore
            // 
            this.btnRegisterStore.Location = new System.Drawing.Point(6, 103);
            this.btnRegisterStore.Name = "btnRegisterStore";
            this.btnRegisterStore.Size = new System.Drawing.Size(152, 40);
            this.btnRegisterStore.TabIndex = 9;
            this.btnRegisterStore.Text = "RegisterStore";
            this.btnRegisterStore.UseVisualStyleBackColor = true;
            this.btnRegisterStore.Click += new System.EventHandler(this.btnRegisterStore_Click);
            // 
            // btnAlarm
            // 
            this.btnAlarm.Location = new System.Drawing.Point(6, 59);
            this.btnAlarm.Name = "btnAlarm";
            this.btnAlarm.Size = new System.Drawing.Size(152, 40);
            this.btnAlarm.TabIndex = 8;
            this.btnAlarm.Text = "Alarm";
            this.btnAlarm.UseVisualStyleBackColor = true;
            this.btnAlarm.Click += new System.EventHandler(this.btnAlarm_Click);
            // 
            // btnSetup
            // 
            this.btnSetup.Location = new System.Drawing.Point(5, 15);
            this.btnSetup.Name = "btnSetup";
            this.btnSetup.Size = new System.Drawing.Size(152, 40);
            this.btnSetup.TabIndex = 1;
            this.btnSetup.Text = "Setup";
            this.btnSetup.UseVisualStyleBackColor = true;
            this.btnSetup.Click += new System.EventHandler(this.btnSetup_Click);
            // 
            // gpLAA
            // 
            this.gpLAA.Controls.Add(this.btnPara);
            this.gpLAA.Controls.Add(this.btnRegHistory);
            this.gpLAA.Controls.Add(this.btnCalibrationResult);
            this.gpLAA.Controls.Add(this.btnRelatePCbID);
            this.gpLAA.Controls.Add(this.btnPassword);
            this.gpLAA.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gpLAA.Location = new System.Drawing.Point(200, 12);
            this.gpLAA.Name = "gpLAA";
            this.gpLAA.Size = new System.Drawing.Size(181, 252);
            this.gpLAA.TabIndex = 20;
            this.gpLAA.TabStop = false;
            this.gpLAA.Text = "Production LAA";
            // 
            // btnPara
            // 
            this.btnPara.Location = new System.Drawing.Point(6, 198);
            this.btnPara.Name = "btnPara";
            this.btnPara.Size = new System.Drawing.Size(152, 40);
            this.btnPara.TabIndex = 19;
            this.btnPara.Text = "Parameterization";
            this.btnPara.UseMnemonic = false;
            this.btnPara.UseVisualStyleBackColor = true;
            this.btnPara.Click += new System.EventHandler(this.btnPara_Click);
            // 
            // btnRegHistory
            // 
            this.btnRegHistory.Location = new System.Drawing.Point(5, 152);
            this.btnRegHistory.Name = "btnRegHistory";
            this.btnRegHistory.Size = new System.Drawing.Size(152, 40);
            this.btnRegHistory.TabIndex = 17;
            this.btnRegHistory.Text = "Register History";
            this.btnRegHistory.UseVisualStyleBackColor = true;
            this.btnRegHistory.Click += new System.EventHandler(this.btnRegHistory_Click);
            // 
            // btnCalibrationResult
            // 
            this.btnCalibrationResult.Enabled = false;
            this.btnCalibrationResult.Location = new System.Drawing.Point(5, 107);
            this.btnCalibrationResult.Name = "btnCalibrationResult";
            this.btnCalibrationResult.Size = new System.Drawing.Size(151, 39);
            this.btnCalibrationResult.TabIndex = 16;
            this.btnCalibrationResult.Text = "Calibration Results";
            this.btnCalibrationResult.UseVisualStyleBackColor = true;
            this.btnCalibrationResult.Click += new System.EventHandler(this.btnCalibrationResult_Click);
            // 
            // btnRelatePCbID
            // 
            this.btnRelatePCbID.Location = new System.Drawing.Point(5, 61);
            this.btnRelatePCbID.Name = "btnRelatePCbID";
            this.btnRelatePCbID.Size = new System.Drawing.Size(152, 40);
            this.btnRelatePCbID.TabIndex = 10;
            this.btnRelatePCbID.Text = "PcbID -> SerialNumber";
            this.btnRelatePCbID.UseVisualStyleBackColor = true;
            this.btnRelatePCbID.Click += new System.EventHandler(this.btnRelatePCbID_Click);
            // 
            // btnPassword
            // 
            this.btnPassword.Enabled = false;
            this.btnPassword.Location = new System.Drawing.Point(5, 15);
            this.btnPassword.Name = "btnPassword";
            this.btnPassword.Size = new System.Drawing.Size(152, 40);
            this.btnPassword.TabIndex = 2;
            this.btnPassword.Text = "Password";
            this.btnPassword.UseVisualStyleBackColor = true;
            this.btnPassword.Click += new System.EventHandler(this.btnPassword_Click);
            // 
            // gbDeveloper
            // 
            this.gbDeveloper.Controls.Add(this.BtnFileSplit);
            this.gbDeveloper.Controls.Add(this.btnFiles);
            this.gbDeveloper.Controls.Add(this.btnLegacyTestApp);
            this.gbDeveloper.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbDeveloper.Location = new System.Drawing.Point(200, 270);
            this.gbDeveloper.Name = "gbDeveloper";
            this.gbDeveloper.Size = new System.Drawing.Size(181, 172);
            this.gbDeveloper.TabIndex = 21;
            this.gbDeveloper.TabStop = false;
            this.gbDeveloper.Text = "Developer";
            this.gbDeveloper.Enter += new System.EventHandler(this.gbDeveloper_Enter);
            // 
            // BtnFileSplit
            // 
            this.BtnFileSplit.Location = new System.Drawing.Point(5, 107);
            this.BtnFileSplit.Name = "BtnFileSplit";
            this.BtnFileSplit.Size = new System.Drawing.Size(152, 40);
            this.BtnFileSplit.TabIndex = 18;
            this.BtnFileSplit.Text = "File Split";
            this.BtnFileSplit.UseMnemonic = false;
            this.BtnFileSplit.UseVisualStyleBackColor = true;
            this.BtnFileSplit.Click += new System.EventHandler(this.BtnFileSplit_Click);
            // 
            // btnFiles
            // 
            this.btnFiles.Location = new System.Drawing.Point(6, 61);
            this.btnFiles.Name = "btnFiles";
            this.btnFiles.Size = new System.Drawing.Size(152, 40);
            this.btnFiles.TabIndex = 16;
            this.btnFiles.Text = "FileControl";
            this.btnFiles.UseVisualStyleBackColor = true;
            this.btnFiles.Click += new System.EventHandler(this.btnFiles_Click);
            // 
            // btnLegacyTestApp
            // 
            this.btnLegacyTestApp.Location = new System.Drawing.Point(5, 15);
            this.btnLegacyTestApp.Name = "btnLegacyTestApp";
            this.btnLegacyTestApp.Size = new System.Drawing.Size(152, 40);
            this.btnLegacyTestApp.TabIndex = 15;
            this.btnLegacyTestApp.Text = "LegacyTestApp";
            this.btnLegacyTestApp.UseVisualStyleBackColor = true;
            this.btnLegacyTestApp.Click += new System.EventHandler(this.btnLegacyTestApp_Click);
            // 
            // FrmMainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(390, 457);
            this.Controls.Add(this.gbDeveloper);
            this.Controls.Add(this.gpLAA);
            this.Controls.Add(this.gpGerneral);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(410, 500);
            this.MinimumSize = new System.Drawing.Size(410, 500);
            this.Name = "FrmMainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Genesis ToolBox";
            this.Load += new System.EventHandler(this.FrmMainForm_Load);
            this.gpGerneral.ResumeLayout(false);
            this.gpLAA.ResumeLayout(false);
            this.gbDeveloper.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
