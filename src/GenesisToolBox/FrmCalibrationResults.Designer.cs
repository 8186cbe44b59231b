namespace MiviZo.GenesisToolBox
{
    partial class FrmCalibrationResults
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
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

        #region Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            label1 = new System.Windows.Forms.Label();
            txtPcbId = new System.Windows.Forms.TextBox();
            btnLoadHistory = new System.Windows.Forms.Button();
            dgvCalibrationResults = new System.Windows.Forms.DataGridView();
            dbIdDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            meterSizeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            calFactor1DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            calFactor2DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            calFactor3DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            zeroOffset1DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            zeroOffset2DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            zeroOffset3DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            firstHitUpdatePeriodDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            firstHitShiftDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            firstHitPercent1DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            firstHitPercent2DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            firstHitPercent3DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            toFTempOffset1DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            toFTempOffset2DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            toFTempOffset3DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dateDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            calibrationResultBindingSource = new System.Windows.Forms.BindingSource(components);
            dgvAdditionalLoginfo = new System.Windows.Forms.DataGridView();
            ID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            Key = new System.Windows.Forms.DataGridViewTextBoxColumn();
            colText = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)dgvCalibrationResults).BeginInit();
            ((System.ComponentModel.ISupportInitialize)calibrationResultBindingSource).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dgvAdditionalLoginfo).BeginInit();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(12, 9);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(37, 13);
            label1.TabIndex = 3;
            label1.Text = "PcbID";
            // 
            // txtPcbId
            // 
            txtPcbId.Location = new System.Drawing.Point(64, 6);
            txtPcbId.Name = "txtPcbId";
            txtPcbId.Size = new System.Drawing.Size(125, 20);
            txtPcbId.TabIndex = 2;
            // 
            // btnLoadHistory
            // 
            btnLoadHistory.Location = new System.Drawing.Point(195, 3);
            btnLoadHistory.Name = "btnLoadHistory";
            btnLoadHistory.Size = new System.Drawing.Size(42, 23);
            btnLoadHistory.TabIndex = 5;
            btnLoadHistory.Text = ">";
            btnLoadHistory.UseVisualStyleBackColor = true;
            btnLoadHistory.Click += btnLoadHistory_Click;
            // 
            // dgvCalibrationResults
            // 
            dgvCalibrationResults.AllowUserToAddRows = false;
            dgvCalibrationResults.AllowUserToDeleteRows = false;
            dgvCalibrationResults.AllowUserToOrderColumns = true;
            dgvCalibrationResults.AllowUserToResizeRows = false;
            dgvCalibrationResults.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            dgvCalibrationResults.AutoGenerateColumns = false;
            dgvCalibrationResults.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            dgvCalibrationResults.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvCalibrationResults.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { dbIdDataGridViewTextBoxColumn, meterSizeDataGridViewTextBoxColumn, calFactor1DataGridViewTextBoxColumn, calFactor2DataGridViewTextBoxColumn, calFactor3DataGridViewTextBoxColumn, zeroOffset1DataGridViewTextBoxColumn, zeroOffset2DataGridViewTextBoxColumn, zeroOffset3DataGridViewTextBoxColumn, firstHitUpdatePeriodDataGridViewTextBoxColumn, firstHitShiftDataGridViewTextBoxColumn, firstHitPercent1DataGridViewTextBoxColumn, firstHitPercent2DataGridViewTextBoxColumn, firstHitPercent3DataGridViewTextBoxColumn, toFTempOffset1DataGridViewTextBoxColumn, toFTempOffset2DataGridViewTextBoxColumn, toFTempOffset3DataGridViewTextBoxColumn, dateDataGridViewTextBoxColumn });
            dgvCalibrationResults.DataSource = calibrationResultBindingSource;
            dgvCalibrationResults.Location = new System.Drawing.Point(12, 45);
            dgvCalibrationResults.MultiSelect = false;
            dgvCalibrationResults.Name = "dgvCalibrationResults";
            dgvCalibrationResults.ReadOnly = true;
            dgvCalibrationResults.RowHeadersVisible = false;
            dgvCalibrationResults.Size = new System.Drawing.Size(1684, 150);
            dgvCalibrationResults.TabIndex = 6;
            dgvCalibrationResults.CellClick += dgvCalibrationResults_CellClick;
            dgvCalibrationResults.CellContentClick += dgvCalibrationResults_CellContentClick;
            // 
            // dbIdDataGridViewTextBoxColumn
            // 
            dbIdDataGridViewTextBoxColumn.DataPropertyName = "DbId";
            dbIdDataGridViewTextBoxColumn.HeaderText = "DbId";
            dbIdDataGridViewTextBoxColumn.Name = "dbIdDataGridViewTextBoxColumn";
            dbIdDataGridViewTextBoxColumn.ReadOnly = true;
            dbIdDataGridViewTextBoxColumn.Width = 55;
            // 
            // meterSizeDataGridViewTextBoxColumn
            // 
            meterSizeDataGridViewTextBoxColumn.DataPropertyName = "MeterSize";
            meterSizeDataGridViewTextBoxColumn.HeaderText = "MeterSize";
            meterSizeDataGridViewTextBoxColumn.Name = "meterSizeDataGridViewTextBoxColumn";
            meterSizeDataGridViewTextBoxColumn.ReadOnly = true;
            meterSizeDataGridViewTextBoxColumn.Width = 79;
            // 
            // calFactor1DataGridViewTextBoxColumn
            // 
            calFactor1DataGridViewTextBoxColumn.DataPropertyName = "CalFactor1";
            calFactor1DataGridViewTextBoxColumn.HeaderText = "CalFactor1";
            calFactor1DataGridViewTextBoxColumn.Name = "calFactor1DataGridViewTextBoxColumn";
            calFactor1DataGridViewTextBoxColumn.ReadOnly = true;
            calFactor1DataGridViewTextBoxColumn.Width = 83;
            // 
            // calFactor2DataGridViewTextBoxColumn
            // 
            calFactor2DataGridViewTextBoxColumn.DataPropertyName = "CalFactor2";
            calFactor2DataGridViewTextBoxColumn.HeaderText = "CalFactor2";
            calFactor2DataGridViewTextBoxColumn.Name = "calFactor2DataGridViewTextBoxColumn";
            calFactor2DataGridViewTextBoxColumn.ReadOnly = true;
            calFactor2DataGridViewTextBoxColumn.Width = 83;
            // 
            // calFactor3DataGridViewTextBoxColumn
            // 
            calFactor3DataGridViewTextBoxColumn.DataPropertyName = "CalFactor3";
            calFactor3DataGridViewTextBoxColumn.HeaderText = "CalFactor3";
            calFactor3DataGridViewTextBoxColumn.Name = "calFactor3DataGridViewTextBoxColumn";
            calFactor3DataGridViewTextBoxColumn.ReadOnly = true;
            calFactor3DataGridViewTextBoxColumn.Width = 83;
            // 
            // zeroOffset1DataGridViewTextBoxColumn
            // 
            zeroOffset1DataGridViewTextBoxColumn.DataPropertyName = "ZeroOffset1";
            zeroOffset1DataGridViewTextBoxColumn.HeaderText = "ZeroOffset1";
            zeroOffset1DataGridViewTextBoxColumn.Name = "zeroOffset1DataGridViewTextBoxColumn";
            zeroOffset1DataGridViewTextBoxColumn.ReadOnly = true;
            zeroOffset1DataGridViewTextBoxColumn.Width = 88;
            // 
            // zeroOffset2DataGridViewTextBoxColumn
            // 
            zeroOffset2DataGridViewTextBoxColumn.DataPropertyName = "ZeroOffset2";
            zeroOffset2DataGridViewTextBoxColumn.HeaderText = "ZeroOffset2";
            zeroOffset2DataGridViewTextBoxColumn.Name = "zeroOffset2DataGridViewTextBoxColumn";
            zeroOffset2DataGridViewTextBoxColumn.ReadOnly = true;
            zeroOffset2DataGridViewTextBoxColumn.Width = 88;
            // 
            // zeroOffset3DataGridViewTextBoxColumn
            // 
            zeroOffset3DataGridViewTextBoxColumn.DataPropertyName = "ZeroOffset3";
            zeroOffset3DataGridViewTextBoxColumn.HeaderText = "ZeroOffset3";
            zeroOffset3DataGridViewTextBoxColumn.Name = "zeroOffset3DataGridViewTextBoxColumn";
            zeroOffset3DataGridViewTextBoxColumn.ReadOnly = true;
            zeroOffset3DataGridViewTextBoxColumn.Width = 88;
            // 
            // firstHitUpdatePeriodDataGridViewTextBoxColumn
            // 
            firstHitUpdatePeriodDataGridViewTextBoxColumn.DataPropertyName = "FirstHitUpdatePeriod";
            firstHitUpdatePeriodDataGridViewTextBoxColumn.HeaderText = "FirstHitUpdatePeriod";
            firstHitUpdatePeriodDataGridViewTextBoxColumn.Name = "firstHitUpdatePeriodDataGridViewTextBoxColumn";
            firstHitUpdatePeriodDataGridViewTextBoxColumn.ReadOnly = true;
            firstHitUpdatePeriodDataGridViewTextBoxColumn.Width = 129;
            // 
            // firstHitShiftDataGridViewTextBoxColumn
            // 
            firstHitShiftDataGridViewTextBoxColumn.DataPropertyName = "FirstHitShift";
            firstHitShiftDataGridViewTextBoxColumn.HeaderText = "FirstHitShift";
            firstHitShiftDataGridViewTextBoxColumn.Name = "firstHitShiftDataGridViewTextBoxColumn";
            firstHitShiftDataGridViewTextBoxColumn.ReadOnly = true;
            firstHitShiftDataGridViewTextBoxColumn.Width = 85;
            // 
            // firstHitPercent1DataGridViewTextBoxColumn
            // 
            firstHitPercent1DataGridViewTextBoxColumn.DataPropertyName = "FirstHitPercent1";
            firstHitPercent1DataGridViewTextBoxColumn.HeaderText = "FirstHitPercent1";
            firstHitPercent1DataGridViewTextBoxColumn.Name = "firstHitPercent1DataGridViewTextBoxColumn";
            firstHitPercent1DataGridViewTextBoxColumn.ReadOnly = true;
            firstHitPercent1DataGridViewTextBoxColumn.Width = 107;
            // 
            // firstHitPercent2DataGridViewTextBoxColumn
            // 
            firstHitPercent2DataGridViewTextBoxColumn.DataPropertyName = "FirstHitPercent2";
            firstHitPercent2DataGridViewTextBoxColumn.HeaderText = "FirstHitPercent2";
            firstHitPercent2DataGridViewTextBoxColumn.Name = "firstHitPercent2DataGridViewTextBoxColumn";
            firstHitPercent2DataGridViewTextBoxColumn.ReadOnly = true;
            firstHitPercent2DataGridViewTextBoxColumn.Width = 107;
            // 
            // firstHitPercent3DataGridViewTextBoxColumn
            // 
            firstHitPercent3DataGridViewTextBoxColumn.DataPropertyName = "FirstHitPercent3";
            firstHitPercent3DataGridViewTextBoxColumn.HeaderText = "FirstHitPercent3";
            firstHitPercent3DataGridViewTextBoxColumn.Name = "firstHitPercent3DataGridViewTextBoxColumn";
            firstHitPercent3DataGridViewTextBoxColumn.ReadOnly = true;
            firstHitPercent3DataGridViewTextBoxColumn.Width = 107;
            // 
            // toFTempOffset1DataGridViewTextBoxColumn
            // 
            toFTempOffset1DataGridViewTextBoxColumn.DataPropertyName = "ToFTempOffset1";
            toFTempOffset1DataGridViewTextBoxColumn.HeaderText = "ToFTempOffset1";
            toFTempOffset1DataGridViewTextBoxColumn.Name = "toFTempOffset1DataGridViewTextBoxColumn";
            toFTempOffset1DataGridViewTextBoxColumn.ReadOnly = true;
            toFTempOffset1DataGridViewTextBoxColumn.Width = 112;
            // 
            // toFTempOffset2DataGridViewTextBoxColumn
            // 
            toFTempOffset2DataGridViewTextBoxColumn.DataPropertyName = "ToFTempOffset2";
            toFTempOffset2DataGridViewTextBoxColumn.HeaderText = "ToFTempOffset2";
            toFTempOffset2DataGridViewTextBoxColumn.Name = "toFTempOffset2DataGridViewTextBoxColumn";
            toFTempOffset2DataGridViewTextBoxColumn.ReadOnly = true;
            toFTempOffset2DataGridViewTextBoxColumn.Width = 112;
            // 
            // toFTempOffset3DataGridViewTextBoxColumn
            // 
            toFTempOffset3DataGridViewTextBoxColumn.DataPropertyName = "ToFTempOffset3";
            toFTempOffset3DataGridViewTextBoxColumn.HeaderText = "ToFTempOffset3";
            toFTempOffset3DataGridViewTextBoxColumn.Name = "toFTempOffset3DataGridViewTextBoxColumn";
            toFTempOffset3DataGridViewTextBoxColumn.ReadOnly = true;
            toFTempOffset3DataGridViewTextBoxColumn.Width = 112;
            // 
            // dateDataGridViewTextBoxColumn
            // 
            dateDataGridViewTextBoxColumn.DataPropertyName = "Date";
            dateDataGridViewTextBoxColumn.HeaderText = "Date";
            dateDataGridViewTextBoxColumn.Name = "dateDataGridViewTextBoxColumn";
            dateDataGridViewTextBoxColumn.ReadOnly = true;
            dateDataGridViewTextBoxColumn.Width = 55;
            // 
            // calibrationResultBindingSource
            // 
            calibrationResultBindingSource.DataSource = typeof(global::Logic.ProductionToProductMapper.Cordonel.CalibrationResult);
            // 
            // dgvAdditionalLoginfo
            // 
            dgvAdditionalLoginfo.AllowUserToAddRows = false;
            dgvAdditionalLoginfo.AllowUserToDeleteRows = false;
            dgvAdditionalLoginfo.AllowUserToOrderColumns = true;
            dgvAdditionalLoginfo.AllowUserToResizeRows = false;
            dgvAdditionalLoginfo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            dgvAdditionalLoginfo.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvAdditionalLoginfo.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { ID, Key, colText });
            dgvAdditionalLoginfo.Location = new System.Drawing.Point(15, 212);
            dgvAdditionalLoginfo.MultiSelect = false;
            dgvAdditionalLoginfo.Name = "dgvAdditionalLoginfo";
            dgvAdditionalLoginfo.ReadOnly = true;
            dgvAdditionalLoginfo.RowHeadersVisible = false;
            dgvAdditionalLoginfo.Size = new System.Drawing.Size(1681, 150);
            dgvAdditionalLoginfo.TabIndex = 7;
            // 
            // ID
            // 
            ID.HeaderText = "ID";
            ID.Name = "ID";
            ID.ReadOnly = true;
            // 
            // Key
            // 
            Key.HeaderText = "Key";
            Key.Name = "Key";
            Key.ReadOnly = true;
            // 
            // colText
            // 
            colText.HeaderText = "Text";
            colText.Name = "Text";
            colText.ReadOnly = true;
            // 
            // FrmCalibrationResults
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1708, 450);
            Controls.Add(dgvAdditionalLoginfo);
            Controls.Add(dgvCalibrationResults);
            Controls.Add(btnLoadHistory);
            Controls.Add(label1);
            Controls.Add(txtPcbId);
            Name = "FrmCalibrationResults";
            Text = "Calibration Results";
            ((System.ComponentModel.ISupportInitialize)dgvCalibrationResults).EndInit();
            ((System.ComponentModel.ISupportInitialize)calibrationResultBindingSource).EndInit();
            ((System.ComponentModel.ISupportInitialize)dgvAdditionalLoginfo).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtPcbId;
        private System.Windows.Forms.Button btnLoadHistory;
        private System.Windows.Forms.DataGridView dgvCalibrationResults;
        private System.Windows.Forms.DataGridViewTextBoxColumn dbIdDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn meterSizeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn calFactor1DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn calFactor2DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn calFactor3DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn zeroOffset1DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn zeroOffset2DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn zeroOffset3DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn firstHitUpdatePeriodDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn firstHitShiftDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn firstHitPercent1DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn firstHitPercent2DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn firstHitPercent3DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn toFTempOffset1DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn toFTempOffset2DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn toFTempOffset3DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dateDataGridViewTextBoxColumn;
        private System.Windows.Forms.BindingSource calibrationResultBindingSource;
        private System.Windows.Forms.DataGridView dgvAdditionalLoginfo;
        private System.Windows.Forms.DataGridViewTextBoxColumn ID;
        private System.Windows.Forms.DataGridViewTextBoxColumn Key;
        private System.Windows.Forms.DataGridViewTextBoxColumn colText;
    }
}
