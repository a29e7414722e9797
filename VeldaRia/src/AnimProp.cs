/*
 * Pairs a dependency property with an animation timeline meant to drive it. Both public fields
 * stay null after the empty constructor until a caller sets them.
 */
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;
using System.Windows.Controls;
using System.Printing;
using System.Windows.Threading;
using System.Windows.Media.Effects;
using WinForms = System.Windows.Forms;

namespace VeldaRia {
    public class AnimProp {
        public DependencyProperty prop;
        public AnimationTimeline animTimeLine;
        public AnimProp () {
        }
    }
}
