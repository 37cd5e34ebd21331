// Stand-in for the DevExpress MarqueeProgressBarControl: a bar whose block keeps moving, with its
// text drawn over it. Mono's ProgressBar draws nothing in marquee style, so the control paints
// the bar itself.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>The block moves while the bar is visible and Properties.Stopped is false; the title
    /// (Text) shows when Properties.ShowTitle is set.</summary>
    public class MarqueeProgressBarControl : Control
    {
        /// <summary>
        /// The block always moves 6 pixels every 40 ms here; the DevExpress item sets the speed
        /// through Properties.MarqueeAnimationSpeed, which this stub does not have.
        /// </summary>
        private readonly Timer timer = new Timer { Interval = 40 };
        private int offset;
        private object editValue;

        public MarqueeProgressBarControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            Properties = new RepositoryItemMarqueeProgressBar(this);
            timer.Tick += (sender, e) =>
            {
                offset = (offset + 6) % (Width + BlockWidth);
                Invalidate();
            };
            ApplyProperties();
        }

        public RepositoryItemMarqueeProgressBar Properties { get; }

        /// <summary>A text value becomes the title.</summary>
        public object EditValue
        {
            get { return editValue; }
            set
            {
                editValue = value;
                if (value is string text)
                    Text = text;
            }
        }

        private int BlockWidth => Math.Max(Width / 4, 1);

        internal void ApplyProperties()
        {
            timer.Enabled = Visible && !Properties.Stopped;
            Invalidate();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            ApplyProperties();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle inner = Rectangle.Inflate(ClientRectangle, -2, -2);
            ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.SunkenOuter);
            Rectangle block = Rectangle.Intersect(inner, new Rectangle(inner.X + offset - BlockWidth, inner.Y, BlockWidth, inner.Height));
            e.Graphics.FillRectangle(SystemBrushes.Highlight, block);
            if (Properties.ShowTitle)
                TextRenderer.DrawText(e.Graphics, Text, Font, inner, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                timer.Dispose();
            base.Dispose(disposing);
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The marquee bar's settings.</summary>
    public class RepositoryItemMarqueeProgressBar : ISupportInitialize
    {
        private readonly MarqueeProgressBarControl owner;
        private bool showTitle;
        private bool stopped;

        internal RepositoryItemMarqueeProgressBar(MarqueeProgressBarControl owner)
        {
            this.owner = owner;
        }

        public bool ShowTitle
        {
            get { return showTitle; }
            set { showTitle = value; owner.ApplyProperties(); }
        }

        public bool Stopped
        {
            get { return stopped; }
            set { stopped = value; owner.ApplyProperties(); }
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}
