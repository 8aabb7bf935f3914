using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Fennotra.Printing.Utility.Controllers;
using Fennotra.Printing.Utility.Services;
using UglyToad.PdfPig;
using Xunit;

// CUPS-PDF names every job alike, so jobs run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Fennotra.Printing.Utility.Tests
{
    /// <summary>
    /// Runs the command line as Program joins it, and reads what CUPS-PDF prints into $HOME/PDF.
    /// </summary>
    internal static class Job
    {
        private static readonly string PdfFolder =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");

        internal static string Data(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name);
        }

        /// <summary>
        /// Returns the line that the command line wrote.
        /// </summary>
        internal static string Run(params string[] args)
        {
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                new CommandLineController(new PrintSettingsService(), new DocumentServiceFramework())
                    .Run(new Stack<string>(args.Reverse().Concat(new[] { "Fennotra.Printing.Utility.exe" })));
            }
            finally
            {
                Console.SetOut(console);
            }

            return output.ToString().Trim();
        }

        /// <summary>
        /// Prints and returns the PDF that comes out.
        /// </summary>
        internal static PdfDocument Print(params string[] args)
        {
            var since = DateTime.UtcNow;
            Assert.Equal("Success - file sent to be printed.", Run(args));
            var pdf = NewPdf(since, 60);
            Assert.NotNull(pdf);
            return PdfDocument.Open(pdf);
        }

        /// <summary>
        /// The newest PDF written since then, once it has not grown for a second; null when none
        /// comes within the time.
        /// </summary>
        internal static string NewPdf(DateTime since, int seconds)
        {
            for (var tries = 0; tries < seconds * 2; tries++)
            {
                var newest = Directory.Exists(PdfFolder)
                    ? new DirectoryInfo(PdfFolder).GetFiles("*.pdf").Where(f => f.LastWriteTimeUtc > since)
                        .OrderBy(f => f.LastWriteTimeUtc).LastOrDefault()
                    : null;
                if (newest != null && DateTime.UtcNow - newest.LastWriteTimeUtc > TimeSpan.FromSeconds(1))
                {
                    return newest.FullName;
                }

                Thread.Sleep(500);
            }

            return null;
        }

        /// <summary>
        /// All the PDF's text, without white space.
        /// </summary>
        internal static string Text(PdfDocument pdf)
        {
            return Regex.Replace(string.Concat(pdf.GetPages().Select(p => p.Text)), @"\s", string.Empty);
        }
    }
}
