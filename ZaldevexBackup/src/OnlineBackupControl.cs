/*
 * When the control becomes visible, it checks that the current customer has a backup container
 * GUID. It then fetches SAS token data with the credentials held on MainForm and passes the
 * customer name, GUID and SAS token and URI to the backup service. If DoPdfBackup is true and the
 * worker is idle, it starts a backup at once; StartBackup is also public. The backup service's
 * DoBackup runs on a BackgroundWorker. The completion handler hides the progress bar, records an
 * activity history entry, shows a message and notifies registered handlers. Customer data is only
 * set in ControlVisibleChanged, so a StartBackup call before the control is first shown runs
 * DoBackup without the data set here.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZaldevexBackup.ZaldevexOnlineService;
using DevExpress.XtraEditors;
using Syrenor.Zaldevex.Azure.Models;
using Syrenor.Zaldevex.Azure.Services.Interfaces;
using Syrenor.Zaldevex.Common.Helpers;
using Syrenor.Zaldevex.Interfaces.Facade;

/// <summary>
/// Configures the online backup for the current customer and runs it on a background worker.
/// </summary>
public sealed class OnlineBackupControl : XtraUserControl
{
    /// <summary>
    /// Multicast delegate that AddCompletedHandler and RemoveCompletedHandler combine into; it
    /// stays null until the first handler is added.
    /// </summary>
    private BackupCompletedHandler _backupCompleted;
    private readonly IOnlineBackupService _onlineBackupService;
    private readonly IActivityHistoryManager _activityHistoryManager;
    private System.ComponentModel.IContainer components = null;

    public delegate void BackupCompletedHandler(bool enabled);

    public OnlineBackupControl()
    {
        InitializeComponent();
        // The services are resolved after InitializeComponent, which is fine because the DoWork
        // lambda reads the _onlineBackupService field only when the worker runs.
        _onlineBackupService = IocHelper.Resolve<IOnlineBackupService>();
        _activityHistoryManager = IocHelper.Resolve<IActivityHistoryManager>();
    }

    public void AddCompletedHandler(BackupCompletedHandler handler)
    {
        _backupCompleted += handler;
    }

    public void RemoveCompletedHandler(BackupCompletedHandler handler)
    {
        _backupCompleted -= handler;
    }

    protected void OnCompleted(bool enabled)
    {
        // With no handlers the delegate is null and nothing is called.
        _backupCompleted?.Invoke(enabled);
    }

    /// <summary>
    /// Like the three getters below, this reads MainForm's static fields on each call, so callers
    /// see whatever values MainForm holds at that moment.
    /// </summary>
    private Customer GetCustomer()
    {
        return MainForm.currentCustomer;
    }

    private string GetUsername()
    {
        return MainForm.userName;
    }

    private string GetPassword()
    {
        return MainForm.password;
    }

    /// <summary>
    /// The MainForm flag returned here is the only condition, besides an idle worker, for starting
    /// a backup automatically when the control is shown.
    /// </summary>
    private bool DoPdfBackup()
    {
        return MainForm.rememberCredentials;
    }

    private void ControlVisibleChanged(object sender, EventArgs e)
    {
        // VisibleChanged also fires on hide, so only a newly shown, live control goes on.
        if (!Visible || Disposing)
        {
            return;
        }

        // A container GUID is required before any token is fetched; the .Value read below relies
        // on this check.
        if (GetCustomer() == null || !GetCustomer().BackupContainerGuid.HasValue)
        {
            XtraMessageBox.Show(StringResources.Lookup(123580799), StringResources.Lookup(123580773),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        SasData sasData;
        // The token request blocks the UI thread; the client is disposed once the SAS data is
        // read.
        using (var client = new SasServiceClient(GetUsername(), GetPassword()))
        {
            // If CallService throws, the exception leaves the VisibleChanged handler,
            // SetCustomerData is skipped, and the using block still disposes the client.
            sasData = client.GetServiceClient().CallService(x => x.GetSasData());
        }
        _onlineBackupService.SetCustomerData(GetCustomer().CustomerName, GetCustomer().BackupContainerGuid.Value,
            sasData.SasToken, sasData.SasBlobUri);

        // The IsBusy check keeps a re-show during a running backup from calling RunWorkerAsync,
        // which would throw.
        if (DoPdfBackup() && !backgroundWorker.IsBusy)
        {
            StartBackup();
        }
    }

    public void StartBackup()
    {
        // Handlers get false when a backup starts and true once it finishes, whether it succeeded
        // or failed.
        OnCompleted(false);

        Cursor = Cursors.WaitCursor;
        // The progress bar starts hidden in the designer and is shown only while a backup runs;
        // the completion handler hides it again.
        ProgressBar.Visible = true;
        ProgressBar.Properties.Stopped = false;
        ProgressBar.Text = StringResources.Lookup(123580811);
        // BackgroundWorker throws if it is already busy, so calling StartBackup while a backup
        // runs fails here.
        backgroundWorker.RunWorkerAsync();
    }

    /// <summary>
    /// Raised on the UI thread, so controls can be updated directly; e.Error carries any exception
    /// from DoBackup.
    /// </summary>
    private void BackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        Cursor = Cursors.Default;
        ProgressBar.Visible = false;

        // A null Error means DoBackup returned without throwing.
        if (e.Error == null)
        {
            _activityHistoryManager.AddActivityHistory(DateTime.Now, StringResources.Lookup(123580837),
                null, StringResources.Lookup(123580885), null, false,
                UserHelper.GetUserName());

            if (ShutdownCheck.Checked)
            {
                // Application.Exit returns after asking forms to close, so the log-off call below
                // it still runs.
                Application.Exit();
                // The log-off runs only after a successful backup and only when the check box is
                // ticked.
                WindowsShutdownHelper.LogOffWindows();
            }

            XtraMessageBox.Show(this, StringResources.Lookup(123580921),
                StringResources.Lookup(123580458), MessageBoxButtons.OK, MessageBoxIcon.Information);
            OnCompleted(true);
            return;
        }

        _activityHistoryManager.AddActivityHistory(DateTime.Now, StringResources.Lookup(123580506),
                null, StringResources.Lookup(123580885), null, false,
                UserHelper.GetUserName());

        // The exception is logged with an empty message; the user sees only the generic error box
        // below.
        LoggingHelper.LogException(e.Error, string.Empty);
        XtraMessageBox.Show(this, StringResources.Lookup(123580527),
            StringResources.Lookup(123580458), MessageBoxButtons.OK, MessageBoxIcon.Error);
        // Handlers receive true after a failure just as after a success, so the argument does not
        // say whether the backup worked.
        OnCompleted(true);
    }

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
        this.ShutdownCheck = new DevExpress.XtraEditors.CheckEdit();
        this.ProgressBar = new DevExpress.XtraEditors.MarqueeProgressBarControl();
        this.StatusLabel = new DevExpress.XtraEditors.LabelControl();
        this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
        var panel1 = new System.Windows.Forms.Panel();
        var labelControl5 = new DevExpress.XtraEditors.LabelControl();
        var tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
        panel1.SuspendLayout();
        tableLayoutPanel1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.ShutdownCheck.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.ProgressBar.Properties)).BeginInit();
        this.SuspendLayout();
        // 
        // panel1
        // 
        panel1.BackColor = System.Drawing.Color.White;
        panel1.Controls.Add(labelControl5);
        panel1.Dock = System.Windows.Forms.DockStyle.Top;
        panel1.Location = new System.Drawing.Point(0, 0);
        panel1.Name = "panel1";
        panel1.Size = new System.Drawing.Size(425, 75);
        panel1.TabIndex = 1;
        // 
        // labelControl5
        // 
        labelControl5.Appearance.Options.UseTextOptions = true;
        labelControl5.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        labelControl5.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
        labelControl5.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
        labelControl5.Dock = System.Windows.Forms.DockStyle.Fill;
        labelControl5.Location = new System.Drawing.Point(0, 0);
        labelControl5.Name = "labelControl5";
        labelControl5.Padding = new System.Windows.Forms.Padding(10);
        labelControl5.Size = new System.Drawing.Size(425, 75);
        labelControl5.TabIndex = 0;
        labelControl5.Text = "What does the icon \"book and cross\" in History Tab mean?";
        // 
        // tableLayoutPanel1
        // 
        tableLayoutPanel1.ColumnCount = 2;
        tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
        tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
        tableLayoutPanel1.Controls.Add(this.ShutdownCheck, 1, 3);
        tableLayoutPanel1.Controls.Add(this.ProgressBar, 0, 1);
        tableLayoutPanel1.Controls.Add(this.StatusLabel, 0, 0);
        tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
        tableLayoutPanel1.Location = new System.Drawing.Point(0, 75);
        tableLayoutPanel1.Name = "tableLayoutPanel1";
        tableLayoutPanel1.RowCount = 5;
        tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
        tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
        tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
        tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
        tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
        tableLayoutPanel1.Size = new System.Drawing.Size(425, 290);
        tableLayoutPanel1.TabIndex = 2;
        // 
        // ShutdownCheck
        // 
        this.ShutdownCheck.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.ShutdownCheck.Location = new System.Drawing.Point(215, 257);
        this.ShutdownCheck.Name = "checkEditLogoffOnClosePdf";
        this.ShutdownCheck.Properties.Caption = "Log off windows on Close";
        this.ShutdownCheck.Size = new System.Drawing.Size(207, 20);
        this.ShutdownCheck.TabIndex = 12;
        // 
        // ProgressBar
        // 
        tableLayoutPanel1.SetColumnSpan(this.ProgressBar, 2);
        this.ProgressBar.Dock = System.Windows.Forms.DockStyle.Fill;
        this.ProgressBar.EditValue = "Backingup, Please wait....";
        this.ProgressBar.Location = new System.Drawing.Point(3, 125);
        this.ProgressBar.MinimumSize = new System.Drawing.Size(0, 40);
        this.ProgressBar.Name = "marqueeProgressBarControl";
        this.ProgressBar.Properties.ShowTitle = true;
        this.ProgressBar.Size = new System.Drawing.Size(419, 116);
        this.ProgressBar.TabIndex = 10;
        this.ProgressBar.Visible = false;
        // 
        // StatusLabel
        // 
        this.StatusLabel.Appearance.Options.UseTextOptions = true;
        this.StatusLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        this.StatusLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
        this.StatusLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
        tableLayoutPanel1.SetColumnSpan(this.StatusLabel, 2);
        this.StatusLabel.Dock = System.Windows.Forms.DockStyle.Fill;
        this.StatusLabel.Location = new System.Drawing.Point(3, 3);
        this.StatusLabel.Name = "labelControl6";
        this.StatusLabel.Padding = new System.Windows.Forms.Padding(10);
        this.StatusLabel.Size = new System.Drawing.Size(419, 116);
        this.StatusLabel.TabIndex = 1;
        this.StatusLabel.Text = "Carry out a backup of all local offline data";
        // 
        // backgroundWorker
        // 
        this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler((object sender, DoWorkEventArgs e) =>
        {
            _onlineBackupService.DoBackup();
        });
        this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BackgroundWorkerRunWorkerCompleted);
        // 
        // OnlineBackupControl
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(tableLayoutPanel1);
        this.Controls.Add(panel1);
        this.Name = "OfflineUserControl";
        this.Size = new System.Drawing.Size(425, 365);
        this.VisibleChanged += new System.EventHandler(this.ControlVisibleChanged);
        panel1.ResumeLayout(false);
        tableLayoutPanel1.ResumeLayout(false);
        tableLayoutPanel1.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.ShutdownCheck.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.ProgressBar.Properties)).EndInit();
        this.ResumeLayout(false);

    }

    #endregion

    internal LabelControl StatusLabel;
    internal MarqueeProgressBarControl ProgressBar;
    internal CheckEdit ShutdownCheck;
    private BackgroundWorker backgroundWorker;
}
