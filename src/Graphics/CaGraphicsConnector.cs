/*
 * Connector glyphs drawn as client graphics. A factory maps a CaConnectorGraphicsType to one of
 * four concrete connectors, each of which builds its objects in CreateGraphicsObjects and then
 * clears Dirty. The circular and conical connectors draw a 48-segment disk of the given Radius
 * plus an arrow, the point connector draws a sphere, and the UCS connector draws that sphere plus
 * a coordinate-system object. Changes to Color and WireFrame mark the connector dirty, so the next
 * UpdateGraphics rebuilds it with the solid or wireframe variant. The arrows, spheres and
 * coordinate system each get a fixed pixel scaling after creation.
 */
using AdiCtInventorCommon.Data;
using Inventor;
using System.Drawing.Design;
using AdiCtInventorCommon.Types;
using System.Drawing;

namespace UtilitiesPartModeler.Graphics
{
    public abstract class CaGraphicsConnector : CaGraphicsConnection
    {
        public CaGraphicsConnector(CaGraphicsContext context) : base(context)
        {
        }

        /// <summary>
        /// Returns null for a null context or for a type with no case here; otherwise returns a new
        /// connector whose graphics are not yet created.
        /// </summary>
        public static CaGraphicsConnector GetConnectorGraphics(CaConnectorGraphicsType type, CaGraphicsContext context)
        {
            if (context == null)
                return null;

            CaGraphicsConnector connectorGraphics = null;
            switch (type)
            {
                case CaConnectorGraphicsType.Circular:
                    connectorGraphics = new CaGraphicsConnectorCircular(context);
                    break;
                case CaConnectorGraphicsType.Point:
                    connectorGraphics = new CaGraphicsConnectorPoint(context);
                    break;
                case CaConnectorGraphicsType.UCS:
                    connectorGraphics = new CaGraphicsConnectorUCS(context);
                    break;
                case CaConnectorGraphicsType.Conical:
                    connectorGraphics = new CaGraphicsConnectorConical(context);
                    break;
            }

            return connectorGraphics;
        }
                
        public abstract CaConnectorGraphicsType GraphicsType { get; }

        /// <summary>
        /// Pixel size passed to SetPixelScaling for arrows and spheres; the UCS coordinate system
        /// uses this value plus 20, which is 40.
        /// </summary>
        public static double FixedPixelSize { get { return 20.0; } }

        public System.Drawing.Color Color
        {
            get { return color; }
            set
            {
                // Only a real change marks Dirty, so assigning the same color does not force a
                // rebuild.
                if (color != value)
                {
                    color = value;
                    Dirty = true;
                }
            }
        }
        private System.Drawing.Color color;

        public bool WireFrame
        {
            get { return wireFrame; }
            set
            {
                if (wireFrame != value)
                {
                    wireFrame = value;
                    Dirty = true;
                }
            }
        }
        private bool wireFrame = false;

        /// <summary>
        /// Empty here; each subclass calls it first and then adds its own objects.
        /// </summary>
        protected override void CreateGraphicsObjects()
        {           
        }
    }

    class CaGraphicsConnectorCircular : CaGraphicsConnector
    {
        public CaGraphicsConnectorCircular(CaGraphicsContext context) : base(context)
        {
        }

        public override CaConnectorGraphicsType GraphicsType
        {
            get { return CaConnectorGraphicsType.Circular; }
        }

        /// <summary>
        /// Read when the disk is created; setting it does not mark the connector dirty, so a new
        /// value shows only after something else sets Dirty.
        /// </summary>
        public double Radius { get; set; }

        protected override void CreateGraphicsObjects()
        {
            base.CreateGraphicsObjects();

            // The disk follows the connector's Orientation but, unlike the arrow, gets no pixel
            // scaling.
            CaGraphicsObjectRoundDisk roundDisk = new CaGraphicsObjectRoundDisk(this);
            roundDisk.Radius = Radius;
            roundDisk.LineWeight = 2.0;
            roundDisk.Segments = 48;
            roundDisk.Color = Color;

            roundDisk.AddOrientation(Orientation);
            roundDisk.CreateGraphics();
            
            CaGraphicsObject arrow = null;

            if (!WireFrame)
            {
                // Arrow proportions relative to HeadHeight 1.0: the head radius equals the head
                // height, and the tail is as long as the head and half as wide (radius 0.5).
                CaGraphicsObjectArrow solidArror = new CaGraphicsObjectArrow(this);
                solidArror.HeadHeight = 1.0;
                solidArror.HeadRadius = solidArror.HeadHeight;
                solidArror.TailHeight = solidArror.HeadHeight;
                solidArror.TailRadius = 0.5;
                arrow = solidArror;
            }
            else
            {
                CaGraphicsObjectArrowWireFrame wireFrameArrow = new CaGraphicsObjectArrowWireFrame(this);
                wireFrameArrow.HeadHeight = 1.0;
                wireFrameArrow.HeadRadius = wireFrameArrow.HeadHeight;
                wireFrameArrow.TailHeight = wireFrameArrow.HeadHeight;
                wireFrameArrow.TailRadius = 0.5;
                arrow = wireFrameArrow;
            }
            if (arrow != null)
            {
                arrow.Color = Color;
                arrow.AddOrientation(Orientation);
                arrow.CreateGraphics();
                arrow.SetPixelScaling(FixedPixelSize);
            }

            // Clearing Dirty lets UpdateGraphics skip later calls until a property change sets it
            // again.
            Dirty = false;
        }
    }

