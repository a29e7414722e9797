using System.Windows.Media;
using VeldaRia;

namespace PelviFen.WPF
{
    /// <summary>
    /// Dealing with some chart options
    /// </summary>
    public class ChartOptions
    {
        #region eventrelated

        /// <summary>
        /// Subscribers get the first chance to render a chart brush; a null result falls back to
        /// the stored brushes.
        /// </summary>
        public event RenderBrushHandler RenderBrush;
        
        #endregion

        #region dealingWithProperties
        /// <summary>
        /// The grid brush.
        /// </summary>
        protected Brush gridBrush;

        /// <summary>
        /// The grid left brush.
        /// </summary>
        protected Brush gridLeftBrush;

        /// <summary>
        /// The grid shadow brush.
        /// </summary>
        protected Brush gridShadowBrush;


        /// <summary>
        /// The bar brush.
        /// </summary>
        protected Brush barBrush;

        /// <summary>
        /// The bar brush to use when an item is selected.
        /// </summary>
        protected Brush selectedBrush;

        /// <summary>
        /// Get the grid brush
        /// </summary>
        public Brush GridBrush
        {
            get { return gridBrush; }
            set { SetGridBrush(value); }
        }

        /// <summary>
        /// Get the left grid brush
        /// </summary>
        public Brush GridLeftBrush
        {
            get { return gridLeftBrush; }
            set { SetGridLeftBrush(value); }
        }

        /// <summary>
        /// Get the grid shadow brush
        /// </summary>
        public Brush GridShadowBrush
        {
            get { return gridShadowBrush; }
            set { SetGridShadowBrush(value); }
        }

        /// <summary>
        /// Get the bar brush
        /// </summary>
        public Brush BarBrush
        {
            get { return barBrush; }
            set { SetBarBrush(value); }
        }

        /// <summary>
        /// Get the selected bar brush.
        /// </summary>
        public Brush SelectedBrush
        {
            get { return selectedBrush; }
            set { SetSelectedBrush(value); }
        }

        /// <summary>
        /// Get the first color in the color table
        /// </summary>
        public Color BarColor
        {
            // Reads and writes entry 0 of the colour table, so it changes the first series colour
            // and nothing derived from it later.
            get { return barColors[0]; }
            set { barColors[0] = value; }
        }

        #endregion

        #region defaultproperties

        /// <summary>
        /// Table of default colors.
        /// </summary>
        public Color[] barColors;  // the chart will just use colors from here

        /// <summary>
        /// The color of the title axis label.
        /// </summary>
        public Color xLabelColor;

        /// <summary>
        /// The font for the title axis label.
        /// </summary>
        public System.Drawing.Font xLabelFont;

        /// <summary>
        /// The color of the data axis label.
        /// </summary>
        public Color yLabelColor;

        /// <summary>
        /// The font for the data axis label.
        /// </summary>
        public System.Drawing.Font yLabelFont;

        /// <summary>
        /// The color of the background grid.
        /// </summary>
        public Color gridColor;

        /// <summary>
        /// The color of the grid to the left of the origin.
        /// </summary>
        public Color gridLeftColor;

        /// <summary>
        /// The color of the grid's drop shadow.
        /// </summary>
        public Color gridShadowColor;

        /// <summary>
        /// The color of the grid lines.
        /// </summary>
        public Color gridLineColor;

        /// <summary>
        /// The color of the axes.
        /// </summary>
        public Color axisColor;

        #endregion

        #region constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public ChartOptions(System.Drawing.Font defaultFont)
        {
            InitColorTable();

            // these are defaulted to the parent theme
            barBrush = null;
            
            // assign these some initial values
            xLabelColor = Colors.Black;
            yLabelColor = Colors.Black;
            axisColor = Colors.Black;
            // The left grid shares the light gray of the main grid by default.
            gridColor = Color.FromArgb(255, 230, 230, 230);
            gridLeftColor = gridColor;
            gridShadowColor = Colors.DarkGray;
            gridLineColor = Colors.DarkGray;

            // fonts
            xLabelFont = defaultFont;
            yLabelFont = defaultFont;

            // brushes
            gridBrush = null; // default
            // The selection brush is the only brush given a default; the bar and grid brushes stay
            // null so the parent theme supplies them.
            selectedBrush = DefaultSelectedBrush();
        }
        #endregion

        /// <summary>
        /// Create the default selection brush.
        /// </summary>
        /// <returns>The selection brush.</returns>
        private Brush DefaultSelectedBrush()
        {
            // Semi-transparent white at the centre fading to fully transparent at the edge, so it
            // lightens the item beneath rather than hiding it.
            return new RadialGradientBrush(Color.FromArgb(175, 255, 255, 255), Color.FromArgb(0, 255, 255, 255));
        }

        #region change_things

        /// <summary>
        /// Called to set a new bar brush.
        /// </summary>
        /// <param name="value"> the new Brush</param>
        private void SetBarBrush(Brush value)
        {
            barBrush = value;
        }

        /// <summary>
        /// Called to set a new selection brush.
        /// </summary>
        /// <param name="value"> the new Brush</param>
        private void SetSelectedBrush(Brush value)
        {
            selectedBrush = value;
        }
        
