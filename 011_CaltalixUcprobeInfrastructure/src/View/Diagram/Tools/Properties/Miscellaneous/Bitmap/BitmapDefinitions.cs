using System;
using System.Linq;
using System.IO;
using System.Windows.Media.Imaging;
using Caltalix.Ucprobe.Infrastructure.Resources;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.Bitmap
{
    /// <summary>
    /// This class is the bitmap definitions
    /// </summary>
    public static class BitmapDefinitions
    {
        /// <summary>
        /// Gets the source of a bitmap image object
        /// </summary>
        /// <param name="image">The bitmap image that represents the base</param>
        /// <param name="fileExtension">The file extension of that image</param>
        /// <returns>A string that represent the content of that image</returns>
        public static string GetImageRepresentation(BitmapSource image, string fileExtension)
        {
            // The extension is compared in lower case and must include the leading dot; an unknown
            // extension falls back to JPEG.
            var ext = fileExtension.ToLower();
            var bmp = BitmapSourceToBitmap(image, ext);

            // The WPF image is re-encoded to a System.Drawing bitmap, saved in the chosen format,
            // and returned as base64 text for storage.
            MemoryStream stream = new MemoryStream();            

            switch (ext)
            {
                case ".bmp":
                    bmp.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);
                    break;
                case ".gif":
                    bmp.Save(stream, System.Drawing.Imaging.ImageFormat.Gif);
                    break;
                case ".jpg":
                    bmp.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
                    break;
                case ".png":
                    bmp.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                    break;
                case ".tif":
                    bmp.Save(stream, System.Drawing.Imaging.ImageFormat.Tiff);
                    break;
                default:
                    bmp.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
                    break;
            }            

            return Convert.ToBase64String(stream.ToArray());
        }

        /// <summary>
        /// Gets the content of a bitmapImage
        /// </summary>
        /// <param name="image">the string that represents the content of a image</param>
        /// <param name="fileExtension">the file extension of the image</param>
        /// <returns>Returns a bitmap source from a string</returns>
        public static BitmapSource GetImageFromString(string image, string fileExtension)
        {
            // Accepts the base64 text produced by GetImageRepresentation; malformed text throws a
            // FormatException. The extension argument is not used.
            var bitmap = Convert.FromBase64String(image);
            var ms = new MemoryStream(bitmap);
            var bmp = new System.Drawing.Bitmap(ms);
            
            return ResourceLocator.GetBitmapSource(bmp);
        }

        private static System.Drawing.Bitmap BitmapSourceToBitmap(BitmapSource bitmap, string imgType)
        {
            BitmapEncoder encoder = null;
            System.Drawing.Bitmap newBitmap = null;

            using (MemoryStream stream = new MemoryStream())
            {
                switch (imgType)
                {
                    case ".bmp":
                        encoder = new BmpBitmapEncoder();
                        break;
                    case ".gif":
                        encoder = new GifBitmapEncoder();
                        break;
                    case ".jpg":
                        encoder = new JpegBitmapEncoder();
                        break;
                    case ".png":
                        encoder = new PngBitmapEncoder();
                        break;
                    case ".tif":
                        encoder = new TiffBitmapEncoder();
                        break;
                    default:
                        encoder = new JpegBitmapEncoder();
                        break;
                }

                encoder.Frames.Add(BitmapFrame.Create(bitmap));
                encoder.Save(stream);

                // The inner bitmap is copied into a new Bitmap so the result does not depend on
                // the stream that is disposed when the using block ends.
                newBitmap = new System.Drawing.Bitmap(new System.Drawing.Bitmap(stream));
            }

            return newBitmap;
        }
    }
}
