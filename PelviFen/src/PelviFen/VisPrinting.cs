using System;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using System.IO;
using VeldaRia;
using System.Data;
using System.Windows.Controls;
using System.Printing;
using System.Globalization;

#if PELVIFEN_WPF
namespace PelviFen.WPF.PelviFen
#else
namespace PelviFen.PelviFen
#endif
{
    /// <summary>
    /// Static helpers that save the current chart as SVG, print it scaled to the page, and export
    /// its data table as comma-separated text.
    /// </summary>
    public class VisPrinting
    {
        /// <summary>
        /// Shared static state, so only one SVG write at a time keeps the indentation right.
        /// </summary>
        static int indentLevel = 0;
        static System.Drawing.Image formImage = null;
        private const double RADTODEG = (180.0 / Math.PI);

        public static void WriteSVGFile(Visualization vis)
        {
            vis.Framework.saveFileDialogSVC.Filter = "svg files (*.svg)|*.svg|All files (*.*)|*.*";
            vis.Framework.saveFileDialogSVC.FilterIndex = 1;
            if (vis.Framework.saveFileDialogSVC.ShowDialog() == DialogResult.OK)
                WriteSVGFile(vis, vis.Framework.saveFileDialogSVC.FileName);
        }

        /// <summary>
        /// Writes a standalone SVG document whose view box is centred on the origin and matches the
        /// framework's screen units.
        /// </summary>
        public static void WriteSVGFile(Visualization vis, string filename)
        {

            using (StreamWriter w = new StreamWriter(filename))
            {
                w.WriteLine("<?xml version=\"1.0\" standalone=\"no\"?>");
                w.WriteLine("<!--DOCTYPE svg PUBLIC \"-//W3C//DTD SVG 20000303 Stylable//EN\" \"http://www.w3.org/Graphics/SVG/1.1/DTD/svg11.dtd\"-->");
                float screenUnitsX, screenUnitsY;
                vis.Framework.GetScreenUnits(out screenUnitsX, out screenUnitsY);
                // The view box starts at minus half the extent, so (0,0) sits in the middle; for 8
                // by 6 units it runs from (-4,-3) to (4,3).
                float tlx = -screenUnitsX / 2.0f;
                float tly = -screenUnitsY / 2.0f;
                w.Write("<svg width=\"100%\" height=\"100%\" viewBox=\"" + tlx.ToString("f2", CultureInfo.InvariantCulture) + " " + tly.ToString("f2", CultureInfo.InvariantCulture) + " ");
                w.WriteLine(screenUnitsX.ToString("f2", CultureInfo.InvariantCulture) + " " + screenUnitsY.ToString("f2", CultureInfo.InvariantCulture) + "\">");
                Color bkColor = FloUtils.GetDrawColor(vis.Framework.BackgroundColor);
                String outLine = tlx.ToString("f2");

                w.Write("  <rect x=\"" + tlx.ToString("f2", CultureInfo.InvariantCulture) + "\" y=\"" + tly.ToString("f2", CultureInfo.InvariantCulture) + "\" width=\"" + screenUnitsX.ToString("f2", CultureInfo.InvariantCulture) + "\" height=\"" + screenUnitsY.ToString("f2", CultureInfo.InvariantCulture) + "\"");
                // Background fill is written as #rrggbb from the colour's RGB bytes, and alpha is
                // dropped.
                w.WriteLine(" fill=\"#" + bkColor.R.ToString("x2") + bkColor.G.ToString("x2") + bkColor.B.ToString("x2") + "\" stroke=\"grey\" />");


                // The level is reset here so a write that threw part way through does not leave
                // the next file's indentation off.
                indentLevel = 0;
                // Flips the y axis so the chart's y-up coordinates render the right way up in
                // SVG's y-down space.
                outLine = NewIndentedString() + "<g transform=\"scale(1,-1)\">";
                ++indentLevel;
                w.WriteLine(outLine);
                vis.WriteSVG(w, indentLevel);
                --indentLevel;
                outLine = NewIndentedString() + "</g>";
                w.WriteLine(outLine);

                w.WriteLine("</svg>");
            }
        }

        /// <summary>
        /// Returns two spaces, plus two more for each indent level; at level 1 that is four spaces.
        /// </summary>
        static string NewIndentedString()
        {
            string ret = "  ";
            for (int i = 0; i < indentLevel; i++)
                ret += "  ";
            return ret;
        }

        /// <summary>
        /// Prints the chart through the WPF print dialog, drawing the framework as a visual brush
        /// into a rectangle inside fixed margins.
        /// </summary>
        public static void PrintVis(Visualization vis)
        {
            int iWidth = (int)(vis.CurrentView.ActualWidth);
			int iHeight = (int)(vis.CurrentView.ActualHeight);
            
            
            System.Windows.Controls.PrintDialog pdialog = new System.Windows.Controls.PrintDialog();

            var ticket = pdialog.PrintQueue.DefaultPrintTicket;

            // The orientation follows the on-screen view's shape, so a wide chart defaults to
            // landscape.
            if (iWidth > iHeight)
            {
                ticket.PageOrientation = PageOrientation.Landscape;
            }
            else
            {
                ticket.PageOrientation = PageOrientation.Portrait;
            }
            
            ticket.PageBorderless = PageBorderless.None;
            pdialog.PrintTicket = ticket;

            if (pdialog.ShowDialog() == true)
            {

                System.Windows.Media.DrawingVisual v = new System.Windows.Media.DrawingVisual();
                System.Windows.Media.DrawingContext dc = v.RenderOpen();

                // The margins are in WPF device-independent units (1/96 inch), so 75 is about 0.78
                // inch per side.
                System.Drawing.Printing.Margins ourMargins = new System.Drawing.Printing.Margins(75, 75, 75, 75);


                double rWidth = pdialog.PrintableAreaWidth - (ourMargins.Left + ourMargins.Right);
                double rHeight = pdialog.PrintableAreaHeight - (ourMargins.Top + ourMargins.Bottom);

                double rFinalWidth, rFinalHeight;



                // Fills the printable width when the view is wider in proportion than the area,
                // else the height, and scales the other side by the view's aspect ratio, so the
                // chart fits the page. With a zero-size view the division produces infinity or NaN.
                if (rWidth * iHeight < rHeight * iWidth)
                {
                    rFinalWidth = rWidth;
                    rFinalHeight = (rFinalWidth / iWidth) * iHeight;
                }
                else
                {
                    rFinalHeight = rHeight;
                    rFinalWidth = (rFinalHeight / iHeight) * iWidth;
                }

                System.Windows.Rect finalrect = new System.Windows.Rect(
                    ourMargins.Left, ourMargins.Top, rFinalWidth, rFinalHeight
                    );

                System.Windows.Media.VisualBrush vb = new System.Windows.Media.VisualBrush(vis.Framework);

                dc.DrawRectangle(vb, null, finalrect);
                dc.Close();
                pdialog.PrintVisual(v, "PelviFen Chart");

            }
        }

        /// <summary>
        /// Fits formImage into the margin bounds with its aspect ratio kept, anchored at the
        /// top-left. A 400x200 image in a 600x600 area draws at 600x300.
        /// </summary>
        static void pd_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs ev)
        {

            int iwidth = ev.MarginBounds.Width;
            int iheight = ev.MarginBounds.Height;

            Rectangle imageRect = ev.MarginBounds;

            if (formImage != null)
            {
                int aw = ev.MarginBounds.Width;
                int ah = ev.MarginBounds.Height;
                float aspect = (float)aw / ah;
                float ourAspect = (float)formImage.Width / formImage.Height;
                if (ourAspect > aspect)
                {
                    iwidth = aw;
                    iheight = (int)(aw / ourAspect);
                }
                else
                {
                    iheight = ah;
                    iwidth = (int)(ah * ourAspect);
                }

                imageRect.Width = iwidth;
                imageRect.Height = iheight;


                ev.Graphics.DrawImage(formImage, imageRect);
            }
        }

        public static void ExportToFile(Visualization vis)
        {
            vis.Framework.saveFileDialogSVC.Filter = "csv files (*.csv)|*.csv|All files (*.*)|*.*";
            vis.Framework.saveFileDialogSVC.FilterIndex = 1;
            if (vis.Framework.saveFileDialogSVC.ShowDialog() == DialogResult.OK)
                ExportToFile(vis, vis.Framework.saveFileDialogSVC.FileName);
        }

        /// <summary>
        /// Writes the current data table as comma-separated text, leaving out the id column. Values
        /// are written unquoted, so any commas inside them split fields.
        /// </summary>
        public static void ExportToFile(Visualization vis, string filename)
        {
            using (StreamWriter w = new StreamWriter(filename))
            {
                DataTable t = vis.CurDataTable;
                for (int col = 0; col < t.Columns.Count; col++)
                {
                    if (col == vis.IdIndex)
                        continue;
                    // The separator goes before every column past the first one written, which is
                    // column 1 when the id column is column 0.
                    if (col > (vis.IdIndex == 0 ? 1 : 0))
                        w.Write(", ");
                    w.Write(t.Columns[col].Caption);
                }
                w.WriteLine("");

                for (int row = 0; row < t.Rows.Count; row++)
                {
                    for (int col = 0; col < t.Columns.Count; col++)
                    {
                        if (col == vis.IdIndex)
                            continue;
                        object c = t.Rows[row][col];

                        if (col > (vis.IdIndex == 0 ? 1 : 0))
                            w.Write(", ");
                        w.Write(c.ToString());
                    }
                    w.WriteLine("");
                }
            }
        }
    }
}
