/*
 * Exercises the WinForms layer by putting each editor or control on a real shown form and driving
 * it through validation, key handling, modal windows and message filters, then asserting on what
 * it reports. `Show` gives every test a live form to validate against and dispose. `WhenModal`
 * arms a one-shot timer before a blocking call, so the callback runs inside the modal window's
 * message loop and can read or close that window. The barcode editors keep their setup in static
 * state, so each test that uses them calls `DoSetup` first. The update test relies on
 * `TestFiles.EnsureDatabase` having built the database.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Registrator;
using Moq;
using Syrenor.Lib.Winforms.CommandButtons;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Model;
using Syrenor.Zaldevex.UserInterface.CommandButtons;
using Syrenor.Zaldevex.UserInterface.Controls;
using Syrenor.Zaldevex.UserInterface.Controls.Base;
using Syrenor.Zaldevex.UserInterface.DatabaseUpdater;
using Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules;
using Syrenor.Zaldevex.UserInterface.Handlers;
using Syrenor.Zaldevex.UserInterface.Infrastructure;
using Syrenor.Zaldevex.UserInterface.Services;
using Syrenor.Zaldevex.UserInterface.ValidationRules;
using Xunit;

namespace Zaldevex.Tests
{
    /// <summary>Editors, base controls, command buttons, rules, services and the database update of
    /// Syrenor.Zaldevex.UserInterface.</summary>
    [Collection("Windows Forms")]
    public class UserInterface006Tests
    {
        private static Form Show(params Control[] controls)
        {
            // The form is returned rather than disposed so callers can run `ValidateChildren` on
            // it; their using block disposes it and the controls it owns.
            var form = new Form();
            form.Controls.AddRange(controls);
            form.Show();
            // Pumping pending messages once lets the controls create their handles and finish
            // loading before the test acts on them.
            Application.DoEvents();
            return form;
        }

        /// <summary>Runs the action from the message loop of the next modal window.</summary>
        private static void WhenModal(Action action)
        {
            // `Timer` here is the Windows Forms timer, whose ticks arrive through whichever
            // message loop is pumping, including a modal window's loop while the caller is
            // blocked.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // Disposing on the first tick stops it from firing again, so the action runs only
                // once, about 100 ms after the modal call begins.
                timer.Dispose();
                action();
            };
            timer.Start();
        }

        /// <summary>
        /// Subclassing exposes the protected `OnKeyDown` so a key can be fed in and its
        /// `SuppressKeyPress` result read without real keyboard input.
        /// </summary>
        private class Barcode : BarcodeTextEdit
        {
            public bool Suppressed(Keys key)
            {
                var e = new KeyEventArgs(key);
                OnKeyDown(e);
                return e.SuppressKeyPress;
            }
        }

        [Fact]
        public void BarcodeEditorPadsTheCodeAndRaisesItsEvent()
        {
            // The first argument is the maximum length and the second is the padded width, as the
            // asserts show: "123" is reported as "000123" (six digits) and `MaxLength` is 8.
            BarcodeTextEdit.DoSetup(8, 6, @"\d{1,8}", false);
            var barcode = new Barcode { Text = "123" };
            var seen = new List<string>();
            bool reject = false;
            barcode.ProcessBarcodeEvent += (out bool cancel) =>
            {
                seen.Add(barcode.Text);
                cancel = reject;
            };
            using (Form form = Show(barcode))
            {
                // Validation is what raises `ProcessBarcodeEvent`; a handler that leaves cancel
                // false lets validation succeed.
                Assert.True(form.ValidateChildren());
                Assert.Equal(new[] { "000123" }, seen);
                Assert.Equal(8, barcode.MaxLength);
                // A letter is suppressed while a numeric keypad digit passes through.
                Assert.True(barcode.Suppressed(Keys.A));
                Assert.False(barcode.Suppressed(Keys.NumPad4));

                // Once the handler cancels, validation fails and the editor's text is cleared to
                // empty.
                reject = true;
                barcode.Text = "9";
                Assert.False(form.ValidateChildren());
                Assert.Equal(string.Empty, barcode.Text);
            }
        }

        [Fact]
        public void IsbnEditorReportsEachNewIsbnOnce()
        {
            var isbn = new IsbnTextEdit();
            var seen = new List<string>();
            bool reject = false;
            isbn.ProcessIsbnEvent += (out bool cancel) =>
            {
                seen.Add(isbn.Text);
                cancel = reject;
            };
            using (Form form = Show(isbn))
            {
                isbn.Text = "9780140328721";
                // Validating a second time with unchanged text must not report the ISBN again, so
                // "9780140328721" appears in `seen` only once.
                form.ValidateChildren();
                form.ValidateChildren();
                reject = true;
                // A new value is reported even though it is short; the rejecting handler then
                // clears the field.
                isbn.Text = "123";
                form.ValidateChildren();

                Assert.Equal(new[] { "9780140328721", "123" }, seen);
                Assert.Equal(string.Empty, isbn.Text);
                Assert.Equal(13, isbn.MaxLength);
                // A grid's or designer's editor made by the ISBN editor's name is an ISBN editor.
                var registered = EditorRegistrationInfo.Default.Editors[RepositoryItemISBNTextEdit.EditorName];
                Assert.Equal(new[] { typeof(IsbnTextEdit), typeof(RepositoryItemISBNTextEdit) }, new[] { registered.EditorType, registered.PropertiesType });
            }
        }

        [Fact]
        public void PupilBarcodeEditorPadsTheCodeAndRaisesItsEvent()
        {
            // Here the width is 5 and the limit 6, so "42" is reported as "00042"; no pattern is
            // given.
            PupilBarcodeTextEdit.DoSetup(6, 5, null, false);
            // With `ClearAfterProcessing` set, the text is emptied even though the handler accepts
            // the code.
            var pupil = new PupilBarcodeTextEdit { Text = "42", ClearAfterProcessing = true };
            var seen = new List<string>();
            pupil.ProcessBarcodeEvent += (out bool cancel) =>
            {
                seen.Add(pupil.Text);
                cancel = false;
            };
            using (Form form = Show(pupil))
            {
                form.ValidateChildren();

                Assert.Equal(new[] { "00042" }, seen);
                Assert.Equal(string.Empty, pupil.Text);
                Assert.Equal(6, pupil.MaxLength);
            }
        }

        /// <summary>
        /// Public so data binding can read `Title`; it gives the grid a single column, which makes
        /// `Cells[0]` exist.
        /// </summary>
        public class Loan
        {
            public string Title { get; set; }
        }

        [Fact]
        public void ReadOnlyGridOpensNoCellEditor()
        {
            var grid = new ReadOnlyGridControl();
            // Initialization is forced before the data source is set, so columns are generated
            // from the list.
            grid.ForceInitialize();
            grid.DataSource = new List<Loan> { new Loan { Title = "Holes" } };
            using (Show(grid))
            {
                grid.CurrentCell = grid.Rows[0].Cells[0];

                // Even with a current cell, asking to begin an edit is refused.
                Assert.False(grid.BeginEdit(true));
                Assert.Equal(DataGridViewSelectionMode.FullRowSelect, grid.SelectionMode);
            }
        }

        [Fact]
        public void LogoWithoutSoftwareAssuranceIsTheDefaultAndReadOnly()
        {
            var logo = new AbraPictureEdit();
            using (Show(logo))
            {
                var picture = logo.Controls.OfType<PictureEdit>().Single();

                // Without the assurance flag the inner picture shows a 200 by 100 default image,
                // is read-only, and offers no context menu.
                Assert.Equal(new Size(200, 100), picture.Image.Size);
                Assert.True(logo.ReadOnly);
                Assert.Null(picture.ContextMenuStrip);
            }
        }

        [Fact]
        public void LogoWithSoftwareAssuranceLoadsFromTheImagesFolderAndIsSavedThere()
        {
            // The logo is read from an Images folder beside the executable, so the test writes a
            // 120 by 60 JPEG there first.
            string file = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Images", "ZaldevexSASLogo.jpg");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            new Bitmap(120, 60).Save(file, System.Drawing.Imaging.ImageFormat.Jpeg);
            var logo = new AbraPictureEdit { HasZaldevexSoftwareAssurance = true };
            using (Show(logo))
            {
                var picture = logo.Controls.OfType<PictureEdit>().Single();
                Assert.Equal(new Size(120, 60), picture.Image.Size);

                // Assigning a new image is expected to write it back to the same file by the time
                // the form is disposed, which the read below checks.
                picture.Image = new Bitmap(80, 40);
            }
            using (var saved = Image.FromFile(file))
            {
                Assert.Equal(new Size(80, 40), saved.Size);
            }
            // The folder is removed so later runs and the default-logo test do not find this
            // image.
            Directory.Delete(Path.GetDirectoryName(file), true);
        }

        [Fact]
        public void BaseUserControlShowsItsHelpOrSaysThereIsNone()
        {
            var control = new BaseUserControl();
            using (Show(control))
            {
                string caption = null;
                // Armed before `ShowHelp` because that call blocks until the box closes; the
                // callback records the caption of the topmost open form and closes it.
                WhenModal(() =>
                {
                    Form box = Application.OpenForms.Cast<Form>().Last();
                    caption = box.Text;
                    box.Close();
                });
                control.ShowHelp();
                Assert.Equal("Help", caption);

                // With help text set, help appears in a flyout panel instead of a modal box.
                control.HelpText = "Scan a book to issue it.";
                control.ShowHelp();
                Assert.True(control.Controls.OfType<FlyoutPanel>().Single().Visible);
            }
        }

        [Fact]
        public void UnattendedControlReportsTheScannedBarcode()
        {
            BarcodeTextEdit.DoSetup(8, 6, null, false);
            var control = new UnattendedIssueReturnBaseUserControl();
            var scanned = new List<string>();
            // The control's own barcode editor feeds `Scanned`, passing the padded code from the
            // setup above, so "77" becomes "000077".
            control.Scanned += (sender, e) => scanned.Add(e.Barcode);
            using (Form form = Show(control))
            {
                control.BarcodeTextEdit.Text = "77";
                form.ValidateChildren();

                Assert.Equal(new[] { "000077" }, scanned);
            }
        }

        [Fact]
        public void CommandButtonsHaveTheirCaptionAndImages()
        {
            Type[] types = typeof(ToolBarAbandonCommandButton).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(CommandButton))).ToArray();

            // The assembly holds 13 `CommandButton` subclasses; each must have a parameterless
            // constructor, a caption, and 28 by 28 images for the normal, disabled and hot states.
            Assert.Equal(13, types.Length);
            foreach (CommandButton button in types.Select(Activator.CreateInstance))
            {
                Assert.False(string.IsNullOrEmpty(button.ButtonCaption));
                Assert.Equal(new Size(28, 28), button.ButtonImage.Size);
                Assert.NotNull(button.ButtonImageDisabled);
                Assert.NotNull(button.ButtonImageHot);
            }
            Assert.Equal("Abandon", new ToolBarAbandonCommandButton().ButtonCaption);
        }

        [Fact]
        public void SubjectPairMustShareItsFictionFlag()
        {
            var subjects = new Mock<IRefSubjectManager>();
            subjects.Setup(m => m.Get("FIC")).Returns(new RefSubject { FictionInd = true });
            subjects.Setup(m => m.Get("HIS")).Returns(new RefSubject { FictionInd = false });
            var first = new LookUpEdit();
            var second = new LookUpEdit();
            first.Items.AddRange(new object[] { "FIC", "HIS" });
            second.Items.AddRange(new object[] { "FIC", "HIS" });
            // The rule looks up each selected code through the manager and compares their
            // `FictionInd` flags.
            var rule = new CustomSubject2ValidationRule(first, second, subjects.Object);

            // With nothing chosen, the rule passes.
            Assert.True(rule.Validate(second, null));
            first.EditValue = "FIC";
            second.EditValue = "HIS";
            // Pairing a fiction code with a non-fiction one fails as a warning rather than an
            // error.
            Assert.False(rule.Validate(second, "HIS"));
            Assert.Equal(ErrorType.Warning, rule.ErrorType);
            Assert.StartsWith("A fiction subject code", rule.ErrorText);
            second.EditValue = "FIC";
            Assert.True(rule.Validate(second, "FIC"));
        }

        [Fact]
        public void IllustratorNeedsASurnameBeforeAComma()
        {
            var rule = new IllustratorValidationRule();

            Assert.True(rule.Validate(null, "Blake, Quentin"));
            // A database null passes, as does a name with a surname before a comma; a name without
            // a comma fails.
            Assert.True(rule.Validate(null, DBNull.Value));
            Assert.False(rule.Validate(null, "Quentin Blake"));
            Assert.Equal("Illustrator should contain a surname", rule.ErrorText);
        }

        [Fact]
        public void DeweyColourIsTheColourNumberOfItsCode()
        {
            var colours = new List<BdColour> { new BdColour { ColourCode = "RED", ColourNo = Color.Red.ToArgb() } };
            var service = new BdDeweyColourService();

            Assert.Equal(Color.Red.ToArgb(), service.GetColourIdForColourCode(colours, "RED").ToArgb());
            // The code lookup is case-sensitive: "red" matches no entry and throws instead of
            // returning a colour.
            Assert.Throws<InvalidOperationException>(() => service.GetColourIdForColourCode(colours, "red"));
        }

        [Fact]
        public void MouseHandlerRaisesMovesAndLeftClicksAndPassesThemOn()
        {
            var handler = new GlobalMouseHandler();
            int moved = 0, clicked = 0;
            handler.TheMouseMoved += () => moved++;
            handler.TheMouseClicked += () => clicked++;

            // Of these three messages the asserts expect one move and one left click, with the
            // third raising neither event.
            foreach (int msg in new[] { 0x0200, 0x0201, 0x0204 })
            {
                Message m = Message.Create(IntPtr.Zero, msg, IntPtr.Zero, IntPtr.Zero);
                // Returning false means the filter never swallows a message, so the application
                // still receives it.
                Assert.False(handler.PreFilterMessage(ref m));
            }
            Assert.Equal(1, moved);
            Assert.Equal(1, clicked);
        }

        [Fact]
        public void KnownFoldersAreTheUsersOrTheDefaultUsers()
        {
            Assert.Equal(Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Downloads"), KnownFolders.GetPath(KnownFolder.Downloads));
            // Passing true asks for the default user's folder, which on this platform resolves
            // under /etc/skel rather than the home directory.
            Assert.Equal("/etc/skel/Saved Games", KnownFolders.GetPath(KnownFolder.SavedGames, true));
        }

        [Fact]
        public void UpdateDatabaseRunsTheModulesFromTheVersion()
        {
            TestFiles.EnsureDatabase();
            var sysConfig = new Mock<ISysConfigRepository>();
            // The modules are named by the versions they move between; starting from 2870, the one
            // that ends at 2870 must not run.
            var modules = new BaseUpdateModule[] { new Update2861To2870(sysConfig.Object), new Update2870To2871(sysConfig.Object), new Update2871To2900(sysConfig.Object) };
            WhenModal(() =>
            {
                // The update shows a modal dialog; the callback clicks its No button and then its
                // Yes button on the topmost form.
                Form dialog = Application.OpenForms.Cast<Form>().Last();
                ((Button)dialog.Controls.Find("btnNo", true).Single()).PerformClick();
                ((Button)dialog.Controls.Find("btnYes", true).Single()).PerformClick();
            });

            UpdateDatabase.Update(2870, modules, null);

            // Traced from 2870: `Update2870To2871` writes "2.87.1", `Update2871To2900` writes
            // "2.90.0", and "2.87.0" from the skipped first module is never written.
            sysConfig.Verify(r => r.Update(It.Is<SysConfig>(c => c.ConfigCode == "DatabaseVersionNo" && c.ConfigValue == "2.87.1")));
            sysConfig.Verify(r => r.Update(It.Is<SysConfig>(c => c.ConfigValue == "2.90.0")));
            sysConfig.Verify(r => r.Update(It.Is<SysConfig>(c => c.ConfigValue == "2.87.0")), Times.Never);
        }
    }
}
