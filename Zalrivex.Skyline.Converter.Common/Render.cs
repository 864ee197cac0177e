/*
 * Renders pages of a PDF to JPEG files through the PDF library, and renames numbered images to
 * five-digit, zero-padded names. Each render call builds its own library instance from
 * Common.DllPath and unlocks it only if the library loaded. It then loads the file with an empty
 * password and renders pages 1 to numberOfPages. The loaded document is released in a finally
 * block, whatever happens.
 */
using System;
using System.IO;


namespace Zalrivex.Skyline.Converter.Common
{
    public class Render
    {
        public bool RenderPdfToImages(string inputPath, string outputPath, int numberOfPages, int imageDpi = 72)
        {
			DebenuPDFLibraryDLL1115.PDFLibrary pdfLib = new DebenuPDFLibraryDLL1115.PDFLibrary(Common.DllPath);

            if (pdfLib.LibraryLoaded())
            {
                pdfLib.UnlockKey("YOUR-PDF-LIBRARY-LICENSE-KEY");
            }

            int documentId = pdfLib.LoadFromFile(inputPath, "");
            int result = 0;
            string imagePath = Path.Combine(outputPath, "0000.jpg");
            try
            {
                result = pdfLib.RenderDocumentToFile(imageDpi, 1, numberOfPages, 1, imagePath);
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                pdfLib.RemoveDocument(documentId);
            }

            // True only when the library returned 1. An exception gives false, and RemoveDocument
            // still runs first.
            return result == 1;
        }

        /// <summary>
        /// Unlike RenderPdfToImages, this creates the output folder when it is missing and ignores
        /// the render call's return value. It reports true unless an exception occurs.
        /// </summary>
        public bool RenderPreviews(string inputPath, string outputPath, int numberOfPages, double imageDpi = 72)
        {
			DebenuPDFLibraryDLL1115.PDFLibrary pdfLib = new DebenuPDFLibraryDLL1115.PDFLibrary(Common.DllPath);

            if (pdfLib.LibraryLoaded())
            {
                pdfLib.UnlockKey("YOUR-PDF-LIBRARY-LICENSE-KEY");
            }

            int documentId = pdfLib.LoadFromFile(inputPath, "");

            try
            {
                if (!Directory.Exists(outputPath))
                {
                    try
                    {
                        Directory.CreateDirectory(outputPath);
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }

                pdfLib.RenderDocumentToFile(imageDpi, 1, numberOfPages, 1, Path.Combine(outputPath, ".jpg"));
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                pdfLib.RemoveDocument(documentId);
            }
            return true;
        }

        /// <summary>
        /// A missing "1.jpg" with "00001.jpg" present is taken as already renamed, and returns
        /// true. With neither file present, it returns false.
        /// </summary>
        public bool RenameImages(string imagePath)
        {
            if (!File.Exists(Path.Combine(imagePath, "1.jpg")))
            {
                if (File.Exists(Path.Combine(imagePath, "00001.jpg")))
                {
                    return true;
                }

                return false;
            }
            foreach (string fileName in Directory.GetFiles(imagePath))
            {
                string name = Path.GetFileNameWithoutExtension(fileName);
                try
                {
                    // The name without extension must parse as an integer. Any other file throws,
                    // returns false, and leaves the remaining files unrenamed. The original
                    // extension is dropped, so "3.png" becomes "00003.jpg".
                    var number = Convert.ToInt32(name);
                    // For example, "7.jpg" becomes "00007.jpg".
                    var newName = number.ToString("D5") + ".jpg";
                    if (!File.Exists(Path.Combine(imagePath, newName)))
                    {
                        File.Move(Path.Combine(imagePath, fileName), Path.Combine(imagePath, newName));
                    }
                    else
                    {
                        // Reached when the padded name already exists, for instance when the file
                        // is "00007.jpg" itself. Trimming the leading zeros names the unpadded
                        // duplicate "7.jpg", which is deleted if present.
                        var deletePath = Path.Combine(imagePath, Path.GetFileName(fileName).TrimStart('0'));
                        if (File.Exists(deletePath))
                        {
                            File.Delete(deletePath);
                        }
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
