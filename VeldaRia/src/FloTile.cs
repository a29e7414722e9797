using System;
using System.Windows;
using System.Windows.Media;

namespace VeldaRia {
    /// <summary>
    /// A flat unit square centred on the origin in the z = 0 plane, drawn from both sides; its
    /// aspect gives its size.
    /// </summary>
    public class FloTile : FloObj {

        /// <summary>
        /// The material is built when the colour or texture is set (the constructor below,
        /// FloView.CreateTile(Brush)); a container builds one only to draw itself.
        /// </summary>
        public FloTile(FloView view) : base(view) {
            BuildMesh();
        }

        public FloTile(FloView view, float ax, float ay, float az, Color col) : this(view) {
            SetAspect(ax, ay, az);
            Color = col;
        }

        /// <summary>
        /// Both layers lie at z = 0, the first facing back and the second front.
        /// </summary>
        protected override void BuildMesh() {
            BuildUnitSquareMesh(0);
        }

        /// <summary>
        /// Two unit squares at -halfDepth and +halfDepth, closed by the sides.
        /// </summary>
        protected void BuildUnitSquareMesh(float halfDepth) {
            MeshMaker maker = NewMeshMaker(1);
            maker.AddRectangle(-0.5f, -0.5f, 1, 1, -halfDepth, 1);
            maker.AddRectangle(-0.5f, -0.5f, 1, 1, halfDepth, 1);
            FinishMesh(maker, 1);
        }

        /// <summary>
        /// Room for two layers of two rows of slices + 1 points, which FillTwoLayerMesh joins with
        /// 24 × slices + 12 indices over six surfaces.
        /// </summary>
        private protected static MeshMaker NewMeshMaker(int slices) {
            return new MeshMaker(4 * (slices + 1), 24 * slices + 12, 6);
        }

        /// <summary>
        /// Joins the two layers the maker holds into the mesh drawn, and keeps the first layer's
        /// outline for SVG (the second repeats it).
        /// </summary>
        private protected void FinishMesh(MeshMaker maker, int slices) {
            maker.FillTwoLayerMesh(slices);
            GeoContent.Geometry = maker.CreateMesh();
            Vector[] outline = maker.GetSVGPoints();
            svgPoints = new Vector[outline.Length / 2];
            Array.Copy(outline, svgPoints, svgPoints.Length);
        }
    }

    /// <summary>
    /// A unit cube centred on the origin; its aspect gives its size.
    /// </summary>
    public class FloBox : FloTile {

        public FloBox(FloView view, float ax, float ay, float az, Color col) : base(view, ax, ay, az, col) {
        }

        protected override void BuildMesh() {
            BuildUnitSquareMesh(0.5f);
        }
    }
}
