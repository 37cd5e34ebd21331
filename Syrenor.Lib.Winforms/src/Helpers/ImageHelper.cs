/*
 * Copies an image into a new Bitmap and makes its fuchsia pixels transparent, leaving the input
 * image unchanged.
 */
using System.Drawing;

namespace Syrenor.Lib.Winforms.Helpers
{
    public class ImageHelper
    {
        public ImageHelper()
        {
        }

        public static Image ProcessTransparentBackground(Image originalImage) {
            Bitmap bmp = new Bitmap(originalImage);

            //spravi transparentnu farbu fuchsia
            bmp.MakeTransparent(Color.Fuchsia);

            return bmp;
        }
    }
}
