using System;
using AdiCtInventorCommon.Common;
using AdiCtInventorCommon.Globals;
using Inventor;
using Color = System.Drawing.Color;

namespace UtilitiesPartModeler.Graphics
    {
	/// <summary>
	/// Base for the helper shapes. CreateGraphics must run before anything that reads colorSet,
	/// since the color set is only built there.
	/// </summary>
	class CaGraphicsObject
      {
		#region Members
      protected CaGraphicsGroup	       graphicsGroup;     // Graphics Group that contains this graphics object
		protected Inventor.GraphicsColorSet	colorSet;			    // color set for graphics
		protected Color			            color;				    // color of graphics
      protected bool                    graphicsCreated; // true if graphics has been created
		#endregion
		#region Constructors
      public CaGraphicsObject(CaGraphicsGroup group)
         {
         graphicsGroup  = group;
         Orientation    = new CaMatrix();
         color          = Color.Green;
         Segments       = 32;          // a reasonable number of segments for a circle
         }
		#endregion
      #region properties
      public CaGraphicsGroup GraphicsGroup
         {
         get { return graphicsGroup; }
         }
      public CaGraphicsContext GraphicsContext
         {
         get { return graphicsGroup.GraphicsContext; }
         }
		public virtual Color Color
			{
			get { return color; }
			set { color = value; }
			}
      /// <summary>
		/// Graphics opacity 0 to 100%
		/// </summary>
      public virtual double Opacity { get; set; }
      /// <summary>
      /// number of Segments to use when graphics object approximate circle
      /// </summary>
      public virtual int Segments { get; set; }

      #endregion
      //
      // helper functions
		//
      #region Orientation
		public void SetOrientation(CaGraphicsObject parent)
			{
         Orientation = parent.Orientation;
			}
		public CaMatrix Orientation { get; set; }
      public void AddOrientation(CaGraphicsObject parent)
         {
         // Parent goes on the left, so this object's own transform is applied first and the
         // parent's after it.
         Orientation      = parent.Orientation * Orientation;
         }
      public void AddOrientation(CaMatrix parentOrientation)
         {
         // Identity check skips a matrix multiply that would give back the same Orientation.
         if (parentOrientation.Identity)
            return; // since parentOrientation is identity then Orientation stays the same
         CaMatrix orientation = parentOrientation * Orientation;
         Orientation  = orientation;
         }
      #endregion

		#region virtual Functions
		/// <summary>
		/// Create the underlying Inventor graphics
		/// </summary>
		public virtual void CreateGraphics()
			{
         graphicsCreated = true;
			// Color index 1 is the one the line and triangle graphics use; changing the colour
			// afterwards does not touch an existing color set.
			colorSet        = GraphicsContext.GetColorSet();
			colorSet.Add(1, color.R, color.G, color.B);
			}
		/// <summary>
		/// Destroy the underlying Inventor graphics. Base class marks the graphics as no longer created.
		/// Derived classes are responsible for destroying their private graphics objects.
		/// </summary>
		public virtual void DestroyGraphics()
			{
         graphicsCreated   = false;
			}
      /// <summary>
      /// Set the transform behaviour for all graphics
      /// </summary>
      /// <param name="anchor">anchor point about which scale is based</param>
      /// <param name="behavior">DisplayTransformBehaviorEnum</param>
      /// <param name="pixelScale">scaling factor</param>
      public virtual void SetTransformBehavior(CaPoint anchor, DisplayTransformBehaviorEnum behavior, double pixelScale)
         {
         }
      /// <summary>
      /// Set pixel scaling for display transform
      /// </summary>
      /// <param name="pixelScale">Scaling factor</param>
      public virtual void SetPixelScaling(double pixelScale)
			{
			// Always scales about the group's anchor; classes that leave SetTransformBehavior
			// empty ignore this.
			this.SetTransformBehavior(GraphicsGroup.Anchor, DisplayTransformBehaviorEnum.kPixelScale, pixelScale);
			}

		#endregion
      #region Helper Functions
      /// <summary>
      /// Get the Inventor Color  object for the color of the present object
      /// </summary>
      /// <param name="opacity">opacity from 0.0 to 1.0</param>
      /// <returns>Inventor::Color object</returns>
      /// 
      public Inventor.Color GetInventorColor(double opacity)
         {
         dynamic application = CaAddInGlobals.Application;
         // opacity is passed straight through, so the caller must already have scaled it to 0.0 to
         // 1.0.
         return application.TransientObjects.CreateColor(color.R, color.G, color.B, opacity);
         }
      /// <summary>
      /// Calculate points around a cirle in the XY plane with Z coord = 0
      /// </summary>
      /// <param name="points">points object</param>
      /// <param name="dRadius">Radius of circle</param>
      /// <param name="lSegments">Number of segments - smaller number = faster but will look roughy!</param>
      protected void CalculateCirclePoints(CaPoints points, double dRadius, int lSegments)
         {
         // Segments must be above zero, otherwise the step angle divides by zero.
         double dSegAngle = 2.0 * Math.PI / lSegments;
         // Uses <= so the first point is repeated at 2π and closes the ring. For example, 32
         // segments give 33 points.
         for (long i = 0; i <= lSegments; i++)
            {
            double theta = dSegAngle * i;
            double x     = dRadius * Math.Cos(theta);
            double y     = dRadius * Math.Sin(theta);
            points.Add(new CaPoint(x, y, 0));
            }
         }
		/// <summary>
		/// Calculate points on a sphere centred at the origin, from the north pole to the south pole
		/// </summary>
		/// <param name="points">points object</param>
		/// <param name="radius">Radius of sphere</param>
		/// <param name="segments">Number of segments - smaller number = faster but will look roughy!</param>
		protected void CalculateSpherePoints(CaPoints points, double radius, int segments = 36)
			{
			double z;

			// Stack step is π/segments and sector step is twice that. For example, 36 segments
			// give 5° rings and 10° sectors.
			double stackStep = Math.PI / segments;
			// Rings run from i = stackCount down to -stackCount, leaving out the poles, which are
			// added on their own. For example, 36 segments give 17 rings each side of the equator
			// plus the equator itself, 35 in all.
			int stackCount = segments / 2 - 1;

			points.Add(new CaPoint(0, 0, radius));    // N pole

			for (int i = stackCount; i >= -stackCount; --i)//from pi / 2 to -pi / 2
			{

				z = (radius * Math.Sin(stackStep * i)); //  z
				double r = radius * Math.Cos(stackStep * i);

				for (int j = 0; j <= segments; ++j)
					{
					double sectorStep = 2 * stackStep;
					double sectorAngle = sectorStep * j; //from 0 to 2pi

					// The last sector is pinned to angle 0 so each ring ends exactly on its first
					// point, with no rounding gap.
					if (j == segments) sectorAngle = 0; // complete the ring

					double x = r * Math.Cos(sectorAngle);//r * cos(u)
					double y = r * Math.Sin(sectorAngle);//r * sin(u)

					points.Add(new CaPoint(x, y, z));
					}
				}
			points.Add(new CaPoint(0, 0, -radius));    // S pole
			}
      /// <summary>
	   /// Calculate points around an arc in the X-Y plane
	   /// </summary>
	   /// <param name="points">points object</param>
	   /// <param name="radius">Radius of circle</param>
	   /// <param name="segments">Number of segments in a full circle</param>
	   protected void CalculateArcPoints(CaPoints points, double radius, int  start, int end, double distance, int segments)
		   {
         // start and end are segment indices, not angles. For example, with 8 segments, 0 to 2
         // sweeps a quarter circle.
         double dSegAngle = 2.0 * Math.PI / segments;
		   //Does not include the center point - thats up to the caller
		   for (int i = start; i <= end; i++)
			   {
			   double theta = dSegAngle * i;
			   // distance moves the arc centre along X only.
			   double x     = radius * Math.Cos(theta) + distance;
			   double y     = radius * Math.Sin(theta);
			   points.Add(new CaPoint(x,y,0));
			   }
		   }
		 /// <summary>
		 /// Calculate the plane normal from 3 points. This function assumes the points are
		 /// listed in a clockwise sense.
		 /// </summary>
		 /// <param name="p0">Point 0</param>
		 /// <param name="p1">Point 1</param>
		 /// <param name="p2">Point 2</param>
		 /// <returns></returns>
		protected CaVector GetFaceNormal(CaPoint p0, CaPoint p1, CaPoint p2)
			{
			CaVector v1 = new CaVector(p1.X - p0.X, p1.Y - p0.Y, p1.Z - p0.Z);
			// v2 points from p2 to p0, so the sign of the normal depends on the point order.
			CaVector v2 = new CaVector(p0.X - p2.X, p0.Y - p2.Y, p0.Z - p2.Z);
			// cross product gives us the plane normal
			return new CaVector(v1.Y * v2.Z - v1.Z * v2.Y, v1.Z * v2.X - v1.X * v2.Z, v1.X * v2.Y - v1.Y * v2.X);
			}

      /// <summary>
		/// Create an Inventor Point object
		/// </summary>
		/// <param name="pt">Adi Point</param>
		/// <returns>Inventor::Point</returns>
		protected Point MakePoint(AdiCtInventorCommon.Common.CaPoint pt)
			{
         dynamic application = CaAddInGlobals.Application;
         return application.TransientGeometry.CreatePoint(pt.X, pt.Y, pt.Z);
			}
		 #endregion
      }
   }
