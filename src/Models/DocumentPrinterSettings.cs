/*
 * Flat, serializable copy of printer settings passed as JSON between the two commands; paper width
 * and height are in hundredths of an inch.
 */
namespace Fennotra.Printing.Utility.Models
{
    public class DocumentPrinterSettings
    {
        public string PrinterName { get; set; }

        public bool IsLandscape { get; set; }

        public bool IsPrintToFile { get; set; }

        public string PaperType { get; set; }

        public int PaperHeight { get; set; }

        public int PaperWidth { get; set; }

        public int NumberOfCopies { get; set; }
    }
}
