/*
 * Draws a round platform, two circles Height apart with possibly different radii, as a wireframe.
 * Two RoundDisk children in the same group draw the rims, and this object draws lines joining
 * matching rim points. Color goes to all three, while Opacity and SetTransformBehavior skip hidden
 * rims. Opacity needs CreateGraphics first, and DestroyGraphics removes the children's graphics
 * with its own.
 */
using Inventor;
using AdiCtInventorCommon.Common;
using System.Drawing;
using Color = System.Drawing.Color;

namespace UtilitiesPartModeler.Graphics
{
    internal class CaGraphicsObjectRoundPlatformWireFrame : CaGraphicsObject
    { 
        CaGraphicsObjectRoundDisk bottomDisc;

        CaGraphicsObjectRoundDisk topDisc;

        GraphicsCoordinateSet coordinateSet;

        LineGraphics line;

        public CaGraphicsObjectRoundPlatformWireFrame(CaGraphicsGroup group) : base(group) 
        {
            bottomDisc = new CaGraphicsObjectRoundDisk(group);
            topDisc = new CaGraphicsObjectRoundDisk(group);
            HideTop = HideBottom = false;
            // Eight unless changed; the same count goes to both rims and the side lines, so their
            // points line up.
            Segments = 8;
        }

        public double Height { get; set; } //CM

        public double TopRadius { get; set; } //CM

        public double BottomRadius { get; set; } //CM

        public override Color Color
        {
            set
            {
                base.Color = value;
                if (bottomDisc != null) { bottomDisc.Color = value; }
                if (topDisc != null) { topDisc.Color = value; }
            }
        }

        public bool HideTop { get; set; }

        public bool HideBottom { get; set; }

        public override double Opacity
        {
            set
            {
                if (!HideBottom) { bottomDisc.Opacity = value; }
                if (!HideTop) { topDisc.Opacity = value; }
                line.ColorSet.Color[1] = GetInventorColor(value);
            }
        }

        public override void CreateGraphics()
        {
            base.CreateGraphics();

            // create the translation matrix.
            CaMatrix trans = new CaMatrix();
            // trans lifts points by Height along local Z; applied before Orientation, it puts the
            // top circle Height above the bottom.
            CaPoint p5 = new CaPoint(0, 0, Height);
            trans.SetTranslation(p5);

            // Create the top and bottom, using this object's Orientation property.
            if (!HideTop)
            {
                topDisc.Radius = TopRadius;
                topDisc.LineWeight = 1;
                topDisc.Segments = this.Segments;
                // The top disc's orientation is set to the lift and then combined with this
                // object's orientation; the bottom disc only adds this orientation, so it stays at
                // the base.
                topDisc.Orientation = trans;
                topDisc.AddOrientation(this);
                topDisc.CreateGraphics();
            }

            if (!HideBottom)
            {
                bottomDisc.Radius = BottomRadius;
                bottomDisc.LineWeight = 1;
                bottomDisc.Segments = this.Segments;
                bottomDisc.AddOrientation(this);
                bottomDisc.CreateGraphics();
            }

            CaPoints topCP = new CaPoints();
            CaPoints bottomCP = new CaPoints();
            CalculateCirclePoints(topCP, TopRadius, Segments);
            CalculateCirclePoints(bottomCP, BottomRadius, Segments);
            // The side lines apply trans and Orientation themselves, so they are placed the same
            // way even when a rim is hidden and its disc was never oriented.
            bottomCP *= Orientation;
            topCP *= trans;
            topCP *= Orientation;

            int c = -1;
            int cp = topCP.Count;
            int i = 0;
            // Each index writes its top point, then its bottom point, six doubles per line, so
            // line i joins top point i to bottom point i; with different radii the lines slant.
            double[] coords = new double[(cp << 2) + (cp << 1)];
            for (i = 0; i < cp; i++)
            {
                CaPoint p1 = topCP[i];
                coords[++c] = p1.X;
                coords[++c] = p1.Y;
                coords[++c] = p1.Z;
                p1 = bottomCP[i];
                coords[++c] = p1.X;
                coords[++c] = p1.Y;
                coords[++c] = p1.Z;
            }

            coordinateSet = GraphicsContext.GetCoordinateSet();
            coordinateSet.PutCoordinates(ref coords);

            line = GraphicsGroup.GetLineGraphics();
            line.ColorSet = colorSet;
            // Weight 1 matches the weight given to both rims.
            line.LineWeight = 1;
            line.CoordinateSet = coordinateSet;
            line.BurnThrough = true;
        }

        public override void DestroyGraphics()
        {
            bottomDisc.DestroyGraphics();
            topDisc.DestroyGraphics();
            base.DestroyGraphics();
        }

        public override void SetTransformBehavior(CaPoint anchor, DisplayTransformBehaviorEnum behavior, double pixelScale)
        {
            if (!HideBottom) { bottomDisc.SetTransformBehavior(anchor, behavior, pixelScale); }
            if (!HideTop) { topDisc.SetTransformBehavior(anchor, behavior, pixelScale); }
            // Make the lines moveable.
            if (line != null)
            {
                line.SetTransformBehavior(MakePoint(anchor), behavior, pixelScale);
            }
        }
    }
}
