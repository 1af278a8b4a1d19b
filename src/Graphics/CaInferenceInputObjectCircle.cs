using Inventor;
using AdiCtInventorCommon.Common;
using AdiCtInventorCommon.GeomOper;
using System.Linq;
using AdiCtInventorCommon.Geometry;

namespace UtilitiesPartModeler.Graphics
{
	//===========================================================================
	public class CaInferenceInputObjectCircle : CaInferenceInputObject
	{

		//constructor/destructor

		/// <summary>
		/// Default constructor.
		/// </summary>
		public CaInferenceInputObjectCircle()
		{
		}

		/// <summary>
		/// static method to create an input class from an inventor circle
		/// </summary>
		/// <param name="spiCircle">the circle we are creating this from </param>
		/// <param name="ptMid">the middle point</param>
		/// <param name="ptStart">the start and end point</param>
		/// <returns>a newly created CaInferenceInputObjectCircle from the inventor object or a nullptr</returns>
		public static new CaInferenceInputObjectCircle CreateFromObject(Circle spiCircle, CaPoint ptMid, CaPoint ptStart)
		{

			CaInferenceInputObjectCircle pRetVal = null;
			try
			{
				// The caller's start point is stored as both start and end, so those two
				// properties share one CaPoint instance.
				pRetVal = new CaInferenceInputObjectCircle();
				pRetVal.InputObject = spiCircle;

				pRetVal.Center = MakePoint(spiCircle.Center);
				pRetVal.StartPoint = ptStart;
				// Disposing this object disposes that shared point twice, through StartPoint and
				// then EndPoint.
				pRetVal.EndPoint = ptStart;
				pRetVal.MidPoint = ptMid;
				pRetVal.Radius = spiCircle.Radius;
				pRetVal.Normal = MakeUnitVector(spiCircle.Normal);

			}
			catch
			{
				pRetVal = null;
			}

			return pRetVal;
		}



		/// <summary>
		/// static method to create an input class from an inventor sketch circle
		/// </summary>
		/// <param name="spiSketchCircle">the sketch circle we are creating this from </param>
		/// <returns>a newly created CaInferenceInputObjectCircle from the inventor object or a nullptr</returns>
		public static CaInferenceInputObjectCircle CreateFromObject(SketchCircle spiSketchCircle)
		{

			CaInferenceInputObjectCircle pRetVal = null;

			try
			{
				// Only sketches on a plane are handled; a sketch circle with any other parent
				// returns null.
				PlanarSketch spiPS = spiSketchCircle.Parent as PlanarSketch;
				if (spiPS != null)
				{

					Plane spiPlane = spiPS.PlanarEntityGeometry as Plane;
					if (spiPlane != null)
					{
						Circle2d spiCircle2d = spiSketchCircle.Geometry;
						if (spiCircle2d != null)
						{
							double dRadius = spiCircle2d.Radius;

							//make the start a radius over so we can get the midpoint 

							CaPoint ptSketchStart =
								new CaPoint();
							// Takes the point one radius to the left of the centre in sketch
							// space; for centre (3,4) and radius 2 this is (1,4).
							ptSketchStart.X = spiCircle2d.Center.X - dRadius;
							ptSketchStart.Y = spiCircle2d.Center.Y;
							Point2d spiPtStart = MakePoint2d(ptSketchStart);

							CaPoint ptmid, ptSketchEnd;
							// Both the centre and that left point must map into model space,
							// otherwise the result stays null.
							if ( CaGeometricInferencingManager.PlanarSketchToModelSpace (
								spiPS, spiCircle2d.Center , out ptmid) &&
								CaGeometricInferencingManager.PlanarSketchToModelSpace (
								spiPS, spiPtStart, out ptSketchEnd))
							{
								//create a mirror point
								CaPoint ptEnd = new CaPoint();
								// Mirrors the left point through the centre, giving the point on
								// the opposite side; a centre of (3,4,0) and a mapped point of
								// (1,4,0) give (5,4,0).
								ptEnd.X = ptmid.X * 2.0 - ptSketchEnd.X;
								ptEnd.Y = ptmid.Y * 2.0 - ptSketchEnd.Y;
								ptEnd.Z = ptmid.Z * 2.0 - ptSketchEnd.Z;

								pRetVal = new CaInferenceInputObjectCircle();
								pRetVal.InputObject = spiSketchCircle;

								pRetVal.Center = ptmid;
								pRetVal.StartPoint = ptEnd;
								pRetVal.EndPoint = ptEnd;
								// Here the middle is the mapped left point and start and end are
								// its mirror, so the two points are a diameter apart.
								pRetVal.MidPoint = ptSketchEnd;
								pRetVal.Radius = spiSketchCircle.Radius;
								// The normal comes from the sketch plane and not from the circle
								// itself.
								pRetVal.Normal = MakeUnitVector(spiPlane.Normal);
							}
						}
					}
				}
			}
			catch
			{
				pRetVal = null;
			}

			return pRetVal;
		}

		/// <summary>
		/// Property to get/set the normal of the circle
		/// </summary>
		public CaVector Normal { get; set; }

		/// <summary>
		/// Property to get/set the radius of the circle
		/// </summary>
		public double Radius { get; set; }

		/// <summary>
		/// Property to get/set the center of the circle
		/// </summary>
		public CaPoint Center { get; set; }

	}



}
