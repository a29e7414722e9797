/*
 * Holds a chart's colours, fonts and brushes. The colours are plain public fields. Each brush
 * property's setter forwards to a private setter method. A 30-entry bar palette is built once in
 * the constructor. GetColor and BarColor both read that palette, so changing entry 0 through
 * BarColor also changes what GetColor returns for ids 0, 30, 60 and so on. The constructor needs a
 * font, which both axis labels then share.
 */
using System.Windows.Media;


namespace PelviFen
{
    public class ChartOptions
    {
        /// <summary>
        /// InitColorTable fills this with exactly 30 entries. GetColor wraps ids over its length,
        /// so resizing it changes which colour each id gets.
        /// </summary>
        public Color[] barColors;
        public Color xLabelColor;
        public System.Drawing.Font xLabelFont;
        public Color yLabelColor;
        public System.Drawing.Font yLabelFont;

        public Color gridColor;
        public Color gridLeftColor;
        public Color gridShadowColor;
        public Color gridLineColor;


        public Color axisColor;

        /// <summary>
        /// Each brush field is written only by the constructor or its property's setter. The grid,
        /// bar, grid-left and grid-shadow brushes start null; only the selected brush gets a
        /// default.
        /// </summary>
        protected System.Windows.Media.Brush gridBrush;
        public System.Windows.Media.Brush GridBrush
        {
            get
            {
                return gridBrush;
            }

            set
            {
                SetGridBrush(value);
            }
        }

        protected System.Windows.Media.Brush gridLeftBrush;
        public System.Windows.Media.Brush GridLeftBrush
        {
            get
            {
                return gridLeftBrush;
            }

            set
            {
                SetGridLeftBrush(value);
            }
        }

        protected System.Windows.Media.Brush gridShadowBrush;
        public System.Windows.Media.Brush GridShadowBrush
        {
            get
            {
                return gridShadowBrush;
            }

            set
            {
                SetGridShadowBrush(value);
            }
        }


        protected System.Windows.Media.Brush barBrush;
        public System.Windows.Media.Brush BarBrush
        {
            get
            {
                return barBrush;
            }

            set
            {
                SetBarBrush(value);
            }
        }

        protected System.Windows.Media.Brush selectedBrush;
        public System.Windows.Media.Brush SelectedBrush
        {
            get
            {
                return selectedBrush;
            }

            set
            {
                SetSelectedBrush(value);
            }
        }

        //return a single color...
        public System.Windows.Media.Color BarColor
        {
            // Reads palette entry 0 directly, so this is the same colour GetColor(0) returns.
            get
            {
                return barColors[0];
            }

            set
            {
                // Replaces entry 0 in place, so GetColor(0), GetColor(30) and so on return the new
                // colour from then on.
                barColors[0] = value;
            }
        }

        public ChartOptions(System.Drawing.Font defaultFont)
        {
            // The palette is built first, because BarColor and GetColor index into it.
            InitColorTable();

            barBrush = null;
            
            xLabelColor = System.Windows.Media.Colors.Black;
            yLabelColor = System.Windows.Media.Colors.Black;
            axisColor = System.Windows.Media.Colors.Black;

            gridColor       = System.Windows.Media.Color.FromArgb(255, 230, 230, 230);
            // Color is a struct, so this copies the value, and later edits to gridColor do not
            // reach gridLeftColor.
            gridLeftColor   = gridColor;
            
            gridShadowColor = System.Windows.Media.Colors.DarkGray;
            gridLineColor   = System.Windows.Media.Colors.DarkGray;
            

            // Both label font fields refer to the one font object passed in.
            xLabelFont = defaultFont;
            yLabelFont = defaultFont;
            
            gridBrush = null;
            selectedBrush = DefaultSelectedBrush();
        }

