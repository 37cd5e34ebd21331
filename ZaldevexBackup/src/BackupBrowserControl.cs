/*
 * Shows the current customer's backup folders in a read-only grid, newest BackupDate first. Each
 * time the control becomes visible, MySelfOnVisibleChanged fetches a storage token on the UI
 * thread and hands it, with the customer's data, to the shared backup service. It then starts a
 * background worker whose DoWork lists the folders through that service. RunWorkerCompleted binds
 * the result on the UI thread. Subscribers to the busy-state event get false when a load starts
 * and true when it ends.
 */
using ZaldevexBackup.ZaldevexOnlineService;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Syrenor.Zaldevex.Azure.Models;
using Syrenor.Zaldevex.Azure.Services.Interfaces;
using Syrenor.Zaldevex.Common.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Lists the current customer's backup folders, newest first. It loads them on a background worker
/// each time the control becomes visible.
/// </summary>
public sealed class BackupBrowserControl : XtraUserControl
{
    /// <summary>
    /// The argument is false while a load runs and true once it succeeds or fails, so subscribers
    /// can pass it straight to their controls' Enabled state.
    /// </summary>
    public delegate void BusyStateChangedHandler(bool enabled);

    private BusyStateChangedHandler busyStateChanged;
    readonly IOnlineBackupService obs;
    /// <summary>
    /// Written by the worker in DoWork and read in RunWorkerCompleted, which runs only after DoWork
    /// has returned.
    /// </summary>
    IEnumerable<BlobDir> subdirs;

    private IContainer components;
    private GridControl gridControlBackups;
    private GridView gridViewBackups;
    private MarqueeProgressBarControl marqueeProgressBarControlBackup;
    private BackgroundWorker backgroundWorkerBackups;

    public BackupBrowserControl()
    {
        InitializeComponent();
        obs = IocHelper.Resolve<IOnlineBackupService>();
    }

    public void AddBusyStateHandler(BusyStateChangedHandler handler)
    {
        busyStateChanged += handler;
    }

    public void RemoveBusyStateHandler(BusyStateChangedHandler handler)
    {
        busyStateChanged -= handler;
    }

    protected void OnBusyStateChanged(bool enabled)
    {
        busyStateChanged?.Invoke(enabled);
    }

    /// <summary>
    /// Read from MainForm on every access, so each load uses whatever customer and credentials are
    /// current at that moment.
    /// </summary>
    private Customer customer => MainForm.currentCustomer;
    private string UserId => MainForm.userName;
    private string Password => MainForm.password;

