namespace DrawResultsDynamics
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.btnOpen = new System.Windows.Forms.Button();
            this.cboLoadCondition = new System.Windows.Forms.ComboBox();
            this.cboResults = new System.Windows.Forms.ComboBox();
            this.cboUnits = new System.Windows.Forms.ComboBox();
            this.lblLoading = new System.Windows.Forms.Label();
            this.dgvResults = new System.Windows.Forms.DataGridView();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.picResults = new System.Windows.Forms.PictureBox();
            this.btnSave = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvResults)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picResults)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOpen
            // 
            this.btnOpen.Location = new System.Drawing.Point(12, 12);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(75, 23);
            this.btnOpen.TabIndex = 0;
            this.btnOpen.Text = "Open...";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // cboLoadCondition
            // 
            this.cboLoadCondition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLoadCondition.FormattingEnabled = true;
            this.cboLoadCondition.Location = new System.Drawing.Point(93, 13);
            this.cboLoadCondition.Name = "cboLoadCondition";
            this.cboLoadCondition.Size = new System.Drawing.Size(330, 21);
            this.cboLoadCondition.TabIndex = 1;
            this.cboLoadCondition.SelectedIndexChanged += new System.EventHandler(this.ShowResults);
            // 
            // cboResults
            // 
            this.cboResults.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboResults.FormattingEnabled = true;
            this.cboResults.Items.AddRange(new object[] {
            "Leg Loads & Face Shear",
            "Guy Tensions",
            "Moments",
            "Shears",
            "Deflections",
            "Mode Shapes",
            "Natural Frequencies"});
            this.cboResults.Location = new System.Drawing.Point(429, 13);
            this.cboResults.Name = "cboResults";
            this.cboResults.Size = new System.Drawing.Size(160, 21);
            this.cboResults.TabIndex = 2;
            this.cboResults.SelectedIndexChanged += new System.EventHandler(this.ShowResults);
            // 
            // cboUnits
            // 
            this.cboUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboUnits.FormattingEnabled = true;
            this.cboUnits.Items.AddRange(new object[] {
            "ft, kip",
            "m, kN"});
            this.cboUnits.Location = new System.Drawing.Point(595, 13);
            this.cboUnits.Name = "cboUnits";
            this.cboUnits.Size = new System.Drawing.Size(80, 21);
            this.cboUnits.TabIndex = 3;
            this.cboUnits.SelectedIndexChanged += new System.EventHandler(this.ShowResults);
            // 
            // lblLoading
            // 
            this.lblLoading.AutoSize = true;
            this.lblLoading.Location = new System.Drawing.Point(12, 43);
            this.lblLoading.Name = "lblLoading";
            this.lblLoading.Size = new System.Drawing.Size(0, 13);
            this.lblLoading.TabIndex = 4;
            // 
            // dgvResults
            // 
            this.dgvResults.AllowUserToAddRows = false;
            this.dgvResults.AllowUserToDeleteRows = false;
            this.dgvResults.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.dgvResults.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvResults.Location = new System.Drawing.Point(12, 64);
            this.dgvResults.Name = "dgvResults";
            this.dgvResults.ReadOnly = true;
            this.dgvResults.Size = new System.Drawing.Size(480, 485);
            this.dgvResults.TabIndex = 5;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "DYNAMIC.BIN";
            this.openFileDialog1.Filter = "DYNAMIC.BIN|DYNAMIC.BIN|All files|*.*";
            // 
            // picResults
            // 
            this.picResults.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.picResults.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picResults.Location = new System.Drawing.Point(498, 64);
            this.picResults.Name = "picResults";
            this.picResults.Size = new System.Drawing.Size(474, 485);
            this.picResults.TabIndex = 6;
            this.picResults.TabStop = false;
            this.picResults.Resize += new System.EventHandler(this.DrawResults);
            // 
            // btnSave
            // 
            this.btnSave.Enabled = false;
            this.btnSave.Location = new System.Drawing.Point(681, 12);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 7;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(984, 561);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.picResults);
            this.Controls.Add(this.dgvResults);
            this.Controls.Add(this.lblLoading);
            this.Controls.Add(this.cboUnits);
            this.Controls.Add(this.cboResults);
            this.Controls.Add(this.cboLoadCondition);
            this.Controls.Add(this.btnOpen);
            this.Name = "MainForm";
            this.Text = "Draw Results Dynamics";
            this.Load += new System.EventHandler(this.MainForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvResults)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picResults)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnOpen;
        private System.Windows.Forms.ComboBox cboLoadCondition;
        private System.Windows.Forms.ComboBox cboResults;
        private System.Windows.Forms.ComboBox cboUnits;
        private System.Windows.Forms.Label lblLoading;
        private System.Windows.Forms.DataGridView dgvResults;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.PictureBox picResults;
        private System.Windows.Forms.Button btnSave;
    }
}
