// Stand-in for GhostscriptSharp, which no registry serves here: rasterises a PDF page with the
// machine's Ghostscript (gs).
using Stubs;

namespace GhostscriptSharp
{
    public static class GhostscriptWrapper
    {
        /// <summary>
        /// Writes the 1-based page of the PDF as a PNG. Width and height are the horizontal and
        /// vertical resolution in dots per inch, so the PNG has the page's size.
        /// </summary>
        public static void GeneratePageThumb(string inputPath, string outputPath, int page, int width, int height)
        {
            ExternalTool.Run("gs", $"-q -dSAFER -dBATCH -dNOPAUSE -sDEVICE=png16m -dFirstPage={page} -dLastPage={page} " +
                $"-r{width}x{height} \"-sOutputFile={outputPath}\" \"{inputPath}\"");
        }
    }
}
