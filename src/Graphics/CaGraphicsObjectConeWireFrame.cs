using Inventor;
using AdiCtInventorCommon.Common;
using Color = System.Drawing.Color;

namespace UtilitiesPartModeler.Graphics
{
	/// <summary>
	/// Draws a conical wire mesh
	/// </summary>
	class CaGraphicsObjectConeWireFrame : CaGraphicsObject
		{
		#region Members

		private CaGraphicsObjectRoundDisk	disc;
		private GraphicsCoordinateSet		 coordinateSet;
		private LineGraphics				 line;

		#endregion
		#region constructors
		public CaGraphicsObjectConeWireFrame(CaGraphicsGroup group)
			: base(group)
			{
			disc          = new CaGraphicsObjectRoundDisk(group);
         Segments = 8;
			}

		#endregion
		#region properties
		public double Height
			{
			get;
			set;
			}
		public double Radius
			{
			// The radius is kept on the base disc, so the disc and the spokes always agree.
			get { return disc.Radius; }
			set { disc.Radius = value; }
			}

		#endregion
		#region overrides
		public override Color Color
			{
			set
				{
				base.Color  = value;
				if (disc != null)
					disc.Color = value;
				}
			}
		/// <summary>
		/// Opacity 0 to 1
		/// </summary>
		public override double Opacity
			{
			set
				{
				disc.Opacity     = value;
				// line exists only after CreateGraphics, so setting opacity earlier fails.
				line.ColorSet.set_Color(1, GetInventorColor(value));
				}
			}
		/// <summary>
		/// Create the underlying Inventor graphics
		/// </summary>
		public override void CreateGraphics()
			{
			// create the graphics
			base.CreateGraphics();
			// add the baseDisc
			disc.SetOrientation(this);
			disc.LineWeight = 1.0;
			disc.Segments   = Segments;
			disc.CreateGraphics();
			// generate the points for the top conical surface
			CaPoint tip       = new CaPoint(0, 0, Height);
			// The apex is transformed separately because it is not in the points list.
			tip               = Orientation * tip;
			CaPoints points   = new CaPoints();
         CalculateCirclePoints(points, Radius, Segments);
		    points       *= Orientation;
			int pointIndex   = -1;
			int npts         = points.Count;
			// Each spoke is a two-point segment of six doubles. The closing rim point repeats the
			// first, giving one duplicate spoke.
			double[] rawPoints = new double[npts * 4 + npts * 2];
			// start lines from the top to the bottom circumference
			for (int i = 0; i <npts; i++)
				{
				CaPoint pt			= points[i];
				rawPoints[++pointIndex]	= tip.X;
				rawPoints[++pointIndex]	= tip.Y;
				rawPoints[++pointIndex]	= tip.Z;
				rawPoints[++pointIndex]	= pt.X;
				rawPoints[++pointIndex]	= pt.Y;
				rawPoints[++pointIndex]	= pt.Z;
				}
         // create the points object
			coordinateSet			= GraphicsContext.GetCoordinateSet();
			coordinateSet.PutCoordinates(ref rawPoints);
			// link points to color and line weight
			line					= GraphicsGroup.GetLineGraphics();
			line.ColorSet			= colorSet;
			line.LineWeight			= 1;
			line.CoordinateSet		= coordinateSet;
			line.BurnThrough		= true;
			}
		/// <summary>
		/// Destroy the underlying Inventor graphics
		/// </summary>
		public override void DestroyGraphics()
			{
			disc.DestroyGraphics();
			base.DestroyGraphics();
			}
		/// <summary>
		/// Set the transform behaviour for all graphics
		/// </summary>
		/// <param name="anchor">anchor point about which scale is based</param>
		/// <param name="behavior">DisplayTransformBehaviorEnum</param>
		/// <param name="pixelScale">scaling factor</param>
		public override void SetTransformBehavior(CaPoint anchor, DisplayTransformBehaviorEnum behavior, double pixelScale)
			{
			disc.SetTransformBehavior(anchor, behavior, pixelScale);
			// Unlike the solid cone, this has no null check, so it must follow CreateGraphics.
			line.SetTransformBehavior(MakePoint(anchor), behavior, pixelScale);
			}

		#endregion
		}
	}
