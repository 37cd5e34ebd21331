// Stand-in for the DevExpress LabelControl: a Label that takes its alignment from Appearance.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    /// <summary>Horizontal: an undocked label grows to fit its text; None: it keeps the size it is given.</summary>
    public enum LabelAutoSizeMode
    {
        None,
        Horizontal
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

        /// <summary>A docked label takes the size its dock gives it.</summary>
        private void ApplyAutoSize()
        {
            AutoSize = autoSizeMode == LabelAutoSizeMode.Horizontal && Dock == DockStyle.None;
        }

        /// <summary>With UseTextOptions, a centred label centres its text; a Label wraps on its own.</summary>
        private void ApplyAppearance()
        {
            bool center = Appearance.Options.UseTextOptions && Appearance.TextOptions.HAlignment == HorzAlignment.Center;
            TextAlign = center ? ContentAlignment.TopCenter : ContentAlignment.TopLeft;
        }
    }
}
