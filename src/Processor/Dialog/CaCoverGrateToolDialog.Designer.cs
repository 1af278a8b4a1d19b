namespace UtilitiesPartModeler.Processor.Dialog
{
    partial class CaCoverGrateToolDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TableLayoutPanel plSelect;
        private System.Windows.Forms.ComboBox cbSelect;
        private System.Windows.Forms.Button btSelect;
        private System.Windows.Forms.Button btOk;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.Button btApply;
        private System.Windows.Forms.TableLayoutPanel plBase;
        private System.Windows.Forms.TableLayoutPanel plButtons;
        private System.Windows.Forms.GroupBox gbDesign;
        private System.Windows.Forms.GroupBox gbSelect;
        private System.Windows.Forms.TableLayoutPanel plDesign;
        private System.Windows.Forms.PictureBox imCover;
        private System.Windows.Forms.RadioButton rbCover;
        private System.Windows.Forms.RadioButton rbGrate;
        private System.Windows.Forms.PictureBox imGrate;
        private System.Windows.Forms.ComboBox cbRotation;
        private System.Windows.Forms.Label lbRotation;
        private System.Windows.Forms.RadioButton rbRemove;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CaCoverGrateToolDialog));
            this.plSelect = new System.Windows.Forms.TableLayoutPanel();
            this.cbSelect = new System.Windows.Forms.ComboBox();
            this.btSelect = new System.Windows.Forms.Button();
            this.btOk = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.btApply = new System.Windows.Forms.Button();
            this.plBase = new System.Windows.Forms.TableLayoutPanel();
            this.plButtons = new System.Windows.Forms.TableLayoutPanel();
            this.gbDesign = new System.Windows.Forms.GroupBox();
            this.plDesign = new System.Windows.Forms.TableLayoutPanel();
            this.imCover = new System.Windows.Forms.PictureBox();
            this.rbCover = new System.Windows.Forms.RadioButton();
            this.rbGrate = new System.Windows.Forms.RadioButton();
            this.imGrate = new System.Windows.Forms.PictureBox();
            this.cbRotation = new System.Windows.Forms.ComboBox();
            this.lbRotation = new System.Windows.Forms.Label();
            this.rbRemove = new System.Windows.Forms.RadioButton();
            this.gbSelect = new System.Windows.Forms.GroupBox();
            this.plSelect.SuspendLayout();
            this.plBase.SuspendLayout();
            this.plButtons.SuspendLayout();
            this.gbDesign.SuspendLayout();
            this.plDesign.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imCover)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imGrate)).BeginInit();
            this.gbSelect.SuspendLayout();
            this.SuspendLayout();
            // 
            // plSelect
            // 
            this.plSelect.AutoSize = true;
            this.plSelect.ColumnCount = 2;
            this.plSelect.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.plSelect.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 80F));
            this.plSelect.Controls.Add(this.cbSelect, 1, 0);
            this.plSelect.Controls.Add(this.btSelect, 0, 0);
            this.plSelect.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plSelect.Location = new System.Drawing.Point(3, 16);
            this.plSelect.Margin = new System.Windows.Forms.Padding(0);
            this.plSelect.Name = "plSelect";
            this.plSelect.RowCount = 1;
            this.plSelect.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.plSelect.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.plSelect.Size = new System.Drawing.Size(248, 30);
            this.plSelect.TabIndex = 0;
            // 
            // cbSelect
            // 
            this.cbSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cbSelect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSelect.FormattingEnabled = true;
            this.cbSelect.Location = new System.Drawing.Point(52, 4);
            this.cbSelect.Name = "cbSelect";
            this.cbSelect.Size = new System.Drawing.Size(193, 21);
            this.cbSelect.TabIndex = 1;
            this.cbSelect.SelectedIndexChanged += new System.EventHandler(this.shape_SelectedIndexChanged);
            // 
            // btSelect
            // 
            this.btSelect.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.btSelect.Image = ((System.Drawing.Image)(resources.GetObject("btSelect.Image")));
            this.btSelect.Location = new System.Drawing.Point(22, 3);
            this.btSelect.Name = "btSelect";
            this.btSelect.Size = new System.Drawing.Size(24, 24);
            this.btSelect.TabIndex = 2;
            this.btSelect.UseVisualStyleBackColor = true;
            this.btSelect.Click += new System.EventHandler(this.btSelect_Click);
            // 
            // btOk
            // 
            this.btOk.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.btOk.Enabled = false;
            this.btOk.Location = new System.Drawing.Point(8, 6);
            this.btOk.Margin = new System.Windows.Forms.Padding(0);
            this.btOk.Name = "btOk";
            this.btOk.Size = new System.Drawing.Size(78, 23);
            this.btOk.TabIndex = 0;
            this.btOk.Text = global::UtilitiesPartModeler.Properties.Resources.CoverGrateToolDialog_OK;
            this.btOk.UseVisualStyleBackColor = true;
            this.btOk.Click += new System.EventHandler(this.btOk_Click);
            // 
            // btCancel
            // 
            this.btCancel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btCancel.Location = new System.Drawing.Point(91, 6);
            this.btCancel.Margin = new System.Windows.Forms.Padding(0);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 23);
            this.btCancel.TabIndex = 1;
            this.btCancel.Text = global::UtilitiesPartModeler.Properties.Resources.CoverGrateToolDialog_Cancel;
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // btApply
            // 
            this.btApply.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btApply.Enabled = false;
            this.btApply.Location = new System.Drawing.Point(172, 6);
            this.btApply.Margin = new System.Windows.Forms.Padding(0);
            this.btApply.Name = "btApply";
            this.btApply.Size = new System.Drawing.Size(75, 23);
            this.btApply.TabIndex = 2;
            this.btApply.Text = global::UtilitiesPartModeler.Properties.Resources.CoverGrateToolDialog_Apply;
            this.btApply.UseVisualStyleBackColor = true;
            this.btApply.Click += new System.EventHandler(this.btApply_Click);
            // 
            // plBase
            // 
            this.plBase.ColumnCount = 1;
            this.plBase.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.plBase.Controls.Add(this.plButtons, 0, 4);
            this.plBase.Controls.Add(this.gbDesign, 0, 2);
            this.plBase.Controls.Add(this.gbSelect, 0, 0);
            this.plBase.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plBase.Location = new System.Drawing.Point(0, 0);
            this.plBase.MinimumSize = new System.Drawing.Size(260, 256);
            this.plBase.Name = "plBase";
            this.plBase.RowCount = 5;
            this.plBase.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.plBase.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.plBase.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.plBase.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.plBase.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.plBase.Size = new System.Drawing.Size(260, 347);
            this.plBase.TabIndex = 1;
            // 
            // plButtons
            // 
            this.plButtons.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.plButtons.ColumnCount = 3;
            this.plButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.plButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.plButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.plButtons.Controls.Add(this.btApply, 2, 0);
            this.plButtons.Controls.Add(this.btCancel, 1, 0);
            this.plButtons.Controls.Add(this.btOk, 0, 0);
            this.plButtons.Location = new System.Drawing.Point(0, 312);
            this.plButtons.Margin = new System.Windows.Forms.Padding(0);
            this.plButtons.MaximumSize = new System.Drawing.Size(0, 35);
            this.plButtons.MinimumSize = new System.Drawing.Size(260, 35);
            this.plButtons.Name = "plButtons";
            this.plButtons.RowCount = 1;
            this.plButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.plButtons.Size = new System.Drawing.Size(260, 35);
            this.plButtons.TabIndex = 1;
            // 
            // gbDesign
            // 
            this.gbDesign.AutoSize = true;
            this.gbDesign.Controls.Add(this.plDesign);
            this.gbDesign.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbDesign.Location = new System.Drawing.Point(3, 63);
            this.gbDesign.Name = "gbDesign";
            this.gbDesign.Size = new System.Drawing.Size(254, 241);
            this.gbDesign.TabIndex = 2;
            this.gbDesign.TabStop = false;
            this.gbDesign.Text = global::UtilitiesPartModeler.Properties.Resources.CoverGrateToolDialog_Design;
            // 
            // plDesign
            // 
            this.plDesign.AutoSize = true;
            this.plDesign.ColumnCount = 2;
            this.plDesign.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.plDesign.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.plDesign.Controls.Add(this.imCover, 1, 0);
            this.plDesign.Controls.Add(this.rbCover, 0, 0);
            this.plDesign.Controls.Add(this.rbGrate, 0, 1);
            this.plDesign.Controls.Add(this.imGrate, 1, 1);
            this.plDesign.Controls.Add(this.cbRotation, 1, 4);
            this.plDesign.Controls.Add(this.lbRotation, 0, 4);
            this.plDesign.Controls.Add(this.rbRemove, 0, 2);
            this.plDesign.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plDesign.Location = new System.Drawing.Point(3, 16);
            this.plDesign.Name = "plDesign";
            this.plDesign.RowCount = 5;
            this.plDesign.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.plDesign.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.plDesign.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.plDesign.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.plDesign.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.plDesign.Size = new System.Drawing.Size(248, 222);
            this.plDesign.TabIndex = 0;
            // 
            // imCover
            // 
            this.imCover.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.imCover.Image = global::UtilitiesPartModeler.Properties.Resources.Cover_Default_O_Image;
            this.imCover.Location = new System.Drawing.Point(74, 3);
            this.imCover.MinimumSize = new System.Drawing.Size(75, 75);
            this.imCover.Name = "imCover";
            this.imCover.Size = new System.Drawing.Size(75, 75);
            this.imCover.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.imCover.TabIndex = 4;
            this.imCover.TabStop = false;
            // 
            // rbCover
            // 
            this.rbCover.AutoSize = true;
            this.rbCover.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rbCover.Location = new System.Drawing.Point(3, 3);
            this.rbCover.Name = "rbCover";
            this.rbCover.Size = new System.Drawing.Size(65, 75);
            this.rbCover.TabIndex = 0;
            this.rbCover.Text = global::UtilitiesPartModeler.Properties.Resources.CoverGrateToolDialog_Cover;
            this.rbCover.UseVisualStyleBackColor = true;
            // 
            // rbGrate
            // 
            this.rbGrate.AutoSize = true;
            this.rbGrate.Checked = true;
            this.rbGrate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rbGrate.Location = new System.Drawing.Point(3, 84);
            this.rbGrate.MinimumSize = new System.Drawing.Size(50, 50);
            this.rbGrate.Name = "rbGrate";
            this.rbGrate.Size = new System.Drawing.Size(65, 75);
            this.rbGrate.TabIndex = 1;
            this.rbGrate.TabStop = true;
            this.rbGrate.Text = "Grate";
            this.rbGrate.UseVisualStyleBackColor = true;
            // 
            // imGrate
            // 
            this.imGrate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.imGrate.Image = global::UtilitiesPartModeler.Properties.Resources.Grate_Default_O_Image;
            this.imGrate.Location = new System.Drawing.Point(74, 84);
            this.imGrate.MinimumSize = new System.Drawing.Size(75, 75);
            this.imGrate.Name = "imGrate";
            this.imGrate.Size = new System.Drawing.Size(75, 75);
            this.imGrate.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.imGrate.TabIndex = 3;
            this.imGrate.TabStop = false;
            // 
            // cbRotation
            // 
            this.cbRotation.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbRotation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbRotation.FormatString = "N2";
            this.cbRotation.FormattingEnabled = true;
            this.cbRotation.Items.AddRange(new object[] {
            "0.00",
            "90.00",
            "180.00",
            "270.00"});
            this.cbRotation.Location = new System.Drawing.Point(74, 198);
            this.cbRotation.Name = "cbRotation";
            this.cbRotation.Size = new System.Drawing.Size(183, 21);
            this.cbRotation.TabIndex = 5;
            this.cbRotation.Text = "0.00";
            // 
            // lbRotation
            // 
            this.lbRotation.AutoSize = true;
            this.lbRotation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbRotation.Location = new System.Drawing.Point(3, 198);
            this.lbRotation.Margin = new System.Windows.Forms.Padding(3);
            this.lbRotation.Name = "lbRotation";
            this.lbRotation.Size = new System.Drawing.Size(65, 21);
            this.lbRotation.TabIndex = 6;
            this.lbRotation.Text = global::UtilitiesPartModeler.Properties.Resources.CoverGrateToolDialog_Rotation;
            // 
            // rbRemove
            // 
            this.rbRemove.AutoSize = true;
            this.rbRemove.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rbRemove.Location = new System.Drawing.Point(3, 165);
            this.rbRemove.Name = "rbRemove";
            this.rbRemove.Size = new System.Drawing.Size(65, 17);
            this.rbRemove.TabIndex = 7;
            this.rbRemove.TabStop = true;
            this.rbRemove.Text = global::UtilitiesPartModeler.Properties.Resources.CoverGrateToolDialog_Remove;
            this.rbRemove.UseVisualStyleBackColor = true;
            // 
            // gbSelect
            // 
            this.gbSelect.AutoSize = true;
            this.gbSelect.Controls.Add(this.plSelect);
            this.gbSelect.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbSelect.Location = new System.Drawing.Point(3, 3);
            this.gbSelect.Name = "gbSelect";
            this.gbSelect.Size = new System.Drawing.Size(254, 49);
            this.gbSelect.TabIndex = 3;
            this.gbSelect.TabStop = false;
            this.gbSelect.Text = "Select";
            // 
            // CaCoverGrateToolDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(259, 347);
            this.Controls.Add(this.plBase);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(275, 385);
            this.Name = "CaCoverGrateToolDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = global::UtilitiesPartModeler.Properties.Resources.CoverGrateToolDialog_AssignCoverGrate;
            this.plSelect.ResumeLayout(false);
            this.plBase.ResumeLayout(false);
            this.plBase.PerformLayout();
            this.plButtons.ResumeLayout(false);
            this.gbDesign.ResumeLayout(false);
            this.gbDesign.PerformLayout();
            this.plDesign.ResumeLayout(false);
            this.plDesign.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imCover)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imGrate)).EndInit();
            this.gbSelect.ResumeLayout(false);
            this.gbSelect.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
