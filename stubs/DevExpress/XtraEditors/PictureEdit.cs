// Stand-in for the DevExpress PictureEdit: a PictureBox showing Image; unless it is read-only, its
// context menu (Properties.ShowMenu) loads a picture from a file or clears it.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class PictureEdit : PictureBox
    {
        private readonly ToolTip toolTips = new ToolTip();
        private readonly ContextMenuStrip menu = new ContextMenuStrip();
        private string toolTip;

        public PictureEdit()
        {
            SizeMode = PictureBoxSizeMode.Zoom;
            // The menu here has only Load and Clear; the DevExpress menu also offers Cut, Copy,
            // Paste, Save and a camera item.
            menu.Items.Add("Load...", null, (sender, e) => LoadImage());
            menu.Items.Add("Clear", null, (sender, e) => Image = null);
            Properties = new RepositoryItemPictureEdit();
            Properties.Changed += ApplyProperties;
            ApplyProperties();
        }

        /// <summary>Raised when the picture changes.</summary>
        public event EventHandler EditValueChanged;

        public RepositoryItemPictureEdit Properties { get; }

        public new Image Image
        {
            get { return base.Image; }
            set
            {
                base.Image = value;
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool ReadOnly
        {
            get { return Properties.ReadOnly; }
            set { Properties.ReadOnly = value; }
        }

        public string ToolTip
        {
            get { return toolTip; }
            set
            {
                toolTip = value;
                toolTips.SetToolTip(this, value);
            }
        }

        private void ApplyProperties()
        {
            // Read-only hides the whole menu here, while the DevExpress menu stays open with only
            // Copy and Save enabled.
            ContextMenuStrip = Properties.ShowMenu && !Properties.ReadOnly ? menu : null;
        }

        private void LoadImage()
        {
            using (var dialog = new OpenFileDialog { Filter = "Images|*.bmp;*.gif;*.jpg;*.jpeg;*.png|All files|*.*" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    Image = Image.FromFile(dialog.FileName);
            }
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemPictureEdit : RepositoryItem
    {
        private bool showMenu = true;

        public override string EditorTypeName => "PictureEdit";

        /// <summary>The context menu that loads or clears the picture.</summary>
        public bool ShowMenu
        {
            get { return showMenu; }
            set { showMenu = value; OnChanged(); }
        }

        /// <summary>The stand-in's menu has no camera item.</summary>
        public CameraMenuItemVisibility ShowCameraMenuItem { get; set; }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum CameraMenuItemVisibility
    {
        Auto
    }
}
