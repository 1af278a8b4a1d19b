/*
 * Builds a shaded sphere for Inventor client graphics from a point grid computed once per
 * CreateGraphics call. The points are rotated by Orientation and then split into a triangle fan
 * capping each pole and one triangle strip per band between neighbouring rings. Each primitive
 * gets its own coordinate set and normal set plus the shared colorSet. Normals are flat, one per
 * triangle from GetFaceNormal, rather than radial. SetTransformBehavior acts only on the fan and
 * strip primitives already in the group, so it affects only graphics made by an earlier
 * CreateGraphics.
 */
using AdiCtInventorCommon.Common;
using Inventor;

namespace UtilitiesPartModeler.Graphics
{
    class CaGraphicsObjectSphere : CaGraphicsObject
    {
        public CaGraphicsObjectSphere(CaGraphicsGroup group) : base(group)
        {
            // 16 goes through the overridden setter below and passes its multiple-of-4 rule.
            Segments = 16;
        }

        /// <summary>
        /// Read only when CreateGraphics runs, where it is passed to CalculateSpherePoints, so
        /// changing it later leaves existing primitives as they are.
        /// </summary>
        public double Radius { get; set; }

        public override int Segments
        {
            set
            {
                // Only multiples of 4 above 4 (8, 12, 16, ...) are kept; values such as 0, 4 or 6
                // are silently dropped and the previous count stays.
                if (value > 4 && value % 4 == 0)
                    base.Segments = value;
            }
        }

        /// <summary>
        /// Order matters. The points are built, then rotated by Orientation once, before any face
        /// reads them. The draw methods assume pts[0] is the top pole, then Segments-1 rings of
        /// Segments+1 points, with the bottom pole last.
        /// </summary>
        public override void CreateGraphics()
        {
            base.CreateGraphics();
            CaPoints pts = new CaPoints();
            CalculateSpherePoints(pts, Radius, Segments);
            pts *= Orientation;
            DrawTopFace(pts);
            DrawSphereBody(pts);
            DrawBottomFace(pts);
        }

        /// <summary>
        /// Each band joins ring i to ring i+1 as one triangle strip. That gives Segments-2 bands
        /// between Segments-1 rings.
        /// </summary>
        private void DrawSphereBody(CaPoints pts)
        {
            // The strip takes two points per column across Segments+1 columns, so the buffer holds
            // 6*(Segments+1) doubles: for Segments=16 that is 17 columns, 34 vertices and 102
            // doubles.
            int ncpseg = Segments + 1;
            int asz3 = (ncpseg << 2) + (ncpseg << 1);
            for (int i = 0, nsegs = Segments - 2; i < nsegs; i++)
            {
                double[] coords = new double[asz3];
                double[] norms = new double[asz3];
                // The +1 skips the top pole at index 0; for Segments=16, band 0 joins the rings
                // starting at 1 and 18, and the last band (i=13) ends on the ring starting at 239,
                // just before the bottom pole at 256.
                int basePt1 = i * ncpseg + 1;
                int basePt2 = basePt1 + ncpseg;
                int jc = -1, jn = -1;
                // Vertices alternate between the upper and lower ring in each column, which is the
                // order a triangle strip needs to form two triangles per column.
                for (int k = 0; k <= Segments; k++)
                {
                    CaPoint pt = pts[basePt1 + k];
                    coords[++jc] = pt.X;
                    coords[++jc] = pt.Y;
                    coords[++jc] = pt.Z;
                    pt = pts[basePt2 + k];
                    coords[++jc] = pt.X;
                    coords[++jc] = pt.Y;
                    coords[++jc] = pt.Z;
                }
                // Column k yields triangles (upper k, lower k, upper k+1) and (lower k, lower k+1,
                // upper k+1), whose flat normals fill 2*Segments of the 2*(Segments+1) normal
                // slots.
                for (int k = 0; k < Segments; k++)
                {
                    CaVector vec = GetFaceNormal(pts[k + basePt1], pts[k + basePt2], pts[k + 1 + basePt1]);
                    norms[++jn] = vec.X;
                    norms[++jn] = vec.Y;
                    norms[++jn] = vec.Z;
                    vec = GetFaceNormal(pts[k + basePt2], pts[k + 1 + basePt2], pts[k + 1 + basePt1]);
                    norms[++jn] = vec.X;
                    norms[++jn] = vec.Y;
                    norms[++jn] = vec.Z;
                }
                // The last column has no triangle ahead of it, so its two vertices reuse the first
                // triangle's normal, which brings norms to the same length as coords.
                norms[++jn] = norms[0]; norms[++jn] = norms[1]; norms[++jn] = norms[2];
                norms[++jn] = norms[0]; norms[++jn] = norms[1]; norms[++jn] = norms[2];

                GraphicsCoordinateSet coordSet = GraphicsContext.GetCoordinateSet();
                coordSet.PutCoordinates(ref coords);
                GraphicsNormalSet normSet = GraphicsContext.GetNormalSet();
                normSet.PutNormals(ref norms);
                TriangleStripGraphics graphics = GraphicsGroup.GetTriangleStripGraphics();
                graphics.ColorSet = colorSet; graphics.CoordinateSet = coordSet; graphics.NormalSet = normSet;
                graphics.BurnThrough = true;
            }
        }

