/*
 * Turns a file into an Aspose.Words Document chosen by its extension, then renders its first page
 * to an image, wraps it in a print preview dialog, or prints it. Word and text files load
 * directly, while images and PDFs are placed as centered floating pictures in new documents. For a
 * PDF, iText reads each page's size and orientation and Ghostscript rasterizes each page to a
 * temporary PNG; each page then becomes its own section sized to match. Paper size and orientation
 * from printer page settings affect only text and image files, and only when printing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using Aspose.Words;
using Aspose.Words.Drawing;
using Aspose.Words.Rendering;
using GhostscriptSharp;
using iText.Kernel.Pdf;
using Fennotra.Printing.Utility.Models;
using PaperSize = Aspose.Words.PaperSize;
using Orientation = Aspose.Words.Orientation;
using HorizontalAlignment = Aspose.Words.Drawing.HorizontalAlignment;

namespace Fennotra.Printing.Utility.Services
{
    public class DocumentServiceFramework : IDocumentService
    {
        /// <summary>
        /// Renders only the first page, loaded without page settings, into a new image that the
        /// caller owns and must dispose.
        /// </summary>
        public Image RenderDocument(string path)
        {
            var doc = LoadDocument(path, null);
            using (var printBitmap = new Bitmap(1500, 1500))
            using (var graphicForPrintBitmap = Graphics.FromImage(printBitmap))
            {
                graphicForPrintBitmap.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                // Inch units make the page size below physical; at 96 dpi, for example, the 9.5 by
                // 11 inch page covers 912 by 1056 pixels of the 1500-square bitmap and leaves the
                // rest blank.
                graphicForPrintBitmap.PageUnit = GraphicsUnit.Inch;
                doc.RenderToSize(
                    pageIndex: 0,
                    graphics: graphicForPrintBitmap,
                    x: 0f,
                    y: 0f,
                    pageWidth: 9.5f,
                    pageHeight: 11f);

                graphicForPrintBitmap.PageUnit = GraphicsUnit.Millimeter;
                graphicForPrintBitmap.ResetTransform();
                
                // A copy is returned because printBitmap and its Graphics are disposed when the
                // using blocks end.
                Image argbImage = new Bitmap(printBitmap.Width, printBitmap.Height, PixelFormat.Format32bppArgb);
                using (Graphics graphicForArgbImage = Graphics.FromImage(argbImage))
                {
                    graphicForArgbImage.DrawImage(printBitmap, 0, 0);
                }
                return argbImage;
            }
        }

        /// <summary>
        /// The extension checks compare the end of the lowercased path without requiring a dot, so
        /// "photo.PNG" matches, and so does any path that merely ends in these letters.
        /// </summary>
        private bool IsImagePath(string path)
        {
            path = path.ToLower();
            return path.EndsWith("jpg") ||
                    path.EndsWith("jpeg") ||
                    path.EndsWith("tiff") ||
                    path.EndsWith("tif") ||
                    path.EndsWith("jfif") ||
                    path.EndsWith("gif") ||
                   path.EndsWith("svg") ||
                   path.EndsWith("png") ||
                   path.EndsWith("bmp");
        }

        private bool IsWordDocumentPath(string path)
        {
            path = path.ToLower();
            return path.EndsWith("doc") ||
                    path.EndsWith("docx");
        }

        private bool IsPdfDocumentPath(string path)
        {
            path = path.ToLower();
            return path.EndsWith("pdf");
        }

        private bool IsTextDocumentPath(string path)
        {
            path = path.ToLower();
            return path.EndsWith("txt");
        }

        /// <summary>
        /// pageSettings is null for rendering and preview and holds the printer's default page
        /// settings when printing; an unmatched extension throws a plain Exception, which
        /// CommandLineController reports as an error line.
        /// </summary>
        private Document LoadDocument(string path, PageSettings pageSettings)
        {
            if (IsWordDocumentPath(path))
            {
                return new Document(path);
            }
            if (IsPdfDocumentPath(path))
            {
                return LoadPdf(path, pageSettings);
            }
            if (IsTextDocumentPath(path))
            {
                return LoadText(path, pageSettings);
            }
            if (IsImagePath(path))
            {
                return RenderImage(path, pageSettings);
            }

            throw new Exception("File extension not supported.");
        }

        private Document LoadText(string path, PageSettings pageSettings)
        {
            Document document = new Document(path);
            DocumentBuilder builder = new DocumentBuilder(document);

            // The page settings were passed so tell the builder about the paper size
            if (pageSettings != null)
            {
                // ConvertPaperSize accepts only standard names; for any other name the catch
                // builds a custom size from the printer's hundredths of an inch, so 850 by 1100
                // becomes 8.5 by 11 inches, or 612 by 792 points.
                try
                {
                    builder.PageSetup.PaperSize = ConvertPaperSize(pageSettings.PaperSize.PaperName);
                }
                catch (UnknownPaperSizeException)
                {
                    builder.PageSetup.PageHeight = ConvertUtil.InchToPoint(pageSettings.PaperSize.Height / 100d);
                    builder.PageSetup.PageWidth = ConvertUtil.InchToPoint(pageSettings.PaperSize.Width / 100d);
                }

                // Take care of the landscape setting
                if (pageSettings.Landscape)
                {
                    // Orientation is set only for landscape; portrait leaves the document's
                    // existing orientation.
                    builder.PageSetup.Orientation = Orientation.Landscape;
                }
            }

            return document;
        }

        private Document LoadPdf(string path, PageSettings pageSettings)
        {
            return RenderPdf(path);
        }

        /// <summary>
        /// Rasterizes one 1-based PDF page through Ghostscript into a temporary PNG, reads it fully
        /// into memory, then deletes it. The file name embeds the time down to ten-millionths of a
        /// second, so successive pages normally get separate files.
        /// </summary>
        private byte[] PdfToPng(string inputFile, int pageNumber)
        {
            int width = 300;
            int height = 300;
            string fileName = Path.GetTempPath() + $"convertedpdf_{DateTime.Now.ToString("HH-mm-ss-fffffff")}.png";
            GhostscriptWrapper.GeneratePageThumb(inputFile, fileName, pageNumber, width, height);
            MemoryStream imageBytes = new MemoryStream();
            // The stream is closed before the delete below, which could fail while the file is
            // still open.
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                fs.CopyTo(imageBytes);
            }
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }
            
            return imageBytes.ToArray();
        }

        /// <summary>
        /// Returns one entry per PDF page, in page order, with each page's sides arranged so the
        /// longer one matches the detected orientation.
        /// </summary>
        private List<PdfPageSettings> GetPdfPageSettings(string inputFile)
        {
            var result = new List<PdfPageSettings>();
            using (var fileStream = GetFileReadStream(inputFile))
            {
                using (var pdfDocument = new PdfDocument(new PdfReader(fileStream)))
                {
                    var pageCount = pdfDocument.GetNumberOfPages();
                    for (int i = 1; i <= pageCount; i++)
                    {
                        var settings = new PdfPageSettings();
                        var page = pdfDocument.GetPage(i);
                        // Landscape comes from the first test that finds it: page size wider than
                        // tall, then media box, then trim box, then a rotation of exactly 90 or
                        // 270. Other rotations, such as 180, leave the page portrait.
                        var isLandscape = page.GetPageSize().GetHeight() < page.GetPageSize().GetWidth();
                        if (!isLandscape)
                        {
                            isLandscape = page.GetMediaBox().GetHeight() < page.GetMediaBox().GetWidth();
                        }

                        if (!isLandscape)
                        {
                            isLandscape = page.GetTrimBox().GetHeight() < page.GetTrimBox().GetWidth();
                        }

                        if (!isLandscape)
                        {
                            var rotation = page.GetRotation();
                            isLandscape = rotation == 90 || rotation == 270;
                        }

                        settings.IsLandscape = isLandscape;
                        settings.Height = page.GetPageSize().GetHeight();
                        settings.Width = page.GetPageSize().GetWidth();
                        // Swaps the sides when they disagree with the detected orientation; for
                        // example, a 612 wide by 792 tall page rotated 90 degrees is landscape and
                        // ends with height 612 and width 792.
                        if ((isLandscape && settings.Height > settings.Width) || (!isLandscape && settings.Height < settings.Width))
                        {
                            var originalHeight = settings.Height;
                            settings.Height = settings.Width;
                            settings.Width = originalHeight;
                        }
                        result.Add(settings);
                    }

                    return result;
                }
            }
        }

        /// <summary>
        /// Opens the file read-only, and a missing file throws FileNotFoundException; the caller
        /// disposes the stream.
        /// </summary>
        private Stream GetFileReadStream(string filePath)
        {
            return new FileStream(filePath, FileMode.Open, FileAccess.Read);
        }

        /// <summary>
        /// Maps a printer paper name to an Aspose.Words size, ignoring case, and only these exact
        /// names match. "A4" gives A4, while any longer or driver-specific name throws
        /// UnknownPaperSizeException so callers fall back to explicit dimensions.
        /// </summary>
        private PaperSize ConvertPaperSize(string paperSize)
        {
            switch (paperSize.ToLower())
            {
                case "letter":
                    return PaperSize.Letter;
                case "legal":
                    return PaperSize.Legal;
                case "a3":
                    return PaperSize.A3;
                case "a4":
                    return PaperSize.A4;
                case "a5":
                    return PaperSize.A5;
                case "b4":
                    return PaperSize.B4;
                case "b5":
                    return PaperSize.B5;
                case "envelopedl":
                    return PaperSize.EnvelopeDL;
                case "executive":
                    return PaperSize.Executive;
                case "folio":
                    return PaperSize.Folio;
                case "ledger":
                    return PaperSize.Ledger;
                case "quarto":
                    return PaperSize.Quarto;
                case "statement":
                    return PaperSize.Statement;
                case "tabloid":
                    return PaperSize.Tabloid;
                default:
                    throw new UnknownPaperSizeException();
            }
        }

        /// <summary>
        /// Builds a document with one section per PDF page, each a zero-margin page sized like the
        /// source page, with that page's raster image centered on it.
        /// </summary>
        private Document RenderPdf(string path)
        {
            var result = new Document();
            DocumentBuilder builder = new DocumentBuilder(result);
            builder.PageSetup.BottomMargin = 0;
            builder.PageSetup.TopMargin = 0;
            builder.PageSetup.LeftMargin = 0;
            builder.PageSetup.RightMargin = 0;
            var pdfPageSettings = GetPdfPageSettings(path);
            for (int pageIndex = 1; pageIndex <= pdfPageSettings.Count; pageIndex++)
            {
                // Page 1 uses the document's initial section; each later page starts with a
                // new-page section break so it can take its own size and orientation.
                if (pageIndex > 1)
                {
                    builder.InsertBreak(BreakType.SectionBreakNewPage);
                }

                if (pdfPageSettings[pageIndex - 1].IsLandscape)
                {
                    builder.CurrentSection.PageSetup.Orientation = Orientation.Landscape;
                }
                else
                {
                    // A new section keeps the previous section's orientation.
                    builder.CurrentSection.PageSetup.Orientation = Orientation.Portrait;
                }

                // Sizes are assigned after orientation, using values that GetPdfPageSettings has
                // already arranged to match it.
                builder.PageSetup.PageHeight = pdfPageSettings[pageIndex - 1].Height;
                builder.PageSetup.PageWidth = pdfPageSettings[pageIndex - 1].Width;

                // PdfToPng takes the same 1-based page number as this loop.
                var imageBytes = PdfToPng(path, pageIndex);
                Shape image = builder.InsertImage(imageBytes);
                // With no wrapping, the image floats; centered relative to the page, it sits in
                // the middle of the sheet regardless of margins or text flow.
                image.WrapType = WrapType.None;
                image.RelativeHorizontalPosition = RelativeHorizontalPosition.Page;
                image.RelativeVerticalPosition = RelativeVerticalPosition.Page;
                image.HorizontalAlignment = HorizontalAlignment.Center;
                image.VerticalAlignment = VerticalAlignment.Center;
            }

            // Rebuilds the page layout after all sections and images are added, before the
            // document is rendered or printed.
            result.UpdatePageLayout();
            return result;
        }

        /// <summary>
        /// Places a single image, floating and centered, in a new document whose paper size and
        /// orientation follow pageSettings when they are given.
        /// </summary>
        private Document RenderImage(string path, PageSettings pageSettings)
        {
            var result = new Document();
            DocumentBuilder builder = new DocumentBuilder(result);

            // The page settings were passed so tell the builder about the paper size
            if (pageSettings != null)
            {
                // Uses the same paper-size fallback as LoadText.
                try
                {
                    builder.PageSetup.PaperSize = ConvertPaperSize(pageSettings.PaperSize.PaperName);
                }
                catch (UnknownPaperSizeException)
                {
                    builder.PageSetup.PageHeight = ConvertUtil.InchToPoint(pageSettings.PaperSize.Height / 100d);
                    builder.PageSetup.PageWidth = ConvertUtil.InchToPoint(pageSettings.PaperSize.Width / 100d);
                }

                // Take care of the landscape setting
                if (pageSettings.Landscape)
                {
                    builder.PageSetup.Orientation = Orientation.Landscape;
                }
            }
            
            Shape image;
            // SVG is inserted from its path because System.Drawing cannot load it; other formats
            // are decoded by System.Drawing and re-encoded as PNG bytes.
            if (path.ToLower().EndsWith("svg"))
            {
                image = builder.InsertImage(path);
            }
            else
            {
                // For multi-frame GIF or TIFF files only the current frame is saved; the using
                // blocks release the file and stream once the bytes are in the document.
                using (var img = Image.FromFile(path))
                using (var ms = new MemoryStream())
                {
                    img.Save(ms, ImageFormat.Png);
                    image = builder.InsertImage(ms.ToArray());
                }
            }

            image.WrapType = WrapType.None;
            image.RelativeHorizontalPosition = RelativeHorizontalPosition.Page;
            image.RelativeVerticalPosition = RelativeVerticalPosition.Page;
            image.HorizontalAlignment = HorizontalAlignment.Center;
            image.VerticalAlignment = VerticalAlignment.Center;
            return result;
        }

        /// <summary>
        /// Loads without page settings and returns an unshown, maximized preview at 100% zoom that
        /// appears in the taskbar; the caller shows and disposes it.
        /// </summary>
        public PrintPreviewDialog ShowPrintPreviewDialog(string path)
        {
            Document doc = LoadDocument(path, null);
            PrintPreviewDialog preview = new ActivePrintPreviewDialog
            {
                Document = new AsposeWordsPrintDocument(doc),
                ShowInTaskbar = true,
                MinimizeBox = true
            };

            preview.PrintPreviewControl.Zoom = 1.0;
            preview.Document.DocumentName = doc.OriginalFileName;
            preview.WindowState = FormWindowState.Maximized;
            return preview;
        }

        public void PrintDocument(string path, PrinterSettings settings)
        {
            // Print-to-file is rejected before the file is even loaded.
            if (settings.PrintToFile)
            {
                throw new Exception("Print to file is not supported.");
            }
            // The printer's default page settings shape text and image layouts, and the print job
            // is named after the file name without its directory.
            LoadDocument(path, settings.DefaultPageSettings).Print(settings, Path.GetFileName(path));
        }
    }
}
