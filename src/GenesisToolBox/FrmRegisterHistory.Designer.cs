namespace MiviZo.GenesisToolBox
{
    partial class FrmRegisterHistory
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox txtPcbId;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbxRegister;
        private System.Windows.Forms.Button btnLoadHistory;
        private System.Windows.Forms.Label lblReg;
        private System.Windows.Forms.DataGridView dgvHist;
        private System.Windows.Forms.DataGridViewTextBoxColumn pcbIdDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn addressDataGridViewImageColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn valueDataGridViewImageColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dateDataGridViewTextBoxColumn;
        private System.Windows.Forms.BindingSource registerHistoryBindingSource;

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
            this.components = new System.ComponentModel.Container();
            this.txtPcbId = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbxRegister = new System.Windows.Forms.ComboBox();
            this.btnLoadHistory = new System.Windows.Forms.Button();
            this.lblReg = new System.Windows.Forms.Label();
            this.dgvHist = new System.Windows.Forms.DataGridView();
            this.pcbIdDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.addressDataGridViewImageColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.valueDataGridViewImageColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dateDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.registerHistoryBindingSource = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dgvHist)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.registerHistoryBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // txtPcbId
            // 
            this.txtPcbId.Location = new System.Drawing.Point(64, 20);
            this.txtPcbId.Name = "txtPcbId";
            this.txtPcbId.Size = new System.Drawing.Size(125, 20);
            this.txtPcbId.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(37, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "PcbID";
            // 
            // cbxRegister
            // 
            this.cbxRegister.FormattingEnabled = true;
            this.cbxRegister.Location = new System.Drawing.Point(64, 55);
            this.cbxRegister.Name = "cbxRegister";
            this.cbxRegister.Size = new System.Drawing.Size(125, 21);
            this.cbxRegister.TabIndex = 3;
            this.cbxRegister.SelectedIndexChanged += new System.EventHandler(this.cbxRegister_SelectedIndexChanged);
            // 
            // btnLoadHistory
            // 
            this.btnLoadHistory.Location = new System.Drawing.Point(203, 53);
            this.btnLoadHistory.Name = "btnLoadHistory";
            this.btnLoadHistory.Size = new System.Drawing.Size(42, 23);
            this.btnLoadHistory.TabIndex = 4;
            this.btnLoadHistory.Text = ">";
            this.btnLoadHistory.UseVisualStyleBackColor = true;
            this.btnLoadHistory.Click += new System.EventHandler(this.btnLoadHistory_Click);
            // 
            // lblReg
            // 
            this.lblReg.AutoSize = true;
            this.lblReg.Location = new System.Drawing.Point(12, 58);
            this.lblReg.Name = "lblReg";
            this.lblReg.Size = new System.Drawing.Size(46, 13);
            this.lblReg.TabIndex = 5;
            this.lblReg.Text = "Register";
            this.lblReg.Click += new System.EventHandler(this.lblReg_Click);
            // 
            // dgvHist
            // 
            this.dgvHist.AutoGenerateColumns = false;
            this.dgvHist.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvHist.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.pcbIdDataGridViewTextBoxColumn,
            this.addressDataGridViewImageColumn,
            this.valueDataGridViewImageColumn,
            this.dateDataGridViewTextBoxColumn});
            this.dgvHist.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvHist.DataSource = this.registerHistoryBindingSource;
            this.dgvHist.Location = new System.Drawing.Point(15, 82);
            this.dgvHist.Name = "dgvHist";
            this.dgvHist.RowHeadersVisible = false;
            this.dgvHist.Size = new System.Drawing.Size(457, 221);
            this.dgvHist.TabIndex = 6;
            this.dgvHist.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvHist_CellFormatting);
            // 
            // pcbIdDataGridViewTextBoxColumn
            // 
            this.pcbIdDataGridViewTextBoxColumn.DataPropertyName = "PcbId";
            this.pcbIdDataGridViewTextBoxColumn.HeaderText = "PcbId";
            this.pcbIdDataGridViewTextBoxColumn.Name = "pcbIdDataGridViewTextBoxColumn";
            this.pcbIdDataGridViewTextBoxColumn.Visible = false;
            // 
            // addressDataGridViewImageColumn
            // 
            this.addressDataGridViewImageColumn.DataPropertyName = "Address";
            this.addressDataGridViewImageColumn.HeaderText = "Address";
            this.addressDataGridViewImageColumn.Name = "addressDataGridViewImageColumn";
            this.addressDataGridViewImageColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.addressDataGridViewImageColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.addressDataGridViewImageColumn.Width = 51;
            // 
            // valueDataGridViewImageColumn
            // 
            this.valueDataGridViewImageColumn.DataPropertyName = "Value";
            this.valueDataGridViewImageColumn.HeaderText = "Value";
            this.valueDataGridViewImageColumn.Name = "valueDataGridViewImageColumn";
            this.valueDataGridViewImageColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.valueDataGridViewImageColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.valueDataGridViewImageColumn.Width = 40;
            // 
            // dateDataGridViewTextBoxColumn
            // 
            this.dateDataGridViewTextBoxColumn.DataPropertyName = "Date";
            this.dateDataGridViewTextBoxColumn.HeaderText = "Date";
            this.dateDataGridViewTextBoxColumn.Name = "dateDataGridViewTextBoxColumn";
            this.dateDataGridViewTextBoxColumn.Width = 55;
            // 
            // FrmRegisterHistory
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 311);
            this.Controls.Add(this.dgvHist);
            this.Controls.Add(this.lblReg);
            this.Controls.Add(this.btnLoadHistory);
            this.Controls.Add(this.cbxRegister);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtPcbId);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(500, 350);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(500, 350);
            this.Name = "FrmRegisterHistory";
            this.Text = "Register History";
            this.Load += new System.EventHandler(this.FrmRegisterHistory_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvHist)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.registerHistoryBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
