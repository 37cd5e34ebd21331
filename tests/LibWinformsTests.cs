/*
 * Tests for the base list form, the database update dialog and updater, help-file lookup,
 * single-instance MDI children and the list-box value search. BooksForm subclasses the base form
 * to count LoadData, DoSaveChanges and toolbar command calls, and to expose its protected edit,
 * save, abandon, layout and refresh steps. The tests drive those steps from code and compare the
 * counters. Each form gets a unique Name, and the hidden-column test reuses one Name across two
 * instances so the second finds the first's saved layout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using Syrenor.Lib.Controls;
using Syrenor.Lib.Winforms;
using Syrenor.Lib.Winforms.CommandButtons;
using Syrenor.Lib.Winforms.DatabaseUpdater;
using Syrenor.Lib.Winforms.ExtensionMethods;
using Syrenor.Lib.Winforms.Helpers;
using Syrenor.Lib.Winforms.Managers;
using Xunit;

namespace Zaldevex.Tests
{
    /// <summary>Base form, database update dialog and helpers of Syrenor.Lib.Winforms.</summary>
    [Collection("Windows Forms")]
    public class LibWinformsTests
    {
        /// <summary>
        /// Only Title is ever filled, so hiding Author never hides the row's data.
        /// </summary>
        public class Book
        {
            public string Title { get; set; }

            public string Author { get; set; }
        }

        private class BooksForm : BaseNormalForm
        {
            /// <summary>
            /// Incremented by the overrides and by the Export command; tests compare them to exact
            /// call counts.
            /// </summary>
            public int Loads;
            public int Saves;
            public int Exports;

            public BooksForm()
            {
                // A fresh GUID per instance keeps a layout saved by one test from being found by
                // another. An object initializer can still overwrite Name afterwards.
                Name = "BooksForm" + Guid.NewGuid().ToString("N");
                GridControl = new WELROZOGridControl { MainView = new GridView { Name = "booksView" } };
                Controls.Add(GridControl);
            }

            public WELROZOGridControl Grid => GridControl;

            /// <summary>
            /// True while either base flag is set, so one check covers both adding and editing.
            /// </summary>
            public bool Adding => IsAdding || IsEditing;

            protected override void LoadData()
            {
                Loads++;
                GridControl.DataSource = new List<Book> { new Book { Title = "Holes" } };
            }

            protected override void DoSaveChanges() => Saves++;

            protected override void FirstLoad()
            {
                // The base first load runs before the export button is added. The test later finds
                // that button as ExportButton, a name built from the caption.
                base.FirstLoad();
                AddCommandToToolbar(new CommandButton { ButtonCaption = "Export", Command = () => Exports++ });
            }

            /// <summary>
            /// Order matters: the flag is set first, the grid is made editable, then the button
            /// states are recomputed from the flag, which disables print preview.
            /// </summary>
            public void Edit()
            {
                IsEditing = true;
                SetEditable(true);
                SetButtons();
            }

            public bool Save() => SaveChanges();

            /// <summary>
            /// Exposes the protected base operations to the tests; AbandonChanges is passed false.
            /// </summary>
            public void Abandon() => AbandonChanges(false);

            public void SaveLayout() => GridSaveGridLayout();

            public void ResetLayout() => GridDefaultGridLayout();

            public void Reload() => RefreshForm();
        }

        [Fact]
        public void BaseNormalFormEditsSavesAndAbandons()
        {
            using (var form = new BooksForm())
            {
                form.Show();
                Application.DoEvents();
                Func<bool> print = () => form.FindLargeBarButtonItem("printPreviewToolButton").Enabled;

                Assert.NotNull(form.FindBarButtonItem("mnuRefresh"));
                Assert.True(print());
                form.Edit();
                Assert.True(form.Grid.IsEditing);
                Assert.False(print());

                // Saving must return true, call DoSaveChanges once and clear both the form's and
                // the grid's edit state.
                Assert.True(form.Save());
                Assert.Equal(1, form.Saves);
                Assert.False(form.Adding || form.Grid.IsEditing);

                form.Edit();
                form.Abandon();
                Assert.False(form.Adding || form.Grid.IsEditing);
                // Abandoning reloads the data: one load at first show plus this one makes two.
                Assert.Equal(2, form.Loads);

                // Searches every tool strip one level below the form; exactly one of them must
                // hold ExportButton.
                form.Controls.OfType<Control>().SelectMany(c => c.Controls.OfType<ToolStrip>())
                    .Select(s => s.Items["ExportButton"]).Single(i => i != null).PerformClick();
                Assert.Equal(1, form.Exports);

                form.SaveLayout();
                // A saved layout enables the load-layout item, and resetting to the default
                // disables it again.
                Assert.True(form.BarManager1.Items["mnuLoadLayout"].Enabled);
                form.ResetLayout();
                Assert.False(form.BarManager1.Items["mnuLoadLayout"].Enabled);
            }
        }

        [Fact]
        public void AHiddenColumnStaysHiddenOnReopeningAndReloadingUntilTheDefaultLayoutIsLoaded()
        {
            string name;
            using (var form = new BooksForm())
            {
                form.Show();
                Application.DoEvents();
                ((GridView)form.Grid.MainView).Columns["Author"].Visible = false;
                form.SaveLayout();
                name = form.Name;
            }
            // Same Name as the first form, so the layout saved there applies when this one is
            // shown.
            using (var form = new BooksForm { Name = name })
            {
                form.Show();
                Application.DoEvents();
                var view = (GridView)form.Grid.MainView;
                Assert.False(view.Columns["Author"].Visible);
                // Refreshing the data must not bring the hidden column back.
                form.Reload();
                Assert.False(view.Columns["Author"].Visible);

                // Only the default layout shows Author again, and the bound row is still there.
                form.ResetLayout();
                Assert.True(view.Columns["Author"].Visible);
                Assert.Equal("Holes", view.GetRowCellValue(0, "Title"));
            }
        }

        /// <summary>
        /// Update module from version 5 to "6" that raises StepExecuted once per step, three times
        /// per UpdateMethod call.
        /// </summary>
        private class Module : IUpdateModule
        {
            public int VersionNoFrom => 5;
            public string VersionNoTo => "6";
            public int StepCount => 3;
            public event EventHandler StepExecuted;

            public void UpdateMethod()
            {
                for (int i = 0; i < StepCount; i++)
                    StepExecuted?.Invoke(this, EventArgs.Empty);
            }
        }

        [Fact]
        public void UpdateDialogRunsTheModulesSteps()
        {
            using (var dialog = new DatabaseUpdateDialog { Modules = new[] { new Module() } })
            {
                dialog.Show();
                Application.DoEvents();
                ((Button)dialog.Controls.Find("btnNo", true).Single()).PerformClick();

                // After btnNo is clicked, the progress text must name the last of the three steps
                // and the success panel must be visible.
                Assert.Equal("Step 3 of 3", dialog.Controls.Find("progressBar", true).Single().Text);
                Assert.True(dialog.Controls.Find("panelUpdateSuccededOk", true).Single().Visible);
            }
            // Built with 7 as its first argument and the module starting at 5, Update must throw,
            // with 7 in the message.
            var error = Assert.Throws<ApplicationException>(() => new DatabaseUpdater(7, new[] { new Module() }, null).Update());
            Assert.Contains("7", error.Message);
        }

        [Fact]
        public void HelpManagerFindsTheHelpFileBesideTheLibrary()
        {
            string folder = Path.GetDirectoryName(typeof(HelpManager).Assembly.Location);
            // An empty file is enough; only its location beside the library assembly matters.
            File.WriteAllText(Path.Combine(folder, "Library.chm"), string.Empty);
            // The provider is private, so reflection reads it; its HelpNamespace must be the full
            // path in that folder.
            var provider = (HelpProvider)typeof(HelpManager).GetField("_provider", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(new HelpManager("Library.chm", string.Empty));

            Assert.Equal(Path.Combine(folder, "Library.chm"), provider.HelpNamespace);
        }

        public class ChildForm : Form
        {
            public ChildForm()
            {
                Name = "ChildForm";
            }
        }

        [Fact]
        public void MdiUtilKeepsASingleInstance()
        {
            using (var main = new Form { IsMdiContainer = true })
            {
                main.Show();
                Form first = MdiUtil.MdiSingleInstanceForm("ChildForm", typeof(ChildForm), main);

                // A second request with the same name must return the first instance rather than a
                // new form, parented to main.
                Assert.Same(first, MdiUtil.MdiSingleInstanceForm("ChildForm", typeof(ChildForm), main));
                Assert.Same(main, first.MdiParent);
            }
        }

        [Fact]
        public void ListBoxFindsAnItemByItsValueText()
        {
            var list = new ListBoxControl();
            list.Items.AddRange(new object[] { "1", "2", "3" });

            // Items are matched by the text of the given value: 2 finds "2" at index 1, while 9
            // matches nothing and gives -1.
            Assert.Equal(1, list.GetIndexUsingValue(2));
            Assert.Equal(-1, list.GetIndexUsingValue(9));
        }
    }
}
