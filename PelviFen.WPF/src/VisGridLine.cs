/*
 * A FloBox in the visualization's primary view, moved to the origin after construction whatever
 * coordinates were passed, with hit testing off and an optional VisLabel attached.
 */
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Media3D;

using VeldaRia;

namespace PelviFen.WPF
{
    class VisGridLine : VeldaRia.FloBox
    {
        private VisLabel _label;
        private Visualization _vis;

        public VisLabel Label { get { return _label; } set { _label = value; } }

        public VisGridLine(Visualization vis, float ax, float ay, float az, Color color)
            : base(vis.PrimaryView, ax, ay, az, color)
        {
            _vis = vis;
            SetPosition(0, 0, 0);
            hitTestEnabled = false;  // to avoid IsMouseDown events
        }

    }
}
