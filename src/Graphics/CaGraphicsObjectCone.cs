using AdiCtInventorCommon.Common;
using Inventor;
using Color = System.Drawing.Color;

namespace UtilitiesPartModeler.Graphics
{
	/// <summary>
	/// Similar to the cylinder object but it includes either a conical or flat head
	/// </summary>
	class CaGraphicsObjectCone : CaGraphicsObject
		{
		#region Members
		private CaGraphicsObjectRoundDiskFace	 discFace;
		private GraphicsCoordinateSet				 coordinateSet;
		private GraphicsNormalSet					 normalSet;
		private TriangleFanGraphics			 triangleFan;
		#endregion
		#region constructors

		public CaGraphicsObjectCone(CaGraphicsGroup group)
			: base(group)
			{
			discFace = new CaGraphicsObjectRoundDiskFace(group);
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
			get;
			set;
			}
		#endregion
		#region overrides
		public override Color Color 
			{ 
			set 
				{ 
				base.Color = value;
				if (discFace != null)
					discFace.Color = color;
				}
			}
		/// <summary>
		/// Opacity 0 to 1
		/// </summary>
		public override double Opacity 
			{ 
			set
				{
				discFace.Opacity				= value;
				// triangleFan is only set in CreateGraphics, so setting opacity before that fails.
				triangleFan.ColorSet.set_Color(1, GetInventorColor(value));
				}
			}
		/// <summary>
		/// Create the underlying Inventor graphics
		/// </summary>
		public override void CreateGraphics()
			{
			// create the graphics
			base.CreateGraphics();
			// add the bottom disc
			discFace.SetOrientation(this);
			discFace.Segments		= Segments;
			discFace.CreateGraphics();
			// generate the points and normals for the top conical surface
			CaPoints points = new CaPoints();
			// The apex goes first, which makes it the hub of the triangle fan. The circle adds
			// Segments+1 rim points after it.
			points.Add(new CaPoint(0, 0, Height));
         CalculateCirclePoints(points, Radius, Segments);
		    points *= Orientation;
			int lPointCount	= points.Count;
			int lFaceCount	= lPointCount - 1;
			int lPointIndex = -1;
			// Three doubles per point.
			double[] rawPoints = new double[lPointCount * 2 + lPointCount];
			double[] rawNormals = new double[lFaceCount * 2 + lFaceCount];
         int i;
         for (i = 0; i < lPointCount; i++)
            {
            CaPoint point				= points[i];
            rawPoints[++lPointIndex]	= point.X;
            rawPoints[++lPointIndex]	= point.Y;
            rawPoints[++lPointIndex]	= point.Z;
            }
			lPointIndex = -1;
			// Builds one normal per rim edge using the apex. The count comes to lFaceCount-2
			// normals before the wrap-around copy.
			for (i = 1; i < lFaceCount; i++)
				{
				CaVector vector					= GetFaceNormal(points[0], points[i], points[i + 1]);
				rawNormals[++lPointIndex]		= vector.X;
				rawNormals[++lPointIndex]		= vector.Y;
				rawNormals[++lPointIndex]		= vector.Z;
				}
         // repeat the first normal at the end - makes it consistent with the other normals
			rawNormals[++lPointIndex]	= rawNormals[0];
			rawNormals[++lPointIndex]	= rawNormals[1];
         rawNormals[++lPointIndex] = rawNormals[2];
         // the Inventor points object
			coordinateSet					= GraphicsContext.GetCoordinateSet();
			// Points are already in their final position, because Orientation was applied to them
			// above.
			coordinateSet.PutCoordinates(ref rawPoints);
         normalSet = GraphicsContext.GetNormalSet();
			normalSet.PutNormals(ref rawNormals);
			triangleFan                  = GraphicsGroup.GetTriangleFanGraphics();
			triangleFan.ColorSet			= colorSet;
			triangleFan.CoordinateSet	= coordinateSet;
			triangleFan.NormalSet		= normalSet;
			// Drawn even when hidden behind the model.
			triangleFan.BurnThrough		= true;
			}
		/// <summary>
		/// Destroy the underlying Inventor graphics
		/// </summary>
		public override void DestroyGraphics()
			{
			discFace.DestroyGraphics();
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
			discFace.SetTransformBehavior(anchor, behavior, pixelScale);
			if (triangleFan != null)
				triangleFan.SetTransformBehavior(MakePoint(anchor), behavior, pixelScale);
			}

		#endregion
		}
	}
