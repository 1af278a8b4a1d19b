/*
 * Draws a filled circular face as an Inventor triangle fan. CreateGraphics puts a hub at the local
 * origin ahead of the rim points, moves them all by Orientation, and binds the coordinates, one
 * normal and the color set to a fan from the group. Opacity and SetTransformBehavior then work on
 * that fan, so they need CreateGraphics first.
 */
using Inventor;
using AdiCtInventorCommon.Common;

namespace UtilitiesPartModeler.Graphics
{
    internal class CaGraphicsObjectRoundDiskFace : CaGraphicsObject
    {
        GraphicsCoordinateSet coordinateSet;

        GraphicsNormalSet normalSet;

        TriangleFanGraphics triangleFan;
    
        public CaGraphicsObjectRoundDiskFace(CaGraphicsGroup group) : base(group) { }

        public double Radius { get; set; } //CM

        /// <summary>
        /// Setter only; it replaces entry 1 of the fan's color set, the first entry, since Inventor
        /// color sets count from 1.
        /// </summary>
        public override double Opacity
        {

            set
            {
                triangleFan.ColorSet.Color[1] = GetInventorColor(value);
            }
        }
        
        public override void CreateGraphics()
        {
            base.CreateGraphics();

            CaPoints points = new CaPoints();

            // The centre must come first: a triangle fan joins its first vertex to each following
            // pair, so every triangle has its apex at the hub.
            points.Add(new CaPoint(0, 0, 0));
            CalculateCirclePoints(points, Radius, Segments);

            points *= Orientation;

            int i = -1;
            int cp = points.Count;
            double[] coords = new double[(cp << 1) + cp];
            for (int i1 = 0; i1 < cp; i1++)
            {
                CaPoint p1 = points[i1];
                coords[++i] = p1.X;
                coords[++i] = p1.Y;
                coords[++i] = p1.Z;
            }

            coordinateSet = GraphicsContext.GetCoordinateSet();
            coordinateSet.PutCoordinates(ref coords);

            // One normal for the whole flat face: local +Z sent through Orientation.
            CaPoint vector = new CaPoint(0, 0, 1);
            vector = Orientation * vector;
            double[] v = new double[] { vector.X, vector.Y, vector.Z };

            normalSet = GraphicsContext.GetNormalSet();
            normalSet.PutNormals(ref v);

            triangleFan = GraphicsGroup.GetTriangleFanGraphics();
            triangleFan.ColorSet = colorSet;
            triangleFan.CoordinateSet = coordinateSet;
            triangleFan.NormalSet = normalSet;
            triangleFan.BurnThrough = true;
        }

        public override void SetTransformBehavior(CaPoint anchor, DisplayTransformBehaviorEnum behavior, double pixelScale)
        {
            // Make the triangle fan moveable.
            if (triangleFan != null)
            {
                triangleFan.SetTransformBehavior(MakePoint(anchor), behavior, pixelScale);
            }
        }
    }
}
