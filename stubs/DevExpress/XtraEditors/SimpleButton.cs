// Stand-in for the DevExpress SimpleButton: a Button with its image taken from ImageOptions.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class SimpleButton : Button
    {
        public SimpleButton()
        {
            ImageOptions = new SimpleButtonImageOptions(this);
            TextImageRelation = TextImageRelation.ImageBeforeText;
        }

        public SimpleButtonImageOptions ImageOptions { get; }
    }

    /// <summary>The button shows the image its ImageList holds at ImageIndex, when there is one.</summary>
    public class SimpleButtonImageOptions
    {
        private readonly Button owner;
        private ImageList imageList;
        private int imageIndex = -1;

        internal SimpleButtonImageOptions(Button owner)
        {
            this.owner = owner;
        }

        public ImageList ImageList
        {
            get { return imageList; }
            set { imageList = value; Apply(); }
        }

        public int ImageIndex
        {
            get { return imageIndex; }
            set { imageIndex = value; Apply(); }
        }

        private void Apply()
        {
            bool found = imageList != null && imageIndex >= 0 && imageIndex < imageList.Images.Count;
            owner.Image = found ? imageList.Images[imageIndex] : null;
        }
    }
}
