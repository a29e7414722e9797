/*
 * Wraps a WPF Image as a FlatObj: the constructor installs it as the control, and Stretch and
 * Source pass straight through.
 */
using System.Windows.Controls;
using System.Windows.Media;

namespace VeldaRia
{
	public class FlatImage : FlatObj
	{
		protected Image     image { get { return (Image)control; } }
		public Stretch      Stretch { get { return image.Stretch; } set { image.Stretch = value; } }
		public ImageSource  Source { get { return image.Source; } set { image.Source = value; } }

		public FlatImage(FloView view) : base(view)
		{
			Control = new Image();
		}
	}
}