        System.Windows.Media.Brush DefaultSelectedBrush()
        {
            // A radial gradient that runs from white at alpha 175 of 255 in the centre to fully
            // transparent white at the edge.
            System.Windows.Media.Brush brush = new RadialGradientBrush(System.Windows.Media.Color.FromArgb(175, 255, 255, 255), System.Windows.Media.Color.FromArgb(0, 255, 255, 255));
            return brush;
        }

        void SetBarBrush(System.Windows.Media.Brush value)
        {
            barBrush = value;
        }

        void SetSelectedBrush(System.Windows.Media.Brush value)
        {
            selectedBrush = value;
        }

        void SetGridBrush(System.Windows.Media.Brush value)
        {
            gridBrush = value;
        }

        void SetGridLeftBrush(System.Windows.Media.Brush value)
        {
            gridLeftBrush = value;
        }

        void SetGridShadowBrush(System.Windows.Media.Brush value)
        {
            gridShadowBrush = value;
        }

        void InitColorTable()
        {
            // Entries 0 to 6 are fixed base colours. Entries 7 to 27 are each the entry seven
            // places earlier passed through Saturated. Entries 28 and 29 are two grey entries.
            barColors = new Color[30];
            barColors[0] = Color.FromArgb(255, 79, 129, 189); //Materials 4: blue
            barColors[1] = Color.FromArgb(255, 207, 102, 12); //Materials 4: orange
            barColors[2] = Color.FromArgb(255, 40, 182, 20); //Materials 4: green
            barColors[3] = Color.FromArgb(255, 191, 42, 37); //Materials 4: red
            barColors[4] = Color.FromArgb(255, 40, 180, 215); //Materials 4: cyan
            barColors[5] = Color.FromArgb(255, 201, 212, 255); //Materials 4: lavendar
            barColors[6] = Color.FromArgb(255, 246, 215, 255); //Materials 4: violet

            // Entry 7 is entry 0 with 41 taken from each channel, so (79,129,189) becomes
            // (38,88,148). Entry 14 repeats this on entry 7 and gives (0,47,107), because red
            // clamps at zero.
            barColors[7] = Saturated(barColors[0]);
            barColors[8] = Saturated(barColors[1]);
            barColors[9] = Saturated(barColors[2]);
            barColors[10] = Saturated(barColors[3]);
            barColors[11] = Saturated(barColors[4]);
            barColors[12] = Saturated(barColors[5]);
            barColors[13] = Saturated(barColors[6]);
            barColors[14] = Saturated(barColors[7]);
            barColors[15] = Saturated(barColors[8]);
            barColors[16] = Saturated(barColors[9]);
            barColors[17] = Saturated(barColors[10]);
            barColors[18] = Saturated(barColors[11]);
            barColors[19] = Saturated(barColors[12]);
            barColors[20] = Saturated(barColors[13]);
            barColors[21] = Saturated(barColors[14]);
            barColors[22] = Saturated(barColors[15]);
            barColors[23] = Saturated(barColors[16]);
            barColors[24] = Saturated(barColors[17]);
            barColors[25] = Saturated(barColors[18]);
            barColors[26] = Saturated(barColors[19]);
            barColors[27] = Saturated(barColors[20]);

            barColors[28] = Color.FromArgb(255, 246, 246, 246);
            barColors[29] = Color.FromArgb(255, 215, 215, 215);
        }

        /// <summary>
        /// Subtracts 41 from each RGB channel, clamping at 0 so a byte never wraps below zero, and
        /// forces alpha to 255.
        /// </summary>
        static Color Saturated(Color color) {
            int r = color.R;
            r =  r < 41 ? 0 : r - 41;
            int g = color.G;
            g = g < 41 ? 0 : g - 41;
            int b = color.B;
            b = b < 41 ? 0 : b - 41;
            return Color.FromArgb(255, (byte)r, (byte)g, (byte)b);
        }

        public Color GetColor(int id)
        {
            // Ids wrap every 30, so id 31 returns entry 1. The id must not be negative, because
            // C#'s % keeps the sign of the dividend and the index would then be out of range.
            int cid = id % barColors.Length;
            return barColors[cid];
        }
    }
}
