/*
 * Loads a file, then renders its first page, builds a preview dialog for it, or prints it with
 * given settings.
 */
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Fennotra.Printing.Utility.Services
{
    public interface IDocumentService
    {
        Image RenderDocument(string path);

        PrintPreviewDialog ShowPrintPreviewDialog(string path);

        void PrintDocument(string path, PrinterSettings settings);
    }
}
