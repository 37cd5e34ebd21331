/*
 * Runs the main window of the backup client. When the form is first shown, MainForm_Shown reads
 * the session state given to the constructor and signs in, first with the saved credentials
 * through GetZaldevexCustomer and otherwise through a login dialog. The customer and credentials
 * are then stored in static fields, the starting page is chosen and the customer's
 * automated-backup flag is checked. The navigation pane creates each page's control when it is
 * needed, in QueryControl. That control then calls the ChangeXButtonState methods to enable or
 * disable its bottom-bar button, and each page button's click handler calls back into the control.
 * Pages are recognised only by their caption text, so the captions, the switch cases and the click
 * handlers must stay in step.
 */
using ZaldevexBackup.ZaldevexOnlineService;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraEditors;
using System;
using System.Linq;
using System.Windows.Forms;

/// <summary>
/// Main window: signs the customer in, opens the starting page and keeps the bottom bar buttons
/// matched to the selected page.
/// </summary>
public sealed class MainForm : XtraForm
{
    /// <summary>
    /// Set once by the constructor. MainForm_Shown reads the saved user name, password, remember
    /// flag and starting section from it.
    /// </summary>
    private readonly SessionState sessionState;

    /// <summary>
    /// These are static, so any code in the process sees the customer and credentials that
    /// MainForm_Shown sets.
    /// </summary>
    public static Customer currentCustomer;
    public static string userName;
    public static string password;
    public static bool rememberCredentials;

    private System.ComponentModel.IContainer components;
    private NavigationPane MainFormContainer;
    private NavigationPage mainViewPage;
    private NavigationPage manageSchedulePage;
    private NavigationPage manageBackupListPage;
    private BarManager barManager;
    private Bar bottomBar;
    private BarDockControl barDockControlTop;
    private BarDockControl barDockControlBottom;
    private BarDockControl barDockControlLeft;
    private BarDockControl barDockControlRight;
    private BarLargeButtonItem ExitButton;
    private ImageList largeImages;
    private BarLargeButtonItem ManageBackupListButton;
    private BarLargeButtonItem ManageScheduleButton;
    private BarLargeButtonItem RefreshButton;

    /// <summary>
    /// The session state must not be null, because MainForm_Shown calls into it without a check.
    /// </summary>
    public MainForm(SessionState sessionState)
    {
        InitializeComponent();
        this.sessionState = sessionState;
    }

