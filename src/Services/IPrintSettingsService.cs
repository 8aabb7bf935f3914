/*
 * Obtains printer or page settings from user dialogs, or rebuilds printer settings from the
 * serializable DocumentPrinterSettings model.
 */
using System.Drawing.Printing;
using Fennotra.Printing.Utility.Models;

namespace Fennotra.Printing.Utility.Services
{
    public interface IPrintSettingsService
    {
        PrinterSettings ShowPrinterSettings();

        PageSettings ShowPageSetup();

        PrinterSettings LoadPrinterSettings(DocumentPrinterSettings inputSettings);
    }
}
