using Inventor;
using AdiCtInventorCommon.Common;
using Color = System.Drawing.Color;

namespace UtilitiesPartModeler.Graphics
{
	/// <summary>
	/// An arrow consists of a cone on top of a cylinder
	/// </summary>
	class CaGraphicsObjectArrow : CaGraphicsObject
		{
		#region members
		protected CaGraphicsObjectCylinder	tail;
		protected CaGraphicsObjectCone		head;
		#endregion
		#region constructors
		public CaGraphicsObjectArrow(CaGraphicsGroup group)
			: base(group)
			{
			tail	= new CaGraphicsObjectCylinder(group);
			head	= new CaGraphicsObjectCone(group);
			}
		#endregion
      #region properties
      public double TailHeight
			{
			get;
			set;
			}
		public double TailRadius
			{
			get;
			set;
			}
		public double HeadRadius
			{
			get;
			set;
			}
		public double HeadHeight
			{
			get;
			set;
			}
      #endregion
      #region overrides
      public override Color Color
			{ 
			// Setter only; the getter comes from the base. The colour must be set before
			// CreateGraphics for the children to pick it up.
			set 
				{ 
				base.Color	= value; 
				head.Color	= value;
				tail.Color	= value;
				}
			}
		/// <summary>
		/// Opacity 0 to 1
		/// </summary>
		public override double Opacity
			{
			// Does not store the value in the base. The children's setters write into color sets
			// that only exist after CreateGraphics.
			set
				{
				head.Opacity	= value;
				tail.Opacity	= value;
				}
			}
		/// <summary>
		/// Create the underlying Inventor graphics
		/// </summary>
		public override void  CreateGraphics()
		   {
         base.CreateGraphics();
			head.Height		= HeadHeight;
			head.Radius		= HeadRadius;
			tail.Height		= TailHeight;
			tail.Radius		= TailRadius;
			head.Segments	= Segments;
			tail.Segments	= Segments;
			// set up the orientations
			CaPoint origin	= new CaPoint(0, 0, TailHeight);
			CaMatrix matrix = new CaMatrix();
			matrix.SetTranslation(origin);
			// The offset must be set before AddOrientation so that the arrow's transform is
			// applied after it.
			head.Orientation = matrix;
         head.AddOrientation(this);
         // Children copy the orientation at create time; changing Orientation later needs a
         // destroy and create.
         tail.SetOrientation(this);
         tail.CreateGraphics();
			head.CreateGraphics();
			}
		/// <summary>
		/// Destroy the underlying Inventor graphics
		/// </summary>
		public override void  DestroyGraphics()
			{
			// Children are destroyed before the base clears its created flag.
			tail.DestroyGraphics();
			head.DestroyGraphics();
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
			head.SetTransformBehavior(anchor, behavior, pixelScale);
			tail.SetTransformBehavior(anchor, behavior, pixelScale);
			}

      #endregion
      }

	/// <summary>
	/// Consists of conical wireframes - much faster than the non-wire frame version
	/// </summary>
	class CaGraphicsObjectArrowWireFrame : CaGraphicsObject
		{
		#region members
		protected CaGraphicsObjectCylinderWireFrame tail;
		protected CaGraphicsObjectConeWireFrame		head;
		#endregion
		#region constructors
		public CaGraphicsObjectArrowWireFrame(CaGraphicsGroup group)
		  : base(group)
			{
			tail	= new CaGraphicsObjectCylinderWireFrame(group);
			head	= new CaGraphicsObjectConeWireFrame(group);
         Segments = 8;
			}
		#endregion
		#region properties
		public double TailHeight
			{
			get;
			set;
			}
		public double TailRadius
			{
			get;
			set;
			}
		public double HeadRadius
			{
			get;
			set;
			}
		public double HeadHeight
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
				head.Color = value;
				tail.Color = value;
				}
			}
		/// <summary>
		/// Opacity 0 to 1
		/// </summary>
		public override double Opacity
			{
			set
				{
            // Unlike the solid arrow, this also stores opacity in the base.
            base.Opacity    = value;
				head.Opacity	= value;
				tail.Opacity	= value;
				}
			}
		/// <summary>
		/// Create the underlying Inventor graphics
		/// </summary>
		public override void CreateGraphics()
			{
         base.CreateGraphics();
			head.Height		= HeadHeight;
			head.Radius		= HeadRadius;
			tail.Height		= TailHeight;
			tail.Radius		= TailRadius;
			head.Segments	= Segments;
			tail.Segments	= Segments;
			// set up the orientations
			CaPoint origin	= new CaPoint(0, 0, TailHeight);
			CaMatrix matrix = new CaMatrix();
			matrix.SetTranslation(origin);
			head.Orientation = matrix;
         head.AddOrientation(this);
         tail.SetOrientation(this);
         tail.CreateGraphics();
			head.CreateGraphics();
			}
		/// <summary>
		/// Destroy the underlying Inventor graphics
		/// </summary>
		public override void DestroyGraphics()
			{
			tail.DestroyGraphics();
			head.DestroyGraphics();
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
			head.SetTransformBehavior(anchor, behavior, pixelScale);
			tail.SetTransformBehavior(anchor, behavior, pixelScale);
			}

		#endregion
		}

}
