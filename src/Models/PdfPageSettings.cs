/*
 * Orientation and size of one PDF page, in PDF units.
 */
namespace Fennotra.Printing.Utility.Models
{
    public class PdfPageSettings
    {
        public bool IsLandscape { get; set; }

        public float Height { get; set; }

        public float Width { get; set; }
    }
}
