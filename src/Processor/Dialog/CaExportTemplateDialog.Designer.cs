namespace UtilitiesPartModeler.Processor.Dialog
{
    partial class CaExportTemplateDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TableLayoutPanel plBase;
        private System.Windows.Forms.Label lbName;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.Label lbFolder;
        private System.Windows.Forms.TextBox tbFolder;
        private System.Windows.Forms.Button btBrowse;
        private System.Windows.Forms.Label lbVisualStyle;
        private System.Windows.Forms.ComboBox cbVisualStyle;
        private System.Windows.Forms.TableLayoutPanel plPreview;
        private System.Windows.Forms.Label lbTop;
        private System.Windows.Forms.Label lbIsometric;
        private System.Windows.Forms.Label lbLeft;
        private System.Windows.Forms.Label lbRight;
        private System.Windows.Forms.PictureBox imTop;
        private System.Windows.Forms.PictureBox imIsometric;
        private System.Windows.Forms.PictureBox imLeft;
        private System.Windows.Forms.PictureBox imRight;
        private System.Windows.Forms.TableLayoutPanel plButtons;
        private System.Windows.Forms.Button btExport;
        private System.Windows.Forms.Button btClose;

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
            this.plBase = new System.Windows.Forms.TableLayoutPanel();
            this.lbName = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.lbFolder = new System.Windows.Forms.Label();
            this.tbFolder = new System.Windows.Forms.TextBox();
            this.btBrowse = new System.Windows.Forms.Button();
            this.lbVisualStyle = new System.Windows.Forms.Label();
            this.cbVisualStyle = new System.Windows.Forms.ComboBox();
            this.plPreview = new System.Windows.Forms.TableLayoutPanel();
            this.lbTop = new System.Windows.Forms.Label();
            this.lbIsometric = new System.Windows.Forms.Label();
            this.lbLeft = new System.Windows.Forms.Label();
            this.lbRight = new System.Windows.Forms.Label();
            this.imTop = new System.Windows.Forms.PictureBox();
            this.imIsometric = new System.Windows.Forms.PictureBox();
            this.imLeft = new System.Windows.Forms.PictureBox();
            this.imRight = new System.Windows.Forms.PictureBox();
            this.plButtons = new System.Windows.Forms.TableLayoutPanel();
            this.btExport = new System.Windows.Forms.Button();
            this.btClose = new System.Windows.Forms.Button();
            this.plBase.SuspendLayout();
            this.plPreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imTop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imIsometric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imRight)).BeginInit();
            this.plButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // plBase
            // 
            this.plBase.ColumnCount = 3;
            this.plBase.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.plBase.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.plBase.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.plBase.Controls.Add(this.lbName, 0, 0);
            this.plBase.Controls.Add(this.tbName, 1, 0);
            this.plBase.Controls.Add(this.lbFolder, 0, 1);
            this.plBase.Controls.Add(this.tbFolder, 1, 1);
            this.plBase.Controls.Add(this.btBrowse, 2, 1);
            this.plBase.Controls.Add(this.lbVisualStyle, 0, 2);
            this.plBase.Controls.Add(this.cbVisualStyle, 1, 2);
            this.plBase.Controls.Add(this.plPreview, 0, 3);
            this.plBase.Controls.Add(this.plButtons, 0, 4);
            this.plBase.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plBase.Location = new System.Drawing.Point(0, 0);
            this.plBase.Name = "plBase";
            this.plBase.RowCount = 5;
            this.plBase.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.plBase.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.plBase.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.plBase.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.plBase.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.plBase.Size = new System.Drawing.Size(384, 461);
            this.plBase.TabIndex = 0;
            // 
            // lbName
            // 
            this.lbName.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbName.AutoSize = true;
            this.lbName.Name = "lbName";
            this.lbName.TabIndex = 0;
            this.lbName.Text = global::UtilitiesPartModeler.Properties.Resources.TemplateDialog_Name;
            // 
            // tbName
            // 
            this.tbName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbName.Name = "tbName";
            this.tbName.TabIndex = 1;
            // 
            // lbFolder
            // 
            this.lbFolder.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbFolder.AutoSize = true;
            this.lbFolder.Name = "lbFolder";
            this.lbFolder.TabIndex = 2;
            this.lbFolder.Text = global::UtilitiesPartModeler.Properties.Resources.TemplateDialog_SelectFolder;
            // 
            // tbFolder
            // 
            this.tbFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbFolder.Name = "tbFolder";
            this.tbFolder.TabIndex = 3;
            // 
            // btBrowse
            // 
            this.btBrowse.Name = "btBrowse";
            this.btBrowse.Size = new System.Drawing.Size(30, 23);
            this.btBrowse.TabIndex = 4;
            this.btBrowse.Text = global::UtilitiesPartModeler.Properties.Resources.TemplateDialog_Browse;
            this.btBrowse.UseVisualStyleBackColor = true;
            this.btBrowse.Click += new System.EventHandler(this.btBrowse_Click);
            // 
            // lbVisualStyle
            // 
            this.lbVisualStyle.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbVisualStyle.AutoSize = true;
            this.lbVisualStyle.Name = "lbVisualStyle";
            this.lbVisualStyle.TabIndex = 5;
            this.lbVisualStyle.Text = global::UtilitiesPartModeler.Properties.Resources.TemplateDialog_VisualStyle;
            // 
            // cbVisualStyle
            // 
            this.cbVisualStyle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cbVisualStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbVisualStyle.FormattingEnabled = true;
            this.cbVisualStyle.Name = "cbVisualStyle";
            this.cbVisualStyle.TabIndex = 6;
            // 
            // plPreview
            // 
            this.plPreview.ColumnCount = 2;
            this.plBase.SetColumnSpan(this.plPreview, 3);
            this.plPreview.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.plPreview.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.plPreview.Controls.Add(this.lbTop, 0, 0);
            this.plPreview.Controls.Add(this.lbIsometric, 1, 0);
            this.plPreview.Controls.Add(this.imTop, 0, 1);
            this.plPreview.Controls.Add(this.imIsometric, 1, 1);
            this.plPreview.Controls.Add(this.lbLeft, 0, 2);
            this.plPreview.Controls.Add(this.lbRight, 1, 2);
            this.plPreview.Controls.Add(this.imLeft, 0, 3);
            this.plPreview.Controls.Add(this.imRight, 1, 3);
            this.plPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plPreview.Name = "plPreview";
            this.plPreview.RowCount = 4;
            this.plPreview.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.plPreview.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.plPreview.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.plPreview.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.plPreview.TabIndex = 7;
            // 
            // lbTop
            // 
            this.lbTop.AutoSize = true;
            this.lbTop.Name = "lbTop";
            this.lbTop.Text = global::UtilitiesPartModeler.Properties.Resources.PreviewTopLeftView;
            // 
            // lbIsometric
            // 
            this.lbIsometric.AutoSize = true;
            this.lbIsometric.Name = "lbIsometric";
            this.lbIsometric.Text = global::UtilitiesPartModeler.Properties.Resources.PreviewTopRightView;
            // 
            // lbLeft
            // 
            this.lbLeft.AutoSize = true;
            this.lbLeft.Name = "lbLeft";
            this.lbLeft.Text = global::UtilitiesPartModeler.Properties.Resources.PreviewBottomLeftView;
            // 
            // lbRight
            // 
            this.lbRight.AutoSize = true;
            this.lbRight.Name = "lbRight";
            this.lbRight.Text = global::UtilitiesPartModeler.Properties.Resources.PreviewBottomRight;
            // 
            // imTop
            // 
            this.imTop.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.imTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.imTop.Name = "imTop";
            this.imTop.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.imTop.TabStop = false;
            // 
            // imIsometric
            // 
            this.imIsometric.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.imIsometric.Dock = System.Windows.Forms.DockStyle.Fill;
            this.imIsometric.Name = "imIsometric";
            this.imIsometric.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.imIsometric.TabStop = false;
            // 
            // imLeft
            // 
            this.imLeft.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.imLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.imLeft.Name = "imLeft";
            this.imLeft.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.imLeft.TabStop = false;
            // 
            // imRight
            // 
            this.imRight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.imRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.imRight.Name = "imRight";
            this.imRight.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.imRight.TabStop = false;
            // 
            // plButtons
            // 
            this.plButtons.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.plButtons.AutoSize = true;
            this.plButtons.ColumnCount = 2;
            this.plBase.SetColumnSpan(this.plButtons, 3);
            this.plButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.plButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.plButtons.Controls.Add(this.btExport, 0, 0);
            this.plButtons.Controls.Add(this.btClose, 1, 0);
            this.plButtons.Name = "plButtons";
            this.plButtons.RowCount = 1;
            this.plButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.plButtons.TabIndex = 8;
            // 
            // btExport
            // 
            this.btExport.Name = "btExport";
            this.btExport.Size = new System.Drawing.Size(75, 23);
            this.btExport.TabIndex = 0;
            this.btExport.Text = global::UtilitiesPartModeler.Properties.Resources.TemplateDialog_Export;
            this.btExport.UseVisualStyleBackColor = true;
            this.btExport.Click += new System.EventHandler(this.btExport_Click);
            // 
            // btClose
            // 
            this.btClose.Name = "btClose";
            this.btClose.Size = new System.Drawing.Size(75, 23);
            this.btClose.TabIndex = 1;
            this.btClose.Text = global::UtilitiesPartModeler.Properties.Resources.ExportTemplateDialog_Close;
            this.btClose.UseVisualStyleBackColor = true;
            this.btClose.Click += new System.EventHandler(this.btClose_Click);
            // 
            // CaExportTemplateDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btClose;
            this.ClientSize = new System.Drawing.Size(384, 461);
            this.Controls.Add(this.plBase);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(320, 400);
            this.Name = "CaExportTemplateDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = global::UtilitiesPartModeler.Properties.Resources.TemplateDialog_ExportTemplateModel;
            this.plBase.ResumeLayout(false);
            this.plBase.PerformLayout();
            this.plPreview.ResumeLayout(false);
            this.plPreview.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imTop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imIsometric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imRight)).EndInit();
            this.plButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
