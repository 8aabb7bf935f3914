// Stand-in for Aspose.Words, a paid library that no registry serves here: a small document model
// that reads the text of .txt, .docx and .doc files (the last through the machine's antiword),
// holds images, lays its sections out into pages, renders and prints them with System.Drawing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using Aspose.Words.Drawing;
using Aspose.Words.Rendering;
using Stubs;
using Svg;

namespace Aspose.Words
{
    /// <summary>
    /// A small document model in this stub, unlike Aspose.Words itself: a Document keeps sections
    /// of plain paragraph strings and image shapes, lays them out on first use into pages of
    /// drawing steps with one monospaced font and a fixed line height, and renders or prints those
    /// pages through System.Drawing, while DocumentBuilder adds sections and images only at the end
    /// of the current section.
    /// </summary>
    public enum PaperSize
    {
        A3, A4, A5, B4, B5, Executive, Folio, Ledger, Legal, Letter, EnvelopeDL, Quarto, Statement, Tabloid
    }

    public enum Orientation
    {
        Portrait,
        Landscape
    }

    public enum BreakType
    {
        SectionBreakNewPage
    }

    public static class ConvertUtil
    {
        public static double InchToPoint(double inches)
        {
            return inches * 72;
        }
    }

    /// <summary>
    /// No licence is accepted: SetLicense always refuses.
    /// </summary>
    public class License
    {
        public void SetLicense(Stream stream)
        {
            // Unlike Aspose.Words, which applies a valid licence read from the stream, this stub
            // throws whatever the stream holds.
            throw new InvalidOperationException("The licence is not valid.");
        }
    }

    /// <summary>
    /// Sizes are in points. A new page is Letter, portrait, with 1-inch margins.
    /// </summary>
    public class PageSetup
    {
        // Width and height of each PaperSize, portrait, in the enum's order.
        private static readonly double[,] PaperPoints =
        {
            { 842, 1191 }, { 595, 842 }, { 420, 595 }, { 729, 1032 }, { 516, 729 }, { 522, 756 }, { 612, 936 },
            { 1224, 792 }, { 612, 1008 }, { 612, 792 }, { 312, 624 }, { 610, 780 }, { 396, 612 }, { 792, 1224 }
        };

        private PaperSize _paperSize = PaperSize.Letter;

        private Orientation _orientation;

        public double PageWidth { get; set; } = 612;

        public double PageHeight { get; set; } = 792;

        public double TopMargin { get; set; } = 72;

        public double BottomMargin { get; set; } = 72;

        public double LeftMargin { get; set; } = 72;

        public double RightMargin { get; set; } = 72;

        public PaperSize PaperSize
        {
            get { return _paperSize; }
            set
            {
                _paperSize = value;
                PageWidth = PaperPoints[(int)value, 0];
                PageHeight = PaperPoints[(int)value, 1];
                if (_orientation == Orientation.Landscape)
                {
                    SwapSides();
                }
            }
        }

        /// <summary>
        /// Changing the orientation swaps the page's width and height.
        /// </summary>
        public Orientation Orientation
        {
            get { return _orientation; }
            set
            {
                if (value != _orientation)
                {
                    SwapSides();
                }

                _orientation = value;
            }
        }

        internal PageSetup Clone()
        {
            return (PageSetup)MemberwiseClone();
        }

        private void SwapSides()
        {
            var width = PageWidth;
            PageWidth = PageHeight;
            PageHeight = width;
        }
    }

    public class Section
    {
        public PageSetup PageSetup { get; internal set; } = new PageSetup();

        /// <summary>
        /// Paragraphs (strings) and shapes, in order.
        /// </summary>
        internal List<object> Content { get; } = new List<object>();
    }

    public class Document
    {
        private static readonly Font TextFont = new Font("DejaVu Sans Mono", 10, GraphicsUnit.World);

        private const float LineHeight = 12.5f;

        private List<KeyValuePair<PageSetup, List<Action<Graphics>>>> _pages;

        public Document()
        {
        }

        /// <summary>
        /// Reads the text of a .txt, .docx or .doc file, one paragraph a line.
        /// </summary>
        public Document(string path)
        {
            OriginalFileName = path;
            // Only each paragraph's text is kept in this stub, laid out on the default Letter page
            // with no formatting, tables or pictures, while Aspose.Words loads the document's full
            // content and its own page setup.
            Sections[0].Content.AddRange(ReadParagraphs(path));
        }

        public string OriginalFileName { get; }

        internal List<Section> Sections { get; } = new List<Section> { new Section() };

        internal int PageCount => Pages.Count;

        private List<KeyValuePair<PageSetup, List<Action<Graphics>>>> Pages
        {
            get
            {
                if (_pages == null)
                {
                    UpdatePageLayout();
                }

                return _pages;
            }
        }

        internal PageSetup GetPageSetup(int pageIndex)
        {
            return Pages[pageIndex].Key;
        }

