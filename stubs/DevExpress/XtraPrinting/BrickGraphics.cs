// Stand-in for the DevExpress printing bricks: text drawn into a page area of a Graphics, as a
// report's page header and footer handlers draw it.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Drawing;
using DevExpress.Utils;

namespace DevExpress.XtraPrinting
{
    public enum BorderSide
    {
        None
    }

    public enum BrickAlignment
    {
        Near,
        Far
    }

    /// <summary>What a page-info brick shows: the date and time, or the page number of the total.</summary>
    public enum PageInfo
    {
        DateTime,
        NumberOfTotal
    }

    /// <summary>Raised to fill a page area; the handler draws with Graph.</summary>
    public class CreateAreaEventArgs : EventArgs
    {
        public CreateAreaEventArgs(BrickGraphics graph)
        {
            Graph = graph;
        }

        public BrickGraphics Graph { get; }
    }

    /// <summary>Draws bricks on a page of the given client size, numbered page of pageCount.</summary>
    public class BrickGraphics
    {
        private readonly Graphics graphics;
        private readonly int page;
        private readonly int pageCount;

        public BrickGraphics(Graphics graphics, SizeF clientPageSize, int page, int pageCount)
        {
            this.graphics = graphics;
            ClientPageSize = clientPageSize;
            this.page = page;
            this.pageCount = pageCount;
        }

        public SizeF ClientPageSize { get; }

        public void DrawString(string text, Color foreColor, RectangleF rect, BorderSide sides)
        {
            DrawBrick(new TextBrick(sides, 0f, foreColor, Color.Transparent, foreColor) { Text = text, Rect = rect });
        }

        public void DrawBrick(Brick brick)
        {
            brick.Draw(graphics);
        }

        /// <summary>Draws the format with {0} as the date and time, or {0} and {1} as page and total.</summary>
        public PageInfoBrick DrawPageInfo(PageInfo pageInfo, string format, Color foreColor, RectangleF rect, BorderSide sides)
        {
            string text = pageInfo == PageInfo.DateTime ? string.Format(format, System.DateTime.Now) : string.Format(format, page, pageCount);
            var brick = new PageInfoBrick(sides, 0f, foreColor, Color.Transparent, foreColor) { Text = text, Rect = rect };
            DrawBrick(brick);
            return brick;
        }
    }

    public abstract class Brick
    {
        public RectangleF Rect { get; set; }

        internal abstract void Draw(Graphics graphics);
    }

    public class TextBrick : Brick
    {
        private readonly Color borderColor;
        private readonly Color backColor;
        private readonly Color foreColor;

        public TextBrick(BorderSide sides, float borderWidth, Color borderColor, Color backColor, Color foreColor)
        {
            BorderWidth = borderWidth;
            this.borderColor = borderColor;
            this.backColor = backColor;
            this.foreColor = foreColor;
        }

        public string Text { get; set; }

        public DXFont Font { get; set; }

        public float BorderWidth { get; set; }

        public HorzAlignment HorzAlignment { get; set; }

        internal override void Draw(Graphics graphics)
        {
            Rectangle rect = Rectangle.Round(Rect);
            using (var back = new SolidBrush(backColor))
                graphics.FillRectangle(back, rect);
            if (BorderWidth > 0)
                using (var pen = new Pen(borderColor, BorderWidth))
                    graphics.DrawRectangle(pen, rect);
            TextFormatFlags flags = HorzAlignment == HorzAlignment.Center ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left;
            TextRenderer.DrawText(graphics, Text, Font?.Font ?? SystemFonts.DefaultFont, rect, foreColor, flags | TextFormatFlags.WordBreak);
        }
    }

    /// <summary>A page-info text; Far puts it at the right of its area.</summary>
    public class PageInfoBrick : TextBrick
    {
        private readonly Color foreColor;

        public PageInfoBrick(BorderSide sides, float borderWidth, Color borderColor, Color backColor, Color foreColor)
            : base(sides, borderWidth, borderColor, backColor, foreColor)
        {
            this.foreColor = foreColor;
        }

        public BrickAlignment Alignment { get; set; }

        internal override void Draw(Graphics graphics)
        {
            TextFormatFlags flags = Alignment == BrickAlignment.Far ? TextFormatFlags.Right : TextFormatFlags.Left;
            TextRenderer.DrawText(graphics, Text, Font?.Font ?? SystemFonts.DefaultFont, Rectangle.Round(Rect), foreColor, flags);
        }
    }
}

namespace DevExpress.Drawing
{
    /// <summary>A font for printing bricks, made from a System.Drawing font.</summary>
    public class DXFont
    {
        private DXFont(Font font)
        {
            Font = font;
        }

        internal Font Font { get; }

        public static explicit operator DXFont(Font font)
        {
            return new DXFont(font);
        }
    }
}
