using Inventor;
using AdiCtInventorCommon.Common;
using System.Drawing;
using Color = System.Drawing.Color;

namespace UtilitiesPartModeler.Graphics
{
    /// <summary>
    /// Solid truncated cone: an optional bottom face at local Z 0, an optional top face at Z =
    /// Height and a triangle strip for the side wall.
    /// </summary>
    internal class CaGraphicsObjectRoundPlatform : CaGraphicsObject
    { 
        CaGraphicsObjectRoundDiskFace bottomDisc;

        CaGraphicsObjectRoundDiskFace topDisc;

        GraphicsCoordinateSet coordinateSet;

        GraphicsNormalSet normalSet;

        TriangleStripGraphics triangleStrip;

        public CaGraphicsObjectRoundPlatform(CaGraphicsGroup group) : base(group) 
        {
            // Both faces are built here so the Color, Opacity and Destroy members can use them
            // even when one is hidden.
            bottomDisc = new CaGraphicsObjectRoundDiskFace(group);
            topDisc = new CaGraphicsObjectRoundDiskFace(group);
            HideTop = HideBottom = false;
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
                // The faces and the strip must have been created first, since triangleStrip is
                // null before CreateGraphics.
                triangleStrip.ColorSet.Color[1] = GetInventorColor(value);
            }
        }

        public override void CreateGraphics()
        {
            base.CreateGraphics(); 

            // create the translation matrix.
            CaMatrix trans = new CaMatrix();
            // Lifts the top face by Height along local Z before this object's Orientation is
            // applied.
            CaPoint p5 = new CaPoint(0, 0, Height);
            trans.SetTranslation(p5);

            // Create the top and bottom, using this object's Orientation property.
            // The face orientation is the lift followed by this object's orientation, so the
            // top sits Height above the base in the final position; it is set for a hidden face
            // too, since the side wall is placed by it.
            topDisc.Orientation = trans;
            topDisc.AddOrientation(this);
            if (!HideTop)
            {
                topDisc.Radius = TopRadius;
                topDisc.Segments = Segments;
                topDisc.CreateGraphics();
            }

            bottomDisc.SetOrientation(this);
            if (!HideBottom)
            {
                bottomDisc.Radius = BottomRadius;
                bottomDisc.Segments = Segments;
                bottomDisc.CreateGraphics();
            }

            // create the rounded side wall.
            CaPoints topCP = new CaPoints();
            CaPoints bottomCP = new CaPoints();
            CalculateCirclePoints(topCP, TopRadius, Segments);
            CalculateCirclePoints(bottomCP, BottomRadius, Segments);
            // Uses the faces' own orientations so the wall edges meet the faces exactly, even when
            // a face is hidden.
            bottomCP *= bottomDisc.Orientation;
            topCP *= topDisc.Orientation;

            // calculate the numbers for the coordinates and normals arrays.
            int cp = topCP.Count;
            // Two triangles per pair of points, counted cp - 2 in the loop, with the closing pair
            // added after it.
            int cn = cp - 2;
            int i = 0;
            int i1 = -1;
            // Top and bottom points alternate, so the strip zigzags between the two rims; six
            // values per pair.
            double[] coords = new double[(cp << 2) + (cp << 1)];
            double[] normals = new double[((cn + 1) << 2) + ((cn + 1) << 1)];

            //Make the array for the coordinates from the top and the base. 
            for (i = 0; i < cp; i++)
			{
                CaPoint p1 = topCP[i];
                coords[++i1] = p1.X;
                coords[++i1] = p1.Y;
                coords[++i1] = p1.Z;
                p1 = bottomCP[i];
                coords[++i1] = p1.X;
                coords[++i1] = p1.Y;
                coords[++i1] = p1.Z;
            }

            //Make the array for the normals. 
            //NOTE: the loop adds 2 normal values for each iteration.
            i1 = -1;
            for (i = 0; i < cn; i++)
			{
                CaVector v1 = GetFaceNormal(topCP[i], bottomCP[i], topCP[i + 1]);
                normals[++i1] = v1.X;
                normals[++i1] = v1.Y;
                normals[++i1] = v1.Z;
                v1 = GetFaceNormal(bottomCP[i], bottomCP[i + 1], topCP[i + 1]);
                normals[++i1] = v1.X;
                normals[++i1] = v1.Y;
                normals[++i1] = v1.Z;
            }

            //Add the missing 2 values to the normals array.
            // The last rim points (before the one that repeats the first) join back to the first;
            // their pair goes in the two slots after the loop's.
            i = cp - 2;
            i1 = (cn << 2) + (cn << 1);
            CaVector v = GetFaceNormal(topCP[i], bottomCP[i], topCP[0]);
            normals[i1] = v.X;
            normals[++i1] = v.Y;
            normals[++i1] = v.Z;
            v = GetFaceNormal(bottomCP[i], bottomCP[0], topCP[0]);
            normals[++i1] = v.X;
            normals[++i1] = v.Y;
            normals[++i1] = v.Z;

            coordinateSet = GraphicsContext.GetCoordinateSet();
            coordinateSet.PutCoordinates(ref coords);

            normalSet = GraphicsContext.GetNormalSet();
            normalSet.PutNormals(ref normals);

            triangleStrip = GraphicsGroup.GetTriangleStripGraphics();
            triangleStrip.ColorSet = colorSet;
            triangleStrip.CoordinateSet = coordinateSet;
            triangleStrip.NormalSet = normalSet;
            triangleStrip.BurnThrough = true;
        }

        public override void DestroyGraphics()
        {
            // Child faces are removed before this object's own graphics.
            bottomDisc.DestroyGraphics();
            topDisc.DestroyGraphics();
            base.DestroyGraphics();
        }

        public override void SetTransformBehavior(CaPoint anchor, DisplayTransformBehaviorEnum behavior, double pixelScale)
        {
            if (!HideBottom) { bottomDisc.SetTransformBehavior(anchor, behavior, pixelScale); }
            if (!HideTop) { topDisc.SetTransformBehavior(anchor, behavior, pixelScale); }
            // Make the triangle strip moveable.
            if (triangleStrip != null)
            {
                triangleStrip.SetTransformBehavior(MakePoint(anchor), behavior, pixelScale);
            }
        }

    }
}
