/*
 * Draws a flat closed outline, built from arc points plus two explicit side points, as Inventor
 * line graphics. CreateGraphics makes the points in local XY, moves them by Orientation, writes
 * them as closed segments into a coordinate set and binds that set to a LineGraphics from the
 * group, which SetTransformBehavior later adjusts.
 */
using Inventor;
using AdiCtInventorCommon.Common;
using System.Windows.Forms;

namespace UtilitiesPartModeler.Graphics
{
    internal class CaGraphicsObjectOvalDisc : CaGraphicsObject
    { 
        GraphicsCoordinateSet coordinateSet;

        LineGraphics line;

        public CaGraphicsObjectOvalDisc(CaGraphicsGroup group) : base(group) { }

        public double Width { get; set; } //CM

        public double Height { get; set; } //CM

        public double LineWeight { get; set; }

        public override void CreateGraphics()
        {
            base.CreateGraphics();

            double v1, v2;

            // v1 takes the larger of Width and Height and v2 the smaller; the long side always
            // runs along local X, whichever property is larger.
            if (Width > Height)
            {
                v1 = Width;
                v2 = Height;
            }
            else
            {
                v1 = Height;
                v2 = Width;
            }

            // d is minus half the difference and y is half the smaller size. Example: Width 10,
            // Height 4 gives d -3, x 3, y 2, so the side points are (-3, 2) and (-3, -2).
            double d = (v2 - v1) / 2;
            double x = -d;
            double y = v2 / 2;

            CaPoints points = new CaPoints();

            CalculateArcPoints(points, y, 0, Segments / 4, x, Segments);
            points.Add(new CaPoint(d, y, 0));
            CalculateArcPoints(points, y, Segments / 4, Segments * 3 / 4, d, Segments);
            points.Add(new CaPoint(d, -y, 0));
            CalculateArcPoints(points, y, (Segments * 3) / 4, Segments, x, Segments);

            points *= Orientation;

            // Each point writes itself and its successor, six doubles per segment; the last pairs
            // with point 0 to close the outline.
            int i1 = -1;
            int i2 = 0;
            int cp = points.Count;
            double[] coords = new double[(cp << 2) + (cp << 1)];
            for (int i = 0; i < cp; i ++)
            {
                i2 = i + 1;
                if (i2 == cp) { i2 = 0; }
                CaPoint p1 = points[i];
                CaPoint p2 = points[i2];
                coords[++i1] = p1.X;
                coords[++i1] = p1.Y;
                coords[++i1] = p1.Z;
                coords[++i1] = p2.X;
                coords[++i1] = p2.Y;
                coords[++i1] = p2.Z;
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
            // line stays null until CreateGraphics runs, so the call is skipped before then.
            if (line != null)
            {
                line.SetTransformBehavior(MakePoint(anchor), behavior, pixelScale);
            }
        }
    }
}
