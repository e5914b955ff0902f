using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace veltaren
{
    /// <summary>
    /// Controls details of how special cells are printed
    /// </summary>
    public class DGVCellDrawingEventArgs : EventArgs
    {
        public Graphics g;
        public RectangleF DrawingBounds;
        public DataGridViewCellStyle CellStyle;
        public int row;
        public int column;
        public bool Handled;

        /// <summary>
        /// row and column identify the cell being drawn. Handled starts false on every new
        /// instance.
        /// </summary>
        public DGVCellDrawingEventArgs(Graphics g, RectangleF bounds, DataGridViewCellStyle style, int row, int column)
        {
            this.g = g;
            this.DrawingBounds = bounds;
            this.CellStyle = style;
            this.row = row;
            this.column = column;
            this.Handled = false;
        }
    }
    /// <summary>
    /// To draw images within a report, you need the image, plus some information about where it should be drawn and whether it
    /// scales according to how many columns are shown and how the margins are set.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Called from the printer, this method prints all of the ImbeddedImages held in the Report List (rptlst)
        /// </summary>
        /// <param name="list">This is rptlst, our List of IEnumerables</param>
        /// <param name="g">The graphics interface, g</param>
        /// <param name="pagewidth">The Width of a page</param>
        /// <param name="pageheight">The Height of a page</param>
        /// <param name="margins">The Margins of a page</param>
        public static void DrawImbeddedImage<T>(this IEnumerable<T> list, Graphics g, int pagewidth, int pageheight, Margins margins)
        {
            // Walks every item in list and draws only the embedded images. Later items are drawn
            // over earlier ones.
            foreach (var item in list)
            {
                // This is an exact type match, so subclasses and items of other types are skipped.
                if (item.GetType() == typeof(Km_DGVPrinter.ImbeddedImage))
                {
                    var image = (Km_DGVPrinter.ImbeddedImage)Convert.ChangeType(item, typeof(Km_DGVPrinter.ImbeddedImage));
                    // The image is drawn unscaled at the point upperleft returns for this page
                    // size and these margins.
                    g.DrawImageUnscaled(image.theImage, image.upperleft(pagewidth, pageheight, margins));
                }
            }
        }
    }
}
