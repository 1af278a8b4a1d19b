/*
 * Draws a rectangle outline centred on the local origin as Inventor line graphics. CreateGraphics
 * places four corners, moves them by Orientation, writes them as closed segment pairs into a
 * coordinate set and binds that set to a LineGraphics from the group, which SetTransformBehavior
 * later adjusts.
 */
using Inventor;
using AdiCtInventorCommon.Common;
using System.Windows.Forms;

namespace UtilitiesPartModeler.Graphics
{
    internal class CaGraphicsObjectRectangleDisc : CaGraphicsObject
    { 
        GraphicsCoordinateSet coordinateSet;

        LineGraphics line;

        public CaGraphicsObjectRectangleDisc(CaGraphicsGroup group) : base(group) { }

        public double Length { get; set; } //CM

        public double Width { get; set; } //CM

        public double LineWeight { get; set; }

        public override void CreateGraphics()
        {
            base.CreateGraphics();

            CaPoints points = new CaPoints();

            // Length spans local X and Width local Y. Example: Length 6, Width 2 gives corners
            // (3,1), (3,-1), (-3,-1), (-3,1), in order round the edge.
            double d1 = Length / 2;
            double d2 = Width / 2;

            points.Add(new CaPoint(d1, d2, 0));
            points.Add(new CaPoint(d1, -d2, 0));
            points.Add(new CaPoint(-d1, -d2, 0));
            points.Add(new CaPoint(-d1, d2, 0));

            points *= Orientation;

            int i1 = 0;
            int i2 = -1;
            int cp = points.Count;
            // Four corners give 24 doubles; each corner pairs with its successor, and the last
            // wraps to corner 0 to close the rectangle.
            double[] coords = new double[(cp << 2) + (cp << 1)];
            for (int i = 0; i < cp; i++)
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
            // Skipped until CreateGraphics has created line.
            if (line != null)
            {
                line.SetTransformBehavior(MakePoint(anchor), behavior, pixelScale);
            }
        }
    }
}
