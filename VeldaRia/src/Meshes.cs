/*
 * Builds a WPF MeshGeometry3D for a flat shape extruded between two depths, plus a 2D outline
 * usable for SVG output. The usual order: construct with fixed capacities, call a shape method
 * twice so points hold a back layer and a front layer, then FillTwoLayerMesh, then CreateMesh.
 * Each shape method appends two rows of slices + 1 points, and the rows are paired column by
 * column into quads. GetIndexOfPoint gives each (surface, point) pair its own vertex, so a point
 * shared by two faces gets separate normals. Arrays never grow, so exceeding a capacity throws.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Media.Media3D;
using System.Windows.Media;

namespace VeldaRia {
    class MeshMaker {
        /// <summary>
        /// Raw shape points in the order added; pCount is the next free slot.
        /// </summary>
        protected Point3D[] points;
        /// <summary>
        /// Allocated but never filled here, so new vertices copy a default (0, 0) that AddUvInfo
        /// later overwrites.
        /// </summary>
        protected Point[] uvs;
        /// <summary>
        /// Three entries per triangle, filled up to iCount; CreateMesh copies every slot of the
        /// array.
        /// </summary>
        protected Int16[] indexData;
        /// <summary>
        /// Unique vertices up to vCount; a null entry marks the end for AddUvInfo and CreateMesh.
        /// </summary>
        protected VertexData[] vertexData;
        protected Vector3D[] surfaceNormals;
        /// <summary>
        /// Maps (surfaceNumber &lt;&lt; 16 | pointNum) to a vertexData index, so a point is shared
        /// within one surface but repeated across surfaces.
        /// </summary>
        protected Hashtable htIndexes;
        /// <summary>
        /// Outline polygon points, separate from the mesh points; svgCount is the next free slot.
        /// </summary>
        protected Vector[] svgPoints;
        protected int pCount, vCount, iCount, svgCount, surfaceNumber;

        /// <summary>
        /// For FillTwoLayerMesh with slices 2 there are 10 quads, so numIndicies must be at least
        /// 60; numSurfaces must be at least 6.
        /// </summary>
        public MeshMaker (int numPoints, int numIndicies, int numSurfaces) {
            this.points = new Point3D[numPoints];
            this.uvs = new Point[numPoints];
            this.vertexData = new VertexData[numIndicies];
            this.indexData = new Int16[numIndicies];
            this.surfaceNormals = new Vector3D[numSurfaces];
            this.svgPoints = new System.Windows.Vector[numPoints];
            this.htIndexes = new Hashtable();
            this.pCount = 0;
            this.vCount = 0;
            this.iCount = 0;
            this.svgCount = 0;
        }

        /// <summary>
        /// Every later FillVertices call uses this surface's number and normal until it is changed.
        /// </summary>
        public void SetSurfaceInfo (int surfaceNum, Vector3D normal) {
            this.surfaceNumber = surfaceNum;
            this.surfaceNormals[surfaceNumber] = normal;
        }

        public Int16[] GetIndexData () {
            return this.indexData;
        }


        public void AddSVGPoint (float x, float y) {
            this.svgPoints[svgCount++] = new Vector(x, y);
        }
        /// <summary>
        /// Returns a copy trimmed to the points actually added.
        /// </summary>
        public System.Windows.Vector[] GetSVGPoints() { 
        
            System.Windows.Vector[] result = new System.Windows.Vector[this.svgCount];
            for (int i = 0; i < svgCount; i++)
                result[i] = svgPoints[i];
            return result;
        }

        public void AddPoint(double x, double y, double z) {
            AddPoint(new Point3D(x, y, z));
        }

        public void AddPoint (Point3D pt) {
            this.points[pCount++] = pt;
        }

        /// <summary>
        /// Adds the top row (y = yMin + h) and then the bottom row. Each row's x values are evenly
        /// spaced, so xMin 0, w 10 and slices 2 give 0, 5 and 10. The outline is the four corners.
        /// </summary>
        public void AddRectangle (float xMin, float yMin, float w, float h, float z, int slices) {

            float[] yArr = { yMin + h, yMin } ;
            foreach (float y in yArr) {
                for (int i = 0; i <= slices; ++i) {
                    float x = xMin + (i * w / slices);
                    AddPoint(x, y, z);
                }
            }

            AddSVGPoint(xMin, yMin);
            AddSVGPoint(xMin + w, yMin);
            AddSVGPoint(xMin + w, yMin + h);
            AddSVGPoint(xMin, yMin + h);

        }

        /// <summary>
        /// A half cylinder: the angle sweeps from 0 to -π, so x runs left to right while depth
        /// -radiusD·sin(angle) bulges toward +z. The z argument is the bulge depth, not a plane.
        /// With slices 2 the points are x = -r, 0, +r at depth 0, radiusD and about 0. The outline
        /// stays a flat rectangle.
        /// </summary>
        public void AddCylinder(float xMin, float yMin, float w, float h, float z, int slices) {

            float radiusW = w / 2;
            float radiusD = z;
            float xCenter = xMin + radiusW;
            float zCenter = 0;
            float[] yArr = { yMin + h, yMin };
            foreach (float y in yArr) {
                for (int i = 0; i <= slices; ++i) {
                    float angle = (float)((-1 * i * Math.PI) / slices);
                    float newX = -radiusW * (float)Math.Cos(angle);
                    z = -radiusD * (float)Math.Sin(angle);
                    AddPoint(xCenter + newX, y, zCenter + z);
                }
            }

            AddSVGPoint(xMin, yMin);
            AddSVGPoint(xMin + w, yMin);
            AddSVGPoint(xMin + w, yMin + h);
            AddSVGPoint(xMin, yMin + h);
        }

        /// <summary>
        /// The first row has yDir -1, which gives y ≥ yCenter because sin is not positive over the
        /// sweep; the second row mirrors it to the other side. With xMin = yMin = 0, w = h = 2 and
        /// slices 2, the rows are (0,1),(1,2),(2,1) and (0,1),(1,0),(2,1).
        /// </summary>
        public void AddEllipse(float xMin, float yMin, float w, float h, float z, int slices) {

            float radiusX = w / 2;
            float radiusY = h / 2;
            float xCenter = xMin + radiusX;
            float yCenter = yMin + radiusY;
            for (int yDir = -1; yDir <= 1; yDir += 2) {
                for (int i = 0; i <= slices; ++i) {
                    float angle = (float)((-1 * i * Math.PI) / slices);
                    float x = -radiusX * (float)Math.Cos(angle);
                    float y = yDir * radiusY * (float)Math.Sin(angle);
                    AddPoint(xCenter + x, yCenter + y, z);
                    AddSVGPoint(xCenter + x, yCenter + y);
                }
            }
        }

        /// <summary>
        /// Sweeps from +angle/2 to -angle/2 degrees over a unit-diameter circle whose centre sits
        /// offset along y. The inner row is scaled by tight·scale and the outer by scale, and the
        /// scale also multiplies the offset. With angle 90 and slices 2, the sample angles are 45,
        /// 0 and -45 degrees.
        /// </summary>
        public void AddWedge(float angle, float scale, float offset, float tight, float z, int slices) {

            float startDegrees = angle / 2;
            float offScaled = offset * scale;
            float[] rowScales = { tight * scale, scale };
            foreach (float rowScale in rowScales) {
                // A zero-scale row collapses to the origin, so the outline gets that single point
                // instead of repeats.
                if (rowScale == 0) AddSVGPoint(0, 0);
                for (int i = 0; i <= slices; ++i) {
                    float degrees = startDegrees + (-i * angle / slices);
                    float radians = (float)(degrees * Math.PI / 180);

                    float x = -(float)Math.Sin(radians) / 2;
                    float y = offset - (float)Math.Cos(radians) / 2;
                    x *= rowScale; y *= rowScale;
                    // Clamps the centre sample, where x is exactly 0, so it never lies beyond the
                    // scaled offset.
                    if (x == 0 && y > offScaled)
                        y = offScaled;
                    AddPoint(x, y, z);
                    if (rowScale != 0)
                        AddSVGPoint(x, y);
                }
            }

        }

        /// <summary>
        /// A band of vertical thickness lineWidth. The first row starts at y1 + lineWidth and the
        /// second at y1, and each runs from x1 to x2 while rising by dy. For (0,0) to (10,5) with
        /// width 1 and slices 1, the rows are (0,1),(10,6) and (0,0),(10,5).
        /// </summary>
        public void AddLine (float x1, float y1, float x2, float y2, float lineWidth, float z, int slices) {
            float[] vertexes;

            vertexes = new float[] { y1 + lineWidth, y1 };
            float dx = x2 - x1;
            float dy = y2 - y1;
            foreach (float vertex in vertexes) { 
                for(int i = 0; i <= slices; ++i) {
                    var xPos = x2 - dx * (slices - i) / slices;
                    var yPos = vertex + dy * i / slices ;
                    AddPoint(xPos, yPos, z); 
                }
            }

            AddSVGPoint(x1, y1);
            AddSVGPoint(x2, y2);
            AddSVGPoint(x2, y2 + lineWidth);
            AddSVGPoint(x1, y1 + lineWidth);

        }

        /// <summary>
        /// A quad whose left edge is fixed at x1. The right end of the top row (y1 + h) shifts by
        /// offset2 and that of the bottom row by offset1, each spread linearly across the slices.
        /// </summary>
        public void AddArea(float x1, float y1, float w, float h, float offset1, float offset2, float z, int slices) {
            float[] vertexes;
            float[] dys;
            vertexes = new float[] { y1 + h, y1 };
            dys = new float[] { offset2, offset1 };
            for (int v = 0; v < 2; v++) {
                float vertex = vertexes[v];
                for (int i = 0; i <= slices; ++i) {
                    var xPos = x1 + w - (slices - i) * w / slices;
                    var yPos = vertex + i * dys[v] / slices;
                    AddPoint(xPos, yPos, z);
                }
            }

            AddSVGPoint(x1, y1);
            AddSVGPoint(x1 + w, y1 + offset1);
            AddSVGPoint(x1 + w, y1 + h + offset2);
            AddSVGPoint(x1, y1 + h);

        }

        /// <summary>
        /// A plus sign: xs gives four x breakpoints and yMs the half-heights of left arm, centre
        /// column and right arm. The first two segments get slices / 3 points each and the last
        /// gets the rest, so each row still has slices + 1 points. With slices 6, the segments get
        /// 2, 2 and 3 points. Points repeat at segment joins with different y, which forms the
        /// vertical steps. The outline has 12 corners.
        /// </summary>
        public void AddCross(float cx, float cy, float rx, float ry, float w, float z, int slices) {
            float[] xs;
            float[] yMs;
            xs = new float[] { cx - rx, cx - w / 2.0f, cx + w / 2.0f, cx + rx };
            yMs = new float[] { w / 2.0f, ry, w / 2.0f };
            for (int yDir = 1; yDir >= -1; yDir -= 2) {
                int seg = slices / 3 - 1;
                for (int i = 0; i <= 2; ++i) {
                    for (int j = 0; j <= seg; ++j) {
                        float x = xs[i] + ((xs[i + 1] - xs[i]) * (j / (float)seg));
                        float y = cy + yDir * yMs[i];
                        AddPoint(x, y, z);
                    }
                    if (i == 1)
                        seg = seg + 1 + slices % 3;
                }
            }
            this.AddSVGPoint(cx - rx, cy + w / 2);
            this.AddSVGPoint(cx - w / 2, cy + w / 2);
            this.AddSVGPoint(cx - w / 2, cy + ry);
            this.AddSVGPoint(cx + w / 2, cy + ry);
            this.AddSVGPoint(cx + w / 2, cy + w / 2);
            this.AddSVGPoint(cx + rx, cy + w / 2);
            this.AddSVGPoint(cx + rx, cy - w / 2);
            this.AddSVGPoint(cx + w / 2, cy - w / 2);
            this.AddSVGPoint(cx + w / 2, cy - ry);
            this.AddSVGPoint(cx - w / 2, cy - ry);
            this.AddSVGPoint(cx - w / 2, cy - w / 2);
            this.AddSVGPoint(cx - rx, cy - w / 2);
        }

        /// <summary>
        /// Builds a cross and then turns only the points and outline points just added by 90° about
        /// (cx, cy). Matrix3D appends each operation: move the centre to the origin, rotate, move
        /// back. Only X and Y are written back, so z is kept.
        /// </summary>
        public void AddX(float cx, float cy, float rx, float ry, float w, float z, int slices) {

            Matrix3D matrix = Matrix3D.Identity;
            matrix.Translate(new Vector3D(-cx, -cy, 0));
            matrix.Rotate(new Quaternion(new Vector3D(0,0,1), 90.0));
            matrix.Translate(new Vector3D(cx, cy, 0));

            Vector vector = new Vector();

            int startP = this.pCount;
            int startSVG = this.svgCount;
            this.AddCross(cx, cy, rx, ry, w, z, slices);
            int endSVG = this.svgCount;
            for (int i = startP; i < this.pCount; ++i) {
                vector.X = this.points[i].X;
                vector.Y = this.points[i].Y;
                Point3D pt3D = new Point3D(vector.X, vector.Y, 0);
                pt3D = matrix.Transform(pt3D);
                this.points[i].X = pt3D.X;
                this.points[i].Y = pt3D.Y;
            }
            for (int i = startSVG; i < endSVG; ++i) {
                vector.X = this.svgPoints[i].X;
                vector.Y = this.svgPoints[i].Y;
                Point3D pt3D = new Point3D(vector.X, vector.Y, 0);
                pt3D = matrix.Transform(pt3D);
                this.svgPoints[i].X = pt3D.X;
                this.svgPoints[i].Y = pt3D.Y;
            }
        }

        /// <summary>
        /// Both rows start at the apex (cx, topY) and end at a base corner at topY + h, the first
        /// row on the left and the second on the right. With cx 0, cy 0, w 4, h 4 and slices 2, the
        /// first row is (0,-2),(-1,0),(-2,2).
        /// </summary>
        public void AddDownTriangle(float cx, float cy, float w, float h, float z, int slices) {

            float topY = cy - h / 2;
            float halfW = w / 2;
            for (int yDir = -1; yDir <= 1; yDir += 2) {
                for (int i = 0; i <= slices; ++i) {
                    float dx = cx + yDir * (i * halfW) / slices;
                    float dy = topY + i * h / slices;
                    AddPoint(dx, dy, z);
                }
            }
            float minX = cx - w / 2;

            AddSVGPoint(minX, topY + h);
            AddSVGPoint(minX + w, topY + h);
            AddSVGPoint(cx, topY);
        }

        /// <summary>
        /// The mirror of AddDownTriangle: the rows start at the wide end, y = topY, and narrow to
        /// cx at topY + h.
        /// </summary>
        public void AddUpTriangle(float cx, float cy, float w, float h, float z, int slices) {

            float topY = cy - h / 2;
            float halfW = w / 2;
            for (int yDir = -1; yDir <= 1; yDir += 2) {
                for (int i = 0; i <= slices; ++i) {
                    float dx = cx + yDir * ((slices - i) * halfW) / slices;
                    float dy = topY + i * h / slices;
                    AddPoint(dx, dy, z);
                }
            }
            float minX = cx - w / 2;

            AddSVGPoint(minX, topY);
            AddSVGPoint(minX + w, topY);
            AddSVGPoint(cx, topY + h);
        }

        /// <summary>
        /// Needs at least one vertex, so FillVertices must run before CreateMesh. Maps the vertex
        /// bounding box onto 0..1 and flips v so that larger y gives smaller v; with minX 0 and
        /// maxX 10, x = 5 gets u = 0.5.
        /// </summary>
        private void AddUvInfo () {

            VertexData firstVertex = this.vertexData[0];
            double minX = firstVertex.pos.X;
            double maxX = firstVertex.pos.X;
            double minY = firstVertex.pos.Y;
            double maxY = firstVertex.pos.Y;
            foreach (VertexData vertex in vertexData) {
                if (vertex == null)
                    break;
                Point3D pos = vertex.pos;
                if (pos.X < minX) { minX = pos.X; }
                if (pos.X > maxX) { maxX = pos.X; }
                if (pos.Y < minY) { minY = pos.Y; }
                if (pos.Y > maxY) { maxY = pos.Y; }
            }

            double w = maxX - minX;
            double h = maxY - minY;
            foreach (VertexData vertex in vertexData) {
                if (vertex == null)
                    return;
                Point3D pos = vertex.pos;
                vertex.uv = new Point((pos.X - minX) / w, 1 - (pos.Y - minY) / h);
            }
        }
        /// <summary>
        /// UVs are computed from final vertex positions first; positions, normals and UVs are then
        /// copied in step up to the first empty slot.
        /// </summary>
        public MeshGeometry3D CreateMesh () {
            MeshGeometry3D mesh = new MeshGeometry3D();

            AddUvInfo();

            foreach (VertexData vertex in this.vertexData) {
                if (vertex == null) {
                    break;
                }
                mesh.Positions.Add(vertex.pos);
                mesh.Normals.Add(vertex.normal);
                mesh.TextureCoordinates.Add(vertex.uv);
            }
            foreach (Int16 index in this.indexData) {
                mesh.TriangleIndices.Add(index);
            }
            return mesh;
        }

        /// <summary>
        /// Both rows start at the apex (minX, cy) and widen along x to the base at minX + h. Here w
        /// is the base's extent in y and h the extent in x.
        /// </summary>
        public void AddLeftTriangle (float cx, float cy, float w, float h, float z, int slices) {
            float minX = cx - h / 2;
            for (int yDir = 1; yDir >= -1; yDir -= 2) {
                for (int i = 0; i <= slices; ++i) {
                    float dx = minX + i * h / slices;
                    float dy = cy + yDir * ((i * w / 2) / slices);
                    AddPoint(dx, dy, z);
                }
            }
            float topY = cy - w / 2;
            AddSVGPoint(minX, cy);
            AddSVGPoint(minX + h, topY);
            AddSVGPoint(minX + h, topY + w);
        }
        /// <summary>
        /// The apex is at (minX + h, cy) and the rows widen leftward to the base at minX; the row
        /// with yDir -1 comes first.
        /// </summary>
        public void AddRightTriangle(float cx, float cy, float w, float h, float z, int slices) {
            float minX = cx - h / 2;

            for (int yDir = -1; yDir <= 1; yDir += 2) {
                for (int i = 0; i <= slices; ++i) {
                    float dx = minX + (slices - i) * h / slices;
                    float dy = cy + yDir * ((i * w / 2) / slices);
                    AddPoint(dx, dy, z);
                }
            }
            float topY = cy - w / 2;
            AddSVGPoint(minX, topY);
            AddSVGPoint(minX, topY + w);
            AddSVGPoint(minX + h, cy);
        }

        /// <summary>
        /// k rises linearly from 0 to 1 at midS and falls back, so slices 4 gives 0, 0.5, 1, 0.5,
        /// 0. midS uses integer division, so with odd slices the peak sits left of centre and the
        /// last point clamps to 0.
        /// </summary>
        public void AddDiamond (float cx, float cy, float rx, float ry, float z, int slices) {
            float minX = cx - rx;
            float tW = 2 * rx;
            float midS = slices / 2;
            for (int yDir = 1; yDir >= -1; yDir -= 2) {
                for (int i = 0; i <= slices; ++i) {
                    float k = (float)(1 - Math.Min(1, Math.Abs(i - midS) / midS));
                    float dx = minX + i * tW / slices;
                    float dy = cy + yDir * (k * ry);
                    AddPoint(dx, dy, z);
                }
            }
            float topY = cy - ry;
            float h = 2 * ry;
            AddSVGPoint(cx, topY);
            AddSVGPoint(minX + tW, cy);
            AddSVGPoint(cx, topY + h);
            AddSVGPoint(minX, cy);
        }

        /// <summary>
        /// Surface 2 and point 5 give the key 0x20005. On first use the vertex takes the point's
        /// position and the current surface normal. The Int16 result caps the vertex count at
        /// 32767.
        /// </summary>
        private Int16 GetIndexOfPoint(int pointNum) {

            int key = (surfaceNumber << 16) | pointNum;
            Object o = htIndexes[key];
            int indexOfVertexData;
            if (o == null) {
                indexOfVertexData = this.vCount++;
                VertexData vertex = new VertexData();
                this.vertexData[indexOfVertexData] = vertex;

                vertexData[indexOfVertexData].pos = points[pointNum];
                vertexData[indexOfVertexData].normal = surfaceNormals[surfaceNumber];
                vertexData[indexOfVertexData].uv = uvs[pointNum];
                this.htIndexes[key] = indexOfVertexData;
            } else {
                indexOfVertexData = (int)o;
            }
            return (Int16)indexOfVertexData;
        }
        /// <summary>
        /// reverse swaps the last two indices, which flips the winding and so which side WPF treats
        /// as the front face.
        /// </summary>
        public void FillVertices (int i1, int i2, int i3, bool reverse) {
            Int16 v1 = GetIndexOfPoint(i1);
            Int16 v2 = GetIndexOfPoint(i2);
            Int16 v3 = GetIndexOfPoint(i3);
            if (reverse) {
                this.indexData[this.iCount++] = v1;
                this.indexData[this.iCount++] = v3;
                this.indexData[this.iCount++] = v2;
            } else {

                this.indexData[this.iCount++] = v1;
                this.indexData[this.iCount++] = v2;
                this.indexData[this.iCount++] = v3;
            }
        }

        /// <summary>
        /// i1 and i2 are neighbours in one row, and i3 and i4 are the matching points in the paired
        /// row. The quad splits into (i1, i2, i4) and (i1, i4, i3).
        /// </summary>
        public void FillRect (int i1, int i2, int i3, int i4, bool reverse) {
            this.FillVertices(i1, i2, i4, reverse);
            this.FillVertices(i1, i4, i3, reverse);
        }

        /// <summary>
        /// Expects two layers of faceSize = 2 × (slices + 1) points: the back (lower z) at 0, the
        /// front at faceSize. The front layer uses reversed winding, and the later surfaces close
        /// the left end, right end, top row and bottom row.
        /// </summary>
        public void FillTwoLayerMesh ( int slices) {
            // slice2offset is the row length and faceSize the points per layer; with slices 2, the
            // back layer is 0–5 and the front layer 6–11.
            int slice1offset = slices;
            int slice2offset = slices + 1;
            int faceSize = 2 * slice2offset;
            bool reverse = false;

            this.SetSurfaceInfo(0, new Vector3D(0, 0, -1));
            // Runs exactly twice: first the back face with normal -Z, then the front face,
            // reversed and with normal +Z.
            for (int lastPos = 0; lastPos <= faceSize; lastPos += faceSize) {
                for (Int16 i = 0; i < slices; i++) {
                    this.FillRect(i + lastPos, i + 1 + lastPos, i + slice2offset + lastPos, i + slice2offset + 1 + lastPos, reverse);

                }
                reverse = true;
                this.SetSurfaceInfo(1, new Vector3D(0, 0, 1));
            }

            // The left end joins the first column of both rows in both layers.
            this.SetSurfaceInfo(2, new Vector3D(-1, 0, 0));
            this.FillRect(0, slice2offset, faceSize, faceSize + slice2offset, false);

            this.SetSurfaceInfo(3, new Vector3D(1, 0, 0));
            // The right end uses the last column, slice1offset, and reversed winding to face +X.
            this.FillRect(slice1offset, slice1offset + slice2offset, faceSize + slice1offset, faceSize + slice1offset + slice2offset, true);

            // The first row of each shape is the larger-y row, so its strip between the layers
            // faces +Y.
            this.SetSurfaceInfo(4, new Vector3D(0, 1, 0));
            for (Int16 i = 0; i < slices; i++) {
                this.FillRect(i, i + 1, faceSize + i, faceSize + i + 1, true);
            }

            // The second row's strip faces -Y.
            this.SetSurfaceInfo(5, new Vector3D(0, -1, 0));
            for (Int16 i = 0; i < slices; i++) {
                this.FillRect(slice2offset + i, slice2offset + i + 1, faceSize + slice2offset + i, faceSize + slice2offset + i + 1, false);
            }

        }

    }

    /// <summary>
    /// A class, not a struct, so unused array slots stay null and AddUvInfo can set uv in place.
    /// </summary>
    class VertexData {
        public Point3D pos;
        public Vector3D normal;
        public Point uv;

        public VertexData () { }
    }

}
