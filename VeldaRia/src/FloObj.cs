using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace VeldaRia {
    /// <summary>
    /// Base of every scene object: a ModelVisual3D whose Transform holds its position, aspect,
    /// scale, orientation and z rotation (in degrees), and whose Content is GeoContent, the mesh a
    /// subclass builds. Colour, alpha and visibility are its own and are combined with those of
    /// its containers. The fields are the truth; each setter stores and calls its On...Changed.
    /// </summary>
    public abstract class FloObj : ModelVisual3D, IFlo, IEasyToAnimate {

        // Animation channels: FloAnim animates these, and each animated value comes back through
        // the matching setter.
        public static readonly DependencyProperty PositionProperty = FloUtils.RegisterAnimProp<FloObj>(
            "Position", typeof(Vector3D), (o, v) => o.Position = (Vector3D)v);
        public static readonly DependencyProperty OrientationProperty = FloUtils.RegisterAnimProp<FloObj>(
            "Orientation", typeof(Quaternion), (o, v) => o.Orientation = (Quaternion)v);
        public static readonly DependencyProperty ZRotationProperty = FloUtils.RegisterAnimProp<FloObj>(
            "ZRotation", typeof(double), (o, v) => o.ZRotation = (double)v);
        public static readonly DependencyProperty AspectProperty = FloUtils.RegisterAnimProp<FloObj>(
            "Aspect", typeof(Vector3D), (o, v) => o.Aspect = (Vector3D)v);
        public static readonly DependencyProperty ScaleProperty = FloUtils.RegisterAnimProp<FloObj>(
            "Scale", typeof(Vector3D), (o, v) => o.Scale = (Vector3D)v);
        public static readonly DependencyProperty AlphaProperty = FloUtils.RegisterAnimProp<FloObj>(
            "Alpha", typeof(double), (o, v) => o.Alpha = FloUtils.GetByte(v));
        public static readonly DependencyProperty ColorProperty = FloUtils.RegisterAnimProp<FloObj>(
            "Color", typeof(Color), (o, v) => o.Color = (Color)v);

        protected Vector3D position;
        protected Vector3D scale = new Vector3D(1, 1, 1);
        protected Vector3D aspect = new Vector3D(1, 1, 1);
        protected Vector3D drawOffset;
        protected HorizontalAlignment drawXAlign;
        protected VerticalAlignment drawYAlign;
        protected Quaternion orientation = Quaternion.Identity;
        protected double zRotation;
        protected byte alpha = 255;
        protected bool visible = true;
        protected Color color = Colors.White;
        protected string name = "";
        protected FloContainer parent;
        protected bool hitTestEnabled = true;
        protected Brush texture;
        protected bool stretchTexture;
        /// <summary>
        /// The outline in local units, written by WriteSVG; set by the mesh builders.
        /// </summary>
        protected Vector[] svgPoints;

        private FloView primaryView;
        private bool meshPending;
        private GeometryModel3D geoContent;
        private MatrixTransform3D transform3D;

        /// <summary>
        /// Mouse handlers, called by the view for the object under the mouse.
        /// </summary>
        public FloMouseHandler MouseEnter, MouseExit, SingleClick, DoubleClick, MouseDown, MouseMove, MouseUp;

        public FloObj(FloView view) {
            primaryView = view;
            geoContent = new GeometryModel3D();
            Content = geoContent;
            transform3D = new MatrixTransform3D();
            Transform = transform3D;
            UpdateTransform();
        }

        protected GeometryModel3D GeoContent {
            get { return geoContent; }
        }

        [Category("3D Debugging")]
        public Vector3D Position {
            get { return position; }
            set { SetPosition(value.X, value.Y, value.Z); }
        }
        [Category("3D Debugging")]
        public Vector3D Aspect {
            get { return aspect; }
            set { SetAspect(value.X, value.Y, value.Z); }
        }
        [Category("3D Debugging")]
        public Vector3D Scale {
            get { return scale; }
            set { SetScale(value.X, value.Y, value.Z); }
        }
        public Quaternion Orientation {
            get { return orientation; }
            set { SetOrientation(value); }
        }
        [Category("3D Debugging")]
        public double ZRotation {
            get { return zRotation; }
            set { SetZRotation(value); }
        }
        [Category("3D Debugging")]
        public byte Alpha {
            get { return alpha; }
            set { SetAlpha(value); }
        }
        public Color Color {
            get { return color; }
            set { SetColor(value); }
        }
        [Category("3D Debugging")]
        public bool Visible {
            get { return visible; }
            set { SetVisible(value); }
        }
        public string Name {
            get { return name; }
            set { name = value; }
        }
        public bool HitTestEnabled {
            get { return hitTestEnabled; }
            set { hitTestEnabled = value; }
        }
        public FloContainer Parent {
            get { return parent; }
            set { SetParent(value); }
        }
        public FloView PrimaryView {
            get { return primaryView; }
            set { OnPrimaryViewChanged(value); }
        }
        public HorizontalAlignment DrawXAlign {
            get { return drawXAlign; }
            set { SetDrawXAlign(value); }
        }
        public VerticalAlignment DrawYAlign {
            get { return drawYAlign; }
            set { SetDrawYAlign(value); }
        }

        /// <summary>
        /// Every depth change comes through here, so the container's depth order is checked only
        /// when z changes.
        /// </summary>
        public void SetPosition(double x, double y, double z) {
            bool depthChanged = z != position.Z;
            position = new Vector3D(x, y, z);
            OnPositionChanged();
            if (depthChanged && parent != null) {
                parent.ZOrderCheck(this);
            }
        }

        public void SetAspect(double x, double y, double z) {
            aspect = new Vector3D(x, y, z);
            OnAspectChanged();
        }

        public void SetScale(double x, double y, double z) {
            scale = new Vector3D(x, y, z);
            OnScaleChanged();
        }

        public void SetScale(double s) {
            SetScale(s, s, s);
        }

        public void SetOrientation(Quaternion value) {
            orientation = value;
            OnRotationChanged();
        }

        private void SetZRotation(double degrees) {
            zRotation = degrees;
            OnZRotationChanged(degrees);
        }

        private void SetAlpha(byte value) {
            alpha = value;
            OnAlphaChanged();
        }

        private void SetVisible(bool value) {
            visible = value;
            OnVisibleChanged();
        }

        private void SetDrawXAlign(HorizontalAlignment value) {
            drawXAlign = value;
            OnDrawXAlignChanged();
        }

        private void SetDrawYAlign(VerticalAlignment value) {
            drawYAlign = value;
            OnDrawYAlignChanged();
        }

        /// <summary>
        /// Leaves the old container; joining the new one is the container's work (FloContainer.Add
        /// sets Parent after adding).
        /// </summary>
        private void SetParent(FloContainer value) {
            if (parent != null && parent != value) {
                parent.Remove(this);
            }
            parent = value;
        }

        public void SetParentDirect(FloContainer container) {
            parent = container;
        }

        /// <summary>
        /// Adds this object to the container, leaving any container it was in.
        /// </summary>
        public void SetContainer(FloContainer container) {
            if (container != null) {
                container.Add(this);
            } else {
                Parent = null;
            }
        }

        protected void SetDrawOffset(Vector3D value) {
            drawOffset = value;
            OnDrawOffsetChanged();
        }

        /// <summary>
        /// The texture is laid over the colour. With stretch, a tile brush is stretched once over
        /// the shape instead of being used with its own viewport and tiling.
        /// </summary>
        public void ApplyTexture(Brush brush, bool stretch) {
            texture = brush;
            stretchTexture = stretch;
            BuildMaterial();
        }

        public void AnimateTo(double x, double y, double z, float duration) {
            FloAnim anim = new FloAnim(this);
            anim.AddKeyframe("Position", new Vector3D(x, y, z), duration);
            anim.StartAnimation();
        }

        /// <summary>
        /// Drawn only while this object and all its containers are visible and not fully
        /// transparent, so hidden objects are not hit either.
        /// </summary>
        private void UpdateContent() {
            Model3D content = null;
            if (GetAccumVisible() && GetAccumAlpha() > 0) {
                content = geoContent;
            }
            if (Content != content) {
                Content = content;
            }
        }

        /// <summary>
        /// Local units first: the draw offset, then aspect and scale, the z rotation, the
        /// orientation and last the position.
        /// </summary>
        private void UpdateTransform() {
            Matrix3D m = Matrix3D.Identity;
            m.Translate(drawOffset);
            m.Scale(new Vector3D(aspect.X * scale.X, aspect.Y * scale.Y, aspect.Z * scale.Z));
            m.Rotate(new Quaternion(new Vector3D(0, 0, 1), zRotation));
            m.Rotate(orientation);
            m.Translate(position);
            transform3D.Matrix = m;
        }

        /// <summary>
        /// The mesh is rebuilt on the next frame, once however many values changed before it.
        /// </summary>
        protected void RequestMesh() {
            meshPending = true;
        }

        protected abstract void BuildMesh();

        protected virtual void BuildMaterial() {
            double opacity = GetAccumAlpha() / 255.0;
            MaterialGroup group = new MaterialGroup();
            SolidColorBrush colorBrush = new SolidColorBrush(color);
            colorBrush.Opacity = opacity;
            group.Children.Add(new DiffuseMaterial(colorBrush));
            if (texture != null) {
                Brush textureBrush = texture.Clone();
                textureBrush.Opacity = opacity;
                TileBrush tile = textureBrush as TileBrush;
                if (stretchTexture && tile != null) {
                    tile.Stretch = Stretch.Fill;
                    tile.TileMode = TileMode.None;
                    tile.ViewportUnits = BrushMappingMode.RelativeToBoundingBox;
                    tile.Viewport = new Rect(0, 0, 1, 1);
                }
                group.Children.Add(new DiffuseMaterial(textureBrush));
            }
            geoContent.Material = group;
        }

        protected virtual void OnPositionChanged() {
            UpdateTransform();
        }

        protected virtual void OnScaleChanged() {
            UpdateTransform();
        }

        protected virtual void OnAspectChanged() {
            UpdateTransform();
        }

        protected virtual void OnDrawOffsetChanged() {
            UpdateTransform();
        }

        protected virtual void OnDrawXAlignChanged() {
            OnPositionChanged();
        }

        protected virtual void OnDrawYAlignChanged() {
            OnPositionChanged();
        }

        protected virtual void OnRotationChanged() {
            UpdateTransform();
        }

        protected virtual void OnZRotationChanged(double degrees) {
            OnRotationChanged();
        }

        protected virtual void OnAlphaChanged() {
            BuildMaterial();
            UpdateContent();
        }

        protected virtual void OnVisibleChanged() {
            UpdateContent();
        }

        protected virtual void SetColor(Color value) {
            color = value;
            BuildMaterial();
        }

        /// <summary>
        /// Alpha and visibility depend on the containers', so they are worked out again; the 3D
        /// transforms of the containers compose by themselves.
        /// </summary>
        public virtual void OnContainerChange(ContainerChange flags) {
            if ((flags & ContainerChange.Alpha) != 0) {
                OnAlphaChanged();
            }
            if ((flags & ContainerChange.Visible) != 0) {
                OnVisibleChanged();
            }
        }

        public virtual void OnPrimaryViewChanged(FloView view) {
            primaryView = view;
            if (view != null) {
                OnContainerChange(ContainerChange.Camera);
            }
        }

        /// <summary>
        /// A new view size changes the projection, but the view's own size change already sends
        /// the camera change through its roots, and flat objects and containers redo their part
        /// here (FlatObj, FloContainer); a plain object has nothing to redo.
        /// </summary>
        public virtual void OnResize() {
        }

        public virtual void OnFrame() {
            BuildPendingMesh();
        }

        protected void BuildPendingMesh() {
            if (meshPending) {
                meshPending = false;
                BuildMesh();
            }
        }

        public virtual void Dispose() {
            if (parent != null) {
                parent.Remove(this);
            }
            geoContent.Geometry = null;
            Content = null;
        }

        public void ProcessMouseMove(MouseButtonFlags flags) {
            if (MouseMove != null) {
                MouseMove(this, flags);
            }
        }

        /// <summary>
        /// True when this object and every container above it take part in hit testing.
        /// </summary>
        internal bool IsHitTestable() {
            return hitTestEnabled && (parent == null || parent.IsHitTestable());
        }

        /// <summary>
        /// Alpha times the containers' alphas, each 0 to 255: 128 under a container at 128 gives
        /// 64.
        /// </summary>
        protected byte GetAccumAlpha() {
            if (parent == null) {
                return alpha;
            }
            return (byte)(alpha * parent.GetAccumAlpha() / 255);
        }

        protected bool GetAccumVisible() {
            return visible && (parent == null || parent.GetAccumVisible());
        }

        protected double GetZRotationDegrees() {
            return zRotation;
        }

        /// <summary>
        /// Two spaces, and two more for each indent level.
        /// </summary>
        protected string NewIndentedString(int indent) {
            return new string(' ', 2 + 2 * indent);
        }

        /// <summary>
        /// Writes the outline as a polygon in the container's units, in the same form as the
        /// container's group (position with two decimals, negated rotation). Hidden, fully
        /// transparent or outline-less objects write nothing.
        /// </summary>
        public virtual void WriteSVG(StreamWriter sw, int indent) {
            if (!visible || alpha == 0 || svgPoints == null || svgPoints.Length == 0) return;

            StringBuilder points = new StringBuilder();
            foreach (Vector pt in svgPoints) {
                points.Append(pt.X.ToString("f2", CultureInfo.InvariantCulture) + "," + pt.Y.ToString("f2", CultureInfo.InvariantCulture) + " ");
            }
            string txt = NewIndentedString(indent) + "<polygon points=\"" + points.ToString().Trim() +
                "\" fill=\"#" + FloUtils.GetRgb(color).ToString("x6") + "\" fill-opacity=\"" + (alpha / 255.0).ToString("f2", CultureInfo.InvariantCulture) +
                "\" transform=\"translate(" + position.X.ToString("f2", CultureInfo.InvariantCulture) + "," + position.Y.ToString("f2", CultureInfo.InvariantCulture) +
                ") rotate(" + (-zRotation).ToString("f0", CultureInfo.InvariantCulture) + ") scale(" + (aspect.X * scale.X).ToString("f2", CultureInfo.InvariantCulture) + "," +
                (aspect.Y * scale.Y).ToString("f2", CultureInfo.InvariantCulture) + ")\" />";
            sw.WriteLine(txt);
        }

        /// <summary>
        /// The channel and timeline for one of this object's keys, from its current value to the
        /// given one over duration seconds; null for a key it does not have.
        /// </summary>
        public virtual AnimProp GetAnimProp(string propName, object value, double duration) {
            switch (propName) {
                case "Position":
                    return FloUtils.NewAnimProp(PositionProperty, position, value, duration);
                case "Orientation":
                    return FloUtils.NewAnimProp(OrientationProperty, orientation, value, duration);
                case "ZRotation":
                    return FloUtils.NewAnimProp(ZRotationProperty, zRotation, value, duration);
                case "Aspect":
                    return FloUtils.NewAnimProp(AspectProperty, aspect, value, duration);
                case "Scale":
                    return FloUtils.NewAnimProp(ScaleProperty, scale, value, duration);
                case "Alpha":
                    return FloUtils.NewAnimProp(AlphaProperty, (double)alpha, value, duration);
                case "Color":
                    return FloUtils.NewAnimProp(ColorProperty, color, value, duration);
            }
            return null;
        }
    }
}
