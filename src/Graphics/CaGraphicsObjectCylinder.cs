namespace UtilitiesPartModeler.Graphics
{
	/// <summary>
	/// A cylinder is a round platform with the cylinder radius equal
	/// to the bottom radius (and to the top readius). Around the outside of the tube
	/// are many planar triangles to make it look like a 3d object.
	/// </summary>
	class CaGraphicsObjectCylinder : CaGraphicsObjectRoundPlatform
		{
      #region constructors
      public CaGraphicsObjectCylinder(CaGraphicsGroup group)
			: base(group)
			{
			}
      #endregion
      #region properties
      public double Radius
			{
			set 
				{ 
				TopRadius			= value;
				BottomRadius	= value;
				}
			}
		/// <summary>
		/// HideDisc hides or shows both end caps together.
		/// </summary>
		public bool HideDisc
			{
			set
				{
				HideBottom	= value;
				HideTop		= value;
				}
			}

      #endregion
      }
   }                                                                             
