/*
 * Keeps a WPF FrameworkElement drawn where a scene object sits, following its position, scale, z
 * rotation, alpha and visibility. Position, rotation, scale, draw offset, container and resize
 * changes all lead to RebuildTransform. It builds one matrix and writes it into a MatrixTransform
 * that the control uses as its RenderTransform. Most handlers dereference control, so Control must
 * be assigned before they run.
 */
using System;

using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;
using System.Windows.Media.Animation;

using System.ComponentModel;

namespace VeldaRia {
  public class FlatObj:FloObj {

    protected FrameworkElement control;

    /// <summary>
    /// Created once in the constructor and given to the control by SetControl, so each rebuild
    /// changes its Matrix in place instead of replacing the control's RenderTransform.
    /// </summary>
    private MatrixTransform renderTransform;

    public FrameworkElement Control {
      get { return control; }
      set { SetControl(value); }
    }

    [Category("3D Debugging")]
    public Size ActualSize {
      get { return GetActualSize(); }
    }

    [Category("3D Debugging")]
    public double Left {
      get { return position.X; }
      set { SetLeft(value); }
    }

    [Category("3D Debugging")]
    public double Top {
      get { return position.Y; }
      set { SetTop(value); }
    }

    [Category("3D Debugging")]
    public double Width {
      get { return scale.X; }
      set { SetWidth(value); }
    }

    [Category("3D Debugging")]
    public double Height {
      get { return scale.Y; }
      set { SetHeight(value); }
    }

    public FlatObj(FloView view)
      : this(view, null) {
    }

    /// <summary>
    /// Uses the container's PrimaryView as the view; the first constructor passes a null container
    /// instead.
    /// </summary>
    public FlatObj(FloContainer container)
      : this(container.PrimaryView, container) {
    }

    public FlatObj(FloView view, FloContainer container)
      : base(view) {
      this.renderTransform = new MatrixTransform();
      SetParentDirect(container);
    }

    protected override void BuildMesh() {

    }

    private void SetDrawXAlign(HorizontalAlignment value) {
      drawXAlign = value;
      OnPositionChanged();
    }

    private void SetDrawYAlign(VerticalAlignment value) {
      drawYAlign = value;
      OnPositionChanged();
    }

    public void Measure() {
      // An infinite available size lets DesiredSize report the content's natural size, which the
      // size getters fall back on.
      Control.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
    }

    private double GetActualWidth() {
      double wid = control.ActualWidth;
      // ActualWidth stays 0 until the control has gone through layout, so the measured desired
      // width is used then.
      if (wid == 0) {
        Measure();
        wid = control.DesiredSize.Width;
      }
      return wid;
    }

    private double GetActualHeight() {
      double hgt = control.ActualHeight;
      if (hgt == 0) {
        Measure();
        hgt = control.DesiredSize.Height;
      }
      return hgt;
    }

    private Size GetActualSize() {
      return new Size(GetActualWidth(), GetActualHeight());
    }

    private Point GetScreenLocation() {
      // Reads only the translation part of the current render matrix.
      Matrix mat = control.RenderTransform.Value;
      return new Point(mat.OffsetX, mat.OffsetY);
    }

    private Size GetScreenSize() {
      return new Size(control.Width, control.Height);
    }

    /// <summary>
    /// Turns the alignment into a fraction of the control's width: Left gives 0, Right gives -1,
    /// anything else -0.5. With Right and a 200 px wide control, GetAccumTransform2D shifts by
    /// -200, so the right edge lands on the position.
    /// </summary>
    protected override void OnDrawXAlignChanged() {
      double x = -0.5;
      if (drawXAlign == HorizontalAlignment.Left) {
        x = 0;
      } else if (drawXAlign == HorizontalAlignment.Right) {
        x = -1;
      }
      SetDrawOffset(new Vector3D(x, drawOffset.Y, drawOffset.Z));
    }

    protected override void OnDrawYAlignChanged() {
      double y = -0.5;
      if (drawYAlign == VerticalAlignment.Top) {
        y = 0;
      } else if (drawYAlign == VerticalAlignment.Bottom) {
        y = -1;
      }
      SetDrawOffset(new Vector3D(drawOffset.X, y, drawOffset.Z));
    }

