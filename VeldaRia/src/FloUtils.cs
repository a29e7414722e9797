using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;

namespace VeldaRia {
    /// <summary>
    /// Conversions between the 2D and 3D, WPF and System.Drawing worlds, and the animation
    /// plumbing shared by the scene objects and the view.
    /// </summary>
    public static class FloUtils {

        /// <summary>
        /// The 2D affine matrix that acts like the 3D one on the z = 0 plane. The origin and the
        /// two unit points are sent through the 3D matrix (with the perspective divide), so a
        /// perspective camera gives the best fit at the element's origin.
        /// </summary>
        public static Matrix GetMat2DFromMat3D(Matrix3D mat) {
            Point3D o = mat.Transform(new Point3D(0, 0, 0));
            Point3D x = mat.Transform(new Point3D(1, 0, 0));
            Point3D y = mat.Transform(new Point3D(0, 1, 0));
            return new Matrix(x.X - o.X, x.Y - o.Y, y.X - o.X, y.Y - o.Y, o.X, o.Y);
        }

        /// <summary>
        /// The size of the block's text in its font, whatever size the block itself is given.
        /// </summary>
        public static Size MeasureTextBlockSize(TextBlock textBlock) {
            Typeface face = new Typeface(textBlock.FontFamily, textBlock.FontStyle, textBlock.FontWeight, textBlock.FontStretch);
            FormattedText formatted = new FormattedText(textBlock.Text ?? "", CultureInfo.CurrentUICulture,
                textBlock.FlowDirection, face, textBlock.FontSize, Brushes.Black,
                VisualTreeHelper.GetDpi(textBlock).PixelsPerDip);
            return new Size(formatted.WidthIncludingTrailingWhitespace, formatted.Height);
        }

        /// <summary>
        /// A positive fixedHeight sizes the font so that one line is that many units high;
        /// otherwise the font's point size is turned into device independent units.
        /// </summary>
        public static void ApplyFontToTextBlock(TextBlock textBlock, System.Drawing.Font font, double fixedHeight) {
            textBlock.FontFamily = new FontFamily(font.Name);
            textBlock.FontWeight = font.Bold ? FontWeights.Bold : FontWeights.Normal;
            textBlock.FontStyle = font.Italic ? FontStyles.Italic : FontStyles.Normal;
            TextDecorationCollection decorations = new TextDecorationCollection();
            if (font.Underline)
                decorations.Add(TextDecorations.Underline);
            if (font.Strikeout)
                decorations.Add(TextDecorations.Strikethrough);
            textBlock.TextDecorations = decorations;
            if (fixedHeight > 0) {
                textBlock.FontSize = fixedHeight / textBlock.FontFamily.LineSpacing;
            } else {
                textBlock.FontSize = font.SizeInPoints * 96.0 / 72.0;
            }
        }

        /// <summary>
        /// 0xRRGGBB, alpha dropped.
        /// </summary>
        public static int GetRgb(Color color) {
            return (color.R << 16) | (color.G << 8) | color.B;
        }

        /// <summary>
        /// The object's name, or its type name when it has none.
        /// </summary>
        public static string GetBestName(FloObj obj) {
            if (!string.IsNullOrEmpty(obj.Name))
                return obj.Name;
            return obj.GetType().Name;
        }

        /// <summary>
        /// A boxed int, float or double, rounded and clamped to 0..255.
        /// </summary>
        public static byte GetByte(object value) {
            double d = Math.Round(Convert.ToDouble(value, CultureInfo.InvariantCulture));
            return (byte)Math.Max(0, Math.Min(255, d));
        }

        public static double ToDegrees(double radians) {
            return radians * 180.0 / Math.PI;
        }

        public static Brush CreateBrush(string filename) {
            return new ImageBrush(new BitmapImage(FilenameToUri(filename)));
        }

        /// <summary>
        /// An absolute URI stays as it is; a relative path is taken from the current directory.
        /// </summary>
        public static Uri FilenameToUri(string filename) {
            Uri uri;
            if (Uri.TryCreate(filename, UriKind.Absolute, out uri))
                return uri;
            return new Uri(Path.GetFullPath(filename));
        }

        public static System.Drawing.Color GetDrawColor(Color color) {
            return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// Registers a property that only carries animations: an animated value is handed to the
        /// owner through apply, while the owner's fields stay the truth. A value that is not
        /// animated (the default, or the base value an animation falls back to when it is
        /// stopped) is not handed on.
        /// </summary>
        internal static DependencyProperty RegisterAnimProp<T>(string name, Type type, Action<T, object> apply)
            where T : DependencyObject {
            return DependencyProperty.Register(name, type, typeof(T), new PropertyMetadata(
                (DependencyObject d, DependencyPropertyChangedEventArgs e) => {
                    if (DependencyPropertyHelper.GetValueSource(d, e.Property).IsAnimated)
                        apply((T)d, e.NewValue);
                }));
        }

        /// <summary>
        /// The timeline from the current value to the target, chosen by the current value's
        /// type. A value with no interpolation (an enum) is set at the start and held.
        /// </summary>
        internal static AnimProp NewAnimProp(DependencyProperty prop, object from, object to, double duration) {
            Duration time = new Duration(TimeSpan.FromSeconds(duration));
            AnimationTimeline timeline;
            if (from is Vector3D) {
                timeline = new Vector3DAnimation((Vector3D)from, (Vector3D)to, time);
            } else if (from is Point3D) {
                timeline = new Point3DAnimation((Point3D)from, (Point3D)to, time);
            } else if (from is Quaternion) {
                timeline = new QuaternionAnimation((Quaternion)from, (Quaternion)to, time);
            } else if (from is Color) {
                timeline = new ColorAnimation((Color)from, (Color)to, time);
            } else if (from is double) {
                timeline = new DoubleAnimation((double)from, Convert.ToDouble(to, CultureInfo.InvariantCulture), time);
            } else {
                ObjectAnimationUsingKeyFrames keys = new ObjectAnimationUsingKeyFrames();
                keys.KeyFrames.Add(new DiscreteObjectKeyFrame(to, KeyTime.FromTimeSpan(TimeSpan.Zero)));
                keys.Duration = time;
                timeline = keys;
            }
            AnimProp anim = new AnimProp();
            anim.prop = prop;
            anim.animTimeLine = timeline;
            return anim;
        }
    }
}