        /// <summary>
        /// Each section starts a page. Text wraps between the margins and flows onto further pages.
        /// </summary>
        public void UpdatePageLayout()
        {
            _pages = new List<KeyValuePair<PageSetup, List<Action<Graphics>>>>();
            using (var bitmap = new Bitmap(1, 1))
            using (var measure = Graphics.FromImage(bitmap))
            {
                measure.PageUnit = GraphicsUnit.Point;
                foreach (var section in Sections)
                {
                    var setup = section.PageSetup;
                    var draws = NewPage(setup);
                    var y = (float)setup.TopMargin;
                    foreach (var item in section.Content)
                    {
                        var shape = item as Shape;
                        if (shape != null)
                        {
                            var place = shape.Place(setup);
                            draws.Add(g => g.DrawImage(shape.Image, place));
                            continue;
                        }

                        foreach (var line in Wrap((string)item, measure, setup.PageWidth - setup.LeftMargin - setup.RightMargin))
                        {
                            if (y + LineHeight > setup.PageHeight - setup.BottomMargin && draws.Any())
                            {
                                draws = NewPage(setup);
                                y = (float)setup.TopMargin;
                            }

                            var lineY = y;
                            draws.Add(g => g.DrawString(line, TextFont, Brushes.Black, (float)setup.LeftMargin, lineY));
                            y += LineHeight;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws the page, scaled to fit the box, in the graphics' units, and returns the scale. The
        /// page is drawn in points, as its fonts are sized.
        /// </summary>
        public float RenderToSize(int pageIndex, Graphics graphics, float x, float y, float pageWidth, float pageHeight)
        {
            var page = Pages[pageIndex];
            var points = PointsPerUnit(graphics);
            var scale = (float)Math.Min(pageWidth * points / page.Key.PageWidth, pageHeight * points / page.Key.PageHeight);
            var state = graphics.Save();
            graphics.PageUnit = GraphicsUnit.Point;
            graphics.TranslateTransform(x * points, y * points);
            graphics.ScaleTransform(scale, scale);
            graphics.FillRectangle(Brushes.White, 0, 0, (float)page.Key.PageWidth, (float)page.Key.PageHeight);
            foreach (var draw in page.Value)
            {
                draw(graphics);
            }

            graphics.Restore(state);
            return scale;
        }

        public void Print(PrinterSettings printerSettings, string documentName)
        {
            using (var printDocument = new AsposeWordsPrintDocument(this))
            {
                printDocument.PrinterSettings = printerSettings;
                printDocument.DocumentName = documentName;
                printDocument.Print();
            }
        }

        private List<Action<Graphics>> NewPage(PageSetup setup)
        {
            var draws = new List<Action<Graphics>>();
            _pages.Add(new KeyValuePair<PageSetup, List<Action<Graphics>>>(setup, draws));
            return draws;
        }

        private static float PointsPerUnit(Graphics graphics)
        {
            switch (graphics.PageUnit)
            {
                case GraphicsUnit.Inch:
                    return 72;
                case GraphicsUnit.Display:
                    return 0.72f;
                case GraphicsUnit.Millimeter:
                    return 72 / 25.4f;
                case GraphicsUnit.Document:
                    return 72 / 300f;
                case GraphicsUnit.Point:
                    return 1;
                default:
                    return 72 / graphics.DpiX;
            }
        }

        private static IEnumerable<string> Wrap(string paragraph, Graphics measure, double width)
        {
            var line = string.Empty;
            foreach (var word in paragraph.Split(' '))
            {
                var longer = line.Length == 0 ? word : line + " " + word;
                if (line.Length > 0 && measure.MeasureString(longer, TextFont).Width > width)
                {
                    yield return line;
                    longer = word;
                }

                line = longer;
            }

            yield return line;
        }

        private static IEnumerable<string> ReadParagraphs(string path)
        {
            switch (Path.GetExtension(path).ToLower())
            {
                case ".txt":
                    return File.ReadAllLines(path);
                case ".docx":
                    using (var file = File.OpenRead(path))
                    {
                        try
                        {
                            XNamespace w = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
                            var xml = XDocument.Load(new ZipArchive(file).GetEntry("word/document.xml").Open());
                            return xml.Descendants(w + "p")
                                .Select(p => string.Concat(p.Descendants(w + "t").Select(t => t.Value))).ToList();
                        }
                        catch (Exception ex)
                        {
                            throw new InvalidDataException($"{path} cannot be read as a Word document: {ex.Message}", ex);
                        }
                    }
                case ".doc":
                    if (!File.Exists(path))
                    {
                        throw new FileNotFoundException($"Could not find file '{path}'.", path);
                    }

                    return ExternalTool.Run("antiword", $"-w 0 -m UTF-8.txt \"{path}\"").TrimEnd().Split('\n');
                default:
                    // Any other extension throws InvalidDataException in this stub, whereas
                    // Aspose.Words also loads formats such as RTF, ODT and HTML.
                    throw new InvalidDataException($"{path} is not a text or Word document.");
            }
        }
    }

    public class DocumentBuilder
    {
        private readonly Document _document;

        public DocumentBuilder(Document document)
        {
            _document = document;
            CurrentSection = document.Sections[0];
        }

        public Section CurrentSection { get; private set; }

        public PageSetup PageSetup => CurrentSection.PageSetup;

        /// <summary>
        /// A new section, with a copy of the current page setup, follows the current one.
        /// </summary>
        public void InsertBreak(BreakType breakType)
        {
            // The breakType argument is ignored in this stub, so every break starts a new section
            // on a new page, while Aspose.Words inserts the kind of break asked for, such as a
            // page, line or column break.
            var section = new Section { PageSetup = PageSetup.Clone() };
            _document.Sections.Insert(_document.Sections.IndexOf(CurrentSection) + 1, section);
            CurrentSection = section;
        }

        public Shape InsertImage(byte[] imageBytes)
        {
            return Insert(Image.FromStream(new MemoryStream(imageBytes)));
        }

        /// <summary>
        /// An .svg file is drawn to a bitmap at its own size.
        /// </summary>
        public Shape InsertImage(string fileName)
        {
            return Insert(fileName.ToLower().EndsWith(".svg") ? SvgDocument.Open(fileName).Draw() : Image.FromFile(fileName));
        }

        private Shape Insert(Image image)
        {
            var shape = new Shape(image);
            CurrentSection.Content.Add(shape);
            return shape;
        }
    }
}
