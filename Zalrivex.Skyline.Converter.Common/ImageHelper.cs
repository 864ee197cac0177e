/*
 * Scales every .jpg in a converter's folder to fit a width, or a width and height, and writes the
 * results into the same folder as numbered files in the requested format. Both public overloads
 * end in Resize, which keeps the aspect ratio and reports failure as false rather than throwing.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace Zalrivex.Skyline.Converter.Common
{
    /// <summary>
    /// Resizes the page images in a converter's folder into thumbnails and previews.
    /// </summary>
    public static class ImageHelper
    {
        /// <summary>
        /// Each JPEG (.jpg) in the converter's folder, in name order, scaled to the given width and saved as
        /// 0000N.&lt;extension&gt;.
        /// </summary>
        public static bool ResizeImages(ImageFormat format, EncoderParameters encoderParameters, PdfConverter node, int size, string extension)
        {
            // int.MaxValue leaves width as the only bound: a 1200×1600 page at size 450 gets scale
            // 0.375 and becomes 450×600. A null node throws here, outside Resize's catch.
            return Resize(node.Path, size, int.MaxValue, format, encoderParameters, extension);
        }

        /// <summary>
        /// As above, scaled to fit within width and height.
        /// </summary>
        public static bool ResizeImages(int width, int height, ImageFormat format, EncoderParameters encoderParameters, PdfConverter node, string extension)
        {
            // The smaller ratio wins: 1200×1600 into 200×200 gives 0.125, so the result is
            // 150×200. A ratio above 1 enlarges the image.
            return Resize(node.Path, width, height, format, encoderParameters, extension);
        }

        private static bool Resize(string folder, int width, int height, ImageFormat format, EncoderParameters encoderParameters, string extension)
        {
            try
            {
                // Ordinal order compares characters, so 1.jpg, 10.jpg and 2.jpg come in that
                // order, and the output numbering follows it.
                var files = Directory.GetFiles(folder, "*.jpg").OrderBy(f => f, StringComparer.Ordinal).ToList();
                for (int i = 0; i < files.Count; i++)
                {
                    Bitmap resized;
                    using (var source = Image.FromFile(files[i]))
                    {
                        double scale = Math.Min((double)width / source.Width, (double)height / source.Height);
                        // Math.Max keeps a very thin image from getting a zero dimension.
                        resized = new Bitmap(source, Math.Max(1, (int)(source.Width * scale)), Math.Max(1, (int)(source.Height * scale)));
                    }
                    using (resized)
                    {
                        string target = Path.Combine(folder, (i + 1).ToString("D5") + "." + extension);
                        var codec = ImageCodecInfo.GetImageEncoders().FirstOrDefault(c => c.FormatID == format.Guid);
                        if (encoderParameters != null && codec != null)
                        {
                            resized.Save(target, codec, encoderParameters);
                        }
                        else
                        {
                            resized.Save(target, format);
                        }
                    }
                }
                return files.Count > 0;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
