using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace VeldaRia {
    /// <summary>
    /// The view: a Grid that puts itself into its host, holding a Viewport3D for the 3D nodes of
    /// the root containers and, above it, their 2D Grids for the flat objects. The camera looks
    /// from CameraPosition at LookAtPoint; with the orthographic camera one unit is one pixel at a
    /// ZoomFactor of 1, with the perspective camera ZoomFactor is the horizontal field of view in
    /// radians. Screen coordinates are pixels from the top-left corner.
    /// </summary>
    public class FloView : Grid, IEasyToAnimate {

        public static readonly DependencyProperty CameraPositionProperty = FloUtils.RegisterAnimProp<FloView>(
            "CameraPosition", typeof(Point3D), (v, p) => v.CameraPosition = (Point3D)p);
        public static readonly DependencyProperty LookAtPointProperty = FloUtils.RegisterAnimProp<FloView>(
            "LookAtPoint", typeof(Point3D), (v, p) => v.LookAtPoint = (Point3D)p);
        public static readonly DependencyProperty ZoomFactorProperty = FloUtils.RegisterAnimProp<FloView>(
            "ZoomFactor", typeof(double), (v, z) => v.ZoomFactor = (float)(double)z);

        private const double NearPlane = 0.1;
        private const double FarPlane = 100000;
        private static readonly Vector3D UpDirection = new Vector3D(0, 1, 0);

        private Viewport3D viewport;
        private List<FloContainer> roots;
        private Point3D cameraPosition = new Point3D(0, 0, 15);
        private Point3D lookAtPoint;
        private float zoomFactor = 1;
        private bool usingOrthtoCamera = true;
        private bool cameraPending;
        private Color backgroundColor = Colors.White;
        private bool hookMouseEvents;
        private bool passMouseEventsToKids;
        private bool previewTransitions;
        private IFlo hitObject;
        private FloObj hoverObject;

        public FloView(ContentControl host) {
            roots = new List<FloContainer>();
            viewport = new Viewport3D();
            viewport.Children.Add(CreateLights());
            Children.Add(viewport);
            ClipToBounds = true;
            SetBackgroundColor(backgroundColor);
            UpdateCamera();
            SizeChanged += FloView_SizeChanged;
            CompositionTarget.Rendering += CompositionTarget_Rendering;
            host.Content = this;
        }

        /// <summary>
        /// Ambient light keeps faces turned to the camera near their own colour; a light from the
        /// upper right front shades the sides.
        /// </summary>
        private static ModelVisual3D CreateLights() {
            Model3DGroup group = new Model3DGroup();
            group.Children.Add(new AmbientLight(Color.FromRgb(160, 160, 160)));
            group.Children.Add(new DirectionalLight(Color.FromRgb(110, 110, 110), new Vector3D(-1, -2, -3)));
            ModelVisual3D lights = new ModelVisual3D();
            lights.Content = group;
            return lights;
        }

        /// <summary>
        /// The size in pixels the camera works with: before the first layout, while WPF gives 0,
        /// one pixel, so a chart given its data then lays out on finite values; the host's size
        /// change then lays it out again (VisFramework's SizeChanged, Visualization.OnResize).
        /// </summary>
        public new float Width {
            get { return (float)ViewWidth(); }
        }
        public new float Height {
            get { return (float)ViewHeight(); }
        }
        public Color BackgroundColor {
            get { return backgroundColor; }
            set { SetBackgroundColor(value); }
        }
        /// <summary>
        /// Only stored: the host passes the mouse events in (ProcessMouseMove, ProcessMouseDown,
        /// ProcessMouseUp, OnMouseClick, OnMouseDoubleClick).
        /// </summary>
        public bool HookMouseEvents {
            get { return hookMouseEvents; }
            set { hookMouseEvents = value; }
        }
        /// <summary>
        /// When set, the objects under the mouse get their mouse handlers called.
        /// </summary>
        public bool PassMouseEventsToKids {
            get { return passMouseEventsToKids; }
            set { passMouseEventsToKids = value; }
        }
        public bool PreviewTransitions {
            get { return previewTransitions; }
            set { previewTransitions = value; }
        }
        public bool UsingOrthtoCamera {
            get { return usingOrthtoCamera; }
            set { usingOrthtoCamera = value; UpdateCamera(); }
        }
        /// <summary>
        /// The object under the last mouse press, or null.
        /// </summary>
        public IFlo HitObject {
            get { return hitObject; }
        }
        /// <summary>
        /// The camera values are read at once (GetCamera..., WorldToScreen, ScreenToWorld); the
        /// WPF camera and the roots follow on the next frame, once however many changed before it.
        /// </summary>
        public Point3D CameraPosition {
            get { return cameraPosition; }
            set { cameraPosition = value; cameraPending = true; }
        }
        public Point3D LookAtPoint {
            get { return lookAtPoint; }
            set { lookAtPoint = value; cameraPending = true; }
        }
        public float ZoomFactor {
            get { return zoomFactor; }
            set { zoomFactor = value; cameraPending = true; }
        }

        private void SetBackgroundColor(Color value) {
            backgroundColor = value;
            Background = new SolidColorBrush(value);
        }

        /// <summary>
        /// The container becomes a root: its 3D node joins the viewport and its 2D Grid the
        /// overlay, with its origin at the centre of the view.
        /// </summary>
        public void AddToView(FloContainer container) {
            roots.Add(container);
            viewport.Children.Add(container.Contain3D);
            Children.Add(container.Contain2D);
            container.OnPrimaryViewChanged(this);
            container.RootContainer = true;
        }

        public void RemoveFromView(FloContainer container) {
            roots.Remove(container);
            viewport.Children.Remove(container.Contain3D);
            Children.Remove(container.Contain2D);
            container.RootContainer = false;
        }

        public FloTile CreateTile(Brush brush) {
            FloTile tile = new FloTile(this);
            tile.ApplyTexture(brush, false);
            return tile;
        }

        public FloTile CreateTile(float ax, float ay, float az, Color col) {
            return new FloTile(this, ax, ay, az, col);
        }

        public FloBox CreateBox(float ax, float ay, float az, Color col) {
            return new FloBox(this, ax, ay, az, col);
        }

        private double ViewWidth() {
            return Math.Max(ActualWidth, 1);
        }

        private double ViewHeight() {
            return Math.Max(ActualHeight, 1);
        }

        /// <summary>
        /// Where the WPF camera stands. An orthographic picture does not change with the distance
        /// along the look direction, so that camera stands half its far plane back from
        /// CameraPosition and takes in the scene on both sides of that point.
        /// </summary>
        private Point3D CameraEye() {
            if (!usingOrthtoCamera) {
                return cameraPosition;
            }
            Vector3D look = lookAtPoint - cameraPosition;
            look.Normalize();
            return cameraPosition - look * (FarPlane / 2);
        }

        /// <summary>
        /// Rebuilds the WPF camera from the camera values, and tells the roots, whose flat objects
        /// follow the projection.
        /// </summary>
        private void UpdateCamera() {
            Vector3D look = lookAtPoint - cameraPosition;
            ProjectionCamera camera;
            if (usingOrthtoCamera) {
                camera = new OrthographicCamera(CameraEye(), look, UpDirection, ViewWidth() / zoomFactor);
            } else {
                camera = new PerspectiveCamera(cameraPosition, look, UpDirection, FloUtils.ToDegrees(zoomFactor));
            }
            camera.NearPlaneDistance = NearPlane;
            camera.FarPlaneDistance = FarPlane;
            viewport.Camera = camera;
            foreach (FloContainer root in roots) {
                root.OnContainerChange(ContainerChange.Camera);
            }
        }

        /// <summary>
        /// World to camera space, where the camera looks down -z with y up.
        /// </summary>
        public Matrix3D GetCameraView() {
            Vector3D zAxis = cameraPosition - lookAtPoint;
            zAxis.Normalize();
            Vector3D xAxis = Vector3D.CrossProduct(UpDirection, zAxis);
            xAxis.Normalize();
            Vector3D yAxis = Vector3D.CrossProduct(zAxis, xAxis);
            Vector3D pos = (Vector3D)CameraEye();
            return new Matrix3D(
                xAxis.X, yAxis.X, zAxis.X, 0,
                xAxis.Y, yAxis.Y, zAxis.Y, 0,
                xAxis.Z, yAxis.Z, zAxis.Z, 0,
                -Vector3D.DotProduct(xAxis, pos), -Vector3D.DotProduct(yAxis, pos), -Vector3D.DotProduct(zAxis, pos), 1);
        }

        /// <summary>
        /// Camera space to normalized device coordinates: x and y from -1 to 1, z from 0 at the
        /// near plane to 1 at the far plane, as the WPF cameras project.
        /// </summary>
        public Matrix3D GetCameraProjection() {
            double aspectRatio = ViewWidth() / ViewHeight();
            if (usingOrthtoCamera) {
                double width = ViewWidth() / zoomFactor;
                double height = width / aspectRatio;
                double depth = NearPlane - FarPlane;
                return new Matrix3D(
                    2 / width, 0, 0, 0,
                    0, 2 / height, 0, 0,
                    0, 0, 1 / depth, 0,
                    0, 0, NearPlane / depth, 1);
            }
            double xScale = 1 / Math.Tan(zoomFactor / 2);
            double zScale = FarPlane / (NearPlane - FarPlane);
            return new Matrix3D(
                xScale, 0, 0, 0,
                0, aspectRatio * xScale, 0, 0,
                0, 0, zScale, -1,
                0, 0, NearPlane * zScale, 0);
        }

        /// <summary>
        /// World to screen: pixels from the top-left corner, y down, with the device depth as z.
        /// </summary>
        public Matrix3D GetCameraTransform() {
            double w = ViewWidth();
            double h = ViewHeight();
            Matrix3D toPixels = new Matrix3D(
                w / 2, 0, 0, 0,
                0, -h / 2, 0, 0,
                0, 0, 1, 0,
                w / 2, h / 2, 0, 1);
            Matrix3D m = GetCameraView();
            m.Append(GetCameraProjection());
            m.Append(toPixels);
            return m;
        }

        public Point3D WorldToScreen(Point3D pt) {
            return GetCameraTransform().Transform(pt);
        }

        /// <summary>
        /// The world point seen at the screen point's pixel that lies in the plane z = pt.Z; for
        /// a ray along that plane, the point on the near plane.
        /// </summary>
        public Point3D ScreenToWorld(Point3D pt) {
            Matrix3D m = GetCameraTransform();
            m.Invert();
            Point3D near = m.Transform(new Point3D(pt.X, pt.Y, 0));
            Point3D far = m.Transform(new Point3D(pt.X, pt.Y, 1));
            double dz = far.Z - near.Z;
            if (dz == 0) {
                return near;
            }
            return near + (far - near) * ((pt.Z - near.Z) / dz);
        }

        /// <summary>
        /// The frontmost object at the point that takes part in hit testing: a flat object in the
        /// overlay first, then the nearest 3D object.
        /// </summary>
        private FloObj HitTest(Point pt) {
            FloObj found = null;
            VisualTreeHelper.HitTest(this, null, result => {
                FloObj obj = FindFloObj(result.VisualHit);
                if (obj != null && obj.IsHitTestable()) {
                    found = obj;
                    return HitTestResultBehavior.Stop;
                }
                return HitTestResultBehavior.Continue;
            }, new PointHitTestParameters(pt));
            return found;
        }

        /// <summary>
        /// A 3D hit is the FloObj itself; a 2D hit is a flat object's element, or lies inside one,
        /// and the element's Tag names the object.
        /// </summary>
        private FloObj FindFloObj(DependencyObject hit) {
            while (hit != null && hit != this) {
                FloObj obj = hit as FloObj;
                if (obj != null) {
                    return obj;
                }
                FrameworkElement element = hit as FrameworkElement;
                if (element != null && element.Tag is FlatObj) {
                    return (FlatObj)element.Tag;
                }
                hit = VisualTreeHelper.GetParent(hit);
            }
            return null;
        }

        private static MouseButtonFlags GetFlags(MouseEventArgs e) {
            return e.LeftButton == MouseButtonState.Pressed ? MouseButtonFlags.Left : MouseButtonFlags.None;
        }

        private static MouseButtonFlags GetFlags(MouseButtonEventArgs e) {
            return e.ChangedButton == MouseButton.Left ? MouseButtonFlags.Left : MouseButtonFlags.None;
        }

        private void Call(FloMouseHandler handler, FloObj obj, MouseButtonFlags flags) {
            if (passMouseEventsToKids && handler != null) {
                handler(obj, flags);
            }
        }

        /// <summary>
        /// Tells the object the mouse left and the one it entered, then moves over the latter.
        /// </summary>
        public void ProcessMouseMove(MouseEventArgs e) {
            MouseButtonFlags flags = GetFlags(e);
            FloObj hit = HitTest(e.GetPosition(this));
            if (hit != hoverObject) {
                FloObj left = hoverObject;
                hoverObject = hit;
                if (left != null) {
                    Call(left.MouseExit, left, flags);
                }
                if (hit != null) {
                    Call(hit.MouseEnter, hit, flags);
                }
            }
            if (hit != null) {
                Call(hit.MouseMove, hit, flags);
            }
        }

        public void ProcessMouseDown(MouseButtonEventArgs e) {
            FloObj hit = HitTest(e.GetPosition(this));
            hitObject = hit;
            if (hit != null) {
                Call(hit.MouseDown, hit, GetFlags(e));
            }
        }

        /// <summary>
        /// The release goes to the object pressed, or to the one under the mouse when none was.
        /// </summary>
        public void ProcessMouseUp(MouseButtonEventArgs e) {
            FloObj obj = hitObject as FloObj;
            if (obj == null) {
                obj = HitTest(e.GetPosition(this));
            }
            if (obj != null) {
                Call(obj.MouseUp, obj, GetFlags(e));
            }
        }

        public void OnMouseClick(MouseButtonEventArgs e) {
            FloObj hit = HitTest(e.GetPosition(this));
            if (hit != null) {
                Call(hit.SingleClick, hit, GetFlags(e));
            }
        }

        public void OnMouseDoubleClick(MouseButtonEventArgs e) {
            FloObj hit = HitTest(e.GetPosition(this));
            if (hit != null) {
                Call(hit.DoubleClick, hit, GetFlags(e));
            }
        }

        private void FloView_SizeChanged(object sender, SizeChangedEventArgs e) {
            UpdateCamera();
        }

        private void CompositionTarget_Rendering(object sender, EventArgs e) {
            if (cameraPending) {
                cameraPending = false;
                UpdateCamera();
            }
            foreach (FloContainer root in roots) {
                root.OnFrame();
            }
        }

        public AnimProp GetAnimProp(string propName, object value, double duration) {
            switch (propName) {
                case "CameraPosition":
                    return FloUtils.NewAnimProp(CameraPositionProperty, cameraPosition, value, duration);
                case "LookAtPoint":
                    return FloUtils.NewAnimProp(LookAtPointProperty, lookAtPoint, value, duration);
                case "ZoomFactor":
                    return FloUtils.NewAnimProp(ZoomFactorProperty, (double)zoomFactor, value, duration);
            }
            return null;
        }
    }
}
