/*
 * Static WinForms helpers shared by screens: locating a control by its bound field, recursively
 * enabling, setting read-only or clearing controls marked with a Tag string, and deriving an
 * uppercase short code from a name. Each recursive helper walks parentControl.Controls depth-first
 * and stops descending at a control whose Tag matches. Two private handlers draw a printing header
 * and footer from the three static report strings, all string.Empty as declared. EditModes lists
 * the view, add and edit states.
 */
using DevExpress.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Syrenor.Lib.Controls;
using Syrenor.Lib.Common.Extensions;
using System;
using System.Drawing;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using DevExpress.XtraGrid;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.Win32;

namespace Syrenor.Lib.Controls
{
    public class Forms
    {
        public enum EditModes
        {
            View,
            Add,
            Edit
        }

        private static readonly string reportTitle = string.Empty;
        private static readonly string reportHeader = string.Empty;
        private static readonly string reportSubtitle = string.Empty;

        public Forms()
        {
        }

        public static void HelpAbout(Form f)
        {
            // Shows the given form modally; the call returns only when it closes.
            f.ShowDialog();
        }

        /// <summary>
        /// Depth-first: each child's descendants are searched before the child's own bindings, so a
        /// match deeper inside wins over its parent; returns null when nothing is bound to
        /// sFieldName, and the comparison is exact and case-sensitive.
        /// </summary>
        public static Control FindControlByBinding(string sFieldName, Control parentControl)
        {
            Control ctrl;
            ctrl = null;
            foreach (Control control in parentControl.Controls)
            {
                ctrl = FindControlByBinding(sFieldName, control);
                if ((ctrl != null))
                {
                    return ctrl;
                }

                foreach (Binding b in control.DataBindings)
                {
                    if (sFieldName == b.BindingMemberInfo.BindingField)
                    {
                        ctrl = control;
                        return ctrl;
                    }
                }
            }

            return ctrl;
        }

        private static void GraphicReport_CreateDetailHeader(object sender, CreateAreaEventArgs e)
        {
            // The header text is drawn at the top, the title at y=30 and the subtitle at y=60; the
            // subtitle spans the full client page width, the others 400 units.
            e.Graph.DrawString(reportHeader, Color.Black, new RectangleF(0f, 0f, 400f, 50f), BorderSide.None);
            TextBrick tb;
            tb = new TextBrick(BorderSide.None, 0f, Color.Black, Color.White, Color.Black);
            tb.Text = reportTitle;
            tb.Font = (DevExpress.Drawing.DXFont)new Font("Century Gothic", 16f, FontStyle.Bold);
            tb.Rect = new RectangleF(new PointF(0f, 30f), new SizeF(400f, 50f));
            tb.BorderWidth = 0f;
            tb.HorzAlignment = DevExpress.Utils.HorzAlignment.Near;
            e.Graph.DrawBrick(tb);
            TextBrick tb1;
            tb1 = new TextBrick(BorderSide.None, 0f, Color.Black, Color.White, Color.Black);
            tb1.Text = reportSubtitle;
            tb1.Rect = new RectangleF(new PointF(0f, 60f), new SizeF(e.Graph.ClientPageSize.Width, 50f));
            tb1.BorderWidth = 0f;
            tb1.HorzAlignment = DevExpress.Utils.HorzAlignment.Near;
            e.Graph.DrawBrick(tb1);
        }

        private static void GraphicReport_CreateDetailFooter(object sender, CreateAreaEventArgs e)
        {
            RectangleF rf;
            // Both bricks share this zero-width, 20-high rectangle; their Near and Far alignments
            // place them at the left and right.
            rf = RectangleF.Empty;
            rf.Height = 20f;
            PageInfoBrick dateTimeBrick;
            dateTimeBrick = e.Graph.DrawPageInfo(PageInfo.DateTime, Resources.RM.GetString("LBL_PAGE_N") + " [Page # of Pages #]", Color.Black, rf, BorderSide.None);
            dateTimeBrick.Alignment = BrickAlignment.Near;
            PageInfoBrick pageNumberBrick;
            pageNumberBrick = e.Graph.DrawPageInfo(PageInfo.NumberOfTotal, Resources.RM.GetString("LBL_PRINTED_ON") + " [DevExpress.XtraPrinting.PageInfo]", Color.Black, rf, BorderSide.None);
            pageNumberBrick.Alignment = BrickAlignment.Far;
        }

