using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace VeldaRia {
    /// <summary>
    /// The mesh a FloShape builds. Box and Cube are bars, Cylinder a round bar and Cone a pointed
    /// one, all XValue wide and YValue high; Area a band with sloped edges; Line and Polyline a
    /// sloped segment of a line; Pie a wedge.
    /// </summary>
    public enum ShapeType {
        Area,
        Box,
        Cone,
        Cube,
        Cylinder,
        Line,
        Polyline,
        Pie
    }

    /// <summary>
    /// A data item's shape. Its mesh is made by MeshMaker from the shape type and the values that
    /// type reads, centred on x = 0, standing on y = 0 and one unit deep (the aspect sizes it):
    /// bars and cones use XValue and YValue; Area adds AreaYOffset (the rise of the top edge
    /// across the width) and AreaYLowerOffset (of the bottom edge); Line and Polyline run from
    /// (-XValue/2, YValue) to (XValue/2, YValue + LineYOffset), LineThickness thick; Pie is a
    /// wedge of PieAngle degrees and PieScale across, pointing down and pulled out by
    /// PieYOffset × PieScale. The mesh is rebuilt on the next frame after a value changes, unless
    /// DeferNewMesh holds it until the shape type is set again.
    /// </summary>
    public class FloShape : FloTile {

        public static readonly DependencyProperty ShapeTypeProperty = FloUtils.RegisterAnimProp<FloShape>(
            "ShapeType", typeof(object), (o, v) => o.SetShapeType((ShapeType)v));
        public static readonly DependencyProperty XValueProperty = RegisterValue("XValue", (o, v) => o.XValue = v);
        public static readonly DependencyProperty YValueProperty = RegisterValue("YValue", (o, v) => o.YValue = v);
        public static readonly DependencyProperty PieScaleProperty = RegisterValue("PieScale", (o, v) => o.PieScale = v);
        public static readonly DependencyProperty PieAngleProperty = RegisterValue("PieAngle", (o, v) => o.PieAngle = v);
        public static readonly DependencyProperty PieYOffsetProperty = RegisterValue("PieYOffset", (o, v) => o.PieYOffset = v);
        public static readonly DependencyProperty AreaYOffsetProperty = RegisterValue("AreaYOffset", (o, v) => o.AreaYOffset = v);
        public static readonly DependencyProperty AreaYLowerOffsetProperty = RegisterValue("AreaYLowerOffset", (o, v) => o.AreaYLowerOffset = v);
        public static readonly DependencyProperty LineYOffsetProperty = RegisterValue("LineYOffset", (o, v) => o.LineYOffset = v);
        public static readonly DependencyProperty LineThicknessProperty = RegisterValue("LineThickness", (o, v) => o.LineThickness = v);

        private const int CylinderSlices = 16;
        private const float PieDegreesPerSlice = 5;
        private static readonly Color HighlightColor = Color.FromArgb(64, 255, 255, 255);

        protected ShapeType shapeType = ShapeType.Cube;
        protected float pieScale = 1;
        protected float pieYOffset;
        private float xValue = 1;
        private float yValue = 1;
        private float pieAngle;
        private float areaYOffset;
        private float areaYLowerOffset;
        private float lineYOffset;
        private float lineThickness;
        private bool deferNewMesh;
        private bool selected;
        private bool highlighted;
        private Brush selectedBrush;

        public event EventHandler ShapeTypeChanged;

        public FloShape(FloView view, float ax, float ay, float az, Color col) : base(view, ax, ay, az, col) {
        }

        private static DependencyProperty RegisterValue(string name, Action<FloShape, float> apply) {
            return FloUtils.RegisterAnimProp<FloShape>(name, typeof(double), (o, v) => apply(o, (float)(double)v));
        }

        public ShapeType ShapeType {
            get { return shapeType; }
        }
        public float XValue {
            get { return xValue; }
            set { xValue = value; OnShapeValueChanged(); }
        }
        public float YValue {
            get { return yValue; }
            set { yValue = value; OnShapeValueChanged(); }
        }
        public float PieScale {
            get { return pieScale; }
            set { pieScale = value; OnShapeValueChanged(); }
        }
        public float PieAngle {
            get { return pieAngle; }
            set { pieAngle = value; OnShapeValueChanged(); }
        }
        public float PieYOffset {
            get { return pieYOffset; }
            set { pieYOffset = value; OnShapeValueChanged(); }
        }
        public float AreaYOffset {
            get { return areaYOffset; }
            set { areaYOffset = value; OnShapeValueChanged(); }
        }
        public float AreaYLowerOffset {
            get { return areaYLowerOffset; }
            set { areaYLowerOffset = value; OnShapeValueChanged(); }
        }
        public float LineYOffset {
            get { return lineYOffset; }
            set { lineYOffset = value; OnShapeValueChanged(); }
        }
        public float LineThickness {
            get { return lineThickness; }
            set { lineThickness = value; OnShapeValueChanged(); }
        }
        public bool DeferNewMesh {
            get { return deferNewMesh; }
            set { SetDeferNewMesh(value); }
        }
        public bool Selected {
            get { return selected; }
            set { selected = value; BuildMaterial(); }
        }
        public bool Highlighted {
            get { return highlighted; }
            set { highlighted = value; BuildMaterial(); }
        }
        public Brush SelectedBrush {
            get { return selectedBrush; }
            set { selectedBrush = value; BuildMaterial(); }
        }

        private void OnShapeValueChanged() {
            if (!deferNewMesh) {
                RequestMesh();
            }
        }

        private void SetDeferNewMesh(bool value) {
            deferNewMesh = value;
            if (!deferNewMesh) {
                RequestMesh();
            }
        }

        /// <summary>
        /// Setting the shape type ends any deferral, so the mesh takes the values set meanwhile.
        /// </summary>
        private void SetShapeType(ShapeType value) {
            bool changed = shapeType != value;
            shapeType = value;
            SetDeferNewMesh(false);
            if (changed && ShapeTypeChanged != null) {
                ShapeTypeChanged(this, EventArgs.Empty);
            }
        }

        protected override void BuildMesh() {
            float w = xValue;
            float h = yValue;
            int slices = 1;
            Action<MeshMaker, float> addLayer;
            switch (shapeType) {
                case ShapeType.Pie:
                    slices = Math.Max(1, (int)Math.Ceiling(Math.Abs(pieAngle) / PieDegreesPerSlice));
                    addLayer = (maker, z) => maker.AddWedge(pieAngle, pieScale, pieYOffset, 0, z, slices);
                    break;
                case ShapeType.Cylinder:
                    slices = CylinderSlices;
                    // The depth radius is the layer's z: -0.5 bulges back, +0.5 front.
                    addLayer = (maker, z) => maker.AddCylinder(-w / 2, 0, w, h, z, slices);
                    break;
                case ShapeType.Cone:
                    addLayer = (maker, z) => maker.AddUpTriangle(0, h / 2, w, h, z, slices);
                    break;
                case ShapeType.Area:
                    addLayer = (maker, z) => maker.AddArea(-w / 2, 0, w, h, areaYLowerOffset, areaYOffset, z, slices);
                    break;
                case ShapeType.Line:
                case ShapeType.Polyline:
                    float y1 = h - lineThickness / 2;
                    addLayer = (maker, z) => maker.AddLine(-w / 2, y1, w / 2, y1 + lineYOffset, lineThickness, z, slices);
                    break;
                default:
                    addLayer = (maker, z) => maker.AddRectangle(-w / 2, 0, w, h, z, slices);
                    break;
            }
            MeshMaker meshMaker = NewMeshMaker(slices);
            addLayer(meshMaker, -0.5f);
            addLayer(meshMaker, 0.5f);
            FinishMesh(meshMaker, slices);
        }

        /// <summary>
        /// The selected look lays the selected brush over the shape as light; the highlighted look
        /// lightens it a little.
        /// </summary>
        protected override void BuildMaterial() {
            base.BuildMaterial();
            MaterialGroup group = (MaterialGroup)GeoContent.Material;
            if (selected && selectedBrush != null) {
                group.Children.Add(new EmissiveMaterial(selectedBrush));
            }
            if (highlighted) {
                group.Children.Add(new EmissiveMaterial(new SolidColorBrush(HighlightColor)));
            }
        }

        /// <summary>
        /// The corners of the box around the shape, in the units of the root container.
        /// </summary>
        public void GetBoundingVolumn(ref Vector3D bottomLeft, ref Vector3D topRight) {
            BuildPendingMesh();
            Matrix3D m = Transform.Value;
            if (parent != null) {
                m = Matrix3D.Multiply(m, parent.GetAccumTransform());
            }
            Rect3D bounds = new MatrixTransform3D(m).TransformBounds(GeoContent.Bounds);
            bottomLeft = new Vector3D(bounds.X, bounds.Y, bounds.Z);
            topRight = new Vector3D(bounds.X + bounds.SizeX, bounds.Y + bounds.SizeY, bounds.Z + bounds.SizeZ);
        }

        public override AnimProp GetAnimProp(string propName, object value, double duration) {
            switch (propName) {
                case "ShapeType":
                    return FloUtils.NewAnimProp(ShapeTypeProperty, shapeType, value, duration);
                case "XValue":
                    return FloUtils.NewAnimProp(XValueProperty, (double)xValue, value, duration);
                case "YValue":
                    return FloUtils.NewAnimProp(YValueProperty, (double)yValue, value, duration);
                case "PieScale":
                    return FloUtils.NewAnimProp(PieScaleProperty, (double)pieScale, value, duration);
                case "PieAngle":
                    return FloUtils.NewAnimProp(PieAngleProperty, (double)pieAngle, value, duration);
                case "PieYOffset":
                    return FloUtils.NewAnimProp(PieYOffsetProperty, (double)pieYOffset, value, duration);
                case "AreaYOffset":
                    return FloUtils.NewAnimProp(AreaYOffsetProperty, (double)areaYOffset, value, duration);
                case "AreaYLowerOffset":
                    return FloUtils.NewAnimProp(AreaYLowerOffsetProperty, (double)areaYLowerOffset, value, duration);
                case "LineYOffset":
                    return FloUtils.NewAnimProp(LineYOffsetProperty, (double)lineYOffset, value, duration);
                case "LineThickness":
                    return FloUtils.NewAnimProp(LineThicknessProperty, (double)lineThickness, value, duration);
            }
            return base.GetAnimProp(propName, value, duration);
        }
    }
}
