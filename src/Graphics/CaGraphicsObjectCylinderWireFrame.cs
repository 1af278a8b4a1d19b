namespace UtilitiesPartModeler.Graphics
	{
	/// <summary>
	/// A wire mesh cylinder is a cylinder object with the cylinder radius equal
	/// to the bottom radius (and to the top readius). Around the outside of the cylinder
	/// are many parallel line segments to make it look like a 3d object.
	/// </summary>
	class CaGraphicsObjectCylinderWireFrame : CaGraphicsObjectRoundPlatformWireFrame
		{
      #region constructors
      public CaGraphicsObjectCylinderWireFrame(CaGraphicsGroup group)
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
		/// HideDisc hides or shows both end circles together.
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