        private void DrawTopFace(CaPoints pts)
        {
            // The fan vertices are the pole at 0 plus the first ring's Segments+1 points, read
            // straight from pts[0] to pts[Segments+1]; Segments=16 gives 18 points and 54 doubles.
            int npts = Segments + 2;            // top face needs one more than the ring
            int nfan = npts - 1;                // number of fan segments (triangles)
            int coffs = -1;
            double[] coords = new double[(npts << 1) + npts];       // one coord per pt in circle
            double[] norms = new double[(nfan << 1) + nfan];        // one normal per segment (ncp-1)
            for (int i = 0; i < npts; i++)                          // create the coords
            {
                CaPoint pt = pts[i];
                coords[++coffs] = pt.X;
                coords[++coffs] = pt.Y;
                coords[++coffs] = pt.Z;
            }
            coffs = -1;
            // Triangle i uses the pole and ring points i and i+1, so i=1..Segments covers Segments
            // triangles and leaves one of the nfan slots empty.
            for (int i = 1; i < nfan; i++)                          // create normals
            {
                CaVector vec = GetFaceNormal(pts[0], pts[i], pts[i + 1]);
                norms[++coffs] = vec.X;
                norms[++coffs] = vec.Y;
                norms[++coffs] = vec.Z;
            }
            // npts-2 equals Segments, so this repeats the loop's last triangle and fills the final
            // slot with a copy of that normal.
            CaVector vecEnd = GetFaceNormal(pts[0], pts[npts - 2], pts[npts - 1]);
            norms[++coffs] = vecEnd.X;
            norms[++coffs] = vecEnd.Y;
            norms[++coffs] = vecEnd.Z;

            GraphicsCoordinateSet coordSet = GraphicsContext.GetCoordinateSet();
            coordSet.PutCoordinates(ref coords);
            GraphicsNormalSet normSet = GraphicsContext.GetNormalSet();
            normSet.PutNormals(ref norms);
            TriangleFanGraphics graphics = GraphicsGroup.GetTriangleFanGraphics();
            graphics.ColorSet = colorSet; graphics.CoordinateSet = coordSet; graphics.NormalSet = normSet;
            graphics.BurnThrough = true;
        }

        private void DrawBottomFace(CaPoints pts)
        {
            int npts = Segments + 2;            // bottom face needs one more than the ring
            int nfan = npts - 1;                // number of fan segments (triangles)
            int coffs = -1;
            double[] coords = new double[(npts << 1) + npts];       // one coord per pt in circle
            double[] norms = new double[(nfan << 1) + nfan];        // one normal per segment (ncp-1)
            // Points are read backwards from the bottom pole: with Segments=16 and 257 points,
            // indices 256 down to 239, so the last ring is walked opposite to its stored order.
            int rbase = pts.Count - 1;
            for (int i = 0; i < npts; i++)                          // create the coords
            {
                CaPoint pt = pts[rbase - i];
                coords[++coffs] = pt.X;
                coords[++coffs] = pt.Y;
                coords[++coffs] = pt.Z;
            }
            coffs = -1;
            for (int i = 1; i < nfan; i++)                          // create normals
            {
                // The triangles use the same reversed order as the coordinates, so each normal
                // follows the fan's winding.
                CaVector vec = GetFaceNormal(pts[rbase], pts[rbase - i], pts[rbase - i - 1]);
                norms[++coffs] = vec.X;
                norms[++coffs] = vec.Y;
                norms[++coffs] = vec.Z;
            }
            // rbase-npts+2 is rbase-Segments, the same triangle as the loop's last pass, so the
            // final slot repeats that normal.
            CaVector vecEnd = GetFaceNormal(pts[rbase], pts[rbase - npts + 2], pts[rbase - npts + 1]);
            norms[++coffs] = vecEnd.X;
            norms[++coffs] = vecEnd.Y;
            norms[++coffs] = vecEnd.Z;

            GraphicsCoordinateSet coordSet = GraphicsContext.GetCoordinateSet();
            coordSet.PutCoordinates(ref coords);
            GraphicsNormalSet normSet = GraphicsContext.GetNormalSet();
            normSet.PutNormals(ref norms);
            TriangleFanGraphics graphics = GraphicsGroup.GetTriangleFanGraphics();
            graphics.ColorSet = colorSet; graphics.CoordinateSet = coordSet; graphics.NormalSet = normSet;
            graphics.BurnThrough = true;
        }

        /// <summary>
        /// Applies to the primitives already in GraphicsNode; fans and strips get the anchor,
        /// behaviour and scale, and any other primitive type is skipped.
        /// </summary>
        public override void SetTransformBehavior(CaPoint anchor, DisplayTransformBehaviorEnum behavior, double pixelScale)
        {
            Point pt = MakePoint(anchor);
            foreach (GraphicsPrimitive graphic in GraphicsGroup.GraphicsNode)
            {
                if (graphic is TriangleFanGraphics)
                    (graphic as TriangleFanGraphics).SetTransformBehavior(pt, behavior, pixelScale);
                else if (graphic is TriangleStripGraphics)
                    (graphic as TriangleStripGraphics).SetTransformBehavior(pt, behavior, pixelScale);

            }
        }
    }
}
