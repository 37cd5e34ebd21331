/*
 * Converts images to and from byte arrays in a chosen format, scales images down to fit inside a
 * maximum box while keeping their aspect ratio, and maps a stored image type name to an
 * ImageFormat. ResizeImage and ConvertByteArrayToImage return new Bitmap objects that the caller
 * owns and must dispose.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace Syrenor.Lib.Common
{
    public class ImageHelper
    {
        public ImageHelper()
        {

        }

        /// <summary>
        /// The bytes are encoded in formatOfImage, for example ImageFormat.Png, which need not be
        /// the image's own format.
        /// </summary>
        public static byte[] ConvertImageToByteArray(Image poImg, ImageFormat formatOfImage)
        {
            byte[] result;
            MemoryStream memoryStream = new MemoryStream();
            poImg.Save(memoryStream, formatOfImage);
            byte[] array = memoryStream.ToArray();
            result = array;
            return result;
        }

        /// <summary>
        /// The decoded image is copied into a new Bitmap, so the returned image does not depend on
        /// the memory stream, which is closed before returning.
        /// </summary>
        public static Image ConvertByteArrayToImage(byte[] poBytArray)
        {
            Image result;
            using MemoryStream memoryStream = new MemoryStream(poBytArray, 0, poBytArray.Length);
            memoryStream.Write(poBytArray, 0, poBytArray!.Length);
            Image image = Image.FromStream(memoryStream, true);
            Bitmap bitmap = new Bitmap(image);
            memoryStream.Close();
            result = bitmap;
            return result;
        }

        /// <summary>
        /// A zero maximum is derived from the other maximum and the source aspect ratio: an 800x600
        /// image with width 200 and height 0 gets a height of round(200/800*600) = 150. Width is
        /// then capped at its maximum, and height follows the ratio; if that height is too tall, it
        /// is capped and the width is recomputed. For example, 400x800 into 300x300 gives width 300
        /// and height 600, then height 300 and width 150. An image already inside the box keeps its
        /// size, so 100x50 stays 100x50. The checked casts throw OverflowException for sizes above
        /// 32767.
        /// </summary>
        public static Image ResizeImage(ref Image oImage, short iMaxWidth, short iMaxHeight)
        {
            short height;
            short width;
            Bitmap bitmap;
            Graphics graphics;
            if (iMaxHeight == 0)
            {
                iMaxHeight = checked((short)Math.Round((double)iMaxWidth / checked((double)oImage!.Width) * checked((double)oImage.Height)));
            }
            else
            {
                if (iMaxWidth == 0)
                {
                    iMaxWidth = checked((short)Math.Round((double)iMaxHeight / checked((double)oImage.Height) * checked((double)oImage.Width)));
                }
            }

            width = Conversions.ToShort(Interaction.IIf(oImage!.Width > iMaxWidth, iMaxWidth, oImage.Width));
            height = checked((short)Math.Round((double)width * checked((double)oImage.Height) / checked((double)oImage.Width)));
            if (height > iMaxHeight)
            {
                height = iMaxHeight;
                width = checked((short)Math.Round((double)height * checked((double)oImage.Width) / checked((double)oImage.Height)));
            }

            bitmap = new Bitmap(width, height);
            graphics = Graphics.FromImage(bitmap);
            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            graphics.DrawImage(oImage, new Rectangle(0, 0, bitmap.Width, bitmap.Height), 0, 0, oImage.Width, oImage.Height, GraphicsUnit.Pixel);
            graphics.Dispose();
            return bitmap;
        }

        /// <summary>
        /// Case and surrounding spaces are ignored: " PNG " gives Png and "gif" gives Gif. Any
        /// other value, including empty, gives Jpeg.
        /// </summary>
        public static ImageFormat GetImageFormat(string dbImageType)
        {
            ImageFormat result;
            
            string text = dbImageType.ToLower().Trim(' ');
            if (text == "png")
            {
                result = ImageFormat.Png;
            }
            else
            {
                if (text == "gif")
                {
                    result = ImageFormat.Gif;
                }
                else
                {
                    result = ImageFormat.Jpeg;
                }
            }

            return result;
        }
    }
}