    private void MySelfOnVisibleChanged(object sender, EventArgs e)
    {
        // VisibleChanged also fires when the control is hidden. Only showing it again triggers a
        // reload, and none starts while the control is being torn down.
        if (!Visible || Disposing || backgroundWorkerBackups.IsBusy) return;
        if (customer == null || !customer.BackupContainerGuid.HasValue)
        {
            XtraMessageBox.Show("The customer does not have a backup yet.", "Operation Not Successful", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }
        SasData sasData;
        // The storage token is fetched synchronously and handed to the service before the worker
        // starts, because GetBlobs relies on that customer data.
        using (var cs = new SasServiceClient(UserId, Password))
        {
            // Blocks the UI thread until the token service answers; the client is disposed when
            // the using block ends.
            sasData = cs.GetServiceClient().CallService(i => i.GetSasData());
        }
        obs.SetCustomerData(customer.CustomerName, customer.BackupContainerGuid.Value, sasData.SasToken, sasData.SasBlobUri);
        OnBusyStateChanged(false);
        Cursor = Cursors.WaitCursor;
        marqueeProgressBarControlBackup.Visible = true;
        marqueeProgressBarControlBackup.Properties.Stopped = false;
        marqueeProgressBarControlBackup.Text = "Loading...";
        // BackgroundWorker throws InvalidOperationException if it is started while busy, which the
        // IsBusy check above rules out.
        backgroundWorkerBackups.RunWorkerAsync();
    }

    /// <summary>
    /// Loads the backups again, as showing the control does.
    /// </summary>
    public void RefreshBackups()
    {
        // The Visible, Disposing and IsBusy guards still apply, so on a hidden control or during a
        // running load this does nothing.
        MySelfOnVisibleChanged(this, EventArgs.Empty);
    }

    private void backgroundWorkerBackups_DoWork(object sender, DoWorkEventArgs e)
    {
        subdirs = obs.GetBlobs();
    }

    private void backgroundWorkerBackups_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error != null)
        {
            // Restores the cursor before the load error is rethrown on the UI thread.
            Cursor = Cursors.Default;
            OnBusyStateChanged(true);
            throw e.Error;
        }
        gridControlBackups.DataSource = subdirs;
        // Columns are generated from BlobDir's properties when the data source is bound, so
        // BackupDate can be configured only after the line above.
        gridViewBackups.Columns["BackupDate"].SortOrder = ColumnSortOrder.Descending;
        gridViewBackups.Columns["BackupDate"].DisplayFormat.FormatType = FormatType.DateTime;
        gridViewBackups.Columns["BackupDate"].DisplayFormat.FormatString = StringResources.Lookup(123581780);
        // After the descending sort, visible row 0 is the newest backup. With no rows, nothing
        // gets focused.
        gridViewBackups.FocusedRowHandle = gridViewBackups.GetVisibleRowHandle(0);
        gridViewBackups.BestFitColumns();
        Cursor = Cursors.Default;
        marqueeProgressBarControlBackup.Visible = false;
        OnBusyStateChanged(true);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Docked controls are laid out in reverse order of adding, so the header takes the top and the
    /// progress bar the bottom before the grid fills what is left.
    /// </summary>
    private void InitializeComponent()
    {
        gridControlBackups = new GridControl();
        gridViewBackups = new GridView();
        marqueeProgressBarControlBackup = new MarqueeProgressBarControl();
        backgroundWorkerBackups = new BackgroundWorker();
        var panelHeader = new Panel();
        var labelHeader = new LabelControl();
        panelHeader.SuspendLayout();
        ((ISupportInitialize)gridControlBackups).BeginInit();
        ((ISupportInitialize)gridViewBackups).BeginInit();
        ((ISupportInitialize)marqueeProgressBarControlBackup.Properties).BeginInit();
        SuspendLayout();

        panelHeader.BackColor = Color.White;
        panelHeader.Controls.Add(labelHeader);
        panelHeader.Dock = DockStyle.Top;
        panelHeader.Location = new Point(0, 0);
        panelHeader.Name = StringResources.Lookup(123582222);
        panelHeader.Size = new Size(477, 75);
        panelHeader.TabIndex = 0;

        labelHeader.Appearance.Options.UseTextOptions = true;
        labelHeader.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
        labelHeader.AutoSizeMode = LabelAutoSizeMode.None;
        labelHeader.Dock = DockStyle.Fill;
        labelHeader.Location = new Point(0, 0);
        labelHeader.Name = StringResources.Lookup(123582269);
        labelHeader.Size = new Size(477, 75);
        labelHeader.TabIndex = 0;
        labelHeader.Text = StringResources.Lookup(123581772);

        gridControlBackups.Dock = DockStyle.Fill;
        gridControlBackups.EmbeddedNavigator.Buttons.Append.Enabled = false;
        gridControlBackups.EmbeddedNavigator.Buttons.Append.Visible = false;
        gridControlBackups.EmbeddedNavigator.Buttons.CancelEdit.Enabled = false;
        gridControlBackups.EmbeddedNavigator.Buttons.CancelEdit.Visible = false;
        gridControlBackups.EmbeddedNavigator.Buttons.Edit.Enabled = false;
        gridControlBackups.EmbeddedNavigator.Buttons.Edit.Visible = false;
        gridControlBackups.EmbeddedNavigator.Buttons.EndEdit.Enabled = false;
        gridControlBackups.EmbeddedNavigator.Buttons.EndEdit.Visible = false;
        gridControlBackups.EmbeddedNavigator.Buttons.Remove.Enabled = false;
        gridControlBackups.EmbeddedNavigator.Buttons.Remove.Visible = false;
        gridControlBackups.Location = new Point(0, 75);
        gridControlBackups.MainView = gridViewBackups;
        gridControlBackups.Name = StringResources.Lookup(123581796);
        gridControlBackups.Size = new Size(477, 274);
        gridControlBackups.TabIndex = 1;
        gridControlBackups.UseEmbeddedNavigator = true;
        gridControlBackups.ViewCollection.AddRange(new BaseView[] { gridViewBackups });

        gridViewBackups.FocusRectStyle = DrawFocusRectStyle.RowFullFocus;
        gridViewBackups.GridControl = gridControlBackups;
        gridViewBackups.Name = StringResources.Lookup(123581827);
        gridViewBackups.OptionsBehavior.Editable = false;
        gridViewBackups.OptionsSelection.EnableAppearanceFocusedCell = false;
        gridViewBackups.OptionsView.BestFitMode = GridBestFitMode.Full;
        gridViewBackups.OptionsView.EnableAppearanceEvenRow = true;
        gridViewBackups.OptionsView.EnableAppearanceOddRow = true;
        gridViewBackups.OptionsView.ShowAutoFilterRow = true;
        gridViewBackups.OptionsView.ShowGroupPanel = false;
        gridViewBackups.OptionsView.ShowIndicator = false;

        marqueeProgressBarControlBackup.Dock = DockStyle.Bottom;
        marqueeProgressBarControlBackup.EditValue = 0;
        marqueeProgressBarControlBackup.Location = new Point(0, 349);
        marqueeProgressBarControlBackup.Name = StringResources.Lookup(123581971);
        marqueeProgressBarControlBackup.Size = new Size(477, 18);
        marqueeProgressBarControlBackup.TabIndex = 2;

        backgroundWorkerBackups.DoWork += backgroundWorkerBackups_DoWork;
        backgroundWorkerBackups.RunWorkerCompleted += backgroundWorkerBackups_RunWorkerCompleted;

        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(gridControlBackups);
        Controls.Add(marqueeProgressBarControlBackup);
        Controls.Add(panelHeader);
        Name = StringResources.Lookup(123581869);
        Size = new Size(477, 367);
        VisibleChanged += MySelfOnVisibleChanged;
        panelHeader.ResumeLayout(false);
        ((ISupportInitialize)gridControlBackups).EndInit();
        ((ISupportInitialize)gridViewBackups).EndInit();
        ((ISupportInitialize)marqueeProgressBarControlBackup.Properties).EndInit();
        ResumeLayout(false);
    }
}
