/*
 * Restores a chosen backup blob into the temp folder on a background worker, then offers to copy
 * the result over a configured local file. Callers set the blob directory, SAS data and customer
 * fields first, and the Load handler hands them to the backup service. The OK click stores
 * restoreFilePath and starts restoreWorker. The worker passes that path and the blob name to
 * DoRestore, and the completion handler copies the file through TryCopyFile.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ZaldevexBackup.ZaldevexOnlineService;
using DevExpress.Utils;
using DevExpress.Utils.Layout;
using DevExpress.XtraEditors;
using Syrenor.Zaldevex.Azure.Models;
using Syrenor.Zaldevex.Azure.Services.Interfaces;
using Syrenor.Zaldevex.Common.Config;
using Syrenor.Zaldevex.Common.Helpers;
using Syrenor.Zaldevex.Interfaces.Facade;

/// <summary>
/// The setters must be called before the form loads, because OnFormLoad reads SasData and throws on
/// null.
/// </summary>
public sealed class DatabaseRestoreForm : XtraForm
{
	private BlobDir blobDir;

	private SasData sasData;

	private Guid customerId;

	private string customerName;

	/// <summary>
	/// Written on the UI thread before RunWorkerAsync, then read on the worker thread by
	/// OnRestoreWork and again by the completion handler.
	/// </summary>
	private string restoreFilePath;

	private IOnlineBackupService onlineBackupService;

	private IActivityHistoryManager activityHistoryManager;

	private IContainer components = null;

	internal ImageList ButtonImages;

	internal TablePanel ButtonLayout;

	/// <summary>
	/// Hides Form.CancelButton, and InitializeComponent assigns it to base.CancelButton, so Escape
	/// triggers its Click.
	/// </summary>
	internal new SimpleButton CancelButton;

	internal SimpleButton OkButton;

	internal MarqueeProgressBarControl ProgressBar;

	private BackgroundWorker restoreWorker;

	public DatabaseRestoreForm()
	{
		InitializeComponent();
		// Both services are resolved here, so IocHelper must be configured before the form is
		// constructed.
		onlineBackupService = IocHelper.Resolve<IOnlineBackupService>();
		activityHistoryManager = IocHelper.Resolve<IActivityHistoryManager>();
	}

	public BlobDir GetBlobDir()
	{
		return blobDir;
	}

	public void SetBlobDir(BlobDir value)
	{
		blobDir = value;
	}

	public SasData GetSasData()
	{
		return sasData;
	}

	public void SetSasData(SasData value)
	{
		sasData = value;
	}

	public Guid GetCustomerId()
	{
		return customerId;
	}

	public void SetCustomerId(Guid value)
	{
		customerId = value;
	}

	public string GetCustomerName()
	{
		return customerName;
	}

	public void SetCustomerName(string value)
	{
		customerName = value;
	}

	private void OnFormLoad(object sender, EventArgs e)
	{
		// Customer data reaches the service on Load, before the OK button can be clicked, so
		// DoRestore runs after SetCustomerData.
		onlineBackupService.SetCustomerData(GetCustomerName(), GetCustomerId(), GetSasData().SasToken, GetSasData().SasBlobUri);
	}

	private void OnCancelClick(object sender, EventArgs e)
	{
		Close();
	}

	private string GetTempFilePath(string fileName)
	{
		// GetTempPath ends with a separator, so plain concatenation gives the temp folder followed
		// by the blob name.
		return Path.GetTempPath() + fileName;
	}

	private void OnRestoreWork(object sender, DoWorkEventArgs e)
	{
		// Runs on the worker thread, so an exception here reaches RunWorkerCompleted as e.Error.
		onlineBackupService.DoRestore(GetBlobDir().Name, restoreFilePath);
	}

	/// <summary>
	/// Returns false instead of throwing, with the paths written to the log, and the completion
	/// handler turns false into a warning box.
	/// </summary>
	private bool TryCopyFile(string sourcePath, string targetPath)
	{
		try
		{
			// overwrite: true replaces an existing target instead of throwing.
			File.Copy(sourcePath, targetPath, overwrite: true);
		}
		catch (Exception innerException)
		{
			LoggingHelper.LogException(innerException, StringResources.Lookup(123583950) + sourcePath + StringResources.Lookup(123583980) + targetPath);
			return false;
		}
		return true;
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
	/// On error, setting DialogResult to None keeps the dialog open. Otherwise the target is picked
	/// by a marker in the download path. If neither marker matches, nothing is copied.
	/// </summary>
	private void InitializeComponent()
	{
		components = new Container();
		Panel panel = new Panel();
		LabelControl labelControl = new LabelControl();
		ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(DatabaseRestoreForm));
		ButtonImages = new ImageList(components);
		ButtonLayout = new TablePanel();
		CancelButton = new SimpleButton();
		OkButton = new SimpleButton();
		ProgressBar = new MarqueeProgressBarControl();
		restoreWorker = new BackgroundWorker();
		panel.SuspendLayout();
		((ISupportInitialize)ButtonLayout).BeginInit();
		ButtonLayout.SuspendLayout();
		((ISupportInitialize)ProgressBar.Properties).BeginInit();
		SuspendLayout();
		panel.BackColor = Color.White;
		panel.Controls.Add(labelControl);
		panel.Dock = DockStyle.Top;
		panel.Location = new Point(0, 0);
		panel.Name = StringResources.Lookup(123582222);
		panel.Size = new Size(398, 75);
		panel.TabIndex = 2;
		labelControl.Appearance.Options.UseTextOptions = true;
		labelControl.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
		labelControl.Appearance.TextOptions.WordWrap = WordWrap.Wrap;
		labelControl.AutoSizeMode = LabelAutoSizeMode.None;
		labelControl.Dock = DockStyle.Fill;
		labelControl.Location = new Point(0, 0);
		labelControl.Name = StringResources.Lookup(123582269);
		labelControl.Padding = new System.Windows.Forms.Padding(10);
		labelControl.Size = new Size(398, 75);
		labelControl.TabIndex = 0;
		labelControl.Text = StringResources.Lookup(123583513);
		ButtonImages.ImageStream = (ImageListStreamer)componentResourceManager.GetObject(StringResources.Lookup(123583632));
		ButtonImages.TransparentColor = Color.Fuchsia;
		ButtonImages.Images.SetKeyName(0, StringResources.Lookup(123582648));
		ButtonImages.Images.SetKeyName(1, StringResources.Lookup(123583679));
		ButtonLayout.Columns.AddRange(new TablePanelColumn[2]
		{
			new TablePanelColumn(TablePanelEntityStyle.Relative, 50f),
			new TablePanelColumn(TablePanelEntityStyle.Relative, 50f)
		});
		ButtonLayout.Controls.Add(CancelButton);
		ButtonLayout.Controls.Add(OkButton);
		ButtonLayout.Dock = DockStyle.Bottom;
		ButtonLayout.Location = new Point(0, 173);
		ButtonLayout.Name = StringResources.Lookup(123583663);
		ButtonLayout.Rows.AddRange(new TablePanelRow[1]
		{
			new TablePanelRow(TablePanelEntityStyle.Absolute, 26f)
		});
		ButtonLayout.Size = new Size(398, 70);
		ButtonLayout.TabIndex = 3;
		ButtonLayout.SetColumn(CancelButton, 1);
		CancelButton.DialogResult = DialogResult.Cancel;
		CancelButton.Dock = DockStyle.Fill;
		CancelButton.ImageOptions.ImageIndex = 1;
		CancelButton.ImageOptions.ImageList = ButtonImages;
		CancelButton.Location = new Point(202, 3);
		CancelButton.Name = StringResources.Lookup(123583697);
		ButtonLayout.SetRow(CancelButton, 0);
		CancelButton.Size = new Size(193, 64);
		CancelButton.TabIndex = 1;
		CancelButton.Text = StringResources.Lookup(123583736);
		CancelButton.Click += OnCancelClick;
		ButtonLayout.SetColumn(OkButton, 0);
		OkButton.DialogResult = DialogResult.None;
		OkButton.Dock = DockStyle.Fill;
		OkButton.ImageOptions.ImageIndex = 0;
		OkButton.ImageOptions.ImageList = ButtonImages;
		OkButton.Location = new Point(3, 3);
		OkButton.Name = StringResources.Lookup(123583735);
		ButtonLayout.SetRow(OkButton, 0);
		OkButton.Size = new Size(193, 64);
		OkButton.TabIndex = 0;
		OkButton.Text = StringResources.Lookup(123582492);
		OkButton.Click += delegate
		{
			Cursor = Cursors.WaitCursor;
			ProgressBar.Visible = true;
			ProgressBar.Properties.Stopped = false;
			ProgressBar.Text = StringResources.Lookup(123584263);
			restoreFilePath = GetTempFilePath(GetBlobDir().Name);
			restoreWorker.RunWorkerAsync();
		};
		ProgressBar.Dock = DockStyle.Fill;
		ProgressBar.EditValue = StringResources.Lookup(123582447);
		ProgressBar.Location = new Point(0, 75);
		ProgressBar.MinimumSize = new Size(0, 40);
		ProgressBar.Name = StringResources.Lookup(123581971);
		ProgressBar.Properties.ShowTitle = true;
		ProgressBar.Size = new Size(398, 98);
		ProgressBar.TabIndex = 11;
		ProgressBar.Visible = false;
		restoreWorker.DoWork += OnRestoreWork;
		restoreWorker.RunWorkerCompleted += delegate(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				Cursor = Cursors.Default;
				ProgressBar.Visible = false;
				XtraMessageBox.Show(StringResources.Lookup(123584350), StringResources.Lookup(123580458), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				base.DialogResult = DialogResult.None;
			}
			else
			{
				Cursor = Cursors.Default;
				ProgressBar.Visible = false;
				string targetPath = string.Empty;
				if (restoreFilePath.Contains(StringResources.Lookup(123584496)))
				{
					targetPath = SchoolLibraryConfig.Instance.DatabaseName;
				}
				else if (restoreFilePath.Contains(StringResources.Lookup(123584493)))
				{
					targetPath = SchoolLibraryConfig.Instance.WorkgroupName;
				}
				if (string.IsNullOrEmpty(targetPath))
				{
					XtraMessageBox.Show(StringResources.Lookup(123584486) + restoreFilePath + StringResources.Lookup(123584040), StringResources.Lookup(123580458), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				else if (XtraMessageBox.Show(StringResources.Lookup(123584114) + restoreFilePath + StringResources.Lookup(123584155) + targetPath + StringResources.Lookup(123584216), StringResources.Lookup(123580458), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					if (!TryCopyFile(restoreFilePath, targetPath))
					{
						XtraMessageBox.Show(StringResources.Lookup(123584208), StringResources.Lookup(123580458), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					}
					else if (XtraMessageBox.Show(StringResources.Lookup(123583777), StringResources.Lookup(123580458), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						File.Delete(restoreFilePath);
					}
					else
					{
						XtraMessageBox.Show(StringResources.Lookup(123583849) + restoreFilePath + StringResources.Lookup(123583935), StringResources.Lookup(123580458), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
				}
				base.DialogResult = DialogResult.OK;
				Close();
			}
		};
		base.AutoScaleDimensions = new SizeF(6f, 13f);
		base.AutoScaleMode = AutoScaleMode.Font;
		base.CancelButton = CancelButton;
		base.ClientSize = new Size(398, 243);
		base.Controls.Add(ProgressBar);
		base.Controls.Add(ButtonLayout);
		base.Controls.Add(panel);
		base.IconOptions.Icon = (Icon)componentResourceManager.GetObject(StringResources.Lookup(123577105));
		base.Name = StringResources.Lookup(123577130);
		Text = StringResources.Lookup(123577172);
		base.Load += OnFormLoad;
		panel.ResumeLayout(performLayout: false);
		((ISupportInitialize)ButtonLayout).EndInit();
		ButtonLayout.ResumeLayout(performLayout: false);
		((ISupportInitialize)ProgressBar.Properties).EndInit();
		ResumeLayout(performLayout: false);
	}
}
