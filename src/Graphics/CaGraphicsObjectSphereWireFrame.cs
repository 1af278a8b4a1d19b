/*
 * Draws a sphere as lines from points built by CalculateSpherePoints and rotated once by
 * Orientation. One line strip is drawn per latitude ring and one per meridian running from pole to
 * pole. Each strip gets its own coordinate set and the shared colorSet, with no normals.
 * SetTransformBehavior touches only line strips already in the group, so it must follow
 * CreateGraphics.
 */
using AdiCtInventorCommon.Common;
using Inventor;

namespace UtilitiesPartModeler.Graphics
{
    class CaGraphicsObjectSphereWireFrame : CaGraphicsObject
    {
        public CaGraphicsObjectSphereWireFrame(CaGraphicsGroup group) : base(group)
        {
            // Eight passes the setter's multiple-of-4 rule.
            Segments = 8;
        }

        public double Radius { get; set; }

        public override int Segments
        {
            set
            {
                // Only multiples of 4 above 4 are accepted; anything else leaves the previous
                // value.
                if (value > 4 && value % 4 == 0)
                    base.Segments = value;
            }
        }

        /// <summary>
        /// Rotation must come before both draw methods, since both read the rotated pts, with
        /// pts[0] and pts[Count-1] taken as the poles.
        /// </summary>
        public override void CreateGraphics()
        {
            base.CreateGraphics();
            CaPoints pts = new CaPoints();
            CalculateSpherePoints(pts, Radius, Segments);
            pts *= Orientation;
            DrawLattitudes(pts);
            DrawLongitudes(pts);
        }

        private void DrawLattitudes(CaPoints pts)
        {
            int ncpseg = Segments + 1;
            int nlat = Segments - 2;
            // One buffer of 3*(Segments+1) doubles is shared by every ring; each pass overwrites
            // all of it before PutCoordinates. For Segments=8 that is 27 doubles.
            double[] coords = new double[(ncpseg << 1) + ncpseg];
            for (int i = 0; i < nlat; i++)
            {
                // The +1 skips the top pole; for Segments=8 the six rings start at 1, 10, 19, 28,
                // 37 and 46.
                int basePt = i * ncpseg + 1;
                int jc = -1;
                for (int j = 0; j < ncpseg; j++)
                {
                    CaPoint pt = pts[j + basePt];
                    coords[++jc] = pt.X;
                    coords[++jc] = pt.Y;
                    coords[++jc] = pt.Z;
                }
                GraphicsCoordinateSet coordSet = GraphicsContext.GetCoordinateSet();
                coordSet.PutCoordinates(ref coords);
                LineStripGraphics graphics = GraphicsGroup.GetLineStripGraphics();
                graphics.ColorSet = colorSet; graphics.CoordinateSet = coordSet;
                graphics.BurnThrough = true;
            }
        }

        private void DrawLongitudes(CaPoints pts)
        {
            int nmer = Segments - 2;
            int ncpslat = Segments + 1;
            int nlines = Segments;
            // Each meridian holds the top pole, one point from each of the Segments-2 rings and
            // the bottom pole, which is exactly Segments points, so 3*Segments doubles fill the
            // buffer.
            double[] coords = new double[(Segments << 1) + Segments];
            // i runs from 0 to Segments, one column per ring point, which gives Segments+1 strips.
            for (int i = 0; i <= nlines; i++)
            {
                int jc = -1;
                CaPoint pt = null;
                pt = pts[0];
                coords[++jc] = pt.X; coords[++jc] = pt.Y; coords[++jc] = pt.Z;
                for (int j = 0; j < nmer; j++)
                {
                    // For Segments=8 and i=3 the offsets are 4, 13, 22, 31, 40 and 49, the same
                    // column in each ring.
                    int offset = j * ncpslat + i + 1;
                    pt = pts[offset];
                    coords[++jc] = pt.X; coords[++jc] = pt.Y; coords[++jc] = pt.Z;
                }
                pt = pts[pts.Count - 1];
                coords[++jc] = pt.X; coords[++jc] = pt.Y; coords[++jc] = pt.Z;
                GraphicsCoordinateSet coordSet = GraphicsContext.GetCoordinateSet();
                coordSet.PutCoordinates(ref coords);
                LineStripGraphics graphics = GraphicsGroup.GetLineStripGraphics();
                graphics.ColorSet = colorSet; graphics.CoordinateSet = coordSet;
                graphics.BurnThrough = true;
            }
        }

        /// <summary>
        /// Only line strip primitives get the behaviour; anything else in the node is skipped.
        /// </summary>
        public override void SetTransformBehavior(CaPoint anchor, DisplayTransformBehaviorEnum behavior, double pixelScale)
        {
            Point pt = MakePoint(anchor);
            foreach (GraphicsPrimitive graphic in GraphicsGroup.GraphicsNode)
            {
                if (graphic is LineStripGraphics)
                    (graphic as LineStripGraphics).SetTransformBehavior(pt, behavior, pixelScale);
            }
        }
    }
}