        /// <summary>
        /// Called to set a new grid brush.
        /// </summary>
        /// <param name="value"> the new Brush</param>
        private void SetGridBrush(Brush value)
        {
            gridBrush = value;
        }

        /// <summary>
        /// Called to set a new gridleft brush.
        /// </summary>
        /// <param name="value"> the new Brush</param>
        private void SetGridLeftBrush(Brush value)
        {
            gridLeftBrush = value;
        }

        /// <summary>
        /// Called to set a new grid SHADOW brush.
        /// </summary>
        /// <param name="value"> the new Brush</param>
        private void SetGridShadowBrush(Brush value)
        {
            gridShadowBrush = value;
        }
        #endregion
        
        #region brushes
        // render some object to a new brush

        private ImageSource RenderChartBrush(ChartBrushes cb, int series, int id, int width, int height)
        {
            ImageSource img = null;
            if (RenderBrush != null)
            {
                // A handler may return null to decline; the fallback below only runs then.
                img = RenderBrush(cb, series, id, width, height);
            }
            if (img == null)
            {
                // Only one brush kind is tried per call, and a null stored brush leaves the result
                // null.
                if (cb == ChartBrushes.Grid && gridBrush != null)
                {
                    img = OnRenderBrush(gridBrush, width, height);
                }
                else if (cb == ChartBrushes.Bar && barBrush != null)
                {
                    img = OnRenderBrush(barBrush, width, height);
                }
                else if (cb == ChartBrushes.GridLeft && gridLeftBrush != null)
                {
                    img = OnRenderBrush(gridLeftBrush, width, height);
                }
                else if (cb == ChartBrushes.GridShadow && gridShadowBrush != null)
                {
                    img = OnRenderBrush(gridShadowBrush, width, height);
                }
            }
            return img;
        }

        private ImageSource OnRenderBrush(Brush brush, int width, int height)
        {
            return null;
        }

        #endregion



        #region colors

        /// <summary>
        /// Indices 7-13 darken 0-6 once, 14-20 twice and 21-27 three times, so entries must be
        /// filled in this order; each depends on the entry seven before it.
        /// </summary>
        private void InitColorTable()
        {
            // Blue, Orange, Green, Red, Turquoise, Pale Blue, Pale Purple [0-6], darker shades [7-27], light gray & dark gray [28-29]
            barColors = new Color[30];
            barColors[0] = Color.FromArgb(255, 79, 129, 189); // (#) blue
            barColors[1] = Color.FromArgb(255, 207, 102, 12); // (#) orange
            barColors[2] = Color.FromArgb(255,40,182,20); // (##) green
            barColors[3] = Color.FromArgb(255,191, 42, 37); // (##) red
            barColors[4] = Color.FromArgb(255, 40, 180, 215); // (#) turquoise
            barColors[5] = Color.FromArgb(255, 201, 212, 255); // paleblue [??]
            barColors[6] = Color.FromArgb(255, 246, 215, 255); // palepur [??]
            barColors[7] = Saturated(barColors[0]); // blue
            barColors[8] = Saturated(barColors[1]); // orange
            barColors[9] = Saturated(barColors[2]); // green
            barColors[10] = Saturated(barColors[3]); // red
            barColors[11] = Saturated(barColors[4]); // turquoise
            barColors[12] = Saturated(barColors[5]); // paleblue
            barColors[13] = Saturated(barColors[6]); // palepur
            barColors[14] = Saturated(barColors[7]); // blue
            barColors[15] = Saturated(barColors[8]); // orange
            barColors[16] = Saturated(barColors[9]); // green
            barColors[17] = Saturated(barColors[10]); // red
            barColors[18] = Saturated(barColors[11]); // turquoise
            barColors[19] = Saturated(barColors[12]); // paleblue
            barColors[20] = Saturated(barColors[13]); // palepur
            barColors[21] = Saturated(barColors[14]);
            barColors[22] = Saturated(barColors[15]);
            barColors[23] = Saturated(barColors[16]);
            barColors[24] = Saturated(barColors[17]);
            barColors[25] = Saturated(barColors[18]);
            barColors[26] = Saturated(barColors[19]);
            barColors[27] = Saturated(barColors[20]);
            barColors[28] = Color.FromArgb(255,246,246,246); // light gray
            barColors[29] = Color.FromArgb(255,215,215,215); // dark gray
        }

        /// <summary>
        /// Subtracts 41 from each channel and clamps at 0, always giving an opaque result; e.g.
        /// blue (79, 129, 189) becomes (38, 88, 148).
        /// </summary>
        private static Color Saturated(Color color)
        { // reduce each component by 41
            int red = color.R;
            red = (red < 41) ? 0 : red - 41;
            int green = color.G;
            green = (green < 41) ? 0 : green - 41;
            int blue = color.B;
            blue = (blue < 41) ? 0 : blue - 41;
            return Color.FromArgb(255, (byte)red, (byte)green, (byte)blue);
        }

        /// <summary>
        /// Get a color from the table of colors
        /// </summary>
        /// <param name="id">the table id to use</param>
        /// <returns>the color at that place in the table</returns>
        public Color GetColor(int id)
        {
            // Wraps around the 30 entries, so id 31 gives entry 1; a negative id gives a negative
            // index and throws.
            int tid = id % barColors.Length;
            return barColors[tid];
        }
        #endregion
    }
}
