/*
 * Creates MDI child forms of a given type under a parent form, or reuses a form found by name. The
 * NoShow methods only build or find the form, and the other two call them and then Show the
 * result. Every creation and lookup goes through ExecuteInWaitCursor, which sets a wait cursor on
 * the parent's top-level control, runs the action, sleeps 250 ms and then restores the default
 * cursor.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace Syrenor.Lib.Winforms.Helpers {
    public partial class MdiUtil {
        public MdiUtil() { }

        /// <summary>
        /// Find a Child Form of passed Type
        /// </summary>
        /// <param name="formName"></param>
        /// <param name="mdiForm"></param>
        /// <returns></returns>
        public static Form FindSingleInstanceForm(string formName, Form mdiForm) {
            // The lambda assigns this variable, and it runs synchronously inside
            // ExecuteInWaitCursor before the return.
            Form frm = null;

            ExecuteInWaitCursor(mdiForm,
                                () => { frm = FindSingleInstanceFormInternal(formName, mdiForm); });
            return frm;
        }


        public static Form MdiChildForm(string formName, Type t, Form mdiForm, System.Drawing.Image iconImage = null) {
            var frm = MdiChildFormNoShow(formName, t, mdiForm, iconImage);
            frm.Show();

            return frm;
        }

        public static Form MdiSingleInstanceForm(string formName, Type t, Form mdiForm, System.Drawing.Image iconImage = null) {
            var frm = MdiSingleInstanceFormNoShow(formName, t, mdiForm, iconImage);
            frm.Show();

            return frm;
        }

        public static Form MdiChildFormNoShow(string formName, Type t, Form mdiForm, System.Drawing.Image iconImage = null) {
            Form frm = null;

            ExecuteInWaitCursor(mdiForm,
                                () => {
                                    // The type must derive from Form and have a public
                                    // parameterless constructor, otherwise CreateInstance or the
                                    // cast throws.
                                    var i = (Form)Activator.CreateInstance(t);
                                    i.MdiParent = mdiForm;
                                    if (iconImage != null)
                                        i.Icon = System.Drawing.Icon.FromHandle(((System.Drawing.Bitmap)iconImage).GetHicon());

                                    frm = i;
                                });

            return frm;
        }


        public static Form MdiSingleInstanceFormNoShow(string formName, Type t, Form mdiForm, System.Drawing.Image iconImage = null) {
            // A form found by name is returned as is. A new child is created only when the lookup
            // yields null.
            var frm = FindSingleInstanceForm(formName, mdiForm) ?? MdiChildFormNoShow(formName, t, mdiForm, iconImage);

            return frm;
        }

        private static void ExecuteInWaitCursor(Form mainWindow, Action action) {
            DoWaitCursor(mainWindow);
            action();
            End(mainWindow);
        }

        private static void DoWaitCursor(Form frm) {
            // With no parent form or no top-level control, the cursor is left alone. End likewise
            // skips both the wait and the reset in that case.
            if (frm?.TopLevelControl == null) {
                return;
            }
            frm.TopLevelControl.Cursor = Cursors.WaitCursor;
        }


        private static void End(Form frm) {
            if (frm?.TopLevelControl == null) {
                return;
            }

            // give some time to form to load its form and show
            Thread.Sleep(250);

            frm.TopLevelControl.Cursor = Cursors.Default;
        }
    }
}
