namespace Syrenor.Zaldevex.UserInterface.Controls.Base
{
    partial class UnattendedIssueReturnBaseUserControl
    {
        ///// <summary> 
        ///// Required designer variable.
        ///// </summary>
        // ReSharper disable once InconsistentNaming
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.scanLabelControl = new DevExpress.XtraEditors.LabelControl();
            this.BarcodeTextEdit = new Syrenor.Zaldevex.UserInterface.Controls.BarcodeTextEdit();
            this.panelControl = new DevExpress.XtraEditors.PanelControl();
            this.ImagePictureBox = new System.Windows.Forms.PictureBox();
            System.Windows.Forms.TableLayoutPanel tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BarcodeTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl)).BeginInit();
            this.panelControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ImagePictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // TableLayoutPanel
            // 
            tableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            tableLayoutPanel.ColumnCount = 5;
            tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 129F));
            tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 180F));
            tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 129F));
            tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel.Controls.Add(this.scanLabelControl, 1, 2);
            tableLayoutPanel.Controls.Add(this.BarcodeTextEdit, 2, 4);
            tableLayoutPanel.Controls.Add(this.panelControl, 0, 0);
            tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            tableLayoutPanel.Name = "tableLayoutPanel";
            tableLayoutPanel.RowCount = 7;
            tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 102F));
            tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 30F));
            tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 4F));
            tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 70F));
            tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 163F));
            tableLayoutPanel.Size = new System.Drawing.Size(806, 531);
            tableLayoutPanel.TabIndex = 0;
            // 
            // scanLabelControl
            // 
            this.scanLabelControl.Appearance.Font = new System.Drawing.Font("Tahoma", 14F);
            this.scanLabelControl.Appearance.Options.UseFont = true;
            this.scanLabelControl.Appearance.Options.UseTextOptions = true;
            this.scanLabelControl.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.scanLabelControl.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            tableLayoutPanel.SetColumnSpan(this.scanLabelControl, 3);
            this.scanLabelControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scanLabelControl.Location = new System.Drawing.Point(187, 165);
            this.scanLabelControl.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.scanLabelControl.Name = "scanLabelControl";
            this.scanLabelControl.Size = new System.Drawing.Size(432, 24);
            this.scanLabelControl.TabIndex = 0;
            this.scanLabelControl.Text = "Scan the ISBN of the item on the conveyor";
            // 
            // BarcodeTextEdit
            // 
            this.BarcodeTextEdit.ClearAfterProcessing = false;
            this.BarcodeTextEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.BarcodeTextEdit.EnterMoveNextControl = true;
            this.BarcodeTextEdit.Location = new System.Drawing.Point(316, 197);
            this.BarcodeTextEdit.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.BarcodeTextEdit.Name = "BarcodeTextEdit";
            this.BarcodeTextEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 14F);
            this.BarcodeTextEdit.Properties.Appearance.Options.UseFont = true;
            this.BarcodeTextEdit.Size = new System.Drawing.Size(174, 30);
            this.BarcodeTextEdit.TabIndex = 1;
            this.BarcodeTextEdit.ProcessBarcodeEvent +=new Syrenor.Zaldevex.UserInterface.Controls.BarcodeTextEdit.ProcessBarcode(BarcodeTextEdit_ProcessBarcodeEvent);
            this.BarcodeTextEdit.Enter += new System.EventHandler(BarcodeTextEdit_Enter);
            this.BarcodeTextEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(BarcodeTextEdit_KeyDown);
            // 
            // panelControl
            // 
            this.panelControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            tableLayoutPanel.SetColumnSpan(this.panelControl, 5);
            this.panelControl.Controls.Add(this.ImagePictureBox);
            this.panelControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControl.Location = new System.Drawing.Point(0, 0);
            this.panelControl.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.panelControl.Name = "panelControl";
            this.panelControl.Size = new System.Drawing.Size(806, 102);
            this.panelControl.TabIndex = 2;
            // 
            // ImagePictureBox
            // 
            this.ImagePictureBox.Dock = System.Windows.Forms.DockStyle.Right;
            this.ImagePictureBox.Location = new System.Drawing.Point(699, 0);
            this.ImagePictureBox.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.ImagePictureBox.Name = "ImagePictureBox";
            this.ImagePictureBox.Size = new System.Drawing.Size(107, 102);
            this.ImagePictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.ImagePictureBox.TabIndex = 1;
            this.ImagePictureBox.TabStop = false;
            // 
            // UnattendedIssueReturnBaseUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(tableLayoutPanel);
            this.Name = "UnattendedIssueReturnBaseUserControl";
            this.Size = new System.Drawing.Size(806, 531);
            this.Load += new System.EventHandler(this.UserControl_Load);
            this.Controls.SetChildIndex(tableLayoutPanel, 0);
            tableLayoutPanel.ResumeLayout(false);
            tableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BarcodeTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl)).EndInit();
            this.panelControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ImagePictureBox)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.LabelControl scanLabelControl;
        private DevExpress.XtraEditors.PanelControl panelControl;
        public System.Windows.Forms.PictureBox ImagePictureBox;
        public BarcodeTextEdit BarcodeTextEdit;
    }
    /// <summary>
    /// Delegate to expose the event to the module utilizing this.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void ScannedHandler(object sender, UnattendedIssueReturnBaseUserControl.UnattendedIssueReturnUserControlEventArgs e);
}
