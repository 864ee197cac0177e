/*
 * Tests the shared library code outside the database: settings with encrypted values, PDF page
 * counts, page rendering and image resizing, and mail sent through SendGridEmailHelper. MakePdf
 * writes real PDFs with Ghostscript, which the counting and rendering tests use as input.
 * Rendering is switched on only while PDFLibrary.UnlockedForTests is set, and the flag is reset in
 * a finally block so later tests see it off. The mail test captures sent messages with StartMail
 * and Mails from the test environment.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using DebenuPDFLibraryDLL1115;
using Xunit;
using Zalrivex.Skyline.Converter.Common;
using Zalrivex.Skyline.Converter.SendGrid;
using static Skyline.Tests.TestEnvironment;

namespace Skyline.Tests
{
    /// <summary>
    /// Settings, page counts, rendering behind the licence check, and mail.
    /// </summary>
    public class LibraryTests
    {
        /// <summary>
        /// A PDF of the given number of pages, made with Ghostscript.
        /// </summary>
        public static string MakePdf(string folder, string name, int pages)
        {
            string path = Path.Combine(folder, name);
            string pageScript = "";
            // Each pass adds one PostScript page that shows "Page n" and ends with showpage, so
            // pages = 3 gives three pages.
            for (int i = 0; i < pages; i++)
            {
                pageScript += "/Helvetica findfont 40 scalefont setfont 100 500 moveto (Page " + (i + 1) + ") show showpage ";
            }
            var gs = Process.Start(new ProcessStartInfo("gs", "-q -dNOPAUSE -dBATCH -dSAFER -sDEVICE=pdfwrite -sOutputFile=\"" + path + "\" -c \"" + pageScript + "\"")
            {
                UseShellExecute = false
            });
            // Waiting for the process to exit ensures the file is complete before its path is
            // returned; the exit code is not checked.
            gs.WaitForExit();
            return path;
        }

        [Fact]
        public void SettingsRoundTripWithEncryptedValues()
        {
            ConfigHelper.Save("SQLpasswordEncrypted", Encryption.Encrypt("p@ss;word"));
            ConfigHelper.Save("DebugMode", "true");
            ConfigHelper.Save("EmailErrors", true.ToString());
            ConfigHelper.Save("OfficeTimeout", "15");

            Assert.Equal("p@ss;word", Encryption.Decrypt(ConfigHelper.GetString("SQLpasswordEncrypted")));
            // The stored setting must differ from the plain text, so the value is only usable
            // through Decrypt.
            Assert.NotEqual("p@ss;word", ConfigHelper.GetString("SQLpasswordEncrypted"));
            Assert.True(ConfigHelper.GetBoolean("DebugMode"));
            Assert.True(ConfigHelper.GetBoolean("EmailErrors"));
            Assert.Equal(15, ConfigHelper.GetInt("OfficeTimeout"));
            // A missing key gives null for both the string and the int readers.
            Assert.Null(ConfigHelper.GetString("NoSuchKey"));
            Assert.Null(ConfigHelper.GetInt("NoSuchKey"));
            // Decrypt returns an empty string both for a null input and for text that was never
            // encrypted.
            Assert.Equal(string.Empty, Encryption.Decrypt(ConfigHelper.GetString("NoSuchKey")));
            Assert.Equal(string.Empty, Encryption.Decrypt("not encrypted"));
        }

        [Fact]
        public void PageCountOfAPdf()
        {
            string pdf = MakePdf(NewFolder(), "three.pdf", 3);
            Assert.Equal(3, Common.GetPdfPageCount(pdf));
            Assert.ThrowsAny<IOException>(() => Common.GetPdfPageCount(pdf + ".missing"));
        }

        [Fact]
        public void PagesRenderOnlyBehindTheLicenceCheckAndAreResized()
        {
            string folder = NewFolder();
            string pdf = MakePdf(folder, "doc.pdf", 2);
            var render = new Render();
            string preview = Path.Combine(folder, "Preview");

            // Before the unlock, rendering must fail and write no image.
            Assert.False(render.RenderPdfToImages(pdf, folder, 1, 72));
            Assert.False(File.Exists(Path.Combine(folder, "00001.jpg")));

            PDFLibrary.UnlockedForTests = true;
            try
            {
                Assert.True(render.RenderPdfToImages(pdf, folder, 1, 72));
                Assert.True(render.RenderPreviews(pdf, preview, 2, 72));
            }
            finally
            {
                PDFLibrary.UnlockedForTests = false;
            }
            // RenameImages is expected to zero-pad image names to five digits, such as 1.jpg to
            // 00001.jpg.
            Assert.True(render.RenameImages(preview));
            Assert.True(File.Exists(Path.Combine(preview, "00001.jpg")));
            Assert.True(File.Exists(Path.Combine(preview, "00002.jpg")));
            // An unpadded copy beside its padded image is the one removed.
            byte[] padded = File.ReadAllBytes(Path.Combine(preview, "00001.jpg"));
            File.WriteAllText(Path.Combine(preview, "1.jpg"), "older copy");
            // When an unpadded file sits beside its padded name, the padded image's bytes must be
            // kept.
            Assert.True(render.RenameImages(preview));
            Assert.Equal(padded, File.ReadAllBytes(Path.Combine(preview, "00001.jpg")));
            Assert.False(File.Exists(Path.Combine(preview, "1.jpg")));

            var node = new PdfConverter { Path = folder };
            // Images are resized to a width of 80 in the converter's Path folder.
            Assert.True(ImageHelper.ResizeImages(ImageFormat.Jpeg, null, node, 80, "jpg"));
            using (var thumbnail = Image.FromFile(Path.Combine(folder, "00001.jpg")))
            {
                Assert.Equal(80, thumbnail.Width);
            }
            ImageHelper.ResizeImages(450, 600, ImageFormat.Jpeg, null, new PdfConverter { Path = preview }, "jpeg");
            using (var large = Image.FromFile(Path.Combine(preview, "00002.jpeg")))
            {
                // The image must fit inside 450 by 600 with one side reaching its limit, so either
                // dimension may be the one that bounds it.
                Assert.True(large.Width <= 450 && large.Height == 600 || large.Width == 450 && large.Height <= 600);
            }
            // A folder with no images gives false.
            Assert.False(ImageHelper.ResizeImages(ImageFormat.Jpeg, null, new PdfConverter { Path = NewFolder() }, 80, "jpg"));
        }

        [Fact]
        public void MailReachesTheMailApi()
        {
            StartMail();
            SendGridEmailHelper.SendEmail("ops@example.com", "Test subject", "Test body", DateTime.Now);
            string mail = Assert.Single(Mails(1));
            Assert.Contains("ops@example.com", mail);
            Assert.Contains("Test subject", mail);
            Assert.Contains("Test body", mail);

            // Port 1 on the local host makes the send fail; the finally block calls StartMail
            // again so later tests get a working mail host.
            ConfigHelper.Save("SendGridHost", "http://127.0.0.1:1");
            try
            {
                Assert.ThrowsAny<Exception>(() => SendGridEmailHelper.SendEmail("ops@example.com", "s", "b", DateTime.Now));
            }
            finally
            {
                StartMail();
            }
        }
    }
}
