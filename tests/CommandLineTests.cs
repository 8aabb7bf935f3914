/*
 * These tests run the command line in this process, let CUPS-PDF print each job into a PDF, and
 * read that PDF back with PdfPig to check its text, page count, page size and images. Job
 * serialises the runs and waits for the newest PDF written after each job started. The failure
 * test also checks that each bad input writes one "Error - " line and that no PDF appears
 * afterwards. The last test starts the built program under mono, so it covers start-up as well as
 * the command line.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace Fennotra.Printing.Utility.Tests
{
    public class CommandLineTests
    {
        /// <summary>
        /// PaperWidth and PaperHeight are in hundredths of an inch, so A5 is 5.83 by 8.27 inches,
        /// and IsPrintToFile is the only "false" in the string.
        /// </summary>
        private const string A5Landscape = "{\"PrinterName\":\"PDF\",\"IsLandscape\":true,\"IsPrintToFile\":false," +
            "\"PaperType\":\"A5\",\"PaperHeight\":827,\"PaperWidth\":583,\"NumberOfCopies\":1}";

        [Fact]
        public void PrintsATextFile()
        {
            using (var pdf = Job.Print("print", Job.Data("notes.txt")))
            {
                // Job.Text strips all white space, so the expected text is written without spaces
                // or line breaks.
                Assert.Contains("Notesfortheprinter.Asecondlineofnotes.", Job.Text(pdf));
            }
        }

        [Theory]
        [InlineData("letter.docx", "Worddocumentheading")]
        [InlineData("legacy.doc", "Paragraph8ofthelegacydocument")]
        public void PrintsAWordDocument(string file, string text)
        {
            using (var pdf = Job.Print("print", Job.Data(file)))
            {
                Assert.Contains(text, Job.Text(pdf));
            }
        }

        [Fact]
        public void PrintsEveryPageOfAPdf()
        {
            using (var pdf = Job.Print("print", Job.Data("two-pages.pdf")))
            {
                Assert.Equal(2, pdf.NumberOfPages);
                Assert.All(pdf.GetPages(), page => Assert.NotEmpty(page.GetImages()));
            }
        }

        /// <summary>
        /// A paper name that ConvertPaperSize does not know falls back to the JSON's dimensions.
        /// </summary>
        [Fact]
        public void PrintsAnImageOnThePaperOfTheJson()
        {
            // The replacements give portrait and the name "Custom", with 500 by 700 hundredths of
            // an inch, that is 5 by 7 inches or 360 by 504 points, which the ranges below allow
            // for.
            var json = A5Landscape.Replace("true", "false").Replace("A5", "Custom").Replace("827", "700").Replace("583", "500");
            using (var pdf = Job.Print("print", Job.Data("picture.png"), json))
            {
                var page = pdf.GetPage(1);
                Assert.InRange(page.Width, 355, 365);
                Assert.InRange(page.Height, 500, 508);
                Assert.NotEmpty(page.GetImages());
            }
        }

        [Fact]
        public void PrintsATextFileLandscapeOnTheJsonsPaper()
        {
            using (var pdf = Job.Print("print", Job.Data("notes.txt"), A5Landscape))
            {
                var page = pdf.GetPage(1);
                // In landscape the A5 sheet is 8.27 inches wide (about 595 points) and 5.83 inches
                // tall (about 420 points).
                Assert.InRange(page.Width, 590, 600);
                Assert.InRange(page.Height, 415, 425);
                Assert.Contains("Notesfortheprinter.", Job.Text(pdf));
            }
        }

        [Fact]
        public void FailuresWriteOneErrorLineAndPrintNothing()
        {
            // Any PDF written after this moment by one of the failing runs below would be found by
            // NewPdf at the end, which polls for up to 10 seconds.
            var since = DateTime.UtcNow;
            var notPdf = Path.Combine(Path.GetTempPath(), "not-a-pdf.pdf");
            File.WriteAllText(notPdf, "plain text");
            Assert.Equal("Error - file path not provided", Job.Run("print"));
            Assert.Equal("Error - File extension not supported.", Job.Run("print", Job.Data("notes.xyz")));
            // Replacing "false" with "true" turns on only IsPrintToFile, because IsLandscape is
            // already true.
            Assert.Equal("Error - Print to file is not supported.",
                Job.Run("print", Job.Data("notes.txt"), A5Landscape.Replace("false", "true")));
            // Malformed JSON is only checked for the prefix.
            Assert.StartsWith("Error - ", Job.Run("print", Job.Data("notes.txt"), "{not json"));
            Assert.StartsWith("Error - Could not find file", Job.Run("print", Job.Data("missing.txt")));
            // A text file named .pdf may write other lines too, so only the number of error lines
            // is checked.
            Assert.Single(Job.Run("print", notPdf).Split('\n').Where(line => line.StartsWith("Error - ")));
            Assert.Null(Job.NewPdf(since, 10));
        }

        /// <summary>
        /// Program builds and verifies the container, every form with it, runs its licence set-up
        /// (no licence ships, so it runs unlicensed) and hands its arguments to the command line.
        /// </summary>
        [Fact]
        public void ProgramStartsAndRunsTheCommandLine()
        {
            var program = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Fennotra.Printing.Utility.exe");
            // Only "print" is passed, with no file path, so a program that starts and reaches the
            // command line ends with the missing-path error.
            var start = new ProcessStartInfo("mono", $"\"{program}\" print")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using (var process = Process.Start(start))
            {
                Assert.Equal("Error - file path not provided", process.StandardOutput.ReadToEnd().Trim());
            }
        }
    }
}
