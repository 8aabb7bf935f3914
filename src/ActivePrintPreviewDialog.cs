/*
 * Print preview dialog that brings its own window to the front as it is first shown.
 */
using System;
using System.Windows.Forms;

namespace Fennotra.Printing.Utility
{

    internal class ActivePrintPreviewDialog : PrintPreviewDialog
    {
        protected override void OnShown(EventArgs e)
        {
            this.Activate();
            base.OnShown(e);
        }
    }
}
