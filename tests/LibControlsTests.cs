/*
 * Tests for the custom editors, grid controls, card view, letter bar and form helpers. Each test
 * builds controls and places them on a form shown through Show, so they have handles and have
 * handled their first messages. It then drives them from code and checks their text, state or
 * raised events. Show returns the form to its caller, and the using block disposes the form and
 * its child controls before the next test in the shared Windows Forms collection runs.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Syrenor.Lib.Controls;
using Xunit;

namespace Zaldevex.Tests
{
    /// <summary>Editors, grid views and the A–Z bar of Syrenor.Lib.Controls, on a shown form.</summary>
    [Collection("Windows Forms")]
    public class LibControlsTests
    {
        /// <summary>
        /// Bound data row: the tests reach Title and Code as grid columns by name, and Code also as
        /// cell index 1.
        /// </summary>
        public class Row
        {
            public string Title { get; set; }
            public string Code { get; set; }
        }

        /// <summary>
        /// Adds the controls, shows the form and pumps pending messages once, so handles exist
        /// before the test touches them. The caller owns and disposes the returned form.
        /// </summary>
        private static Form Show(params Control[] controls)
        {
            var form = new Form();
            form.Controls.AddRange(controls);
            form.Show();
            Application.DoEvents();
            return form;
        }

        [Fact]
        public void TextEditorsCaseAndCheckTheirText()
        {
            var caps = new CapsEdit();
            var initCaps = new InitCapsEdit { Text = "the silver chair" };
            var email = new EmailEdit { Text = "reader@library" };
            var file = new FileHyperlinkEdit();
            using (Form form = Show(caps, initCaps, email, file))
            {
                // The text arrives through Paste, and the next assertion expects it upper-cased.
                caps.Paste("narnia");

                Assert.Equal("NARNIA", caps.Text);
                // Validation must fail while the email text lacks a domain suffix. The same call
                // is expected to title-case the InitCapsEdit and set the email editor's error
                // text.
                Assert.False(form.ValidateChildren());
                Assert.Equal("The Silver Chair", initCaps.Text);
                Assert.Equal("Invalid email", email.ErrorText);
                email.Text = "reader@library.org";
                Assert.True(form.ValidateChildren());
                // The file hyperlink editor is expected to carry exactly two buttons.
                Assert.Equal(2, file.Properties.Buttons.Count);
            }
        }

        [Fact]
        public void DriveEditorListsTheDrives()
        {
            var drives = new DriveComboBoxEdit();

            // Items must match the logical drives in the same order, and the list-only style means
            // no free text can be typed.
            Assert.Equal(Directory.GetLogicalDrives(), drives.Items.Cast<string>());
            Assert.Equal(ComboBoxStyle.DropDownList, drives.DropDownStyle);
        }

        [Fact]
        public void TrackingColumnsOpenOnlyWhileAddingARow()
        {
            var grid = new WELROZOGridControl { DataSource = new List<Row> { new Row { Title = "Holes", Code = "H1" } } };
            var view = new WELROZOAdvBandedGridView(grid);
            var enable = new NavigatorCustomButton { Tag = "ENABLE" };
            grid.EmbeddedNavigator.Buttons.CustomButtons.Add(enable);
            grid.MainView = view;
            using (Show(grid))
            {
                // The TRACKING tag is set on the live Code column after binding. The test expects
                // that column to open only on a row being added.
                view.Columns["Code"].Tag = "TRACKING";
                grid.CurrentCell = grid.Rows[0].Cells[1];
                grid.BeginDataEdit();
                // Even inside a data edit, ShowEditor on the existing row must leave the cell
                // closed.
                view.ShowEditor();
                Assert.False(grid.IsCurrentCellInEditMode);

                // The added row is index 1. While IsAdding is true the same column opens, and the
                // ENABLE-tagged navigator button is disabled.
                view.AddNewRow();
                grid.CurrentCell = grid.Rows[1].Cells[1];
                view.ShowEditor();
                Assert.True(grid.IsAdding);
                Assert.True(grid.IsCurrentCellInEditMode);
                Assert.False(enable.Enabled);

                // Cancelling drops the unsaved new row, leaving only the one bound row.
                grid.CancelDataEdit();
                Assert.False(grid.IsAdding);
                Assert.Equal(1, view.RowCount);
            }
        }

        [Fact]
        public void CardViewDeletesTheFocusedCardOnDelete()
        {
            var rows = new List<Row> { new Row { Title = "Holes" }, new Row { Title = "Matilda" } };
            var grid = new KeyGrid();
            // Asking for this view name is expected to produce a WelrozoCardView, as asserted
            // below.
            grid.MainView = grid.CreateView("WELROZOGridView");
            grid.DataSource = rows;
            using (Show(grid))
            {
                Assert.IsType<WelrozoCardView>(grid.MainView);
                // Press calls the protected OnKeyDown directly, so no focus or real key message is
                // needed. Delete must remove the focused first row from the bound list itself.
                grid.Press(Keys.Delete);

                Assert.Equal("Matilda", rows.Single().Title);
            }
        }

        private class KeyGrid : WELROZOGridControl
        {
            /// <summary>
            /// Exposes the protected key handler so a test can send a key straight to the grid.
            /// </summary>
            public void Press(Keys key) => OnKeyDown(new KeyEventArgs(key));
        }

        [Fact]
        public void AzBarRaisesTheLetterPressed()
        {
            var bar = new ucAZBar();
            var pressed = new List<string>();
            bar.ButtonPressed += letter => pressed.Add(letter);
            using (Show(bar))
            {
                // The buttons are picked by the names ac returns: one letter button, then a button
                // whose press reports an empty string.
                Button b = bar.Controls.OfType<SimpleButton>().Single(c => c.Name == ac(1903631279));
                b.PerformClick();
                bar.Controls.OfType<SimpleButton>().Single(c => c.Name == ac(1903630570)).PerformClick();

                // The handler records the first button's caption, then an empty string; that empty
                // press also leaves SelectedLetter empty.
                Assert.Equal(new[] { b.Text, string.Empty }, pressed);
                Assert.Equal(string.Empty, bar.SelectedLetter);
            }
        }

        private static string ac(int id) => id.ToString();

        [Fact]
        public void FormsHelpersShortenNamesAndClearSearchFields()
        {
            var text = new TextBox { Tag = "SEARCHFIELD", Text = "Holes" };
            var check = new CheckEdit { Tag = "SEARCHFIELD", Checked = true };
            var panel = new Panel();
            panel.Controls.AddRange(new Control[] { text, check });

            // ClearControls resets the panel's SEARCHFIELD-tagged children: the text box to empty
            // text and the check edit to unchecked.
            Forms.ClearControls(panel);

            // CalcShortName drops legal-form words such as SRL, Associazione and Fondazione,
            // removes spaces, dots and ampersands, and upper-cases the rest. A second argument
            // caps the length, so five letters are cut to four.
            Assert.Equal("ROSSICO", Forms.CalcShortName("SRL Rossi & Co."));
            Assert.Equal("BIANCHI", Forms.CalcShortName("Associazione Bianchi"));
            Assert.Equal("VERDI", Forms.CalcShortName("Fondazione Verdi"));
            Assert.Equal("ROSS", Forms.CalcShortName("Rossi", 4));
            Assert.Equal(string.Empty, text.Text);
            Assert.False(check.Checked);
        }
    }
}
