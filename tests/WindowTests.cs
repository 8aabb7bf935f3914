/*
 * Exercises the dialogs and the rendering code end to end, with no person at the screen. A
 * background shell presses a key on the X display after a delay, which answers each blocking
 * dialog call. The render and preview tests check the drawn output itself: a sampled bitmap and
 * the captured preview pages.
 */
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using Fennotra.Printing.Utility.Models;
using Fennotra.Printing.Utility.Services;
using Newtonsoft.Json;
using Xunit;

namespace Fennotra.Printing.Utility.Tests
{
    /// <summary>
    /// The dialogs, answered from the test, and the parts of the main window.
    /// </summary>
    public class WindowTests
    {
        [Fact]
        public void PrintSettingsWritesTheChosenSettingsOrAnError()
        {
            // This must start before the blocking call so that the key arrives once the dialog is
            // open. Return accepts the dialog, while the later Escape cancels it and produces the
            // error text.
            PressOnceShown("Return");
            var settings = JsonConvert.DeserializeObject<DocumentPrinterSettings>(Job.Run("printsettings"));
            Assert.Equal("PDF", settings.PrinterName);
            PressOnceShown("Escape");
            Assert.Equal("Error - print settings not saved", Job.Run("printsettings"));
        }

        [Fact]
        public void PageSetupOpensWithTheDefaultPrintersPaper()
        {
            PressOnceShown("Return");
            var page = new PrintSettingsService().ShowPageSetup();
            Assert.Equal(new PrinterSettings().DefaultPageSettings.PaperSize.PaperName, page.PaperSize.PaperName);
        }

        [Fact]
        public void RenderDocumentDrawsTheFirstPage()
        {
            using (var image = (Bitmap)new DocumentServiceFramework().RenderDocument(Job.Data("picture.svg")))
            {
                // Samples every fifth pixel in each direction, so a 500 by 500 image checks 10,000
                // points, and counts those that are fully opaque and strongly saturated.
                var coloured = Enumerable.Range(0, image.Width / 5).SelectMany(x => Enumerable.Range(0, image.Height / 5)
                    .Select(y => image.GetPixel(x * 5, y * 5))).Count(p => p.A == 255 && p.GetSaturation() > 0.5);
                Assert.True(coloured > 100, $"{coloured} coloured pixels");
            }
        }

        [Fact]
        public void PreviewGivesEveryPdfPageInItsOrientation()
        {
            using (var preview = new DocumentServiceFramework().ShowPrintPreviewDialog(Job.Data("two-pages.pdf")))
            {
                // Captures the pages in memory instead of sending them to a printer, so their
                // sizes can be read back after Print.
                var controller = new PreviewPrintController();
                preview.Document.PrintController = controller;
                preview.Document.Print();
                var sizes = controller.GetPreviewPageInfo().Select(p => p.PhysicalSize).ToArray();
                Assert.Equal(2, sizes.Length);
                Assert.True(sizes[0].Height > sizes[0].Width);
                Assert.True(sizes[1].Width > sizes[1].Height);
            }
        }

        /// <summary>
        /// Presses the key on the X display a few seconds on, once the dialog is shown.
        /// </summary>
        private static void PressOnceShown(string key)
        {
            // Dispose only frees the process handle; the shell keeps running and sends the key
            // about four seconds later.
            Process.Start("sh", $"-c \"sleep 4; xdotool key {key}\"").Dispose();
        }
    }
}
