/*
 * Base form for DevExpress-based windows that builds a standard menu bar and toolbar, runs a fixed
 * load, refresh, save, abandon and close flow, and optionally manages one grid control. On first
 * load it calls RegisterManagers and then FirstLoad, which builds the bar items. On every load it
 * stores a default grid layout and applies the saved one, raises the Load event, calls the
 * LoadMiscData and LoadData hooks, and finally updates button states through SetButtons. Derived
 * forms must set GridControl and BaseDataPage before OnLoad, because the menus, printing and
 * layout steps depend on them. The IsAdding and IsEditing flags are shared by SetButtons,
 * SaveChanges, AbandonChanges and OnClosing. Toolbar command buttons carry their CommandButton in
 * the item's Tag, and a single manager-wide ItemClick handler dispatches to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Controls;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using Syrenor.Lib.Controls;
using Syrenor.Lib.Winforms.CommandButtons;
using Syrenor.Lib.Winforms.Managers;

using EventHandler = global::System.EventHandler;
using Clipboard = global::System.Windows.Forms.Clipboard;
using Cursors = global::System.Windows.Forms.Cursors;
using DialogResult = global::System.Windows.Forms.DialogResult;
using ImageListStreamer = global::System.Windows.Forms.ImageListStreamer;
using Keys = global::System.Windows.Forms.Keys;
using MessageBox = global::System.Windows.Forms.MessageBox;
using MessageBoxButtons = global::System.Windows.Forms.MessageBoxButtons;
using MessageBoxDefaultButton = global::System.Windows.Forms.MessageBoxDefaultButton;
using MessageBoxIcon = global::System.Windows.Forms.MessageBoxIcon;

namespace Syrenor.Lib.Winforms {
    public class BaseNormalForm : BaseForm {
        /// <summary>
        /// Clearing the help manager field makes the HelpManager getter build one lazily, so it
        /// picks up whatever HelpfileFilename holds on first use. The manager-wide ItemClick
        /// subscription routes clicks on command-button items to BarManager1_ItemClick.
        /// </summary>
        protected BaseNormalForm() {
            InitializeComponent();

            HelpManager = null;

            BarManager1.ItemClick += new ItemClickEventHandler(BarManager1_ItemClick);
        }

        /// <summary>
        /// A null or empty value suppresses the help menu in CreateHelpMenu. Set it before the
        /// first HelpManager access, because the lazily built manager receives the value only once.
        /// </summary>
        public string HelpfileFilename {
            get { return helpfileFilename; }
            set { helpfileFilename = value; }
        }

        protected HelpManager HelpManager {
            // The manager is created once from the current HelpfileFilename and an empty string.
            // Changing the file name after that does not rebuild it.
            get { return helpManager ?? (helpManager = new HelpManager(HelpfileFilename, string.Empty)); }
            set { helpManager = value; }
        }
        /// <summary>
        /// Null means the form has no grid. Every grid-related step checks this first, and
        /// FocusedGridView must only be called when it is set.
        /// </summary>
        protected WELROZOGridControl GridControl { get; set; }
        /// <summary>
        /// When true, the grid menu gets a date-column toggle and OnLoad hides the four audit
        /// columns handled by GridShowDates.
        /// </summary>
        protected bool BaseDataPage { get; set; }
        protected bool AddAvailable { get; set; }
        protected bool EditAvailable { get; set; }
        protected bool DeleteAvailable { get; set; }
        protected bool AddInline { get; set; }
        protected bool EditInline { get; set; }
        /// <summary>
        /// True when at least one inline operation is allowed. For example, AddAvailable=true with
        /// AddInline=false, plus EditAvailable=true with EditInline=true, gives true.
        /// </summary>
        protected bool SaveAvailable {
            get {
                return ((AddAvailable && AddInline) || (EditAvailable && EditInline));
            }
        }
        /// <summary>
        /// OnLoad overwrites this on every load with GridControl != null, so a value set earlier by
        /// a derived class does not survive.
        /// </summary>
        protected bool PrintAvailable { get; set; }
        /// <summary>
        /// The value is always stored and becomes the initial Enabled state of print items created
        /// later. It is only pushed to existing items when PrintAvailable is true, and items are
        /// looked up by name, so absent ones are skipped.
        /// </summary>
        public bool PrintEnabled {
            get { return printEnabled; }
            set {
                printEnabled = value;
                if (!PrintAvailable)
                    return;

                if (BarManager1.Items["printPreviewBarButtonItem"] != null)
                    BarManager1.Items["printPreviewBarButtonItem"].Enabled = printEnabled;
                if (BarManager1.Items["printBarSubItem"] != null)
                    BarManager1.Items["printBarSubItem"].Enabled = printEnabled;
                if (BarManager1.Items["printPreviewToolButton"] != null)
                    BarManager1.Items["printPreviewToolButton"].Enabled = printEnabled;
                if (BarManager1.Items["printPreviewBarButtonItem1"] != null)
                    BarManager1.Items["printPreviewBarButtonItem1"].Enabled = printEnabled;
            }
        }
        /// <summary>
        /// Casts the grid's focused view to GridView, so the cast throws if that view is of another
        /// type. Callers must ensure GridControl is not null.
        /// </summary>
        private GridView FocusedGridView()
        {
            return (GridView) GridControl.FocusedView;
        }
        /// <summary>
        /// Hook called exactly once, on the first OnLoad, before FirstLoad builds the bars.
        /// </summary>
        protected virtual void RegisterManagers() {
            // Dummy
        }
        /// <summary>
        /// The order matters: bars are built before layouts are touched, layouts are applied before
        /// the Load event and data loading, and SetButtons runs last so it sees the loaded rows.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // In the designer it returns before base.OnLoad, so neither the Load event nor any
            // data loading happens there.
            if (DesignMode)
                return;

            // The wait cursor set here is reset to the default in OnShown.
            if (TopLevelControl != null)
                TopLevelControl.Cursor = Cursors.WaitCursor;

            IsAdding = false;
            IsEditing = false;

            // This is set before FirstLoad on purpose, because CreateFileMenu and CreateToolbar
            // decide whether to add print items from this value.
            PrintAvailable = (GridControl != null);

            // _isFirstLoad guards the one-time setup, so registering managers and creating bar
            // items never happen twice.
            if (_isFirstLoad)
            {
                RegisterManagers();
                FirstLoad();
                _isFirstLoad = false;
            }
            if (GridControl != null)
            {
                // The current layout is saved as the default before the saved user layout is
                // loaded. This way the default reflects the layout the form was built with, and
                // GridDefaultGridLayout can restore it.
                GridSaveDefaultGridLayout();
                GridLoadGridLayout();
            }

            // Raising Load here means handlers see the bars and the grid layout already in place,
            // but not yet the data from LoadData.
            base.OnLoad(e);

            LoadMiscData();
            LoadData();

            if (GridControl != null)
            {
                FocusedGridView().MoveFirst();

                if (BaseDataPage)
                    GridShowDates(false);

                // Enables the read-only rule in FirstGridViewOnShownEditor for columns tagged
                // "Extra" in the focused view.
                FocusedGridView().ShownEditor += FirstGridViewOnShownEditor;

                // Print starts enabled here. SetButtons, called right after, disables it again
                // when the grid is empty or an add or edit is in progress.
                PrintEnabled = true;
            }
            SetButtons();
        }
        /// <summary>
        /// Default first-load step. Overrides that still want the standard menus must call the base
        /// method.
        /// </summary>
        protected virtual void FirstLoad() 
        {
            CreateBarItems();
        }
        /// <summary>
        /// Restores the cursor that OnLoad set to waiting, once the form is actually visible.
        /// </summary>
        protected override void OnShown(EventArgs e) {
            base.OnShown(e);
            if (!DesignMode && TopLevelControl != null)
                TopLevelControl.Cursor = Cursors.Default;
        }
        /// <summary>
        /// BeginInit and EndInit batch the additions. The call order fixes the menu order as File,
        /// Edit, optional grid menu, then Help, which is aligned right.
        /// </summary>
        protected virtual void CreateBarItems()
        {
            BarManager1.BeginInit();

            CreateFileMenu();
            CreateEditMenu();
            if (GridControl != null)
                CreateGridMenu();
            CreateToolbar();
            CreateHelpMenu();

            // Both bars are locked against quick customization, renaming and drag borders.
            ConfigBar(toolbar); // to avoid Customization Dialog
            ConfigBar(MainMenuBar); // to avoid Customization Dialog

            BarManager1.EndInit();
        }
        private static void ConfigBar(Bar aBar) {
            aBar.OptionsBar.AllowQuickCustomization = false;
            aBar.OptionsBar.DisableCustomization = true;
            aBar.OptionsBar.DrawDragBorder = false;
            aBar.OptionsBar.AllowRename = false;
        }
        #region Create Menus
        /// <summary>
        /// Refresh is added only when a grid exists. Print preview is added only when
        /// PrintAvailable is true, with its Enabled taken from printEnabled, which is still false
        /// during the first load. Close is always added.
        /// </summary>
        protected virtual void CreateFileMenu() {
            BarSubItem rootItem = new BarSubItem(BarManager1, "Ar&chivo");
            rootItem.Name = "mnuROOTFile";
            rootItem.MergeType = BarMenuMerge.MergeItems;
            BarManager1.Items.Add(rootItem);
            MainMenuBar.ItemLinks.Add(rootItem);

            if (GridControl != null) {
                var refreshBarButtonItem = new BarButtonItem(BarManager1, "Actualizar", 39, new BarShortcut(Keys.F5)) { Name = "mnuRefresh", ImageIndexDisabled = 40 };
                BarManager1.Items.Add(refreshBarButtonItem);
                rootItem.ItemLinks.Add(refreshBarButtonItem);
                refreshBarButtonItem.ItemClick += FileRefreshItemClick;
            }

            if (PrintAvailable) {
                // The name printPreviewBarButtonItem is the key that PrintEnabled and
                // SetPrintEnabled use to find this item.
                var printBarButtonItem = new BarButtonItem(BarManager1, "&Vista preliminar...", 54, new BarShortcut(Keys.F2 | Keys.Control)) { Name = "printPreviewBarButtonItem", ImageIndexDisabled = 55, Enabled = printEnabled };
                BarManager1.Items.Add(printBarButtonItem);
                rootItem.ItemLinks.Add(printBarButtonItem);
                printBarButtonItem.ItemClick += FilePrintPreviewItemClick;
            }

            var closeBarButtonItem = new BarButtonItem(BarManager1, "&Cerrar", 24, new BarShortcut(Keys.F4 | Keys.Control)) { Name = "mnuClose", ImageIndexDisabled = 25 };
            BarManager1.Items.Add(closeBarButtonItem);
            rootItem.ItemLinks.Add(closeBarButtonItem);
            closeBarButtonItem.ItemClick += FileCloseItemClick;
        }

        /// <summary>
        /// Builds the edit menu. The Ctrl+X/C/V shortcuts are bound at bar level and route to
        /// EditCut, EditCopy and EditPaste, which act on the whole text of the active control.
        /// </summary>
        protected virtual void CreateEditMenu() {
            BarSubItem rootItem = new BarSubItem(BarManager1, "&Edición");
            rootItem.Name = "mnuEdit";
            rootItem.MergeType = BarMenuMerge.MergeItems;
            BarManager1.Items.Add(rootItem);
            MainMenuBar.ItemLinks.Add(rootItem);

            var cutBarButtonItem = new BarButtonItem(BarManager1, "&Cortar", 12, new BarShortcut(Keys.X | Keys.Control)) { Name = "mnuCut", ImageIndexDisabled = 15 };
            BarManager1.Items.Add(cutBarButtonItem);
            rootItem.ItemLinks.Add(cutBarButtonItem);
            cutBarButtonItem.ItemClick += EditCutItemClick;

            var copyBarButtonItem = new BarButtonItem(BarManager1, "C&opiar", 13, new BarShortcut(Keys.C | Keys.Control)) { Name = "mnuCopy", ImageIndexDisabled = 16 };
            BarManager1.Items.Add(copyBarButtonItem);
            rootItem.ItemLinks.Add(copyBarButtonItem);
            copyBarButtonItem.ItemClick += EditCopyItemClick;

            var pasteBarButtonItem = new BarButtonItem(BarManager1, "&Pegar", 14, new BarShortcut(Keys.V | Keys.Control)) { Name = "mnuPaste", ImageIndexDisabled = 17 };
            BarManager1.Items.Add(pasteBarButtonItem);
            rootItem.ItemLinks.Add(pasteBarButtonItem);
            pasteBarButtonItem.ItemClick += EditPasteItemClick;
        }

        /// <summary>
        /// Only called when GridControl is set. The check items read their Down state from the
        /// focused view when FirstLoad runs, which is before OnLoad applies the saved layout.
        /// </summary>
        protected virtual void CreateGridMenu() {
            BarSubItem rootItem = new BarSubItem(BarManager1, "&Display");
            rootItem.Name = "mnuGrid";
            rootItem.MergeType = BarMenuMerge.Add;
            BarManager1.Items.Add(rootItem);
            MainMenuBar.ItemLinks.Add(rootItem);

            // The date toggle exists only for BaseDataPage forms, and OnLoad hides those columns
            // to start with.
            if (BaseDataPage) {
                var showDatesBarButtonItem = new BarButtonItem(BarManager1, "&Mostrar fechas/hora", 52) {Name = "mnuShowDates", ImageIndexDisabled = 53, ButtonStyle = BarButtonStyle.Check};
                BarManager1.Items.Add(showDatesBarButtonItem);
                rootItem.ItemLinks.Add(showDatesBarButtonItem);
                showDatesBarButtonItem.ItemClick += GridShowDatesItemClick;
            }

            var showFilterRowBarButtonItem = new BarButtonItem(BarManager1, "Mostrar fila filtro", 28) { Name = "mnuShowFilterRow", ImageIndexDisabled = 29, ButtonStyle = BarButtonStyle.Check, Down = FocusedGridView().OptionsView.ShowAutoFilterRow };
            BarManager1.Items.Add(showFilterRowBarButtonItem);
            rootItem.ItemLinks.Add(showFilterRowBarButtonItem);
            // Each check item passes its current Down state straight to the matching Grid* method.
            showFilterRowBarButtonItem.ItemClick += (sender, b) => GridShowFilterRow(((BarButtonItem) b.Item).Down);

            var autoHeightBarButtonItem = new BarButtonItem(BarManager1, "Alto de fila Auto", 46) { Name = "mnuRowAutoHeight", ButtonStyle = BarButtonStyle.Check, Down = FocusedGridView().OptionsView.RowAutoHeight };
            BarManager1.Items.Add(autoHeightBarButtonItem);
            rootItem.ItemLinks.Add(autoHeightBarButtonItem).BeginGroup = true;
            autoHeightBarButtonItem.ItemClick += (sender, b) => GridAutoHeight(((BarButtonItem)b.Item).Down);

            var autoWidthBarButtonItem = new BarButtonItem(BarManager1, "Ancho Columnas Auto", 48) { Name = "mnuColumnAutoWidth", ButtonStyle = BarButtonStyle.Check, Down = FocusedGridView().OptionsView.ColumnAutoWidth };
            BarManager1.Items.Add(autoWidthBarButtonItem);
            rootItem.ItemLinks.Add(autoWidthBarButtonItem);
            autoWidthBarButtonItem.ItemClick += (sender, b) => GridAutoWidth(((BarButtonItem)b.Item).Down);

            var bestFitBarButtonItem = new BarButtonItem(BarManager1, "Ajuste Columnas", 45) { Name = "mnuBestFit" };
            BarManager1.Items.Add(bestFitBarButtonItem);
            rootItem.ItemLinks.Add(bestFitBarButtonItem);
            bestFitBarButtonItem.ItemClick += (sender, b) => GridBestFit();

            var layoutBarSubItem = new BarSubItem(BarManager1, "Disposición") { Name = "mnuLayout" };
            BarManager1.Items.Add(layoutBarSubItem);
            rootItem.ItemLinks.Add(layoutBarSubItem).BeginGroup = true;

            var customizationBarButtonItem = new BarButtonItem(BarManager1, "Personalización") { Name = "mnuCustomization", ButtonStyle = BarButtonStyle.Check };
            BarManager1.Items.Add(customizationBarButtonItem);
            layoutBarSubItem.ItemLinks.Add(customizationBarButtonItem);
            // Checked opens the view's column customization window, and unchecked destroys it.
            customizationBarButtonItem.ItemClick += (sender, b) => {
                bool down = ((BarButtonItem)b.Item).Down;
                if (down)
                    FocusedGridView().ShowCustomization();
                else
                    FocusedGridView().DestroyCustomization();
            };

            var saveBarButtonItem = new BarButtonItem(BarManager1, "Guardar Disposición Actual") { Name = "mnuSaveLayout" };
            BarManager1.Items.Add(saveBarButtonItem);
            layoutBarSubItem.ItemLinks.Add(saveBarButtonItem);
            saveBarButtonItem.ItemClick += (sender, b) => GridSaveGridLayout();

            // The name mnuLoadLayout is what SetResetToDefaultEnabled looks up to enable this item
            // only when a saved layout exists.
            var loadBarButtonItem = new BarButtonItem(BarManager1, "Cargar Disposición por Defecto") { Name = "mnuLoadLayout" };
            BarManager1.Items.Add(loadBarButtonItem);
            layoutBarSubItem.ItemLinks.Add(loadBarButtonItem);
            loadBarButtonItem.ItemClick += (sender, b) => GridDefaultGridLayout();

            var groupingBarSubItem = new BarSubItem(BarManager1, "Agrupación") { Name = "mnuGrouping" };
            BarManager1.Items.Add(groupingBarSubItem);
            rootItem.ItemLinks.Add(groupingBarSubItem).BeginGroup = true;

            var showGroupPanelBarButtonItem = new BarButtonItem(BarManager1, "Mostrar/Ocultar Agrupación", 47) { Name = "mnuShowGroupPanel", ButtonStyle = BarButtonStyle.Check };
            BarManager1.Items.Add(showGroupPanelBarButtonItem);
            groupingBarSubItem.ItemLinks.Add(showGroupPanelBarButtonItem);
            showGroupPanelBarButtonItem.ItemClick += (sender, b) => GridShowGroupPanel(((BarButtonItem)b.Item).Down);
        }

        /// <summary>
        /// Skipped entirely when HelpfileFilename is null or empty. Otherwise it adds a
        /// right-aligned help menu with MergeOrder 99 and an F1 item that opens form help.
        /// </summary>
        protected virtual void CreateHelpMenu() 
        {
            if (string.IsNullOrEmpty(HelpfileFilename)) return;

            var rootItem = new BarSubItem(BarManager1, "A&yuda");
            rootItem.Name = "mnuROOTHelp";
            rootItem.MergeType = BarMenuMerge.MergeItems;
            rootItem.MergeOrder = 99;
            rootItem.Alignment = BarItemLinkAlignment.Right;
            BarManager1.Items.Add(rootItem);
            MainMenuBar.ItemLinks.Add(rootItem);

            var helpTopicsBarButtonItem = new BarButtonItem(BarManager1, "Contenido");
            helpTopicsBarButtonItem.Name = "mnuHelpTopics";
            helpTopicsBarButtonItem.ImageIndex = 56;
            helpTopicsBarButtonItem.ImageIndexDisabled = 57;
            helpTopicsBarButtonItem.MergeType = BarMenuMerge.Replace;
            helpTopicsBarButtonItem.ShortcutKeyDisplayString = "F1";
            helpTopicsBarButtonItem.ItemShortcut = new BarShortcut(Keys.F1);
            BarManager1.Items.Add(helpTopicsBarButtonItem);
            rootItem.ItemLinks.Add(helpTopicsBarButtonItem);
            helpTopicsBarButtonItem.ItemClick += HelpCurrentPageHelp_ItemClick;
        }

        /// <summary>
        /// The print preview button is created only when PrintAvailable is true, starting from
        /// printEnabled. It is registered by name so the print-enable logic can find it.
        /// </summary>
        protected virtual void CreateToolbar() {
            if (PrintAvailable) {
                BarLargeButtonItem printPreviewBarButtonItem = new BarLargeButtonItem(BarManager1, "&Vista preliminar...");
                printPreviewBarButtonItem.Name = "printPreviewToolButton";
                printPreviewBarButtonItem.LargeImageIndex = 66;
                printPreviewBarButtonItem.LargeImageIndexDisabled = 67;
                printPreviewBarButtonItem.LargeImageIndexHot = 68;
                printPreviewBarButtonItem.Enabled = printEnabled;
                printPreviewBarButtonItem.Hint = "Vista preliminar";
                BarManager1.Items.Add(printPreviewBarButtonItem);
                printPreviewBarButtonItem.ItemClick += FilePrintPreviewItemClick;
            }

            BarLargeButtonItem closeBarButtonItem = new BarLargeButtonItem(BarManager1, "Cerrar Ventana");
            closeBarButtonItem.Name = "closeToolButton";
            closeBarButtonItem.LargeImageIndex = 21;
            closeBarButtonItem.LargeImageIndexDisabled = 22;
            closeBarButtonItem.LargeImageIndexHot = 23;
            closeBarButtonItem.Alignment = BarItemLinkAlignment.Right;
            closeBarButtonItem.MergeOrder = 9000;
            closeBarButtonItem.Hint = "Cerrar Ventana";
            BarManager1.Items.Add(closeBarButtonItem);
            // A group separator is drawn before Close only when the form has a grid. The high
            // MergeOrder of 9000 places it after merged items.
            toolbar.ItemLinks.Add(closeBarButtonItem).BeginGroup = GridControl != null;
            closeBarButtonItem.ItemClick += FileCloseItemClick;
        }

        /// <summary>
        /// These thin handlers forward to virtual methods, so derived forms change behaviour by
        /// overriding those methods rather than rewiring the menus.
        /// </summary>
        protected void FileRefreshItemClick(object sender, ItemClickEventArgs e) {
            RefreshForm();
        }
        protected void FilePrintPreviewItemClick(object sender, ItemClickEventArgs e) {
            ShowPreview();
        }
        protected void FileCloseItemClick(object sender, ItemClickEventArgs e) {
            CloseForm();
        }
        protected void EditCutItemClick(object sender, ItemClickEventArgs e) {
            EditCut();
        }

        protected void EditCopyItemClick(object sender, ItemClickEventArgs e) {
            EditCopy();
        }

        protected void EditPasteItemClick(object sender, ItemClickEventArgs e) {
            EditPaste();
        }

        /// <summary>
        /// The check item's Down state after the click decides whether the audit columns are shown.
        /// </summary>
        protected void GridShowDatesItemClick(object sender, ItemClickEventArgs e) {
            BarButtonItem barButtonItem = (BarButtonItem) e.Item;
            GridShowDates(barButtonItem.Down);

        }

        protected void HelpCurrentPageHelp_ItemClick(object sender, ItemClickEventArgs e) {
            ShowHelpForForm();
        }
        #endregion        

        /// <summary>
        /// Uses the form's Name as the help key passed to HelpManager, which is created lazily on
        /// first use.
        /// </summary>
        protected virtual void ShowHelpForForm()
        {
            HelpManager.ShowHelpForForm(Name);
        }
        /// <summary>
        /// Hook run before LoadData, both on load and on refresh, for data that LoadData may depend
        /// on.
        /// </summary>
        protected virtual void LoadMiscData() 
        {
        }
        protected virtual void LoadData() 
        {
            // Must be implemented in derived class
        }
        /// <summary>
        /// Reloads data and moves to the first row, then updates the buttons. It leaves IsAdding
        /// and IsEditing as they are, which is why AbandonChanges clears them before calling it.
        /// </summary>
        protected virtual void RefreshForm() 
        {
            LoadMiscData();
            LoadData();

            if (GridControl != null)
                FocusedGridView().MoveFirst();

            SetButtons();
        }
        /// <summary>
        /// The &amp;&amp; operator short-circuits, so ValidateChildren runs only when Validate
        /// succeeds.
        /// </summary>
        protected virtual bool ValidateChanges() 
        {
            var retVal = Validate() && ValidateChildren();
            return retVal;
        }
        /// <summary>
        /// Returns true when there is no grid. Otherwise it returns whatever EndDataEdit reports.
        /// </summary>
        protected virtual bool EndEdit() 
        {
            var retVal = GridControl == null || GridControl.EndDataEdit();
            return retVal;
        }
        /// <summary>
        /// Returns false without touching IsAdding or IsEditing if validation or ending the grid
        /// edit fails. On success it leaves edit mode, which ends the grid edit once more, then
        /// calls DoSaveChanges and clears both flags. An exception from DoSaveChanges leaves the
        /// flags set.
        /// </summary>
        protected virtual bool SaveChanges()
        {
            if (!ValidateChanges()) 
                return false;

            if (!EndEdit())
                return false;

            SetEditable(false);
            DoSaveChanges();
            IsAdding = false;
            IsEditing = false;

            return true;
        }
        protected virtual void DoSaveChanges() 
        {
            // must be implemented in derived class
        }
        /// <summary>
        /// The question is asked only when needQuestion is true and an add or edit is active. Any
        /// answer other than No counts as confirmation, and No is the default button. Confirming
        /// cancels the grid edit, clears the flags and reloads through RefreshForm.
        /// </summary>
        protected virtual void AbandonChanges(bool needQuestion) {
			var yesAnswer = true;

            if (needQuestion && (IsAdding || IsEditing))
				yesAnswer = DevExpress.XtraEditors.XtraMessageBox.Show("¿Confirma rechazar cambios en esta ventana?", "Rechazar Cambios", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.No;
            
            if (yesAnswer) {
                if (GridControl != null)
                    GridControl.CancelDataEdit();
				IsAdding = false;
                IsEditing = false;
                RefreshForm();
            }
        }
        protected virtual void CloseForm() {
            Close();
        }

        /// <summary>
        /// The prompt appears only while adding or editing and only when ValidateChanges passes.
        /// Otherwise the close goes ahead unprompted. Yes saves, Cancel keeps the form open, and No
        /// closes without saving.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e) {
            e.Cancel = false;
			
			if ((IsAdding || IsEditing) && ValidateChanges()) {
                DialogResult answer = MessageBox.Show("¡Hay Cambios en la ventana actual!" + "\nGuardar Cambios en la ventana actual...?", "Cerrar", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (answer == DialogResult.Yes) SaveChanges();                    
                if (answer == DialogResult.Cancel) e.Cancel = true;
			}
        }

        /// <summary>
        /// Reads text through at most one container level. A FindControl is expected to have a
        /// LayoutControl as its active child, and the text comes from that layout's active control.
        /// The more specific types come before their base types (XtraUserControl before
        /// UserControl, XtraForm before Form), so the intended branch is taken. ActiveControl must
        /// not be null.
        /// </summary>
        private string GetTextFromActiveControl()
        {
            string retVal;
            
            if (ActiveControl is FindControl)
            {
                var findControl = (FindControl) ActiveControl;
                var editControlContainer = (LayoutControl)findControl.ActiveControl;
                retVal = editControlContainer.ActiveControl.Text;
            }
            else if (ActiveControl is DevExpress.XtraEditors.XtraUserControl)
            {
                var findControl = (DevExpress.XtraEditors.XtraUserControl)ActiveControl;
                retVal = findControl.ActiveControl.Text;
            }
            else if (ActiveControl is System.Windows.Forms.UserControl)
            {
                var findControl = (System.Windows.Forms.UserControl)ActiveControl;
                retVal = findControl.ActiveControl.Text;
            }
            else if (ActiveControl is DevExpress.XtraEditors.XtraForm)
            {
                var findControl = (DevExpress.XtraEditors.XtraForm)ActiveControl;
                retVal = findControl.ActiveControl.Text;
            }
            else if (ActiveControl is System.Windows.Forms.Form)
            {
                var findControl = (System.Windows.Forms.Form)ActiveControl;
                retVal = findControl.ActiveControl.Text;
            }
            else
            {
                retVal = ActiveControl.Text;
            }
            return retVal;
        }
        /// <summary>
        /// Copies the active control's entire Text, not just a selection, then clears it. The type
        /// checks follow the same order as GetTextFromActiveControl, so the cleared control is the
        /// one that was read. Empty text does nothing at all.
        /// </summary>
        protected virtual void EditCut() {
            var text = GetTextFromActiveControl();
            if (!string.IsNullOrEmpty(text))
            {
                Clipboard.SetText(text);

                if (ActiveControl is FindControl)
                {
                    var findControl = (FindControl)ActiveControl;
                    var editControlContainer = (LayoutControl)findControl.ActiveControl;
                    editControlContainer.ActiveControl.Text = string.Empty;
                }
                else if (ActiveControl is DevExpress.XtraEditors.XtraUserControl)
                {
                    var findControl = (DevExpress.XtraEditors.XtraUserControl)ActiveControl;
                    findControl.ActiveControl.Text = string.Empty;
                }
                else if (ActiveControl is System.Windows.Forms.UserControl)
                {
                    var findControl = (System.Windows.Forms.UserControl)ActiveControl;
                    findControl.ActiveControl.Text = string.Empty;
                }
                else if (ActiveControl is DevExpress.XtraEditors.XtraForm)
                {
                    var findControl = (DevExpress.XtraEditors.XtraForm)ActiveControl;
                    findControl.ActiveControl.Text = string.Empty;
                }
                else if (ActiveControl is System.Windows.Forms.Form)
                {
                    var findControl = (System.Windows.Forms.Form)ActiveControl;
                    findControl.ActiveControl.Text = string.Empty;
                }
                else
                {
                    ActiveControl.Text = string.Empty;
                }
            }
        }
        /// <summary>
        /// Null or empty text is skipped, since Clipboard.SetText does not accept it.
        /// </summary>
        protected virtual void EditCopy() {
            var text = GetTextFromActiveControl();
            if (!string.IsNullOrEmpty(text))
            {
                Clipboard.SetText(text);
            }
        }
        /// <summary>
        /// Replaces the whole Text of the resolved control with the clipboard text, using the same
        /// unwrapping as the cut and copy methods. Nothing happens when the clipboard holds no
        /// text.
        /// </summary>
        protected virtual void EditPaste() {
            if (Clipboard.ContainsText())
            {
                if (ActiveControl is FindControl)
                {
                    var findControl = (FindControl)ActiveControl;
                    var editControlContainer = (LayoutControl)findControl.ActiveControl;
                    editControlContainer.ActiveControl.Text = Clipboard.GetText();
                }
                else if (ActiveControl is DevExpress.XtraEditors.XtraUserControl)
                {
                    var findControl = (DevExpress.XtraEditors.XtraUserControl)ActiveControl;
                    findControl.ActiveControl.Text = Clipboard.GetText();
                }
                else if (ActiveControl is System.Windows.Forms.UserControl)
                {
                    var findControl = (System.Windows.Forms.UserControl)ActiveControl;
                    findControl.ActiveControl.Text = Clipboard.GetText();
                }
                else if (ActiveControl is DevExpress.XtraEditors.XtraForm)
                {
                    var findControl = (DevExpress.XtraEditors.XtraForm)ActiveControl;
                    findControl.ActiveControl.Text = Clipboard.GetText();
                }
                else if (ActiveControl is System.Windows.Forms.Form)
                {
                    var findControl = (System.Windows.Forms.Form)ActiveControl;
                    findControl.ActiveControl.Text = Clipboard.GetText();
                }
                else
                {
                    ActiveControl.Text = Clipboard.GetText();
                }
            }
        }
        /// <summary>
        /// Toggles the four audit columns by field name, and any column the view lacks is skipped.
        /// </summary>
        protected virtual void GridShowDates(bool visible)
        {
            if (FocusedGridView().Columns["sys_Created"] != null)
                FocusedGridView().Columns["sys_Created"].Visible = visible;
            if (FocusedGridView().Columns["sys_CreatedBy"] != null)
                FocusedGridView().Columns["sys_CreatedBy"].Visible = visible;
            if (FocusedGridView().Columns["sys_LastModified"] != null)
                FocusedGridView().Columns["sys_LastModified"].Visible = visible;
            if (FocusedGridView().Columns["sys_LastModifiedBy"] != null)
                FocusedGridView().Columns["sys_LastModifiedBy"].Visible = visible;
        }
        protected virtual void GridShowFilterRow(bool visible)
        {
            FocusedGridView().OptionsView.ShowAutoFilterRow = visible;
        }
        protected virtual void GridAutoHeight(bool enabled)
        {
            FocusedGridView().OptionsView.RowAutoHeight = enabled;
        }
        protected virtual void GridAutoWidth(bool enabled)
        {
            FocusedGridView().OptionsView.ColumnAutoWidth = enabled;
        }
        protected virtual void GridBestFit()
        {
            FocusedGridView().BestFitColumns();
        }
        /// <summary>
        /// ForceInitialize makes sure the columns exist before a layout is applied. The false flag
        /// selects the user's saved layout, stored under the form's Name.
        /// </summary>
        protected virtual void GridLoadGridLayout()
        {
            GridControl.ForceInitialize();
            XtraGridHelper.LoadGridLayout(Name, FocusedGridView(), false);
        }
        /// <summary>
        /// Same as GridLoadGridLayout, but the true flag selects the default copy stored by
        /// GridSaveDefaultGridLayout.
        /// </summary>
        protected virtual void GridLoadDefaultGridLayout()
        {
            GridControl.ForceInitialize();
            XtraGridHelper.LoadGridLayout(Name, FocusedGridView(), true);
        }
        /// <summary>
        /// Runs on every OnLoad before the user layout is loaded, so the stored default is
        /// refreshed each time.
        /// </summary>
        protected virtual void GridSaveDefaultGridLayout()
        {
            XtraGridHelper.SaveGridLayout(Name, FocusedGridView(), true);
        }
        /// <summary>
        /// SetButtons follows so that the reset-to-default item becomes enabled once a saved layout
        /// exists.
        /// </summary>
        protected virtual void GridSaveGridLayout()
        {
            XtraGridHelper.SaveGridLayout(Name, FocusedGridView(), false);
            SetButtons();
        }
        /// <summary>
        /// Deletes the saved user layout, reapplies the stored default, then updates the buttons,
        /// which can disable the reset item.
        /// </summary>
        protected virtual void GridDefaultGridLayout()
        {
            XtraGridHelper.DeleteGridLayout(Name, FocusedGridView());
            GridLoadDefaultGridLayout();
            SetButtons();
        }
        protected virtual void GridShowGroupPanel(bool visible)
        {
            FocusedGridView().OptionsView.ShowGroupPanel = visible;
        }
        /// <summary>
        /// Has no effect without a grid. Otherwise true begins a grid data edit and false ends it.
        /// </summary>
        protected virtual void SetEditable(bool isEditable) 
        {
            if (GridControl != null)
            {
                if (isEditable)
                    GridControl.BeginDataEdit();
                else
                    GridControl.EndDataEdit();
            }
        }
        /// <summary>
        /// Applies only to columns whose Tag is the string "Extra". The cell is editable only while
        /// empty. For example, a value of "abc" gives isReadOnly=false, so the editor becomes
        /// ReadOnly=true. A null, DBNull or "" value leaves the editor writable.
        /// </summary>
        protected virtual void FirstGridViewOnShownEditor(object sender, EventArgs eventArgs)
        {
            var gridView = (GridView)sender;
            if (gridView.FocusedColumn.Tag as string != "Extra") // Case it is not an extra column skip
                return; 

            var value = gridView.GetRowCellValue(gridView.FocusedRowHandle, gridView.FocusedColumn.FieldName);
            var isReadOnly = value == null || value == DBNull.Value || value is string && string.IsNullOrEmpty((string)value);
            gridView.ActiveEditor.Properties.ReadOnly = !isReadOnly;
        }
        protected virtual void ShowPreview() {
            // to be implemented in derived class
        }
        /// <summary>
        /// Registers the item with the manager before linking it onto the toolbar, and returns the
        /// item's index in BarManager1.Items.
        /// </summary>
        protected int AddToToolbar(BarItem newItem, bool beginGroup = false) 
        {
            var index = BarManager1.Items.Add(newItem);
            toolbar.AddItem(newItem).BeginGroup = beginGroup;
            return index;
        }
        /// <summary>
        /// Editing counts as true if either the form flags or the grid's own IsAdding or IsEditing
        /// is set. For example, with no edit active and 0 rows, print is disabled. Without a grid,
        /// nothing changes.
        /// </summary>
        protected virtual void SetButtons()
        {
            var isEditing = IsAdding || (GridControl != null && GridControl.IsAdding) ||  IsEditing || (GridControl != null && GridControl.IsEditing);
            if (GridControl != null)
            {
                SetPrintEnabled(!isEditing && FocusedGridView().RowCount > 0);
                SetResetToDefaultEnabled();
            }
        }
        /// <summary>
        /// Unlike the PrintEnabled setter, this ignores PrintAvailable and does not update
        /// printEnabled. Items are found by name, and missing ones are skipped.
        /// </summary>
        protected virtual void SetPrintEnabled(bool isEnabled)
        {
            var mnuPrint = BarManager1.Items["printPreviewBarButtonItem"];
            var mnuPrintSetup = BarManager1.Items["printBarSubItem"];
            var tlbPrint = BarManager1.Items["printPreviewToolButton"];
            var mnuPrint1 = BarManager1.Items["printPreviewBarButtonItem1"];
            if (mnuPrint != null)
                mnuPrint.Enabled = isEnabled;
            if (mnuPrintSetup != null)
                mnuPrintSetup.Enabled = isEnabled;
            if (tlbPrint != null)
                tlbPrint.Enabled = isEnabled;
            if (mnuPrint1 != null)
                mnuPrint1.Enabled = isEnabled;
        }
        /// <summary>
        /// Enables the reset item according to XtraGridHelper.HasGridLayout for this form's Name
        /// and view, and does nothing if that item was never created.
        /// </summary>
        protected virtual void SetResetToDefaultEnabled()
        {
            var mnuLoadLayout = BarManager1.Items["mnuLoadLayout"];
            if (mnuLoadLayout == null)
                return;

            mnuLoadLayout.Enabled = XtraGridHelper.HasGridLayout(Name, FocusedGridView());
        }
        #region CommandButtons
        /// <summary>
        /// The item name always ends in "Button": "Export" becomes "ExportButton", while
        /// "SaveButton" stays as it is. A drop-down command overrides the Check or Default style.
        /// The CommandButton kept in Tag is what BarManager1_ItemClick uses to run the command.
        /// </summary>
        protected int AddCommandToToolbar(CommandButton commandButton, bool beginGroup = false)
        {
            var barButtonItem = new BarLargeButtonItem(BarManager1, commandButton.ButtonCaption);
            barButtonItem.Name = commandButton.Name.EndsWith("Button") ? commandButton.Name : commandButton.Name + "Button";
            barButtonItem.LargeGlyph = commandButton.ButtonImage;
            barButtonItem.LargeGlyphDisabled = commandButton.ButtonImageDisabled;
            barButtonItem.LargeGlyphHot = commandButton.ButtonImageHot;
            barButtonItem.Enabled = true;
            barButtonItem.Hint = commandButton.Tooltip;
            barButtonItem.ButtonStyle = commandButton.CheckButton ? BarButtonStyle.Check : BarButtonStyle.Default;
            barButtonItem.Tag = commandButton;
            if (commandButton.IsDropDown)
            {
                barButtonItem.ButtonStyle = BarButtonStyle.DropDown;
                barButtonItem.DropDownControl = commandButton.Popup;
            }
            var index = AddToToolbar(barButtonItem, beginGroup);
            return index;
        }
        /// <summary>
        /// Fires for every item click in the manager, alongside any handler attached to the item
        /// itself. Items whose Tag is not a CommandButton are ignored, and a null Command is simply
        /// not invoked.
        /// </summary>
        public void BarManager1_ItemClick(object sender, ItemClickEventArgs e) {
            var commandButton = e.Item.Tag as CommandButton;
            if (commandButton == null)
                return;

            commandButton.Command?.Invoke();
        }
        /// <summary>
        /// Returns null when no item has that name or when the item is of a different type.
        /// </summary>
        public BarButtonItem FindBarButtonItem(string itemName) {
            var retVal = BarManager1.Items[itemName] as BarButtonItem;
            return retVal;
        }
        public BarLargeButtonItem FindLargeBarButtonItem(string itemName) {
            var retVal = BarManager1.Items[itemName] as BarLargeButtonItem;
            return retVal;
        }
        #endregion

        #region Designer
        /// <summary>
        /// Disposes the designer container, which owns the two image lists and the bar manager.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup: smallImages backs BarManager1.Images and largeImages backs LargeImages,
        /// so the numeric image indexes used in the menu code index into these lists. The toolbar
        /// docks at the bottom and the main menu at the top.
        /// </summary>
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseNormalForm));
            this.rightDock = new DevExpress.XtraBars.BarDockControl();
            this.largeImages = new System.Windows.Forms.ImageList(this.components);
            this.smallImages = new System.Windows.Forms.ImageList(this.components);
            this.BarManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.toolbar = new DevExpress.XtraBars.Bar();
            this.MainMenuBar = new DevExpress.XtraBars.Bar();
            this.topDock = new DevExpress.XtraBars.BarDockControl();
            this.bottomDock = new DevExpress.XtraBars.BarDockControl();
            this.leftDock = new DevExpress.XtraBars.BarDockControl();
            this.rightSideDock = new DevExpress.XtraBars.BarDockControl();
            ((System.ComponentModel.ISupportInitialize)(this.BarManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // rightDock
            // 
            this.rightDock.CausesValidation = false;
            this.rightDock.Dock = System.Windows.Forms.DockStyle.Right;
            this.rightDock.Location = new System.Drawing.Point(584, 20);
            this.rightDock.Size = new System.Drawing.Size(0, 313);
            // 
            // largeImages
            // 
            this.largeImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList24x24.ImageStream")));
            this.largeImages.TransparentColor = System.Drawing.Color.Fuchsia;
            this.largeImages.Images.SetKeyName(0, "20x20x32.ico");
            this.largeImages.Images.SetKeyName(1, "20x20x32.ico");
            this.largeImages.Images.SetKeyName(2, "20x20x32.ico");
            this.largeImages.Images.SetKeyName(3, "24x24x32.ico");
            this.largeImages.Images.SetKeyName(4, "24x24x32.ico");
            this.largeImages.Images.SetKeyName(5, "24x24x32.ico");
            this.largeImages.Images.SetKeyName(6, "_add_24x24x32.png");
            this.largeImages.Images.SetKeyName(7, "_add_24x24x32.png");
            this.largeImages.Images.SetKeyName(8, "_add_24x24x32.png");
            this.largeImages.Images.SetKeyName(9, "_bookmark_24x24x32.png");
            this.largeImages.Images.SetKeyName(10, "_bookmark_24x24x32.png");
            this.largeImages.Images.SetKeyName(11, "_bookmark_24x24x32.png");
            this.largeImages.Images.SetKeyName(12, "_refresh_24x24x32.png");
            this.largeImages.Images.SetKeyName(13, "_refresh_24x24x32.png");
            this.largeImages.Images.SetKeyName(14, "_refresh_24x24x32.png");
            this.largeImages.Images.SetKeyName(15, "_save_24x24x32.png");
            this.largeImages.Images.SetKeyName(16, "_save_24x24x32.png");
            this.largeImages.Images.SetKeyName(17, "_save_24x24x32.png");
            this.largeImages.Images.SetKeyName(18, "_cancel_24x24x32.png");
            this.largeImages.Images.SetKeyName(19, "_cancel_24x24x32.png");
            this.largeImages.Images.SetKeyName(20, "_cancel_24x24x32.png");
            this.largeImages.Images.SetKeyName(21, "icons8-logout-24.png");
            this.largeImages.Images.SetKeyName(22, "icons8-logout-24.png");
            this.largeImages.Images.SetKeyName(23, "icons8-logout-24.png");
            this.largeImages.Images.SetKeyName(24, "_close_24x24x32.png");
            this.largeImages.Images.SetKeyName(25, "_close_24x24x32.png");
            this.largeImages.Images.SetKeyName(26, "_close_24x24x32.png");
            this.largeImages.Images.SetKeyName(27, "ok.png");
            this.largeImages.Images.SetKeyName(28, "ok.png");
            this.largeImages.Images.SetKeyName(29, "ok.png");
            this.largeImages.Images.SetKeyName(30, "no.png");
            this.largeImages.Images.SetKeyName(31, "no.png");
            this.largeImages.Images.SetKeyName(32, "no.png");
            this.largeImages.Images.SetKeyName(33, "First16x16.png");
            this.largeImages.Images.SetKeyName(34, "First16x16.png");
            this.largeImages.Images.SetKeyName(35, "First16x16.png");
            this.largeImages.Images.SetKeyName(36, "Prior16x16.png");
            this.largeImages.Images.SetKeyName(37, "Prior16x16.png");
            this.largeImages.Images.SetKeyName(38, "Prior16x16.png");
            this.largeImages.Images.SetKeyName(39, "Next16x16.png");
            this.largeImages.Images.SetKeyName(40, "Next16x16.png");
            this.largeImages.Images.SetKeyName(41, "Next16x16.png");
            this.largeImages.Images.SetKeyName(42, "Last16x16.png");
            this.largeImages.Images.SetKeyName(43, "Last16x16.png");
            this.largeImages.Images.SetKeyName(44, "Last16x16.png");
            this.largeImages.Images.SetKeyName(45, "_add_20x20.png");
            this.largeImages.Images.SetKeyName(46, "_add_20x20.png");
            this.largeImages.Images.SetKeyName(47, "_add_20x20.png");
            this.largeImages.Images.SetKeyName(48, "_save_20x20.png");
            this.largeImages.Images.SetKeyName(49, "_save_20x20.png");
            this.largeImages.Images.SetKeyName(50, "_save_20x20.png");
            this.largeImages.Images.SetKeyName(51, "_cancel_20x20.png");
            this.largeImages.Images.SetKeyName(52, "_cancel_20x20.png");
            this.largeImages.Images.SetKeyName(53, "_cancel_20x20.png");
            this.largeImages.Images.SetKeyName(54, "16x16x32.ico");
            this.largeImages.Images.SetKeyName(55, "16x16x32.ico");
            this.largeImages.Images.SetKeyName(56, "16x16x32.ico");
            this.largeImages.Images.SetKeyName(57, "_bookmark_16x16.png");
            this.largeImages.Images.SetKeyName(58, "_bookmark_16x16.png");
            this.largeImages.Images.SetKeyName(59, "_bookmark_16x16.png");
            this.largeImages.Images.SetKeyName(60, "_refresh_20x20.png");
            this.largeImages.Images.SetKeyName(61, "_refresh_20x20.png");
            this.largeImages.Images.SetKeyName(62, "_refresh_20x20.png");
            this.largeImages.Images.SetKeyName(63, "_save_16x16.png");
            this.largeImages.Images.SetKeyName(64, "_save_16x16.png");
            this.largeImages.Images.SetKeyName(65, "_save_16x16.png");
            this.largeImages.Images.SetKeyName(66, "icons8-print-24.png");
            this.largeImages.Images.SetKeyName(67, "icons8-print-24.png");
            this.largeImages.Images.SetKeyName(68, "icons8-print-24.png");
            this.largeImages.Images.SetKeyName(69, "icons8-cancel-24.png");
            this.largeImages.Images.SetKeyName(70, "icons8-cancel-24.png");
            this.largeImages.Images.SetKeyName(71, "icons8-cancel-24.png");
            this.largeImages.Images.SetKeyName(72, "icons8-cancel-16.png");
            this.largeImages.Images.SetKeyName(73, "icons8-cancel-16.png");
            this.largeImages.Images.SetKeyName(74, "icons8-cancel-16.png");
            this.largeImages.Images.SetKeyName(75, "icons8-logout-16.png");
            this.largeImages.Images.SetKeyName(76, "icons8-logout-16.png");
            this.largeImages.Images.SetKeyName(77, "icons8-logout-16.png");
            this.largeImages.Images.SetKeyName(78, "icons8-logout-20.png");
            this.largeImages.Images.SetKeyName(79, "icons8-logout-20.png");
            this.largeImages.Images.SetKeyName(80, "icons8-logout-20.png");
            this.largeImages.Images.SetKeyName(81, "icons8-form-20.png");
            this.largeImages.Images.SetKeyName(82, "icons8-form-20.png");
            this.largeImages.Images.SetKeyName(83, "icons8-form-20.png");
            this.largeImages.Images.SetKeyName(84, "icons8-export-xlsx-60.png");
            this.largeImages.Images.SetKeyName(85, "icons8-export-xlsx-60.png");
            this.largeImages.Images.SetKeyName(86, "icons8-export-xlsx-60.png");
            this.largeImages.Images.SetKeyName(87, "user-20.png");
            this.largeImages.Images.SetKeyName(88, "user-20.png");
            this.largeImages.Images.SetKeyName(89, "user-20.png");
            this.largeImages.Images.SetKeyName(90, "phone-20.png");
            this.largeImages.Images.SetKeyName(91, "phone-20.png");
            this.largeImages.Images.SetKeyName(92, "phone-20.png");
            this.largeImages.Images.SetKeyName(93, "mail-24.png");
            this.largeImages.Images.SetKeyName(94, "mail-24.png");
            this.largeImages.Images.SetKeyName(95, "mail-24.png");
            this.largeImages.Images.SetKeyName(96, "mail2-20.png");
            this.largeImages.Images.SetKeyName(97, "mail2-20.png");
            this.largeImages.Images.SetKeyName(98, "mail2-20.png");
            this.largeImages.Images.SetKeyName(99, "mail2-24.png");
            this.largeImages.Images.SetKeyName(100, "mail2-24.png");
            this.largeImages.Images.SetKeyName(101, "mail2-24.png");
            // 
            // smallImages
            // 
            this.smallImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList16x16.ImageStream")));
            this.smallImages.TransparentColor = System.Drawing.Color.Fuchsia;
            this.smallImages.Images.SetKeyName(0, "");
            this.smallImages.Images.SetKeyName(1, "");
            this.smallImages.Images.SetKeyName(2, "");
            this.smallImages.Images.SetKeyName(3, "");
            this.smallImages.Images.SetKeyName(4, "");
            this.smallImages.Images.SetKeyName(5, "");
            this.smallImages.Images.SetKeyName(6, "");
            this.smallImages.Images.SetKeyName(7, "");
            this.smallImages.Images.SetKeyName(8, "");
            this.smallImages.Images.SetKeyName(9, "");
            this.smallImages.Images.SetKeyName(10, "");
            this.smallImages.Images.SetKeyName(11, "");
            this.smallImages.Images.SetKeyName(12, "");
            this.smallImages.Images.SetKeyName(13, "");
            this.smallImages.Images.SetKeyName(14, "");
            this.smallImages.Images.SetKeyName(15, "");
            this.smallImages.Images.SetKeyName(16, "");
            this.smallImages.Images.SetKeyName(17, "");
            this.smallImages.Images.SetKeyName(18, "");
            this.smallImages.Images.SetKeyName(19, "");
            this.smallImages.Images.SetKeyName(20, "");
            this.smallImages.Images.SetKeyName(21, "");
            this.smallImages.Images.SetKeyName(22, "");
            this.smallImages.Images.SetKeyName(23, "");
            this.smallImages.Images.SetKeyName(24, "");
            this.smallImages.Images.SetKeyName(25, "");
            this.smallImages.Images.SetKeyName(26, "");
            this.smallImages.Images.SetKeyName(27, "");
            this.smallImages.Images.SetKeyName(28, "");
            this.smallImages.Images.SetKeyName(29, "");
            this.smallImages.Images.SetKeyName(30, "");
            this.smallImages.Images.SetKeyName(31, "");
            this.smallImages.Images.SetKeyName(32, "");
            this.smallImages.Images.SetKeyName(33, "");
            this.smallImages.Images.SetKeyName(34, "");
            this.smallImages.Images.SetKeyName(35, "");
            this.smallImages.Images.SetKeyName(36, "");
            this.smallImages.Images.SetKeyName(37, "");
            this.smallImages.Images.SetKeyName(38, "_logout1_16x16.png");
            this.smallImages.Images.SetKeyName(39, "24x24x32.ico");
            this.smallImages.Images.SetKeyName(40, "24x24x32.ico");
            this.smallImages.Images.SetKeyName(41, "_cancel_16x16.png");
            this.smallImages.Images.SetKeyName(42, "_cancel_16x16.png");
            this.smallImages.Images.SetKeyName(43, "_bookmark_24x24x32.png");
            this.smallImages.Images.SetKeyName(44, "_bookmark_24x24x32.png");
            this.smallImages.Images.SetKeyName(45, "icons8-edit-property-16.png");
            this.smallImages.Images.SetKeyName(46, "Approve-16.png");
            this.smallImages.Images.SetKeyName(47, "_no_16x16.png");
            this.smallImages.Images.SetKeyName(48, "icons8-add-20.png");
            this.smallImages.Images.SetKeyName(49, "icons8-add-20.png");
            this.smallImages.Images.SetKeyName(50, "icons8-cancel-20.png");
            this.smallImages.Images.SetKeyName(51, "icons8-cancel-20.png");
            this.smallImages.Images.SetKeyName(52, "icons8-phone-20.png");
            this.smallImages.Images.SetKeyName(53, "icons8-phone-20.png");
            this.smallImages.Images.SetKeyName(54, "icons8-print-24.png");
            this.smallImages.Images.SetKeyName(55, "icons8-print-24.png");
            this.smallImages.Images.SetKeyName(56, "icons8-user-20.png");
            this.smallImages.Images.SetKeyName(57, "icons8-user-20.png");
            // 
            // BarManager1
            // 
            this.BarManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.toolbar,
            this.MainMenuBar});
            this.BarManager1.DockControls.Add(this.topDock);
            this.BarManager1.DockControls.Add(this.bottomDock);
            this.BarManager1.DockControls.Add(this.leftDock);
            this.BarManager1.DockControls.Add(this.rightSideDock);
            this.BarManager1.Form = this;
            this.BarManager1.Images = this.smallImages;
            this.BarManager1.LargeImages = this.largeImages;
            this.BarManager1.MainMenu = this.MainMenuBar;
            this.BarManager1.MaxItemId = 31;
            // 
            // toolbar
            // 
            this.toolbar.BarName = "Main";
            this.toolbar.DockCol = 0;
            this.toolbar.DockRow = 0;
            this.toolbar.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.toolbar.OptionsBar.UseWholeRow = true;
            this.toolbar.Text = "Main";
            // 
            // MainMenuBar
            // 
            this.MainMenuBar.BarName = "mainMenu";
            this.MainMenuBar.DockCol = 0;
            this.MainMenuBar.DockRow = 0;
            this.MainMenuBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.MainMenuBar.OptionsBar.AllowRename = true;
            this.MainMenuBar.OptionsBar.MultiLine = true;
            this.MainMenuBar.OptionsBar.UseWholeRow = true;
            this.MainMenuBar.Text = "mainMenu";
            // 
            // topDock
            // 
            this.topDock.CausesValidation = false;
            this.topDock.Dock = System.Windows.Forms.DockStyle.Top;
            this.topDock.Location = new System.Drawing.Point(0, 0);
            this.topDock.Size = new System.Drawing.Size(584, 20);
            // 
            // bottomDock
            // 
            this.bottomDock.CausesValidation = false;
            this.bottomDock.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bottomDock.Location = new System.Drawing.Point(0, 333);
            this.bottomDock.Size = new System.Drawing.Size(584, 29);
            // 
            // leftDock
            // 
            this.leftDock.CausesValidation = false;
            this.leftDock.Dock = System.Windows.Forms.DockStyle.Left;
            this.leftDock.Location = new System.Drawing.Point(0, 20);
            this.leftDock.Size = new System.Drawing.Size(0, 313);
            // 
            // rightSideDock
            // 
            this.rightSideDock.CausesValidation = false;
            this.rightSideDock.Dock = System.Windows.Forms.DockStyle.Right;
            this.rightSideDock.Location = new System.Drawing.Point(584, 20);
            this.rightSideDock.Size = new System.Drawing.Size(0, 313);
            // 
            // BaseNormalForm
            // 
            this.ClientSize = new System.Drawing.Size(584, 362);
            this.Controls.Add(this.rightDock);
            this.Controls.Add(this.leftDock);
            this.Controls.Add(this.rightSideDock);
            this.Controls.Add(this.bottomDock);
            this.Controls.Add(this.topDock);
            this.Name = "BaseNormalForm";
            this.Text = "BaseNormalForm";
            ((System.ComponentModel.ISupportInitialize)(this.BarManager1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Container that owns the designer-created components, released in Dispose.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Backing field for HelpfileFilename, hidden from the debugger display.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string helpfileFilename = null;

        private HelpManager helpManager = null;

        /// <summary>
        /// Starts false, so print items created during the first load begin disabled until OnLoad
        /// sets PrintEnabled to true.
        /// </summary>
        private bool printEnabled = false;

        /// <summary>
        /// Form-level add and edit flags. SaveChanges and AbandonChanges clear them, while
        /// OnClosing, AbandonChanges and SetButtons read them.
        /// </summary>
        protected bool IsAdding;
        protected bool IsEditing;

        /// <summary>
        /// Set to false after the first OnLoad so that one-time setup does not repeat.
        /// </summary>
        private bool _isFirstLoad = true;
        internal Bar toolbar;
        internal BarDockControl topDock;
        internal BarDockControl bottomDock;
        internal BarDockControl leftDock;
        internal BarDockControl rightSideDock;
        internal BarDockControl rightDock;
        internal System.Windows.Forms.ImageList smallImages;
        internal System.Windows.Forms.ImageList largeImages;
        protected Bar MainMenuBar;
        /// <summary>
        /// The single manager behind both bars. All bar items are registered in it and looked up by
        /// name.
        /// </summary>
        public BarManager BarManager1 = null;
    }
}
