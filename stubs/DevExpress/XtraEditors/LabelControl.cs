// Stand-in for the DevExpress LabelControl: a Label that takes its alignment from Appearance.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    /// <summary>Horizontal: an undocked label grows to fit its text; Vertical: it keeps its width and
    /// takes the height its wrapped text needs; None: it keeps the size it is given.</summary>
    public enum LabelAutoSizeMode
    {
        None,
        Horizontal,
        Vertical
    }

    public class LabelControl : Label
    {
        private LabelAutoSizeMode autoSizeMode;

        public LabelControl()
        {
            Appearance = new AppearanceObject(ApplyAppearance);
        }

        public AppearanceObject Appearance { get; }

        public LabelAutoSizeMode AutoSizeMode
        {
            get { return autoSizeMode; }
            set
            {
                autoSizeMode = value;
                ApplyAutoSize();
            }
        }

        protected override void OnDockChanged(System.EventArgs e)
        {
            base.OnDockChanged(e);
            ApplyAutoSize();
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            ApplyAutoSize();
        }

        /// <summary>A docked label takes the size its dock gives it.</summary>
        private void ApplyAutoSize()
        {
            AutoSize = autoSizeMode == LabelAutoSizeMode.Horizontal && Dock == DockStyle.None;
            if (autoSizeMode == LabelAutoSizeMode.Vertical && Dock == DockStyle.None)
                Height = TextRenderer.MeasureText(Text, Font, new Size(Width, 0), TextFormatFlags.WordBreak).Height;
        }

        /// <summary>With UseTextOptions, a centred label centres its text; a Label wraps on its own.</summary>
        private void ApplyAppearance()
        {
            bool center = Appearance.Options.UseTextOptions && Appearance.TextOptions.HAlignment == HorzAlignment.Center;
            TextAlign = center ? ContentAlignment.TopCenter : ContentAlignment.TopLeft;
            if (Appearance.Font != null)
                Font = Appearance.Font;
        }
    }
}
