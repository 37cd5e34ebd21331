/*
 * Displays a logo in a docked DevExpress PictureEdit and, when the support-plan flag is on, keeps
 * edits to it on disk. OnLoad picks the picture. With HasZaldevexSoftwareAssurance set and
 * ZaldevexSASLogo.jpg present in the Images folder beside the executable, it loads that file;
 * otherwise it shows the embedded logo resource and makes the editor read-only. Later changes to
 * the editor's value are written back to that same JPEG path, but only while the flag is set and
 * the editor is editable. Set the flag before the control loads, because OnLoad reads it at that
 * point.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Syrenor.Zaldevex.UserInterface.Properties;

namespace Syrenor.Zaldevex.UserInterface.Controls
{
    /// <summary>
    /// Shows the support-plan logo from the Images folder next to the executable when
    /// HasZaldevexSoftwareAssurance is set and that file exists. Otherwise it shows the built-in
    /// default logo and becomes read-only.
    /// </summary>
    public class AbraPictureEdit : UserControl
    {
        #region Member Variables

        /// <summary>
        /// Backing field for HasZaldevexSoftwareAssurance. Both OnLoad and the save handler read
        /// it, so setting it after load only affects saving.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool hasZaldevexSoftwareAssurance;

        private PictureEdit pictureEdit;
        private IContainer components = null;

        #endregion

        #region Constructors

        public AbraPictureEdit()
        {
            InitializeComponent();
            // Every change to the editor's value goes through this handler, which decides whether
            // to write the picture to disk.
            this.pictureEdit.EditValueChanged += pictureEdit_EditValueChanged;
        }

        #endregion

        #region Public Members

        public bool HasZaldevexSoftwareAssurance
        {
            get { return this.hasZaldevexSoftwareAssurance; }
            set { this.hasZaldevexSoftwareAssurance = value; }
        }

        /// <summary>
        /// The setter also hides the editor's context menu while read-only, so the menu for
        /// changing the picture is not offered.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                var readOnly = this.pictureEdit.ReadOnly;
                return readOnly;
            }
            set
            {
                this.pictureEdit.ReadOnly = value;
                this.pictureEdit.Properties.ShowMenu = !value;
            }
        }

        public string Tooltip
        {
            get { return this.pictureEdit.ToolTip; }
            set { this.pictureEdit.ToolTip = value; }
        }

        #endregion

        #region Methods

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Builds the path of the Images folder beside the executable, removing any "file:\"
            // text from the path before taking its directory.
            var exeFilePath = Path.GetDirectoryName(Application.ExecutablePath.Replace(@"file:\", string.Empty));
            var imagesPath = Path.Combine(exeFilePath, "Images");
            if (HasZaldevexSoftwareAssurance)
            {
                // Only one candidate name is tried. Finding it returns early and skips the
                // default-logo branch below.
                foreach (var fileName in new[] { "ZaldevexSASLogo.jpg" })
                {
                    var imagePath = Path.Combine(imagesPath, fileName);
                    if (File.Exists(imagePath))
                    {
                        Image logo;
                        // Copies the file into a new Bitmap and disposes the loaded image, so the
                        // JPEG on disk is not held open while the change handler may later save
                        // over the same path.
                        using (var fileImage = Image.FromFile(imagePath))
                            logo = new Bitmap(fileImage);
                        this.pictureEdit.Image = logo;
                        return;
                    }
                }
            }

            // Reached when the flag is off or the file is missing. Making the editor read-only
            // keeps the built-in logo from being edited or saved.
            this.pictureEdit.Image = Resources.ZaldeVex_Logo_200x100;
            this.ReadOnly = true;
        }

        private void pictureEdit_EditValueChanged(object sender, EventArgs e)
        {
            // Saves only when there is an image, the flag is set and the editor is editable. A
            // cleared picture is not written, so the previous file stays in place.
            if (this.pictureEdit.Image != null && this.HasZaldevexSoftwareAssurance && !this.ReadOnly)
            {
                var exeFilePath = Path.GetDirectoryName(Application.ExecutablePath.Replace(@"file:\", string.Empty));
                var imagesPath = Path.Combine(exeFilePath, "Images");
                var imagePath = Path.Combine(imagesPath, "ZaldevexSASLogo.jpg");

                // Overwrites ZaldevexSASLogo.jpg as JPEG, the same path OnLoad reads on the next
                // load.
                this.pictureEdit.Image.Save(imagePath, ImageFormat.Jpeg);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        // ReSharper disable once RedundentNameQualifier
        private void InitializeComponent()
        {
            this.pictureEdit = new DevExpress.XtraEditors.PictureEdit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureEdit
            // 
            this.pictureEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureEdit.Location = new System.Drawing.Point(0, 0);
            this.pictureEdit.Name = "pictureEdit";
            this.pictureEdit.Properties.ShowCameraMenuItem = DevExpress.XtraEditors.Controls.CameraMenuItemVisibility.Auto;
            this.pictureEdit.Size = new System.Drawing.Size(150, 150);
            this.pictureEdit.TabIndex = 0;
            // 
            // AbraPictureEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureEdit);
            this.Name = "AbraPictureEdit";
            ((System.ComponentModel.ISupportInitialize)(this.pictureEdit.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
