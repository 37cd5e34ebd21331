/*
 * Asks whether to run a list of database update modules, offers an optional backup, then runs the
 * modules one after another while a progress bar counts their steps. Modules and BackupAction must
 * be set before the form loads, because the Load handler reads the last module's target version
 * and shows the backup button only when an action exists. When the update starts, the footer is
 * hidden and the bar is sized to the total step count. The bar advances on each StepExecuted
 * event, and once every module returns, the success panel appears.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace Syrenor.Lib.Winforms.DatabaseUpdater {
    public class DatabaseUpdateDialog : BaseDialogForm {
        /// <summary>
        /// This is the Win32 CS_NOCLOSE class style. CreateParams ORs it into ClassStyle so the
        /// title-bar close button is disabled while the dialog is shown.
        /// </summary>
        private const int CpNocloseButton = 0x200;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IEnumerable<IUpdateModule> _modules;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Action _backupAction;

        private IContainer components = null;
        private DevExpress.XtraEditors.PanelControl panelProgress;
        private DevExpress.XtraEditors.ProgressBarControl progressBar;
        private DevExpress.XtraEditors.LabelControl labelCurrentVersion;
        private DevExpress.XtraEditors.PanelControl panelFooter;
        private DevExpress.XtraEditors.SimpleButton btnBackup;
        private DevExpress.XtraEditors.LabelControl lblInfoFooter;
        private DevExpress.XtraEditors.SimpleButton btnNo;
        private DevExpress.XtraEditors.PanelControl panelUpdateSuccededOk;
        private DevExpress.XtraEditors.LabelControl lblSucceded;
        private DevExpress.XtraEditors.SimpleButton btnYes;
        private DevExpress.XtraEditors.LabelControl lblMessage;
        /// <summary>
        /// Holds the number of steps reported so far. It is reset before each run and read by the
        /// progress bar's custom text.
        /// </summary>
        private int infoStepCount = 0;

        public DatabaseUpdateDialog() {
            InitializeComponent();
        }

        /// <summary>
        /// Update modules to be executed by the form
        /// </summary>
        public IEnumerable<IUpdateModule> Modules {
            get { return _modules; }
            set { _modules = value; }
        }

        /// <summary>
        /// Database backup action
        /// </summary>
        public Action BackupAction {
            get { return _backupAction; }
            set { _backupAction = value; }
        }

        protected override CreateParams CreateParams {
            get {
                var cp = base.CreateParams;
                cp.ClassStyle |= CpNocloseButton;

                return cp;
            }
        }

        #region events

        private void panelVersionChanges_Load(object sender, EventArgs e) {
            panelFooter.Visible = true;
            panelUpdateSuccededOk.Visible = false;
            progressBar.Visible = false;
            btnBackup.Visible = BackupAction != null;

            // Last throws if Modules is empty. DatabaseUpdater passes its list only after checking
            // that it has items and sorting it by VersionNoFrom, so the last module carries the
            // newest version.
            var sNewVersion = Modules.Last().VersionNoTo;
            labelCurrentVersion.Text = Texts.DatabaseNSimpleDialogTheVersionIs + sNewVersion;
        }

        /// <summary>
        /// Creating backup
        /// </summary>
        private void btnBackup_Click(object sender, EventArgs e) {
            BackupAction();
        }

        /// <summary>
        /// Updating the database
        /// </summary>
        private void btnYes_Click(object sender, EventArgs e) {
            // Starts the count at zero. In the designer wiring, this handler is attached to btnNo
            // in the footer, while btnYes on the success panel is attached to btnNo_Click and
            // closes the form.
            infoStepCount = 0;
            InternalUpdateDatabase();
        }

        /// <summary>
        /// Close the form
        /// </summary>
        private void btnNo_Click(object sender, EventArgs e) {
            Close();
        }

        private void InternalUpdateDatabase() {
            var arr = Modules.ToArray();
            int iStepsCount = arr.Sum(p => p.StepCount);

            lblInfoFooter.Visible = false;
            progressBar.Properties.Minimum = 0;
            progressBar.Properties.Maximum = iStepsCount;
            progressBar.Visible = true;
            panelFooter.Visible = false;
            // The loop below runs on the UI thread and blocks message processing, so the form is
            // repainted here explicitly, and the step handler repaints the bar itself.
            this.Update();

            for (int i = 0; i < arr.Count(); i++) {
                // Modules run in array order, and each is subscribed just before it starts. For
                // example, step counts 3 and 2 give a maximum of 5, so five StepExecuted events
                // fill the bar. If UpdateMethod throws, the remaining modules do not run and the
                // success panel stays hidden.
                arr[i].StepExecuted += StepExecutedHandler;
                arr[i].UpdateMethod();
            }

            panelUpdateSuccededOk.Visible = true;
        }

        /// <summary>
        /// Event handler for method executed event
        /// </summary>
        private void StepExecutedHandler(object sender, EventArgs e) {
            infoStepCount++;
            progressBar.PerformStep();
            progressBar.Update();
        }

        /// <summary>
        /// Custom display text for progress bar
        /// </summary>
        private void progressBar_CustomDisplayText(object sender, CustomDisplayTextEventArgs e) {
            // Shows infoStepCount and the bar's Maximum through the Texts.ModuleUpdateStepInfo
            // format, in place of the default value text.
            e.DisplayText = string.Format(Texts.ModuleUpdateStepInfo, infoStepCount, progressBar.Properties.Maximum);
        }
        #endregion

        #region designer

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.panelProgress = new DevExpress.XtraEditors.PanelControl();
            this.lblInfoFooter = new DevExpress.XtraEditors.LabelControl();
            this.progressBar = new DevExpress.XtraEditors.ProgressBarControl();
            this.labelCurrentVersion = new DevExpress.XtraEditors.LabelControl();
            this.panelFooter = new DevExpress.XtraEditors.PanelControl();
            this.btnBackup = new DevExpress.XtraEditors.SimpleButton();
            this.lblMessage = new DevExpress.XtraEditors.LabelControl();
            this.btnNo = new DevExpress.XtraEditors.SimpleButton();
            this.panelUpdateSuccededOk = new DevExpress.XtraEditors.PanelControl();
            this.lblSucceded = new DevExpress.XtraEditors.LabelControl();
            this.btnYes = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.panelProgress)).BeginInit();
            this.panelProgress.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.progressBar.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelFooter)).BeginInit();
            this.panelFooter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelUpdateSuccededOk)).BeginInit();
            this.panelUpdateSuccededOk.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelProgress
            // 
            this.panelProgress.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelProgress.Controls.Add(this.lblInfoFooter);
            this.panelProgress.Controls.Add(this.progressBar);
            this.panelProgress.Controls.Add(this.labelCurrentVersion);
            this.panelProgress.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelProgress.Location = new System.Drawing.Point(0, 0);
            this.panelProgress.Name = "panelProgress";
            this.panelProgress.Size = new System.Drawing.Size(482, 253);
            this.panelProgress.TabIndex = 0;
            // 
            // lblInfoFooter
            // 
            this.lblInfoFooter.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lblInfoFooter.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.lblInfoFooter.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lblInfoFooter.Location = new System.Drawing.Point(46, 94);
            this.lblInfoFooter.Name = "lblInfoFooter";
            this.lblInfoFooter.Size = new System.Drawing.Size(392, 32);
            this.lblInfoFooter.TabIndex = 2;
            this.lblInfoFooter.Text = "Update of database in progress";
            // 
            // progressBar
            // 
            this.progressBar.EditValue = "100";
            this.progressBar.Location = new System.Drawing.Point(46, 79);
            this.progressBar.Name = "progressBar";
            this.progressBar.Properties.PercentView = false;
            this.progressBar.Properties.ShowTitle = true;
            this.progressBar.Properties.Step = 1;
            this.progressBar.Size = new System.Drawing.Size(392, 62);
            this.progressBar.TabIndex = 1;
            this.progressBar.CustomDisplayText += new CustomDisplayTextEventHandler(this.progressBar_CustomDisplayText);
            // 
            // labelCurrentVersion
            // 
            this.labelCurrentVersion.Appearance.Font = new System.Drawing.Font("Tahoma", 12F);
            this.labelCurrentVersion.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.labelCurrentVersion.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelCurrentVersion.Location = new System.Drawing.Point(46, 13);
            this.labelCurrentVersion.Name = "labelCurrentVersion";
            this.labelCurrentVersion.Size = new System.Drawing.Size(392, 24);
            this.labelCurrentVersion.TabIndex = 0;
            this.labelCurrentVersion.Text = "The version on the application will be changed to";
            // 
            // panelFooter
            // 
            this.panelFooter.Controls.Add(this.btnBackup);
            this.panelFooter.Controls.Add(this.lblMessage);
            this.panelFooter.Controls.Add(this.btnNo);
            this.panelFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelFooter.Location = new System.Drawing.Point(0, 187);
            this.panelFooter.Name = "panelFooter";
            this.panelFooter.Size = new System.Drawing.Size(482, 33);
            this.panelFooter.TabIndex = 1;
            // 
            // btnBackup
            // 
            this.btnBackup.Location = new System.Drawing.Point(227, 5);
            this.btnBackup.Name = "btnBackup";
            this.btnBackup.Size = new System.Drawing.Size(119, 23);
            this.btnBackup.TabIndex = 2;
            this.btnBackup.Text = "Vytvoriť backup";
            this.btnBackup.Click += new System.EventHandler(this.btnBackup_Click);
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new System.Drawing.Point(46, 9);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(166, 16);
            this.lblMessage.TabIndex = 1;
            this.lblMessage.Text = "Pokračovať vo vykonávaní skriptu";
            // 
            // btnNo
            // 
            this.btnNo.Location = new System.Drawing.Point(363, 5);
            this.btnNo.Name = "btnNo";
            this.btnNo.Size = new System.Drawing.Size(75, 23);
            this.btnNo.TabIndex = 0;
            this.btnNo.Text = "Áno";
            this.btnNo.Click += new System.EventHandler(this.btnYes_Click);
            // 
            // panelUpdateSuccededOk
            // 
            this.panelUpdateSuccededOk.Controls.Add(this.lblSucceded);
            this.panelUpdateSuccededOk.Controls.Add(this.btnYes);
            this.panelUpdateSuccededOk.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelUpdateSuccededOk.Location = new System.Drawing.Point(0, 220);
            this.panelUpdateSuccededOk.Name = "panelUpdateSuccededOk";
            this.panelUpdateSuccededOk.Size = new System.Drawing.Size(482, 33);
            this.panelUpdateSuccededOk.TabIndex = 2;
            // 
            // lblSucceded
            // 
            this.lblSucceded.Location = new System.Drawing.Point(46, 9);
            this.lblSucceded.Name = "lblSucceded";
            this.lblSucceded.Size = new System.Drawing.Size(98, 16);
            this.lblSucceded.TabIndex = 1;
            this.lblSucceded.Text = "Skript vykonaný OK";
            // 
            // btnYes
            // 
            this.btnYes.Location = new System.Drawing.Point(363, 5);
            this.btnYes.Name = "btnYes";
            this.btnYes.Size = new System.Drawing.Size(75, 23);
            this.btnYes.TabIndex = 0;
            this.btnYes.Text = "OK";
            this.btnYes.Click += new System.EventHandler(this.btnNo_Click);
            this.Load += new System.EventHandler(this.panelVersionChanges_Load);
            // 
            // DatabaseUpdateDialog
            // 
            this.ClientSize = new System.Drawing.Size(482, 253);
            this.Controls.Add(this.panelFooter);
            this.Controls.Add(this.panelUpdateSuccededOk);
            this.Controls.Add(this.panelProgress);
            this.Name = "DatabaseUpdateDialog";
            this.ShowInTaskbar = false;
            this.Text = "Inovácia aplikácie";
            ((System.ComponentModel.ISupportInitialize)(this.panelProgress)).EndInit();
            this.panelProgress.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.progressBar.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelFooter)).EndInit();
            this.panelFooter.ResumeLayout(false);
            this.panelFooter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelUpdateSuccededOk)).EndInit();
            this.panelUpdateSuccededOk.ResumeLayout(false);
            this.panelUpdateSuccededOk.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
