/*
 * Lists the current customer's backup folders, newest first, and opens a restore dialog for the
 * focused folder on double-click or through RestoreSelectedBlob. When the control becomes visible,
 * it fetches a storage token on the UI thread and passes it, with the customer's data, to the
 * shared backup service. A background worker then lists the folders. There is no busy event.
 * Instead the control reports no selection when a load starts and relies on the grid's
 * FocusedRowChanged to report one once the reload focuses a row.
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
/// Backup folder list from which the operator starts a restore. It reports through
/// RowSelectionChangedHandler whether a data row is focused.
/// </summary>
public sealed class BlobListControl : XtraUserControl
{
    /// <summary>
    /// True means a data row is focused and a restore can start from it. False is sent when a load
    /// starts and when focus is on no data row.
    /// </summary>
    public delegate void RowSelectionChangedHandler(bool hasSelection);

    private RowSelectionChangedHandler rowSelectionChanged;
    readonly IOnlineBackupService obs;
    /// <summary>
    /// Set by the worker thread in DoWork and bound to the grid in RunWorkerCompleted, after DoWork
    /// has returned.
    /// </summary>
    IEnumerable<BlobDir> blobDirs;
    /// <summary>
    /// Kept from the last VisibleChanged so the restore dialog receives the same token the list was
    /// loaded with.
    /// </summary>
    SasData sasData;

    private IContainer components;
    private GridControl gridControlBlobs;
    private GridView gridViewBlobs;
    private BackgroundWorker backgroundWorkerBlobs;
    private MarqueeProgressBarControl marqueeProgressBarControlBlobs;

    public BlobListControl()
    {
        InitializeComponent();
        obs = IocHelper.Resolve<IOnlineBackupService>();
    }

    public void AddRowSelectionChangedHandler(RowSelectionChangedHandler handler)
    {
        rowSelectionChanged += handler;
    }

    public void RemoveRowSelectionChangedHandler(RowSelectionChangedHandler handler)
    {
        rowSelectionChanged -= handler;
    }

    protected void OnRowSelectionChanged(bool hasSelection)
    {
        rowSelectionChanged?.Invoke(hasSelection);
    }

    /// <summary>
    /// Read from MainForm at every access, both when a load starts and when the restore dialog is
    /// set up.
    /// </summary>
    private Customer customer => MainForm.currentCustomer;
    private string UserId => MainForm.userName;
    private string Password => MainForm.password;

    private void backgroundWorkerBlobs_DoWork(object sender, DoWorkEventArgs e)
    {
        blobDirs = obs.GetBlobs();
    }

    public void RestoreSelectedBlob()
    {
        ShowRestoreDialog();
    }

    private void gridControlBlobs_DoubleClick(object sender, EventArgs e)
    {
        // On the auto filter row, or with no rows, the focused handle is negative and no dialog
        // opens.
        if (gridViewBlobs.FocusedRowHandle < 0) return;
        ShowRestoreDialog();
    }

    /// <summary>
    /// Opens the restore dialog for the focused row; double-click and RestoreSelectedBlob share
    /// this path. Either dialog result ends in a message box, with a different text for OK.
    /// </summary>
    private void ShowRestoreDialog()
    {
        // GetRow maps the row handle to the BlobDir object bound there, so sorting or filtering
        // the grid does not change which folder is passed on.
        var blobDir = (BlobDir)gridViewBlobs.GetRow(gridViewBlobs.FocusedRowHandle);
        var restoreForm = new DatabaseRestoreForm();
        restoreForm.SetBlobDir(blobDir);
        restoreForm.StartPosition = FormStartPosition.CenterParent;
        restoreForm.SetSasData(sasData);
        restoreForm.SetCustomerId(customer.BackupContainerGuid.Value);
        restoreForm.SetCustomerName(customer.CustomerName);
        if (restoreForm.ShowDialog() == DialogResult.OK)
        {
            XtraMessageBox.Show(StringResources.Lookup(123577286), StringResources.Lookup(123580458), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return;
        }
        XtraMessageBox.Show(StringResources.Lookup(123577327), StringResources.Lookup(123580458), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
    }

    /// <summary>
    /// Raised when the reload focuses the first row, too, which ends the false state reported at
    /// load start.
    /// </summary>
    private void gridViewBlobs_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
    {
        // Negative row handles are not data rows, such as the auto filter row, so they count as no
        // selection.
        OnRowSelectionChanged(gridViewBlobs.FocusedRowHandle >= 0);
    }

    /// <summary>
    /// On error no selection is reported, so it stays false from the call made when the load
    /// started.
    /// </summary>
    private void backgroundWorkerBlobs_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error != null)
        {
            Cursor = Cursors.Default;
            throw e.Error;
        }
        gridControlBlobs.DataSource = blobDirs;
        // BackupDate exists only once binding has generated the columns from BlobDir's properties.
        gridViewBlobs.Columns["BackupDate"].SortOrder = ColumnSortOrder.Descending;
        gridViewBlobs.Columns["BackupDate"].DisplayFormat.FormatType = FormatType.DateTime;
        gridViewBlobs.Columns["BackupDate"].DisplayFormat.FormatString = StringResources.Lookup(123581780);
        // Focusing the first visible row, the newest after the sort, raises FocusedRowChanged, so
        // a selection is reported again once rows exist.
        gridViewBlobs.FocusedRowHandle = gridViewBlobs.GetVisibleRowHandle(0);
        gridViewBlobs.BestFitColumns();
        Cursor = Cursors.Default;
        marqueeProgressBarControlBlobs.Visible = false;
    }

    /// <summary>
    /// Reloads each time the control is shown. The token and service data are set on the UI thread
    /// before the worker starts, because GetBlobs relies on them.
    /// </summary>
    private void MySelfOnVisibleChanged(object sender, EventArgs e)
    {
        if (!Visible || Disposing || backgroundWorkerBlobs.IsBusy) return;
        if (customer == null || !customer.BackupContainerGuid.HasValue)
        {
            XtraMessageBox.Show("The customer does not have a backup yet.", "Operation Not Successful", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }
        // Blocks the UI thread until the token service answers. The token goes into the field, not
        // a local, so later restores can use it.
        using (var cs = new SasServiceClient(UserId, Password))
        {
            sasData = cs.GetServiceClient().CallService(i => i.GetSasData());
        }
        obs.SetCustomerData(customer.CustomerName, customer.BackupContainerGuid.Value, sasData.SasToken, sasData.SasBlobUri);
        // Disables selection-dependent actions until the reload refocuses a row.
        OnRowSelectionChanged(false);
        Cursor = Cursors.WaitCursor;
        marqueeProgressBarControlBlobs.Visible = true;
        marqueeProgressBarControlBlobs.Properties.Stopped = false;
        marqueeProgressBarControlBlobs.Text = StringResources.Lookup(123584263);
        // The IsBusy check above prevents a second start while a load runs, which BackgroundWorker
        // would reject with InvalidOperationException.
        backgroundWorkerBlobs.RunWorkerAsync();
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
    /// Docked controls are laid out in reverse order of adding, so the header and progress bar
    /// claim the top and bottom edges before the grid fills the rest.
    /// </summary>
    private void InitializeComponent()
    {
        gridControlBlobs = new GridControl();
        gridViewBlobs = new GridView();
        backgroundWorkerBlobs = new BackgroundWorker();
        marqueeProgressBarControlBlobs = new MarqueeProgressBarControl();
        var panelHeader = new Panel();
        var labelHeader = new LabelControl();
        panelHeader.SuspendLayout();
        ((ISupportInitialize)gridControlBlobs).BeginInit();
        ((ISupportInitialize)gridViewBlobs).BeginInit();
        ((ISupportInitialize)marqueeProgressBarControlBlobs.Properties).BeginInit();
        SuspendLayout();

        panelHeader.BackColor = Color.White;
        panelHeader.Controls.Add(labelHeader);
        panelHeader.Dock = DockStyle.Top;
        panelHeader.Location = new Point(0, 0);
        panelHeader.Name = StringResources.Lookup(123582222);
        panelHeader.Size = new Size(513, 75);
        panelHeader.TabIndex = 1;

        labelHeader.Appearance.Options.UseTextOptions = true;
        labelHeader.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
        labelHeader.AutoSizeMode = LabelAutoSizeMode.None;
        labelHeader.Dock = DockStyle.Fill;
        labelHeader.Location = new Point(0, 0);
        labelHeader.Name = StringResources.Lookup(123582269);
        labelHeader.Size = new Size(513, 75);
        labelHeader.TabIndex = 0;
        labelHeader.Text = StringResources.Lookup(123576840);

        gridControlBlobs.Dock = DockStyle.Fill;
        gridControlBlobs.EmbeddedNavigator.Buttons.Append.Enabled = false;
        gridControlBlobs.EmbeddedNavigator.Buttons.Append.Visible = false;
        gridControlBlobs.EmbeddedNavigator.Buttons.CancelEdit.Enabled = false;
        gridControlBlobs.EmbeddedNavigator.Buttons.CancelEdit.Visible = false;
        gridControlBlobs.EmbeddedNavigator.Buttons.Edit.Enabled = false;
        gridControlBlobs.EmbeddedNavigator.Buttons.Edit.Visible = false;
        gridControlBlobs.EmbeddedNavigator.Buttons.EndEdit.Enabled = false;
        gridControlBlobs.EmbeddedNavigator.Buttons.EndEdit.Visible = false;
        gridControlBlobs.EmbeddedNavigator.Buttons.Remove.Enabled = false;
        gridControlBlobs.EmbeddedNavigator.Buttons.Remove.Visible = false;
        gridControlBlobs.Location = new Point(0, 75);
        gridControlBlobs.MainView = gridViewBlobs;
        gridControlBlobs.Name = StringResources.Lookup(123581796);
        gridControlBlobs.Size = new Size(513, 290);
        gridControlBlobs.TabIndex = 2;
        gridControlBlobs.UseEmbeddedNavigator = true;
        gridControlBlobs.ViewCollection.AddRange(new BaseView[] { gridViewBlobs });
        gridControlBlobs.DoubleClick += gridControlBlobs_DoubleClick;

        gridViewBlobs.FocusRectStyle = DrawFocusRectStyle.RowFullFocus;
        gridViewBlobs.GridControl = gridControlBlobs;
        gridViewBlobs.Name = StringResources.Lookup(123581827);
        gridViewBlobs.OptionsBehavior.Editable = false;
        gridViewBlobs.OptionsSelection.EnableAppearanceFocusedCell = false;
        gridViewBlobs.OptionsView.BestFitMode = GridBestFitMode.Full;
        gridViewBlobs.OptionsView.EnableAppearanceEvenRow = true;
        gridViewBlobs.OptionsView.EnableAppearanceOddRow = true;
        gridViewBlobs.OptionsView.ShowAutoFilterRow = true;
        gridViewBlobs.OptionsView.ShowGroupPanel = false;
        gridViewBlobs.OptionsView.ShowIndicator = false;
        gridViewBlobs.FocusedRowChanged += gridViewBlobs_FocusedRowChanged;

        backgroundWorkerBlobs.DoWork += backgroundWorkerBlobs_DoWork;
        backgroundWorkerBlobs.RunWorkerCompleted += backgroundWorkerBlobs_RunWorkerCompleted;

        marqueeProgressBarControlBlobs.Dock = DockStyle.Bottom;
        marqueeProgressBarControlBlobs.EditValue = 0;
        marqueeProgressBarControlBlobs.Location = new Point(0, 365);
        marqueeProgressBarControlBlobs.Name = StringResources.Lookup(123581971);
        marqueeProgressBarControlBlobs.Size = new Size(513, 18);
        marqueeProgressBarControlBlobs.TabIndex = 3;

        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(gridControlBlobs);
        Controls.Add(marqueeProgressBarControlBlobs);
        Controls.Add(panelHeader);
        Name = StringResources.Lookup(123576900);
        Size = new Size(513, 383);
        VisibleChanged += MySelfOnVisibleChanged;
        panelHeader.ResumeLayout(false);
        ((ISupportInitialize)gridControlBlobs).EndInit();
        ((ISupportInitialize)gridViewBlobs).EndInit();
        ((ISupportInitialize)marqueeProgressBarControlBlobs.Properties).EndInit();
        ResumeLayout(false);
    }
}