    /// <summary>
    /// Gets the accum transform, based on the entire heirarchy of
    /// preceeding transforms on parent objects and views.
    /// </summary>
    /// <returns>
    /// The accum transform 2D.
    /// </returns>
    private Matrix GetAccumTransform2D() {
      // A new Matrix3D is the identity, and each Translate, Scale and Rotate below is appended.
      // The alignment shift therefore applies first, then aspect, rotation, position, parent and
      // camera.
      Matrix3D comp = new Matrix3D();

      double wid = control.ActualWidth;
      double hgt = control.ActualHeight;
      if ((wid == 0) || (hgt == 0)) {
        control.Measure(
          new Size(double.PositiveInfinity, double.PositiveInfinity));
        wid = control.DesiredSize.Width;
        hgt = control.DesiredSize.Height;
      }

      // With drawOffset.X = -0.5 and a 100 px width, adjx is -50, centring the control on its
      // position.
      double adjx = drawOffset.X * wid;
      // The vertical shift is negated because RebuildTransform mirrors the control's y axis. With
      // Top (0), the control spans 0 to -hgt below the position; with Bottom (-1), the shift of
      // +hgt puts its bottom edge on the position.
      double adjy = -drawOffset.Y * hgt;
      comp.Translate(new Vector3D(adjx, adjy, 0));

      comp.Scale(this.aspect);
      // Turns about the z axis by zRotation, which this Quaternion constructor takes in degrees.
      comp.Rotate(
        new Quaternion(
          new Vector3D(0, 0, 1), zRotation));
      comp.Translate(this.position);
      if (parent != null) {
        // Multiplied after the local steps, so the parent's accumulated transform acts on the
        // already placed object.
        Matrix3D m = parent.GetAccumTransform();
        comp = Matrix3D.Multiply(comp, m);
      }
      comp = Matrix3D.Multiply(comp, PrimaryView.GetCameraTransform());

      FloView view = PrimaryView;
      double viewWidth = view.ActualWidth;
      double viewHeight = view.ActualHeight;
      // Subtracts half the view's actual width and height from the projected result.
      comp.Translate(new Vector3D(
        -viewWidth / 2, -viewHeight / 2, 0));

      return FloUtils.GetMat2DFromMat3D(comp);

    }

    protected override void OnRotationChanged() {
      OnPositionChanged();
    }

    private Point WorldToScreen(Point3D ptx) {
      FloView view = PrimaryView;
      Point pt = new Point();
      if (view != null) {
        ptx = view.WorldToScreen(ptx);
        pt = new Point(ptx.X, ptx.Y);
      }
      return pt;
    }

    protected override void OnAspectChanged() {
      base.OnAspectChanged();
      RebuildTransform();
    }

    private void RebuildTransform() {
      if (PrimaryView != null) {
        // GetAccumTransform2D reads PrimaryView without its own check, so it is only called behind
        // this guard.
        Matrix mt = GetAccumTransform2D();
        // Prepending mirrors the control's own y coordinates before the accumulated matrix
        // applies.
        mt.ScalePrepend(1, -1);
        renderTransform.Matrix = mt;
      }
    }

    protected override void OnAlphaChanged() {
      // alpha runs 0 to 255 and Opacity 0 to 1, so 128 becomes about 0.502; the opacity is written
      // only when it differs.
      double opacity = alpha / 255.0;
      if (control.Opacity != opacity) {
        control.Opacity = opacity;
      }
    }

    protected override void OnDrawOffsetChanged() {
      base.OnDrawOffsetChanged();
      RebuildTransform();
    }

    protected override void OnVisibleChanged() {
      base.OnVisibleChanged();
      if (visible) {
        control.Visibility = System.Windows.Visibility.Visible;
      } else {
        // Hidden keeps the element's layout space, unlike Collapsed.
        control.Visibility = System.Windows.Visibility.Hidden;
      }
    }

    private Size GetSize() {
      return new Size(control.Width, control.Height);
    }

    private void SetSize(Size value) {
      // scale holds the size in pixels, and OnScaleChanged copies it to the control's Width and
      // Height.
      scale.X = value.Width;
      scale.Y = value.Height;
      OnScaleChanged();
    }

    protected override void OnScaleChanged() {
      base.OnScaleChanged();
      // The new size changes the alignment shift in pixels, so the position is rebuilt afterwards.
      control.Width = scale.X;
      control.Height = scale.Y;
      OnPositionChanged();
    }

    private void SetWidth(double value) {
      scale.X = value;
      OnScaleChanged();
    }

    private void SetHeight(double value) {
      scale.Y = value;
      OnScaleChanged();
    }

    private void SetLocation(Point pt) {
      position = new Vector3D(pt.X, pt.Y, position.Z);
      OnPositionChanged();
    }

    private void SetControl(FrameworkElement value) {
      this.control = value;
      // Tag points back to this object. Left/Top alignment keeps layout from moving the control,
      // so the render transform alone places it.
      control.Tag = this;
      control.RenderTransform = this.renderTransform;
      control.HorizontalAlignment = HorizontalAlignment.Left;
      control.VerticalAlignment = VerticalAlignment.Top;
    }

    private void SetName(string value) {
      name = value;
    }

    private void SetLeft(double value) {
      position.X = value;
      OnPositionChanged();
    }

    private void SetTop(double value) {
      position.Y = value;
      OnPositionChanged();
    }

    protected override void OnPositionChanged() {
      RebuildTransform();
    }

    public override AnimProp GetAnimProp(
      string propName, object value, double duration) {
      AnimProp anim = null;
      TimeSpan tm = TimeSpan.FromSeconds(duration);
      if (anim == null) {
        // The result comes from the base implementation.
        anim = base.GetAnimProp(propName, value, duration);
      }
      return anim;
    }

    public override void OnContainerChange(ContainerChange flags) {
      bool chg = false;
      // Rotation, Offset and Camera changes in the container each rebuild the transform; other
      // flags are ignored.
      if ((flags & ContainerChange.Rotation) != 0) {
        chg = true;
      }
      if ((flags & ContainerChange.Offset) != 0) {
        chg = true;
      }
      if ((flags & ContainerChange.Camera) != 0) {
        chg = true;
      }
      if (chg) {
        OnPositionChanged();
      }
    }

    public override void OnResize() {
      // The half-view-size shift depends on the view's size, so a resize rebuilds the transform.
      OnPositionChanged();
    }

  }
}
