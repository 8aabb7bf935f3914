using System;
using System.Drawing.Printing;
using System.Windows.Forms;
using Fennotra.Printing.Utility.Services;

namespace Fennotra.Printing.Utility
{
    public partial class MainForm : Form
    {
        private readonly IDocumentService _documentService;

        private readonly IPrintSettingsService _printSettingsService;

        private string _filePath;

        private PageSettings _pageSettings;

        /// <summary>
        /// This only builds the controls, because the container creates every form at start-up.
        /// </summary>
        public MainForm(IDocumentService documentService, IPrintSettingsService printSettingsService)
        {
            _documentService = documentService;
            _printSettingsService = printSettingsService;
            InitializeComponent();
        }

        private void ChooseFileButton_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog())
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                _filePath = dialog.FileName;
            }

            ShowErrors(() =>
            {
                // The preview of the file chosen before is disposed once the new one shows.
                var previous = _pagePictureBox.Image;
                _pagePictureBox.Image = _documentService.RenderDocument(_filePath);
                previous?.Dispose();
            });
        }

        private void PageSetupButton_Click(object sender, EventArgs e)
        {
            _pageSettings = _printSettingsService.ShowPageSetup() ?? _pageSettings;
        }

        private void PrintPreviewButton_Click(object sender, EventArgs e)
        {
            ShowErrors(() =>
            {
                using (var preview = _documentService.ShowPrintPreviewDialog(_filePath))
                {
                    preview.ShowDialog(this);
                }
            });
        }

        /// <summary>
        /// The paper and orientation from Page Setup go onto the chosen printer's settings, as
        /// LoadPrinterSettings applies them.
        /// </summary>
        private void PrintButton_Click(object sender, EventArgs e)
        {
            ShowErrors(() =>
            {
                var settings = _printSettingsService.ShowPrinterSettings();
                if (settings == null)
                {
                    return;
                }

                if (_pageSettings != null)
                {
                    settings.DefaultPageSettings.PaperSize = _pageSettings.PaperSize;
                    settings.DefaultPageSettings.Landscape = _pageSettings.Landscape;
                }

                _documentService.PrintDocument(_filePath, settings);
            });
        }

        /// <summary>
        /// A failure shows its message in a message box, as the command line writes "Error - ".
        /// </summary>
        private void ShowErrors(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Text);
            }
        }
    }
}
