/*
 * Collects printer settings from Windows Forms dialogs or rebuilds them from the JSON model. The
 * two dialog methods return null when the user cancels. LoadPrinterSettings starts from a new
 * PrinterSettings, so with no input the result targets the system default printer.
 */
using System.Drawing.Printing;
using System.Windows.Forms;
using Fennotra.Printing.Utility.Models;

namespace Fennotra.Printing.Utility.Services
{
    public class PrintSettingsService : IPrintSettingsService
    {
        public PrinterSettings ShowPrinterSettings()
        {
            // A hidden, off-screen, topmost owner form is activated and focused before the modal
            // dialog opens, so the dialog has a foreground owner even when the program runs from
            // the command line.
            using (PrintDialog pd = new PrintDialog { UseEXDialog = false })
            {
                Form dummyOwner = new Form
                {
                    Location = new System.Drawing.Point(-1000, -1000)
                };
                dummyOwner.Show();
                dummyOwner.Activate();
                dummyOwner.TopMost = true;
                dummyOwner.Focus();
                dummyOwner.Visible = false;
                if (pd.ShowDialog(dummyOwner) == DialogResult.OK)
                {
                    dummyOwner.Close();
                    return pd.PrinterSettings;
                }
                dummyOwner.Close();
            }

            return null;
        }

        public PageSettings ShowPageSetup()
        {
            var printerSettings = new PrinterSettings();
            PageSetupDialog psd = new PageSetupDialog
                       {PrinterSettings = printerSettings, PageSettings = printerSettings.DefaultPageSettings, ShowNetwork = true};
            if (psd.ShowDialog() == DialogResult.OK)
            {
                return psd.PageSettings;
            }

            return null;
        }

        public PrinterSettings LoadPrinterSettings(DocumentPrinterSettings inputSettings)
        {
            PrinterSettings result = new PrinterSettings();
            if (inputSettings != null)
            {
                result.PrinterName = inputSettings.PrinterName;
                result.DefaultPageSettings.Landscape = inputSettings.IsLandscape;
                result.PrintToFile = inputSettings.IsPrintToFile;
                // Copies is a short, so counts above 32767 wrap; for example, 40000 becomes
                // -25536.
                result.Copies = (short)inputSettings.NumberOfCopies;
                // A custom PaperSize carries the saved name and dimensions in hundredths of an
                // inch; DocumentServiceFramework later matches that name to a standard size or
                // falls back to the dimensions.
                result.DefaultPageSettings.PaperSize = new PaperSize(inputSettings.PaperType,
                    inputSettings.PaperWidth, inputSettings.PaperHeight);
            }

            return result;
        }
    }
}
