/*
 * Copies the printer dialog's chosen printer, copy count, print-to-file flag, orientation and
 * paper size into the JSON model. Null input returns null, so a cancelled dialog reaches the
 * caller as null. Paper dimensions stay in hundredths of an inch.
 */
using System.Drawing.Printing;
using Fennotra.Printing.Utility.Models;

namespace Fennotra.Printing.Utility
{
    public static class PrinterSettingsMapper
    {
        public static DocumentPrinterSettings ToDocumentPrinterSettings(PrinterSettings source)
        {
            if (source == null)
            {
                return null;
            }

            return new DocumentPrinterSettings
            {
                PrinterName = source.PrinterName,
                IsLandscape = source.DefaultPageSettings.Landscape,
                IsPrintToFile = source.PrintToFile,
                NumberOfCopies = source.Copies,
                PaperType = source.DefaultPageSettings.PaperSize.PaperName,
                PaperWidth = source.DefaultPageSettings.PaperSize.Width,
                PaperHeight = source.DefaultPageSettings.PaperSize.Height
            };
        }
    }
}
