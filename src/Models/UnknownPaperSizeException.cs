/*
 * Signals a paper name with no matching Aspose.Words size.
 */
using System;

namespace Fennotra.Printing.Utility.Models
{
    internal class UnknownPaperSizeException : Exception
    {
        public UnknownPaperSizeException() : base(string.Empty)
        {
        }
    }
}
