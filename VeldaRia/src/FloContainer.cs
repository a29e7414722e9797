/*
 * Keeps a node of a scene tree that holds IFlo children and mirrors them into two parallel visual
 * trees. The first is the container's own 3D visual children, since Contain3D returns the
 * container itself, and they are kept sorted by Z. The second is a 2D Grid holding FlatObj
 * controls and nested containers' grids. Add and Remove keep the logical list and both trees in
 * step, set the parent link and push ContainerChange flags through the whole affected subtree.
 * Alpha, visibility, scale, position and rotation changes flow down to children and into the
 * grid's opacity, visibility and render transform. WriteSVG emits the subtree as nested SVG
 * groups.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;
using System.ComponentModel;

namespace VeldaRia {
    public class FloContainer : FloTile {

        /// <summary>
        /// When false the container draws no geometry of its own: SetDrawSelf clears
        /// GeoContent.Geometry and BuildMaterial does nothing.
        /// </summary>
        protected bool drawSelf = false;
        protected bool intersectChildren = false;
        /// <summary>
        /// When true, Rebuild2DTransform shifts the 2D grid so its origin sits at the centre of the
        /// primary view.
        /// </summary>
        protected bool rootContainer = false;
        /// <summary>
        /// Logical children in insertion order; this differs from the 3D visual children, which are
        /// depth sorted and hold no FlatObj.
        /// </summary>
        protected List<IFlo> children;
        /// <summary>
        /// Holds the controls of FlatObj children and the grids of nested containers; its Tag
        /// points back to this container.
        /// </summary>
        protected Grid contain2D;

        [Category("3D Debugging")]
        public Grid Contain2D {
            get { return contain2D; }
        }
        [Category("3D Debugging")]
        public ModelVisual3D Contain3D {
            get { return this; }
        }
        [Category("3D Debugging")]
        public List<IFlo> Children {
            get { return children; }
        }

        [Category("3D Debugging")]
        public bool DrawSelf {
            get { return drawSelf; }
            set { SetDrawSelf(value); }
        }
        [Category("3D Debugging")]
        public bool RootContainer {
            get { return rootContainer; }
            set { SetRootContainer(value); }
        }
        [Category("3D Debugging")]
        public bool IntersectChildren {
            get { return intersectChildren; }
            set { SetIntersectChildren(value); }
        }

        /// <summary>
        /// The grid is pinned top-left so that any render transform offsets it from the view's
        /// top-left corner. SetDrawSelf(false) starts the container with no mesh of its own.
        /// </summary>
        public FloContainer(FloView view) : base(view) {
            contain2D = new Grid();
            contain2D.Name = "Container2D";
            contain2D.Tag = this;
            this.children = new List<IFlo>();

            Contain2D.HorizontalAlignment = HorizontalAlignment.Left;
            Contain2D.VerticalAlignment = VerticalAlignment.Top;
            this.SetDrawSelf(false);

        }

        protected override void BuildMaterial() {
            if (drawSelf) {
                base.BuildMaterial();
            }
        }

        /// <summary>
        /// A non-root container gets a zero translate, which replaces any centring it held while it
        /// was root.
        /// </summary>
        private void SetRootContainer(bool value) {
            rootContainer = value;
            if (!rootContainer) {
                contain2D.RenderTransform = new TranslateTransform();
            }
            this.Rebuild2DTransform();
        }

        /// <summary>
        /// Walks backwards so that removing each child keeps the indices of the ones still to visit
        /// valid. The child leaves the list before it is disposed.
        /// </summary>
        public override void Dispose() {
            for (int i = this.Children.Count - 1; i >= 0; i--) {
                IFlo flo = this.Children[i];
                this.Children.RemoveAt(i);
                flo.Dispose();
            }
            base.Dispose();
        }

        /// <summary>
        /// Only IFlo visuals in the 3D tree are told here; 2D controls take the change through the
        /// grid's opacity. Accumulated alpha runs 0 to 255, so 128 gives an opacity of about 0.502.
        /// </summary>
        protected override void OnAlphaChanged() {
            base.OnAlphaChanged();

            foreach (ModelVisual3D visual3D in Contain3D.Children) {
                if (visual3D is IFlo) {
                    IFlo flo = (IFlo)visual3D;
                    flo.OnContainerChange(ContainerChange.Alpha);
                }
            }
            byte accumAlpha = GetAccumAlpha();
            contain2D.Opacity = accumAlpha / 255.0;
        }
        /// <summary>
        /// Hidden, not Collapsed, so the grid keeps its layout space while invisible.
        /// </summary>
        protected override void OnVisibleChanged() {
            base.OnVisibleChanged();

            foreach (ModelVisual3D visual3D in Contain3D.Children) {
                if (visual3D is IFlo) {
                    IFlo flo = (IFlo)visual3D;
                    flo.OnContainerChange(ContainerChange.Visible);
                }
            }
            if (GetAccumVisible()) {
                contain2D.Visibility = Visibility.Visible;
            } else {
                contain2D.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Recursively multiplies the local transform by each ancestor's, local first, giving a
        /// local-to-root matrix in WPF's row-vector order.
        /// </summary>
        public Matrix3D GetAccumTransform() {
            Matrix3D matrix = Contain3D.Transform.Value;
            if (parent != null) {
                Matrix3D parentMatrix = parent.GetAccumTransform();
                matrix = Matrix3D.Multiply(matrix, parentMatrix);
            }
            return matrix;
        }
        protected override void OnPositionChanged() {
            base.OnPositionChanged();
            this.Rebuild2DTransform();
        }
        /// <summary>
        /// Children are told of the scale change before the 2D transform is rebuilt.
        /// </summary>
        protected override void OnScaleChanged() {
            base.OnScaleChanged();
            foreach (ModelVisual3D visual3D in Contain3D.Children) {
                if (visual3D is IFlo) {
                    IFlo flo = (IFlo)visual3D;
                    flo.OnContainerChange(ContainerChange.Scale);
                }
            }
            this.Rebuild2DTransform();
        }

        /// <summary>
        /// For a root container in an 800 by 600 view, the grid is translated by (400, 300). Each
        /// child is cast to FloObj, so every logical child must be one. Only FlatObj children get
        /// the Camera notice, because their 2D placement depends on this container.
        /// </summary>
        public void Rebuild2DTransform() {

            // For a root container we have to set a translate on the 2D content
            if (rootContainer) {

                // This translates the origin to the center
                contain2D.RenderTransform = new TranslateTransform(PrimaryView.ActualWidth / 2.0, PrimaryView.ActualHeight / 2.0);
            }


            // Tell all of our 2D visuals to update their transform matrix
            foreach (FloObj flo in this.Children) {
                if (flo is FlatObj) {
                    flo.OnContainerChange(ContainerChange.Camera);
                }
            }
        }

        protected override void OnZRotationChanged(double degrees) {
            base.OnZRotationChanged(degrees);

            Rebuild2DTransform();
        }

        public override void OnPrimaryViewChanged(FloView view) {
            base.OnPrimaryViewChanged(view);
        }

        private void SetIntersectChildren(bool value) {
            intersectChildren = value;
        }
        /// <summary>
        /// Turning drawing on builds mesh and material at once. Turning it off removes the geometry
        /// but leaves any material in place.
        /// </summary>
        private void SetDrawSelf(bool value) {
            this.drawSelf = value;
            if (drawSelf) {
                BuildMesh();
                BuildMaterial();
            } else {
                GeoContent.Geometry = null;
            }
        }

        /// <summary>
        /// Resize is forwarded to every logical child, 2D ones included.
        /// </summary>
        public override void OnResize() {
            base.OnResize();
            foreach (IFlo child in this.children) {
                child.OnResize();
            }

        }

        /// <summary>
        /// Compares only the immediate neighbours in the 3D list, so it assumes the rest of the
        /// list is already sorted. For Z values [1, 4, 3] with flo at index 1, the next Z of 3 is
        /// smaller, so flo is taken out and reinserted after the 3. A flo absent from the 3D list,
        /// such as a FlatObj, is left alone.
        /// </summary>
        public void ZOrderCheck(FloObj flo) {
            int i = Contain3D.Children.IndexOf(flo);
            if (i > -1) {
                bool needsUpdate = false;
                if (i > 0) {
                    FloObj flo0 = (FloObj)Contain3D.Children[i - 1];
                    if (flo0.Position.Z > flo.Position.Z) {
                        needsUpdate = true;
                    }
                }
                if (!needsUpdate && i + 1 < Contain3D.Children.Count) {
                    FloObj flo1 = (FloObj)Contain3D.Children[i + 1];
                    if (flo1.Position.Z < flo.Position.Z) {
                        needsUpdate = true;
                    }
                }
                if (needsUpdate) {
                    Contain3D.Children.RemoveAt(i);
                    AddSortedByDepth3D(flo);
                }
            }
        }

        /// <summary>
        /// Linear insert before the first child with a strictly greater Z, so equal depths go after
        /// the existing ones. Inserting 3 into [1, 3, 5] lands at index 2. Every 3D child must be a
        /// FloObj for the cast.
        /// </summary>
        private void AddSortedByDepth3D(FloObj flo) {

            double zDepth = flo.Position.Z;
            bool added = false;
            for (int i = 0; i < Contain3D.Children.Count; ++i) {
                FloObj t = (FloObj)Contain3D.Children[i];
                if (zDepth < t.Position.Z) {
                    Contain3D.Children.Insert(i, flo);
                    added = true;
                    break;
                }
            }
            if (!added) {
                Contain3D.Children.Add(flo);
            }
        }

        /// <summary>
        /// Frames are forwarded in logical order, and each child must be a FloObj.
        /// </summary>
        public override void OnFrame() {
            base.OnFrame();

            foreach (FloObj flo in Children) {
                flo.OnFrame();
            }
        }

        /// <summary>
        /// The Parent setter is cleared first to detach flo from any previous container before it
        /// is added here.
        /// </summary>
        public void Add(FloObj flo) {
            if (flo.Parent != null) {
                flo.Parent = null;
            }


            Children.Add(flo);
            if (flo is FloContainer) {
                FloContainer container = (FloContainer)flo;
                // A nested container joins both trees: itself among the depth-sorted 3D children
                // and its grid inside this grid.
                AddSortedByDepth3D(container.Contain3D as FloObj);
                contain2D.Children.Add(container.contain2D);
            } else if (flo is FlatObj) {
                // A FlatObj exists only in 2D, so only its control is added.
                FlatObj flatObj = (FlatObj)flo;
                contain2D.Children.Add(flatObj.Control);
            } else if (flo != null) {
                AddSortedByDepth3D(flo);
            } else {
                Debug.Assert(false);
            }

            // The parent is set only after the visuals are in place, so the All notice that
            // follows sees the new tree. The current primary view is then handed down.
            flo.Parent = this;
            this.NotifyContainerChange(flo, ContainerChange.All);
            if (PrimaryView != null) {
                flo.OnPrimaryViewChanged(this.PrimaryView);
            }
        }

        /// <summary>
        /// Depth-first, so a container is told before its own children.
        /// </summary>
        private void NotifyContainerChange(IFlo flo, ContainerChange flags) {
            flo.OnContainerChange(flags);

            if (flo is FloContainer) {
                FloContainer container = (FloContainer)flo;
                foreach (IFlo child in container.Children) {
                    NotifyContainerChange(child, flags);
                }
            }
        }

        /// <summary>
        /// Unlike Add, the parent link is cleared through SetParentDirect rather than the Parent
        /// setter. The subtree still gets an All notice, and a null view is passed only when this
        /// container has a view.
        /// </summary>
        public void Remove(IFlo flo) {
            Children.Remove(flo);
            flo.SetParentDirect(null);
            if (flo is FloContainer) {
                FloContainer container = (FloContainer)flo;
                this.Contain3D.Children.Remove(container.Contain3D);
                this.contain2D.Children.Remove(container.contain2D);
            } else if (flo is FlatObj) {
                FlatObj flatObj = (FlatObj)flo;
                this.contain2D.Children.Remove(flatObj.Control);
            } else if (flo is FloObj) {
                FloObj floObj = (FloObj)flo;
                Contain3D.Children.Remove(floObj);
            } else {
                Debug.Assert(false);
            }

            this.NotifyContainerChange(flo, ContainerChange.All);
            if (PrimaryView != null) {
                flo.OnPrimaryViewChanged(null);
            }
        }

        /// <summary>
        /// Only the Camera flag triggers work here: the 2D transform is rebuilt and the flags are
        /// forwarded to every child, which must each be a FloObj.
        /// </summary>
        public override void OnContainerChange(ContainerChange flags) {
            base.OnContainerChange(flags);

            if ((flags & ContainerChange.Camera) != 0) {
                this.Rebuild2DTransform();
                foreach (FloObj flo in this.Children) {
                    flo.OnContainerChange(flags);
                }
            }
        }


        /// <summary>
        /// A hidden or fully transparent container writes nothing, children included. Otherwise it
        /// opens a group that children are written into one indent level deeper.
        /// </summary>
        public override void WriteSVG(System.IO.StreamWriter sw, int indent) {

            if (!visible || alpha == 0) return;

            // Rotation is negated and written with no decimals. Position is written with two
            // decimals, in the invariant culture as SVG needs.
            string txt = NewIndentedString(indent) +  "<g transform=\"translate(" + position.X.ToString("f2", CultureInfo.InvariantCulture) + "," + position.Y.ToString("f2", CultureInfo.InvariantCulture) + ") rotate(" + (-GetZRotationDegrees()).ToString("f0", CultureInfo.InvariantCulture) + ")\">";
            sw.WriteLine(txt);
            indent++;
            foreach (FloObj child in children)
                child.WriteSVG(sw, indent);
            indent--;
            txt = NewIndentedString(indent) + "</g>";
            sw.WriteLine(txt);
        }
    }
    /// <summary>
    /// Lets any FrameworkElement serve as a FlatObj's control, so it can be added to a container's
    /// 2D grid.
    /// </summary>
    public class FlatElement : FlatObj {
        public FlatElement(FloView primaryView, FrameworkElement control) : base(primaryView) {
            this.Control = control;
        }

    }
}
