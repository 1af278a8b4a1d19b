/*
 * Draws a coordinate-system marker as three labelled axis objects: red X, green Y and blue Z. Each
 * axis gets its own rotation, then the marker's Orientation is added, and its graphics are built
 * only once all three are set up. Destroying graphics and changing transform behavior are passed
 * on to each axis in turn.
 */
using Inventor;
using Color = System.Drawing.Color;
using UtilitiesPartModeler.Data;
using AdiCtInventorCommon.Common;

namespace UtilitiesPartModeler.Graphics
{
    class CaCoordinateSystem : CaGraphicsObject
    {
        CaGraphicsObjectAxis x;
        CaGraphicsObjectAxis y;
        CaGraphicsObjectAxis z;

        public CaCoordinateSystem(CaGraphicsGroup group) : base(group)
        {
            x = new CaGraphicsObjectAxis(group);
            y = new CaGraphicsObjectAxis(group);
            z = new CaGraphicsObjectAxis(group);
        }

        public override void CreateGraphics()
        {
            CaMatrix rotation = new CaMatrix();
            CaPoint origin = new CaPoint();

            CaVector xVector = new CaVector(1, 0, 0);
            CaVector yVector = new CaVector(0, 1, 0);
            CaVector zVector = new CaVector(0, 0, 1);

            x.Color = Color.Red;
            // Builds a rotation from the Z direction to the X direction, so the X axis object is
            // turned away from its default direction.
            rotation.Make(origin, zVector, origin, xVector);
            x.Orientation = rotation;
            x.AddOrientation(Orientation);
            x.Text = "X";

            y.Color = Color.Green;
            rotation.Make(origin, zVector, origin, yVector);
            y.Orientation = rotation;
            y.AddOrientation(Orientation);
            y.Text = "Y";

            // Z is given no rotation of its own, only the marker's Orientation.
            z.Color = Color.Blue;
            z.AddOrientation(Orientation);
            z.Text = "Z";

            // Graphics are created only after colour, orientation and label are set on all three
            // axes.
            x.CreateGraphics();
            y.CreateGraphics();
            z.CreateGraphics();
        }

        public override void DestroyGraphics()
        {
            if (x != null)
            {
                x.DestroyGraphics();
            }

            if (y != null)
            {
                y.DestroyGraphics();
            }

            if (z != null)
            {
                z.DestroyGraphics();
            }
        }

        public override void SetTransformBehavior(CaPoint anchor, DisplayTransformBehaviorEnum behavior, double pixelScale)
        {
            // The base object is updated first, then each axis gets the same anchor, behavior and
            // pixel scale so the whole marker moves and scales as one.
            base.SetTransformBehavior(anchor, behavior, pixelScale);

            if (x != null)
            {
                x.SetTransformBehavior(anchor, behavior, pixelScale);
            }

            if (y != null)
            {
                y.SetTransformBehavior(anchor, behavior, pixelScale);
            }

            if (z != null)
            {
                z.SetTransformBehavior(anchor, behavior, pixelScale);
            }
        }
    }
}