        /// <summary>
        /// Strips a leading entity word, then keeps only letters and digits, uppercased, up to
        /// iMaxLen of them; for example "SRL Rossi &amp; Figli" becomes "Rossi &amp; Figli" and
        /// then "ROSSIFIGLI". A null name returns null; iMaxLen of zero or less gives an empty
        /// string.
        /// </summary>
        public static string CalcShortName(string psName, short iMaxLen = 12)
        {
            string code = default(string);
            string sTemp; int i; string c; int L;
            code = default(string);
            if ((psName != null))
            {
                sTemp = GetNameWithoutEntity(psName);

                L = sTemp.Length;
                code = string.Empty;

                // The loop is 1-based, matching the Substring(i - 1) below, and also stops once
                // code reaches iMaxLen.
                for (i = 1; i <= L & code.Length < iMaxLen; i++)
                {
                    c = sTemp.Substring(i - 1, 1);
                    if ((char.IsLetterOrDigit(c[0])))
                    {
                        code = code + c.ToUpper();
                    }
                }
            }

            return code;
        }

        /// <summary>
        /// The start offsets are 1-based Mid positions just past each listed word;
        /// the remainder is left-trimmed. Unlisted first words leave the string unchanged.
        /// </summary>
        private static string GetNameWithoutEntity(string str)
        {
            int startPos = 0;
            string firstWord;
            string result;
            result = str;
            startPos = -1;
            // Only a space separates words, and the word is uppercased so "Srl" matches "SRL" too.
            firstWord = str.Split(' ')[0].ToUpper();
            switch (firstWord)
            {
                case "AGENZIA":
                case "ASSOCIAZIONE":
                case "COMUNITA":
                    {
                        // For "DITTA BIANCHI" startPos is 6, Mid gives " BIANCHI" and LTrim gives
                        // "BIANCHI".
                        startPos = firstWord.Length + 1;
                        break;
                    }
                case "ASC":
                case "SRL":
                case "SNC":
                    {
                        // 4 is the length of these three-letter words plus one, the same offset
                        // the other cases compute.
                        startPos = 4;
                        break;
                    }
                case "CONDOMINIO":
                case "DITTA":
                case "FONDAZIONE":
                    {
                        startPos = firstWord.Length + 1;
                        break;
                    }
            }
            if ((startPos != -1))
            {
                // If the name is only the entity word, Mid starts past the end and returns an
                // empty string.
                result = Microsoft.VisualBasic.Strings.LTrim(Microsoft.VisualBasic.Strings.Mid(str, startPos));
            }

            return result;
        }

        /// <summary>
        /// A control whose Tag equals tag is enabled or disabled and its children are not visited,
        /// since disabling a container already affects them; untagged containers are searched
        /// recursively.
        /// </summary>
        public static void EnableDisableControls(Control parentControl, bool enabled, string tag = "ENABLEDISABLE")
        {
            foreach (Control control in parentControl.Controls)
            {
                if ((Equals(control.Tag, tag)))
                {
                    control.Enabled = enabled;
                }
                else if ((control.Controls.Count > 0))
                {
                    EnableDisableControls(control, enabled, tag);
                }
            }
        }

        /// <summary>
        /// Only strict subclasses of BaseEdit take the read-only flag; other controls, and untagged
        /// editors that have children, are searched recursively.
        /// </summary>
        public static void EnableDisableReadOnlyControls(Control parentControl, bool ronly, string tag = "ENABLEDISABLE")
        {
            foreach (Control control in parentControl.Controls)
            {
                if ((control.GetType().IsSubclassOf(typeof(BaseEdit))))
                {
                    var be = (BaseEdit)control;
                    if ((Equals(be.Tag, tag)))
                    {
                        be.Properties.ReadOnly = ronly;
                    }
                    else if ((control.Controls.Count > 0))
                    {
                        EnableDisableReadOnlyControls(control, ronly, tag);
                    }
                }
                else if ((control.Controls.Count > 0))
                {
                    EnableDisableReadOnlyControls(control, ronly, tag);
                }
            }
        }

        /// <summary>
        /// Tagged check boxes and CheckEdits are unchecked, any other tagged control has its Text
        /// emptied, and its children are not visited; untagged containers are searched recursively.
        /// </summary>
        public static void ClearControls(Control parentControl, string tag = "SEARCHFIELD")
        {
            foreach (Control control in parentControl.Controls)
            {
                if ((Equals(control.Tag, tag)))
                {
                    if ((control is CheckBox))
                    {
                        ((CheckBox)control).Checked = false;
                    }
                    else if ((control is CheckEdit))
                    {
                        ((CheckEdit)control).Checked = false;
                    }
                    else
                    {
                        control.Text = string.Empty;
                    }
                }
                else if ((control.Controls.Count > 0))
                {
                    ClearControls(control, tag);
                }
            }
        }
    }
}
