// Stand-in for Aspose.Words (Aspose.Words.Rendering), a paid library that no registry serves here:
// prints a document's pages.
using System;
using System.Drawing.Printing;

namespace Aspose.Words.Rendering
{
    public class AsposeWordsPrintDocument : PrintDocument
    {
        private readonly Document _document;

        private int _pageIndex;

        public AsposeWordsPrintDocument(Document document)
        {
            _document = document;
        }

        /// <summary>
        /// Mono takes one sheet size for a whole job from DefaultPageSettings when printing starts,
        /// so the first page's size sets it. Only its preview takes each page's own size.
        /// </summary>
        protected override void OnBeginPrint(PrintEventArgs e)
        {
            _pageIndex = 0;
            SetSheet(DefaultPageSettings);
            base.OnBeginPrint(e);
        }

        protected override void OnQueryPageSettings(QueryPageSettingsEventArgs e)
        {
            if (PrintController.IsPreview)
            {
                SetSheet(e.PageSettings);
            }

            base.OnQueryPageSettings(e);
        }

        /// <summary>
        /// Each page is scaled to fit the sheet it is printed on.
        /// </summary>
        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            _document.RenderToSize(_pageIndex, e.Graphics, 0, 0, e.PageBounds.Width, e.PageBounds.Height);
            e.HasMorePages = ++_pageIndex < _document.PageCount;
            base.OnPrintPage(e);
        }

        /// <summary>
        /// The sheet is the page's own width and height, in hundredths of an inch, so a landscape
        /// page gives a sheet wider than tall (Mono's preview does not turn a sheet for Landscape).
        /// </summary>
        private void SetSheet(PageSettings settings)
        {
            var page = _document.GetPageSetup(_pageIndex);
            settings.Landscape = false;
            settings.PaperSize = new System.Drawing.Printing.PaperSize("Custom", (int)Math.Round(page.PageWidth / 0.72),
                (int)Math.Round(page.PageHeight / 0.72));
        }
    }
}
