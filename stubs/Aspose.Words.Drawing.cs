// Stand-in for Aspose.Words (Aspose.Words.Drawing), a paid library that no registry serves here:
// an image placed on a page.
using System.Drawing;

namespace Aspose.Words.Drawing
{
    public enum WrapType
    {
        Inline,
        None
    }

    public enum RelativeHorizontalPosition
    {
        Margin,
        Page
    }

    public enum RelativeVerticalPosition
    {
        Margin,
        Page
    }

    public enum HorizontalAlignment
    {
        None,
        Center
    }

    public enum VerticalAlignment
    {
        None,
        Center
    }

    public class Shape
    {
        internal Shape(Image image)
        {
            Image = image;
        }

        internal Image Image { get; }

        public WrapType WrapType { get; set; }

        public RelativeHorizontalPosition RelativeHorizontalPosition { get; set; }

        public RelativeVerticalPosition RelativeVerticalPosition { get; set; }

        public HorizontalAlignment HorizontalAlignment { get; set; }

        public VerticalAlignment VerticalAlignment { get; set; }

        /// <summary>
        /// The image keeps its own size (its pixels at its resolution, 96 dpi where it has none),
        /// scaled down only to fit the page. It is centred where centre relative to the page is
        /// asked for, else it stands at the margins.
        /// </summary>
        internal RectangleF Place(PageSetup page)
        {
            var width = Image.Width * 72.0 / (Image.HorizontalResolution > 0 ? Image.HorizontalResolution : 96);
            var height = Image.Height * 72.0 / (Image.VerticalResolution > 0 ? Image.VerticalResolution : 96);
            var fit = System.Math.Min(1, System.Math.Min(page.PageWidth / width, page.PageHeight / height));
            width *= fit;
            height *= fit;
            var x = HorizontalAlignment == HorizontalAlignment.Center && RelativeHorizontalPosition == RelativeHorizontalPosition.Page
                ? (page.PageWidth - width) / 2
                : page.LeftMargin;
            var y = VerticalAlignment == VerticalAlignment.Center && RelativeVerticalPosition == RelativeVerticalPosition.Page
                ? (page.PageHeight - height) / 2
                : page.TopMargin;
            return new RectangleF((float)x, (float)y, (float)width, (float)height);
        }
    }
}
