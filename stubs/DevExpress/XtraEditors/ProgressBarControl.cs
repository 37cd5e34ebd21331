// Stand-in for the DevExpress ProgressBarControl: a bar filled to its value between Minimum and
// Maximum, with its text (the percentage, or what CustomDisplayText gives) drawn over it.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>Text is the shown text; it is drawn when Properties.ShowTitle is set.</summary>
    public class ProgressBarControl : Control
    {
        private int position;

        public ProgressBarControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            Properties = new RepositoryItemProgressBar();
            Properties.Changed += UpdateDisplay;
        }

        public event CustomDisplayTextEventHandler CustomDisplayText;

        public RepositoryItemProgressBar Properties { get; }

        /// <summary>The position, held between Minimum and Maximum.</summary>
        public object EditValue
        {
            // Gives the clamped position as a boxed int; the DevExpress ProgressBarControl also
            // exposes it as a Position property, which this stub lacks.
            get { return position; }
            set
            {
                position = Convert.ToInt32(value);
                UpdateDisplay();
            }
        }

        /// <summary>Moves the position on by Properties.Step.</summary>
        public void PerformStep()
        {
            position += Properties.Step;
            UpdateDisplay();
        }

        private void UpdateDisplay()
        {
            position = Math.Max(Properties.Minimum, Math.Min(Properties.Maximum, position));
            int range = Properties.Maximum - Properties.Minimum;
            string text = Properties.PercentView ? (range > 0 ? (position - Properties.Minimum) * 100 / range : 0) + "%" : position.ToString();
            var args = new CustomDisplayTextEventArgs(position, text);
            CustomDisplayText?.Invoke(this, args);
            Text = args.DisplayText;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle inner = Rectangle.Inflate(ClientRectangle, -2, -2);
            ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.SunkenOuter);
            int range = Properties.Maximum - Properties.Minimum;
            int filled = range > 0 ? inner.Width * (position - Properties.Minimum) / range : 0;
            e.Graphics.FillRectangle(SystemBrushes.Highlight, new Rectangle(inner.X, inner.Y, filled, inner.Height));
            if (Properties.ShowTitle)
                TextRenderer.DrawText(e.Graphics, Text, Font, inner, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The bar's range, step and text settings.</summary>
    public class RepositoryItemProgressBar : RepositoryItem
    {
        private int minimum;
        private int maximum = 100;
        private int step = 10;
        private bool percentView = true;
        private bool showTitle;

        public int Minimum
        {
            get { return minimum; }
            set { minimum = value; OnChanged(); }
        }

        public int Maximum
        {
            get { return maximum; }
            set { maximum = value; OnChanged(); }
        }

        public int Step
        {
            get { return step; }
            set { step = value; OnChanged(); }
        }

        /// <summary>The text is the percentage done; otherwise the position.</summary>
        public bool PercentView
        {
            get { return percentView; }
            set { percentView = value; OnChanged(); }
        }

        public bool ShowTitle
        {
            get { return showTitle; }
            set { showTitle = value; OnChanged(); }
        }
    }
}
