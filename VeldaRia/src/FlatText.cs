/*
 * Wraps a WPF TextBlock as a FlatObj that displays a string, keeping the font, text, background
 * color and fixed height in fields alongside the block. Each change to text, font or fixed height
 * reruns ApplyFont, which pushes the font onto the block. When a positive fixed height is set,
 * ApplyFont also sizes the control to the measured text. GetTextRect pairs the object's Left and
 * Top with that measured size. WriteSVG renders the stored text as an SVG text element unless the
 * object is hidden or fully transparent.
 */
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Color = System.Windows.Media.Color;
using Size = System.Windows.Size;
using Media3D = System.Windows.Media.Media3D;

namespace VeldaRia
{
	public class FlatText : FlatObj
	{
		protected Font			font;
		protected Color			backColor;
        protected double        fixedHeight;
        protected Vector        alignOffset;
        protected string        text;

        /// <summary>
        /// Casts the shared control, so it is usable only after the constructor has assigned a
        /// TextBlock.
        /// </summary>
        protected TextBlock     textBlock { get { return (TextBlock)control; } }

		[Category("3D Debugging")]
		public Font				Font { get { return font; } set { SetFont(value); } }

        [Category("3D Debugging")]
		public Color			BackColor { get { return backColor; } set { SetBackColor(value); } }

        [Category("3D Debugging")]
        public string       Text { get { return text; } set { SetText(value); } }

        [Category("3D Debugging")]
        public TextAlignment   TextAlignment { get { return textBlock.TextAlignment; } set { SetTextAlignment(value); } }

        [Category("3D Debugging")]
        public double       FixedHeight { get { return fixedHeight; } set { SetFixedHeight(value); } }

        /// <summary>
        /// Shared by all instances until a different Font is assigned through SetFont.
        /// </summary>
        static Font         defaultFont = new Font("Tahoma", 8.25f);

        public FlatText(FloView view) : base(view)
		{
            Control = new TextBlock();
            textBlock.TextAlignment = TextAlignment.Left;
            font = defaultFont;
            fixedHeight = 0;
            // Control must be assigned before this call, since ApplyFont writes to the TextBlock
            // through the cast.
            ApplyFont();
        }

        private void SetTextAlignment(TextAlignment value)
        {
            textBlock.TextAlignment = value;
        }

        Size GetMeasuredTextSizeInDips()
        {
            return FloUtils.MeasureTextBlockSize(textBlock);
        }

        private void SetFixedHeight(double value)
        {
            fixedHeight = value;
            ApplyFont();
        }

        private void SetFont(Font value)
		{
            if (font != value)
            {
                font = value;
                ApplyFont();
            }
        }

        private void ApplyFont()
        {
            FloUtils.ApplyFontToTextBlock(textBlock, font, fixedHeight);
            // A zero or negative fixed height leaves the control's Width and Height untouched.
            if (fixedHeight > 0)
            {
                Size size = GetMeasuredTextSizeInDips();
                control.Width  = size.Width;
                control.Height = size.Height;
            }
        }

        public RectangleF GetTextRect()
        {
            Size size = GetMeasuredTextSizeInDips();
            return new RectangleF((float)Left, (float)Top, (float)size.Width, (float)size.Height);
        }

        private void    SetText(string value)
        {
            // Text is kept in a field as well as on the block because WriteSVG emits the field,
            // escaped for XML.
            text = value;
            textBlock.Text = value;
            ApplyFont();
        }

        protected override void SetColor(Color value)
		{
			base.SetColor(value);

			// Skips the brush when no TextBlock is installed; otherwise it uses the color field
			// that base.SetColor has just handled.
			if (textBlock != null)
				textBlock.Foreground = new SolidColorBrush(color);

		}
		private void SetBackColor(Color value)
		{
            backColor = value;
            textBlock.Background = new SolidColorBrush(backColor);
        }

        public override void WriteSVG(StreamWriter sw, int indent)
        {
            if (!visible || alpha == 0)
                return;

            string      str;
            Media3D.Vector3D          pos = position;
            int         rgb = FloUtils.GetRgb(color);
            // Font size is rounded to whole points, so the default 8.25 is written as 8.
            int         size = (int)System.Math.Round(font.SizeInPoints);
            string      anchor = " text-anchor=\"middle\"";

            // Right alignment drops the attribute so SVG's default start anchor applies, and every
            // other alignment centers the text on x.
            if (drawXAlign == HorizontalAlignment.Right)
                anchor = "";

            // Coordinates use the invariant culture so the decimal separator stays a period, and
            // the fill color is written as six lowercase hex digits.
            str = NewIndentedString(indent) +
                "<text x=\"" + pos.X.ToString(CultureInfo.InvariantCulture) + "\" y =\"" + pos.Y.ToString(CultureInfo.InvariantCulture) + "\" font-size=\"" + size.ToString() +
                "\" fill=\"#" + rgb.ToString("x6") + "\"" + anchor + ">" + SecurityElement.Escape(text) + "</text>";
            sw.WriteLine(str);
        }
    }
}
