namespace Syrenor.Zaldevex.UserInterface.Controls.Base
{
    partial class BaseUserControl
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
            this.flyoutPanel = new DevExpress.Utils.FlyoutPanel();
            this.flyoutPanelControl = new DevExpress.Utils.FlyoutPanelControl();
            this.helpLabelControl = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.flyoutPanel)).BeginInit();
            this.flyoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.flyoutPanelControl)).BeginInit();
            this.flyoutPanelControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // flyoutPanel
            // 
            this.flyoutPanel.Appearance.Font = new System.Drawing.Font("Tahoma", 12F);
            this.flyoutPanel.Appearance.Options.UseFont = true;
            this.flyoutPanel.Controls.Add(this.flyoutPanelControl);
            this.flyoutPanel.Location = new System.Drawing.Point(12, 13);
            this.flyoutPanel.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.flyoutPanel.Name = "flyoutPanel";
            this.flyoutPanel.Options.CloseOnOuterClick = true;
            this.flyoutPanel.OwnerControl = this;
            this.flyoutPanel.Size = new System.Drawing.Size(359, 72);
            this.flyoutPanel.TabIndex = 0;
            // 
            // flyoutPanelControl
            // 
            this.flyoutPanelControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flyoutPanelControl.Appearance.BackColor = System.Drawing.Color.White;
            this.flyoutPanelControl.Appearance.Options.UseBackColor = true;
            this.flyoutPanelControl.ContentImage = global::Syrenor.Zaldevex.UserInterface.Properties.Resources.Help28x28;
            this.flyoutPanelControl.ContentImageAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.flyoutPanelControl.Controls.Add(this.helpLabelControl);
            this.flyoutPanelControl.FlyoutPanel = this.flyoutPanel;
            this.flyoutPanelControl.Location = new System.Drawing.Point(0, 0);
            this.flyoutPanelControl.LookAndFeel.UseDefaultLookAndFeel = false;
            this.flyoutPanelControl.LookAndFeel.UseWindowsXPTheme = true;
            this.flyoutPanelControl.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.flyoutPanelControl.Name = "flyoutPanelControl";
            this.flyoutPanelControl.Size = new System.Drawing.Size(359, 72);
            this.flyoutPanelControl.TabIndex = 0;
            // 
            // helpLabelControl
            // 
            this.helpLabelControl.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.helpLabelControl.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.helpLabelControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpLabelControl.Location = new System.Drawing.Point(4, 4);
            this.helpLabelControl.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.helpLabelControl.Name = "helpLabelControl";
            this.helpLabelControl.Padding = new System.Windows.Forms.Padding(38, 0, 0, 0);
            this.helpLabelControl.Size = new System.Drawing.Size(351, 63);
            this.helpLabelControl.TabIndex = 0;
            // 
            // BaseUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flyoutPanel);
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "BaseUserControl";
            this.Size = new System.Drawing.Size(383, 292);
            ((System.ComponentModel.ISupportInitialize)(this.flyoutPanel)).EndInit();
            this.flyoutPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.flyoutPanelControl)).EndInit();
            this.flyoutPanelControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.Utils.FlyoutPanel flyoutPanel;
        private DevExpress.Utils.FlyoutPanelControl flyoutPanelControl;
        private DevExpress.XtraEditors.LabelControl helpLabelControl;
    }
}
