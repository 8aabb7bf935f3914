// Stand-in for iText (iText.Kernel.Pdf), which no registry serves here: reads the pages' boxes and
// rotation with PdfPig.
using System;
using System.IO;
using System.Linq;
using iText.Kernel.Geom;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Tokens;

namespace iText.Kernel.Pdf
{
    /// <summary>
    /// Pages are read through PdfPig, and each box comes back with only its width and height,
    /// unlike iText, whose rectangles also keep their lower-left corner.
    /// </summary>
    public class PdfReader
    {
        public PdfReader(Stream stream)
        {
            Stream = stream;
        }

        internal Stream Stream { get; }
    }

    public class PdfDocument : IDisposable
    {
        private readonly UglyToad.PdfPig.PdfDocument _document;

        public PdfDocument(PdfReader reader)
        {
            _document = UglyToad.PdfPig.PdfDocument.Open(reader.Stream);
        }

        public int GetNumberOfPages()
        {
            return _document.NumberOfPages;
        }

        /// <summary>
        /// Page numbers start at 1.
        /// </summary>
        public PdfPage GetPage(int pageNumber)
        {
            return new PdfPage(_document.GetPage(pageNumber));
        }

        public void Dispose()
        {
            _document.Dispose();
        }
    }

    public class PdfPage
    {
        private readonly Page _page;

        internal PdfPage(Page page)
        {
            _page = page;
        }

        /// <summary>
        /// This is the media box, unrotated.
        /// </summary>
        public Rectangle GetPageSize()
        {
            return GetMediaBox();
        }

        public Rectangle GetMediaBox()
        {
            return new Rectangle(_page.MediaBox.Bounds.Width, _page.MediaBox.Bounds.Height);
        }

        /// <summary>
        /// Without a /TrimBox the trim box is the crop box, which defaults to the media box.
        /// </summary>
        public Rectangle GetTrimBox()
        {
            if (_page.Dictionary.TryGet(NameToken.TrimBox, out ArrayToken box))
            {
                var values = box.Data.OfType<NumericToken>().Select(n => n.Double).ToArray();
                return new Rectangle(Math.Abs(values[2] - values[0]), Math.Abs(values[3] - values[1]));
            }

            return new Rectangle(_page.CropBox.Bounds.Width, _page.CropBox.Bounds.Height);
        }

        public int GetRotation()
        {
            return _page.Rotation.Value;
        }
    }
}

namespace iText.Kernel.Geom
{
    public class Rectangle
    {
        private readonly float _width;

        private readonly float _height;

        internal Rectangle(double width, double height)
        {
            _width = (float)width;
            _height = (float)height;
        }

        public float GetWidth()
        {
            return _width;
        }

        public float GetHeight()
        {
            return _height;
        }
    }
}