    private void MainForm_Shown(object sender, EventArgs e)
    {
        // Shown is raised only the first time the form is displayed, so sign-in and page selection
        // run once per form.
        userName = this.sessionState.GetUserName();
        password = this.sessionState.GetPassword();
        rememberCredentials = this.sessionState.GetRememberCredentials();

        // Saved credentials are tried first. A null result, from missing credentials or an
        // authentication error, falls back to the login dialog.
        if ((currentCustomer = GetZaldevexCustomer(userName, password)) == null)
        {
            CustomerLoginForm loginForm = new CustomerLoginForm();
            if (loginForm.ShowDialog() == DialogResult.Cancel)
            {
                // Application.Exit does not stop this method, so the return keeps it from going on
                // without a customer.
                Application.Exit();
                return;
            }
            // Credentials typed in the dialog replace the saved ones, while rememberCredentials
            // keeps the session value.
            userName = loginForm.userNameEdit.Text;
            password = loginForm.passwordEdit.Text;
            // The code below reads currentCustomer without a null check, so a dialog that is not
            // cancelled must supply a customer.
            currentCustomer = loginForm.GetSelectedCustomer();
        }

        this.SetMainTitle(currentCustomer);

        // A null or unknown section opens the main view. Only the selected page stays visible.
        string initialPage = this.sessionState.GetSelectedSection()?.ToLower();
        // The section is lowered before the comparison, so for example "PLANLAMA" and "planlama"
        // select the same page, provided the looked-up strings are themselves lower case.
        if (initialPage == StringResources.Lookup(123583299))
        {
            MainFormContainer.SelectedPage = manageSchedulePage;
            // With the other two pages hidden, the section chosen at start is the only one the
            // pane offers for this run.
            manageBackupListPage.Visible = mainViewPage.Visible = false;
        }
        else if (initialPage == StringResources.Lookup(123583356))
        {
            MainFormContainer.SelectedPage = manageBackupListPage;
            mainViewPage.Visible = manageSchedulePage.Visible = false;
        }
        else
        {
            MainFormContainer.SelectedPage = mainViewPage;
            manageBackupListPage.Visible = manageSchedulePage.Visible = false;
        }

        // The licence check runs after sign-in. A customer without automated backup is warned and
        // the application exits.
        if (!currentCustomer.HasAutomatedBackup)
        {
            XtraMessageBox.Show(@"AON Badger backup requires a monthly license!", @"KATILIMLI YEDEKLEME", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            Application.Exit();
        }
    }

    /// <summary>
    /// The caption is a fixed prefix plus the customer name; for example, a customer named North
    /// School gives "YEDEK - North School". The same name becomes the crash handler's user context.
    /// </summary>
    private void SetMainTitle(Customer customer)
    {
        this.Text = @"YEDEK - " + customer.CustomerName;
        CrashHandler.SetUserContext(customer.CustomerName);
    }

    private void MainFormContainer_SelectedPageIndexChanged(object sender, EventArgs e)
    {
        // All three buttons are hidden first, then only the one for the page caption is shown.
        // Captions must match the designer strings exactly.
        ManageBackupListButton.Visibility = ManageScheduleButton.Visibility = RefreshButton.Visibility = BarItemVisibility.Never;
        // A caption outside the three cases leaves all three buttons hidden. The Exit button is
        // never changed here.
        switch (MainFormContainer.SelectedPage.Caption)
        {
            case @"Ana Görünüm": ManageBackupListButton.Visibility = BarItemVisibility.Always; break;
            case @"Yedek Listesi": RefreshButton.Visibility = BarItemVisibility.Always; break;
            case @"Planlama": ManageScheduleButton.Visibility = BarItemVisibility.Always; break;
        }
    }

    /// <summary>
    /// Page content is created when the pane asks for it, and each control reports back to enable
    /// or disable its button.
    /// </summary>
    private void MainFormContainer_QueryControl(object sender, QueryControlEventArgs e)
    {
        // This repeats the hide-then-show of SelectedPageIndexChanged, so the visible button
        // matches the page whose control is built here.
        ManageBackupListButton.Visibility = ManageScheduleButton.Visibility = RefreshButton.Visibility = BarItemVisibility.Never;
        switch (e.Page.Caption)
        {
            case @"Ana Görünüm":
                OnlineBackupControl onlineBackupControl = new OnlineBackupControl { Dock = DockStyle.Fill };
                // The control keeps this method and later calls it with true or false to enable or
                // disable ManageBackupListButton.
                onlineBackupControl.AddCompletedHandler(ChangeManageBackupListButtonState);
                // Assigning e.Control gives the new control to the pane as the page's content. The
                // click handlers below later find it by its type in the page's Controls.
                e.Control = onlineBackupControl;
                ManageBackupListButton.Visibility = BarItemVisibility.Always;
                break;
            case @"Yedek Listesi":
                BackupBrowserControl backupBrowserControl = new BackupBrowserControl { Dock = DockStyle.Fill };
                backupBrowserControl.AddBusyStateHandler(ChangeRefreshButtonState);
                e.Control = backupBrowserControl;
                RefreshButton.Visibility = BarItemVisibility.Always;
                break;
            case @"Planlama":
                BlobListControl blobListControl = new BlobListControl { Dock = DockStyle.Fill };
                blobListControl.AddRowSelectionChangedHandler(ChangeManageScheduleButtonState);
                e.Control = blobListControl;
                ManageScheduleButton.Visibility = BarItemVisibility.Always;
                break;
        }
    }

    private void MainFormContainer_StateChanging(object sender, StateChangingEventArgs e)
    {
        // Cancelling the collapse keeps the pane in its regular state.
        if (e.State == NavigationPaneState.Collapsed)
            e.Cancel = true;
    }

    /// <summary>
    /// These three setters change only Enabled. Visibility stays with the page handlers, so a
    /// button that is enabled on a hidden page remains hidden.
    /// </summary>
    private void ChangeManageBackupListButtonState(bool state)
    {
        ManageBackupListButton.Enabled = state;
    }

    private void ChangeManageScheduleButtonState(bool state)
    {
        ManageScheduleButton.Enabled = state;
    }

    private void ChangeRefreshButtonState(bool state)
    {
        RefreshButton.Enabled = state;
    }

    /// <summary>
    /// MainForm_Shown passes the password as serialNumber. Only an "Authentication Error" message
    /// maps to null; other failures propagate.
    /// </summary>
    internal static Customer GetZaldevexCustomer(string username, string serialNumber)
    {
        // Missing credentials skip the service call. For example, an empty password returns null
        // here, and MainForm_Shown then opens the login dialog.
        if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(serialNumber))
            return null;

        try
        {
            // Leaving the using disposes the client, which gives the caller its synchronization
            // context back, even when CallService throws.
            using (var aonFacade = new SasServiceClient(username, serialNumber))
                return aonFacade.GetServiceClient().CallService(_ => _.GetCustomer());
        }
        catch (Exception exception)
        {
            // The match is on message text and is case-sensitive, so a message with
            // "authentication error" in lower case is rethrown rather than mapped to null.
            if (exception.Message.Contains("Authentication Error"))
                return null;
            else
                throw;
        }
    }

