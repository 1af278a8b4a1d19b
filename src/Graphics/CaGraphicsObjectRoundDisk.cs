/*
 * Draws a circle outline of Radius as Inventor line graphics. CreateGraphics takes rim points from
 * CalculateCirclePoints, moves them by Orientation, pairs each with the next into closed segments
 * and binds them to a LineGraphics from the group; the platform wireframe uses two of these as its
 * rims.
 */
using Inventor;
using AdiCtInventorCommon.Common;
using System.Windows.Forms;

namespace UtilitiesPartModeler.Graphics
{
    internal class CaGraphicsObjectRoundDisk : CaGraphicsObject
    { 
        GraphicsCoordinateSet coordinateSet;

        LineGraphics line;

        public CaGraphicsObjectRoundDisk(CaGraphicsGroup group) : base(group)
        {
            // CreateGraphics uses weight 1 unless the caller changes it.
            LineWeight = 1;
        }

        public double Radius { get; set; } //CM

        public double LineWeight { get; set; }

        public override void CreateGraphics()
        {
            base.CreateGraphics();

            CaPoints points = new CaPoints();

            CalculateCirclePoints(points, Radius, Segments);

            points *= Orientation;

            int i1 = 0;
            int i2 = -1;
            int cp = points.Count;
            // Six doubles per rim point: the point and its successor, with the last wrapping to
            // point 0 to close the circle.
            double[] coords = new double[(cp << 2) + (cp << 1)];
            for (int i = 0; i < cp; i ++)
            {
                i1 = i + 1;
                if (i1 == cp) { i1 = 0; }
                CaPoint p1 = points[i];
                CaPoint p2 = points[i1];
                coords[++i2] = p1.X;
                coords[++i2] = p1.Y;
                coords[++i2] = p1.Z;
                coords[++i2] = p2.X;
                coords[++i2] = p2.Y;
                coords[++i2] = p2.Z;
            }

            coordinateSet = GraphicsContext.GetCoordinateSet();
            coordinateSet.PutCoordinates(ref coords);

            line = GraphicsGroup.GetLineGraphics();
            line.ColorSet = colorSet;
            line.LineWeight = LineWeight;
            line.CoordinateSet = coordinateSet;
            line.BurnThrough = true;
        }

        public override void SetTransformBehavior(CaPoint anchor, DisplayTransformBehaviorEnum behavior, double pixelScale)
        {
            // Nothing happens before CreateGraphics, as line is still null.
            if (line != null)
            {
                line.SetTransformBehavior(MakePoint(anchor), behavior, pixelScale);
            }
        }
    }
}