    class CaGraphicsConnectorConical : CaGraphicsConnector
    {
        public CaGraphicsConnectorConical(CaGraphicsContext context) : base(context)
        {
        }

        public override CaConnectorGraphicsType GraphicsType
        {
            get { return CaConnectorGraphicsType.Conical; }
        }

        public double Radius { get; set; }

        protected override void CreateGraphicsObjects()
        {
            base.CreateGraphicsObjects();

            CaGraphicsObjectRoundDisk roundDisk = new CaGraphicsObjectRoundDisk(this);
            roundDisk.Radius = Radius;
            roundDisk.LineWeight = 2.0;
            roundDisk.Segments = 48;
            roundDisk.Color = Color;

            roundDisk.AddOrientation(Orientation);
            roundDisk.CreateGraphics();

            CaGraphicsObject arrow = null;

            if (!WireFrame)
            {
                // Narrower than the circular connector's arrow: the head radius is 0.5 and the
                // tail radius equals it, so head and tail are equally wide.
                CaGraphicsObjectArrow solidArror = new CaGraphicsObjectArrow(this);
                solidArror.HeadHeight = 1.0;
                solidArror.HeadRadius = solidArror.HeadHeight / 2;
                solidArror.TailHeight = solidArror.HeadHeight;
                solidArror.TailRadius = solidArror.HeadRadius;
                arrow = solidArror;
            }
            else
            {
                CaGraphicsObjectArrowWireFrame wireFrameArrow = new CaGraphicsObjectArrowWireFrame(this);
                wireFrameArrow.HeadHeight = 1.0;
                wireFrameArrow.HeadRadius = wireFrameArrow.HeadHeight / 2;
                wireFrameArrow.TailHeight = wireFrameArrow.HeadHeight;
                wireFrameArrow.TailRadius = wireFrameArrow.HeadRadius;
                arrow = wireFrameArrow;
            }
                        
            if (arrow != null)
            {
                arrow.Color = Color;
                arrow.AddOrientation(Orientation);
                arrow.CreateGraphics();
                arrow.SetPixelScaling(FixedPixelSize);
            }

            Dirty = false;
        }
    }

    class CaGraphicsConnectorPoint : CaGraphicsConnector
    {
        public CaGraphicsConnectorPoint(CaGraphicsContext context) : base(context)
        {
        }

        public override CaConnectorGraphicsType GraphicsType
        {
            get { return CaConnectorGraphicsType.Point; }
        }

        public double Radius { get; set; }

        protected override void CreateGraphicsObjects()
        {
            base.CreateGraphicsObjects();

            CaGraphicsObject sphere = null;
            if (!WireFrame)
            {
                CaGraphicsObjectSphere solidSphere = new CaGraphicsObjectSphere(this);
                solidSphere.Radius = 0.6;
                sphere = solidSphere;
            }
            else
            {
                CaGraphicsObjectSphereWireFrame wireFrameSphere = new CaGraphicsObjectSphereWireFrame(this);
                wireFrameSphere.Radius = 0.6;
                sphere = wireFrameSphere;
            }
            if (sphere != null)
            {
                sphere.Color = Color;
                sphere.AddOrientation(Orientation);
                sphere.CreateGraphics();
                sphere.SetPixelScaling(FixedPixelSize);
            }

            Dirty = false;
        }
    }

    /// <summary>
    /// Derives from the point connector, so base.CreateGraphicsObjects draws the sphere and clears
    /// Dirty before the coordinate system is added.
    /// </summary>
    class CaGraphicsConnectorUCS : CaGraphicsConnectorPoint
    {
        /// <summary>
        /// Kept so that DestroyGraphicsObjects can destroy the coordinate system this connector
        /// created.
        /// </summary>
        private CaCoordinateSystem coordSystem = null;

        public CaGraphicsConnectorUCS(CaGraphicsContext context) : base(context)
        {
        }

        public override CaConnectorGraphicsType GraphicsType
        {
            get { return CaConnectorGraphicsType.UCS; }
        }

        protected override void CreateGraphicsObjects()
        {
            base.CreateGraphicsObjects();

            coordSystem = new CaCoordinateSystem(this);
            coordSystem.AddOrientation(Orientation);
            coordSystem.CreateGraphics();
            // Scaled to FixedPixelSize + 20 = 40, twice the sphere's pixel scaling.
            coordSystem.SetPixelScaling(FixedPixelSize + 20.0);
        }

        protected override void DestroyGraphicsObjects()
        {
            // Null until the first call to CreateGraphicsObjects.
            if (coordSystem != null)
                coordSystem.DestroyGraphics();

            base.DestroyGraphicsObjects();
        }
    }
}