    private void ExitButtonOnItemClick(object sender, ItemClickEventArgs e)
    {
        Application.Exit();
    }

    private void ManageBackupListButtonOnItemClick(object sender, ItemClickEventArgs e)
    {
        // First throws InvalidOperationException while the page holds no OnlineBackupControl, that
        // is, before QueryControl has filled it.
        mainViewPage.Controls.OfType<OnlineBackupControl>().First().StartBackup();
    }

    private void ManageScheduleButtonOnItemClick(object sender, ItemClickEventArgs e)
    {
        // QueryControl creates the BlobListControl for the page captioned "Planlama", which is the
        // manageBackupListPage field.
        manageBackupListPage.Controls.OfType<BlobListControl>().First().RestoreSelectedBlob();
    }

    private void RefreshButtonOnItemClick(object sender, ItemClickEventArgs e)
    {
        // QueryControl creates the BackupBrowserControl for the page captioned "Yedek Listesi",
        // which is the manageSchedulePage field.
        manageSchedulePage.Controls.OfType<BackupBrowserControl>().First().RefreshBackups();
    }

    /// <summary>
    /// components holds the bar manager and the image list created in InitializeComponent, so both
    /// are disposed with the form.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// This is the designer layout. It builds the pane with its three pages and the bottom bar with
    /// its four buttons, and wires up the event handlers used above. Each button's image indexes
    /// point into largeImages in groups of three, in the order normal, disabled, hot; for example,
    /// Exit uses 0, 1 and 2.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
        this.MainFormContainer = new NavigationPane();
        this.mainViewPage = new NavigationPage();
        this.manageSchedulePage = new NavigationPage();
        this.manageBackupListPage = new NavigationPage();
        this.barManager = new BarManager(this.components);
        this.bottomBar = new Bar();
        this.ExitButton = new BarLargeButtonItem();
        this.ManageBackupListButton = new BarLargeButtonItem();
        this.ManageScheduleButton = new BarLargeButtonItem();
        this.RefreshButton = new BarLargeButtonItem();
        this.barDockControlTop = new BarDockControl();
        this.barDockControlBottom = new BarDockControl();
        this.barDockControlLeft = new BarDockControl();
        this.barDockControlRight = new BarDockControl();
        this.largeImages = new ImageList(this.components);
        ((System.ComponentModel.ISupportInitialize)(this.MainFormContainer)).BeginInit();
        this.MainFormContainer.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
        this.SuspendLayout();
        // 
        // MainFormContainer
        // 
        this.MainFormContainer.Controls.Add(this.mainViewPage);
        this.MainFormContainer.Controls.Add(this.manageSchedulePage);
        this.MainFormContainer.Controls.Add(this.manageBackupListPage);
        this.MainFormContainer.Dock = DockStyle.Fill;
        this.MainFormContainer.Location = new System.Drawing.Point(0, 0);
        this.MainFormContainer.Name = StringResources.Lookup(123583117);
        this.MainFormContainer.PageProperties.AllowHtmlDraw = false;
        this.MainFormContainer.PageProperties.ShowCollapseButton = false;
        this.MainFormContainer.PageProperties.ShowExpandButton = false;
        this.MainFormContainer.PageProperties.ShowMode = ItemShowMode.ImageAndText;
        this.MainFormContainer.Pages.AddRange(new NavigationPageBase[] {
            this.mainViewPage,
            this.manageSchedulePage,
            this.manageBackupListPage});
        this.MainFormContainer.RegularSize = new System.Drawing.Size(800, 396);
        this.MainFormContainer.SelectedPage = null;
        this.MainFormContainer.Size = new System.Drawing.Size(800, 398);
        this.MainFormContainer.State = NavigationPaneState.Regular;
        this.MainFormContainer.TabIndex = 0;
        this.MainFormContainer.Text = StringResources.Lookup(123583117);
        this.MainFormContainer.StateChanging += new StateChangingEventHandler(this.MainFormContainer_StateChanging);
        this.MainFormContainer.SelectedPageIndexChanged += new EventHandler(this.MainFormContainer_SelectedPageIndexChanged);
        this.MainFormContainer.QueryControl += new QueryControlEventHandler(this.MainFormContainer_QueryControl);
        // 
        // mainViewPage
        // 
        this.mainViewPage.Caption = @"Ana Görünüm";
        this.mainViewPage.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject(StringResources.Lookup(123583155))));
        this.mainViewPage.Name = StringResources.Lookup(123583169);
        this.mainViewPage.Properties.ShowCollapseButton = DevExpress.Utils.DefaultBoolean.False;
        this.mainViewPage.Properties.ShowExpandButton = DevExpress.Utils.DefaultBoolean.False;
        this.mainViewPage.Size = new System.Drawing.Size(607, 334);
        // 
        // manageSchedulePage
        // 
        this.manageSchedulePage.Caption = @"Yedek Listesi";
        this.manageSchedulePage.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject(StringResources.Lookup(123583210))));
        this.manageSchedulePage.Name = StringResources.Lookup(123582783);
        this.manageSchedulePage.Size = new System.Drawing.Size(607, 334);
        // 
        // manageBackupListPage
        // 
        this.manageBackupListPage.Caption = @"Planlama";
        this.manageBackupListPage.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject(StringResources.Lookup(123582815))));
        this.manageBackupListPage.Name = StringResources.Lookup(123582818);
        this.manageBackupListPage.Size = new System.Drawing.Size(607, 334);
        // 
        // barManager
        // 
        this.barManager.Bars.AddRange(new Bar[] {
            this.bottomBar});
        this.barManager.DockControls.Add(this.barDockControlTop);
        this.barManager.DockControls.Add(this.barDockControlBottom);
        this.barManager.DockControls.Add(this.barDockControlLeft);
        this.barManager.DockControls.Add(this.barDockControlRight);
        this.barManager.Form = this;
        this.barManager.Items.AddRange(new BarItem[] {
            this.ExitButton,
            this.ManageBackupListButton,
            this.ManageScheduleButton,
            this.RefreshButton});
        this.barManager.LargeImages = this.largeImages;
        this.barManager.MaxItemId = 4;
        // 
        // bottomBar
        // 
        this.bottomBar.BarName = StringResources.Lookup(123582852);
        this.bottomBar.DockCol = 0;
        this.bottomBar.DockRow = 0;
        this.bottomBar.DockStyle = BarDockStyle.Bottom;
        this.bottomBar.FloatLocation = new System.Drawing.Point(602, 603);
        this.bottomBar.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
            new LinkPersistInfo(this.ExitButton),
            new LinkPersistInfo(this.ManageBackupListButton),
            new LinkPersistInfo(this.ManageScheduleButton),
            new LinkPersistInfo(this.RefreshButton)});
        this.bottomBar.OptionsBar.AllowQuickCustomization = false;
        this.bottomBar.OptionsBar.DisableClose = true;
        this.bottomBar.OptionsBar.DisableCustomization = true;
        this.bottomBar.OptionsBar.DrawDragBorder = false;
        this.bottomBar.OptionsBar.UseWholeRow = true;
        this.bottomBar.Text = StringResources.Lookup(123582852);
        // 
        // ExitButton
        // 
        this.ExitButton.Alignment = BarItemLinkAlignment.Right;
        this.ExitButton.Caption = StringResources.Lookup(123582896);
        this.ExitButton.Id = 0;
        this.ExitButton.ImageOptions.DisabledLargeImageIndex = 1;
        this.ExitButton.ImageOptions.LargeImageIndex = 0;
        this.ExitButton.LargeImageIndexHot = 2;
        this.ExitButton.Name = StringResources.Lookup(123582893);
        this.ExitButton.ItemClick += new ItemClickEventHandler(this.ExitButtonOnItemClick);
        // 
        // ManageBackupListButton
        // 
        this.ManageBackupListButton.Caption = StringResources.Lookup(123582917);
        this.ManageBackupListButton.Id = 1;
        this.ManageBackupListButton.ImageOptions.DisabledLargeImageIndex = 4;
        this.ManageBackupListButton.ImageOptions.LargeImageIndex = 3;
        this.ManageBackupListButton.LargeImageIndexHot = 5;
        this.ManageBackupListButton.Name = StringResources.Lookup(123582960);
        this.ManageBackupListButton.ItemClick += new ItemClickEventHandler(this.ManageBackupListButtonOnItemClick);
        // 
        // ManageScheduleButton
        // 
        this.ManageScheduleButton.Caption = StringResources.Lookup(123582492);
        this.ManageScheduleButton.Id = 2;
        this.ManageScheduleButton.ImageOptions.DisabledLargeImageIndex = 7;
        this.ManageScheduleButton.ImageOptions.LargeImageIndex = 6;
        this.ManageScheduleButton.LargeImageIndexHot = 8;
        this.ManageScheduleButton.Name = StringResources.Lookup(123582474);
        this.ManageScheduleButton.ItemClick += new ItemClickEventHandler(this.ManageScheduleButtonOnItemClick);
        // 
        // RefreshButton
        // 
        this.RefreshButton.Caption = StringResources.Lookup(123582505);
        this.RefreshButton.Id = 3;
        this.RefreshButton.ImageOptions.DisabledLargeImageIndex = 10;
        this.RefreshButton.ImageOptions.LargeImageIndex = 9;
        this.RefreshButton.LargeImageIndexHot = 11;
        this.RefreshButton.Name = StringResources.Lookup(123582503);
        this.RefreshButton.ItemClick += new ItemClickEventHandler(this.RefreshButtonOnItemClick);
        // 
        // barDockControlTop
        // 
        this.barDockControlTop.CausesValidation = false;
        this.barDockControlTop.Dock = DockStyle.Top;
        this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
        this.barDockControlTop.Manager = this.barManager;
        this.barDockControlTop.Size = new System.Drawing.Size(800, 0);
        // 
        // barDockControlBottom
        // 
        this.barDockControlBottom.CausesValidation = false;
        this.barDockControlBottom.Dock = DockStyle.Bottom;
        this.barDockControlBottom.Location = new System.Drawing.Point(0, 398);
        this.barDockControlBottom.Manager = this.barManager;
        this.barDockControlBottom.Size = new System.Drawing.Size(800, 52);
        // 
        // barDockControlLeft
        // 
        this.barDockControlLeft.CausesValidation = false;
        this.barDockControlLeft.Dock = DockStyle.Left;
        this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
        this.barDockControlLeft.Manager = this.barManager;
        this.barDockControlLeft.Size = new System.Drawing.Size(0, 398);
        // 
        // barDockControlRight
        // 
        this.barDockControlRight.CausesValidation = false;
        this.barDockControlRight.Dock = DockStyle.Right;
        this.barDockControlRight.Location = new System.Drawing.Point(800, 0);
        this.barDockControlRight.Manager = this.barManager;
        this.barDockControlRight.Size = new System.Drawing.Size(0, 398);
        // 
        // largeImages
        // 
        this.largeImages.ImageStream = ((ImageListStreamer)(resources.GetObject(StringResources.Lookup(123582530))));
        this.largeImages.TransparentColor = System.Drawing.Color.Fuchsia;
        this.largeImages.Images.SetKeyName(0, StringResources.Lookup(123582561));
        this.largeImages.Images.SetKeyName(1, StringResources.Lookup(123582561));
        this.largeImages.Images.SetKeyName(2, StringResources.Lookup(123582561));
        this.largeImages.Images.SetKeyName(3, StringResources.Lookup(123582622));
        this.largeImages.Images.SetKeyName(4, StringResources.Lookup(123582622));
        this.largeImages.Images.SetKeyName(5, StringResources.Lookup(123582622));
        this.largeImages.Images.SetKeyName(6, StringResources.Lookup(123582648));
        this.largeImages.Images.SetKeyName(7, StringResources.Lookup(123582648));
        this.largeImages.Images.SetKeyName(8, StringResources.Lookup(123582648));
        this.largeImages.Images.SetKeyName(9, StringResources.Lookup(123582629));
        this.largeImages.Images.SetKeyName(10, StringResources.Lookup(123582629));
        this.largeImages.Images.SetKeyName(11, StringResources.Lookup(123582629));
        // 
        // MainForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(800, 450);
        this.Controls.Add(this.MainFormContainer);
        this.Controls.Add(this.barDockControlLeft);
        this.Controls.Add(this.barDockControlRight);
        this.Controls.Add(this.barDockControlBottom);
        this.Controls.Add(this.barDockControlTop);
        this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject(StringResources.Lookup(123582679))));
        this.Name = StringResources.Lookup(123582711);
        this.Text = StringResources.Lookup(123582692);
        this.Shown += new EventHandler(this.MainForm_Shown);
        ((System.ComponentModel.ISupportInitialize)(this.MainFormContainer)).EndInit();
        this.MainFormContainer.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
