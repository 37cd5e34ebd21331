// Stand-in for the DevExpress BarItem: a command shown as a ToolStripButton on the bar it is
// linked to.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public enum BarItemVisibility
    {
        Always,
        Never
    }

    /// <summary>Right puts the item at the far end of its bar.</summary>
    public enum BarItemLinkAlignment
    {
        Default,
        Right
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : System.EventArgs
    {
    }

    public class BarItem : Component
    {
        internal readonly ToolStripButton Button = new ToolStripButton();
        private bool enabled = true;
        private BarItemVisibility visibility;
        private BarItemLinkAlignment alignment;

        public BarItem()
        {
            Button.Click += (sender, e) =>
            {
                if (enabled)
                    ItemClick?.Invoke(this, new ItemClickEventArgs());
            };
        }

        public event ItemClickEventHandler ItemClick;

        public string Caption
        {
            get { return Button.Text; }
            set { Button.Text = value; }
        }

        public string Name
        {
            get { return Button.Name; }
            set { Button.Name = value; }
        }

        public int Id { get; set; }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = Button.Enabled = value; UpdateImage(); }
        }

        public BarItemVisibility Visibility
        {
            get { return visibility; }
            set { visibility = value; Button.Available = value != BarItemVisibility.Never; }
        }

        public BarItemLinkAlignment Alignment
        {
            get { return alignment; }
            set
            {
                alignment = value;
                Button.Alignment = value == BarItemLinkAlignment.Right ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left;
            }
        }

        internal BarManager Manager { get; private set; }

        internal void SetManager(BarManager manager)
        {
            Manager = manager;
            UpdateImage();
        }

        internal virtual void UpdateImage()
        {
        }
    }
}
