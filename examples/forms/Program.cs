using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using Syrenor.Lib.Controls;
using Syrenor.Lib.Winforms;
using Syrenor.Lib.Winforms.CommandButtons;
using Syrenor.Zaldevex.Common.Helpers;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Model;
using Syrenor.Zaldevex.UserInterface.CommandButtons;
using Syrenor.Zaldevex.UserInterface.Controls;

namespace Zaldevex.Examples
{
    /// <summary>
    /// The forms example: the borrowers of the database the settings file names, on 009's
    /// BaseNormalForm, with 008's and 006's editors above the grid. Add and Save put a borrower
    /// in from the surname, first names and barcode editors; Edit and Save write the grid's
    /// changes; the A-Z bar picks the surnames shown.
    /// </summary>
    public class BorrowersForm : BaseNormalForm
    {
        private readonly CapsEdit surname = new CapsEdit();
        private readonly InitCapsEdit firstNames = new InitCapsEdit();
        private readonly BarcodeTextEdit barcode = new BarcodeTextEdit();
        private readonly EmailEdit email = new EmailEdit();
        private readonly IsbnTextEdit isbn = new IsbnTextEdit();
        private readonly ucAZBar azBar = new ucAZBar { Dock = DockStyle.Top };
        private IBorrowerManager borrowers;

        public BorrowersForm()
        {
            Name = Text = "Borrowers";
            ClientSize = new System.Drawing.Size(900, 560);
            GridControl = new WELROZOGridControl { MainView = new GridView { Name = "borrowersView" }, Dock = DockStyle.Fill };
            var editors = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            foreach (var (label, editor) in new (string, Control)[] { ("Surname", surname), ("First names", firstNames), ("Barcode", barcode), ("E-mail", email), ("ISBN", isbn) })
            {
                editors.Controls.Add(new Label { Text = label, AutoSize = true, Padding = new Padding(0, 6, 0, 0) });
                editors.Controls.Add(editor);
            }
            // Below the base form's menu, the editors, the A-Z bar, and the grid filling the rest.
            var page = new Panel { Dock = DockStyle.Fill };
            page.Controls.AddRange(new Control[] { GridControl, azBar, editors });
            Controls.Add(page);
            page.BringToFront();
            azBar.ButtonPressed += letter => RefreshForm();
        }

        protected override void RegisterManagers() => borrowers = IocHelper.Resolve<IBorrowerManager>();

        protected override void FirstLoad()
        {
            base.FirstLoad();
            AddCommandToToolbar(new ToolBarAddNewCommandButton { Command = () => { IsAdding = true; SetButtons(); surname.Focus(); } }, true);
            AddCommandToToolbar(new CommandButton { ButtonCaption = "Edit", Command = () => { IsEditing = true; SetEditable(true); SetButtons(); } });
            AddCommandToToolbar(new CommandButton { ButtonCaption = "Save", Command = () => SaveChanges() });
            AddCommandToToolbar(new ToolBarAbandonCommandButton { Command = () => AbandonChanges(true) });
        }

        protected override void LoadData() =>
            GridControl.DataSource = borrowers.GetAll().Where(b => b.Surname.StartsWith(azBar.SelectedLetter ?? string.Empty, StringComparison.OrdinalIgnoreCase)).ToList();

        protected override void DoSaveChanges()
        {
            if (IsAdding)
            {
                borrowers.Insert(new Borrower { Surname = surname.Text, FirstNames = firstNames.Text, Barcode = barcode.Text, ClsCode = string.Empty, DateCreated = DateTime.Now, CreatedBy = UserHelper.GetUserName() });
            }
            else
            {
                borrowers.SaveBorrowers((List<BorrowerInclFeeViewModel>)GridControl.DataSource);
            }
            RefreshForm();
        }

        [STAThread]
        public static void Main()
        {
            // A new database's AppConfig reads as six-digit barcodes padded with zeros.
            BarcodeTextEdit.DoSetup(6, 6, null, false);
            ExampleContainer.RegisterServices();
            Application.Run(new BorrowersForm());
        }
    }
}
