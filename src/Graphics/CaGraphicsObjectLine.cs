using AdiCtInventorCommon.Common;
using Inventor;
using AdiCtInventorCommon.Globals;
using System.Drawing;

namespace UtilitiesPartModeler.Graphics
	{
	/// <summary>
	/// Line given point1 and point2
	/// </summary>
	class CaGraphicsObjectLine : CaGraphicsObject
		{
		#region members
		private GraphicsCoordinateSet			coordinateSet;
		private LineGraphics					line;
      #endregion
      #region constructors
      public CaGraphicsObjectLine(CaGraphicsGroup group)
			: base(group)
			{
			LineStyle	= LineTypeEnum.kDefaultLineType;
			LineWeight	= 1;
			}
		#endregion
		#region properties
		public CaPoint StartPoint { get; set; }
		public CaPoint EndPoint { get; set; }
		public double LineWeight { get; set; }
		public LineTypeEnum LineStyle { get; set; }
      #endregion
      #region Overrides
		/// <summary>
		/// Create underlying Inventor graphics objects
		/// </summary>
		public override void CreateGraphics()
			{
			base.CreateGraphics();
			CaPoint p1	= StartPoint;
			CaPoint p2	= EndPoint;
			// Must be set before CreateGraphics. A null point fails here.
			double[] pts	= {p1.X, p1.Y, p1.Z, p2.X, p2.Y, p2.Z};
         coordinateSet	= GraphicsContext.GetCoordinateSet();
			coordinateSet.PutCoordinates(ref pts);

			// Graphics come from the group, so it holds them and their lifetime.
			line			      = GraphicsGroup.GetLineGraphics();
			line.ColorSet		= colorSet;
			line.LineType		= LineStyle;
			line.LineWeight	= LineWeight;
			line.CoordinateSet = coordinateSet;
			line.BurnThrough	= true;
			}
		/// <summary>
		/// Set the transform behaviour for all graphics
		/// </summary>
		/// <param name="anchor">anchor point about which scale is based</param>
		/// <param name="behavior">DisplayTransformBehaviorEnum</param>
		/// <param name="pixelScale">scaling factor</param>
		public override void SetTransformBehavior(CaPoint anchor, DisplayTransformBehaviorEnum behavior, double pixelScale)
			{
			// Transform behaviour is ignored until CreateGraphics has made the line.
			if (line != null)
				line.SetTransformBehavior(MakePoint(anchor), behavior, pixelScale);
			}

      #endregion
      }
   }
