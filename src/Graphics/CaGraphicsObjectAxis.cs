using AdiCtInventorCommon.Common;
using Inventor;

namespace UtilitiesPartModeler.Graphics
{
	/// <summary>
	/// Create an axis with a cone on the end and a label
	/// </summary>
	class CaGraphicsObjectAxis : CaGraphicsObjectLine
	{
		#region members

		TextGraphics		textGraphics;
		CaGraphicsObjectCone arrow;

		#endregion
		#region constructors

		public CaGraphicsObjectAxis(CaGraphicsGroup group)
			: base(group)
			{
			arrow = new CaGraphicsObjectCone(group);
			}

		#endregion
		#region properties

		public string Text { get; set; }

		#endregion
		#region overrides
		public override System.Drawing.Color Color
			{
			set
				{
				base.Color = value;
				arrow.Color = value;
				}
			}
		/// <summary>
		/// Create the Inventor for the axis
		/// </summary>
		public override void CreateGraphics()
			{
			// setup the line for the axis
			CaPoints axis = new CaPoints();
			axis.Add(new CaPoint(0, 0, 0));
			axis.Add(new CaPoint(0, 0, 0.7));
			// The axis line is transformed here, and the base line does not apply Orientation
			// again.
			axis *= Orientation;
			StartPoint = axis[0];
			EndPoint = axis[1];
			LineWeight = 4;
			base.CreateGraphics();
			// add a cone at the end of the line
			arrow.Height = 0.35;
			arrow.Radius = 0.2;
			arrow.Segments = 16;
			CaMatrix matrix = new CaMatrix();
			matrix.SetTranslation(new CaPoint(0, 0, 0.7));
			arrow.Orientation = matrix;
			arrow.AddOrientation(this);
			arrow.CreateGraphics();
			// add some text
			textGraphics = GraphicsGroup.GetTextGraphics();
			// Without text graphics the line and cone still show, but the label is skipped.
			if (textGraphics == null)
				return;
			matrix = new CaMatrix();
			matrix.SetTranslation(new CaPoint(0, 0, 1.25));
			matrix.TransformBy(Orientation);
			textGraphics.Text = Text;
         textGraphics.Anchor = MakePoint(matrix.Origin);
			textGraphics.Bold = true;
			textGraphics.Font	= "Arial";
         // Font size is in pixels, so the label does not follow model scale.
         textGraphics.FontSize = 16;	// in Pixels
			textGraphics.PutTextColor(Color.R, Color.G, Color.B);
			textGraphics.HorizontalAlignment = HorizontalTextAlignmentEnum.kAlignTextCenter;
			textGraphics.VerticalAlignment	= VerticalTextAlignmentEnum.kAlignTextMiddle;
			textGraphics.BurnThrough		= true;
			}
		/// <summary>
		/// Destroy the Inventor graphics objeccts for the axis
		/// </summary>
		public override void DestroyGraphics()
			{
			arrow.DestroyGraphics();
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
			base.SetTransformBehavior(anchor, behavior, pixelScale);
			// Null until CreateGraphics has run, or if the group gave no text graphics.
			if (textGraphics != null)
				textGraphics.SetTransformBehavior(MakePoint(anchor), behavior, pixelScale);
			if (arrow != null)
				arrow.SetTransformBehavior(anchor, behavior, pixelScale);
			}

		#endregion
		}
	}
