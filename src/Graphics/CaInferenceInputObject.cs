using Inventor;
using AdiCtInventorCommon.Common;
using AdiCtInventorCommon.Globals;
using System;
using System.Linq;
using AdiCtInventorCommon.Geometry;

namespace UtilitiesPartModeler.Graphics
{
	//===========================================================================
	/// <summary>
	/// Input object for geometric inferencing, created from an inventor edge or sketch circle
	/// </summary>
	public class CaInferenceInputObject : IDisposable
	{
		#region constructor/destructor

		//-----------------------------------------------------------------------
		/// <summary>
		/// Default constructor.
		/// </summary>
		public CaInferenceInputObject()
		{
		}

		
		/// <summary>
		/// static method to create an input class from an inventor object
		/// </summary>
		/// <param name="spiObject">the object we are creating this from </param>
		/// <returns>a newly created CaInferenceInputObject from the inventor object or a nullptr</returns>
		public static CaInferenceInputObject CreateFromObject(object spiObject)
		{
			// Returns null for anything that is not an edge or a sketch circle, and for any
			// failure while reading the Inventor object.
			CaInferenceInputObject pRetVal = null;//do not know what the spiObject is
			try
			{
				Edge spiEdge = spiObject as Edge;
				SketchCircle spiSketchCircle = spiObject as SketchCircle;

				if (spiEdge != null)
				{
					// Weld edges are skipped; IsWeldEdge also returns true when it cannot decide,
					// so an unreadable edge gives no input.
					if (!IsWeldEdge(spiEdge)) //don't create inference points from weld objects
					{
						// Only edges whose geometry is a circle produce input; lines, arcs given
						// as other types and splines leave the result null.
						Circle spiCircle = spiEdge.Geometry as Circle;

						if (spiCircle != null)
						{
							// A full circle has no separate end, so the start vertex serves as
							// both start and end, and a point on the edge serves as the middle.
							pRetVal = CaInferenceInputObjectCircle.CreateFromObject(spiCircle, MakePoint(spiEdge.PointOnEdge), MakePoint(spiEdge.StartVertex.Point));
						}
					}
				}
				else if (spiSketchCircle != null)
				{
					pRetVal = CaInferenceInputObjectCircle.CreateFromObject(spiSketchCircle);
				}

			}
			catch
			{
				// Any Inventor exception, such as a missing start vertex, makes the whole result
				// null rather than a partial object.
				pRetVal = null;
			}
			return pRetVal;
		}

		#endregion constructor/destructor

		#region properties
		/// <summary>
		/// Property to that gets/set a CaPoint for the starting point
		/// </summary>
		public CaPoint StartPoint { get; set; } //start point of the arc

		/// <summary>
		/// Property to that gets/set a CaPoint for the ending point
		/// </summary>
		public CaPoint EndPoint { get; set; }

		/// <summary>
		/// Property to that gets/set a CaPoint for the middle
		/// </summary>
		public CaPoint MidPoint { get; set; }


		/// <summary>
		///  Property to get/set the inventor object this input was created from
		/// </summary>
		public Object InputObject { get; set; }

		#endregion properties

		#region methods

		#region Disposable handling
		/// <summary>
		/// Assumes all three points were set; calling this on an object with a null point throws.
		/// </summary>
		public void Dispose()
		{
			StartPoint.Dispose();
			StartPoint = null;
			EndPoint.Dispose();
			EndPoint = null;
			MidPoint.Dispose();
			MidPoint = null;
			InputObject = null;
		}
		#endregion Disposable handling

		//------------------------------------------------------------
		//make point   stupid inventor passes the same interface with 
		//different functionality !!!!
		public static CaPoint MakePoint2d(Point2d pt)
		{
			return new CaPoint(pt.X, pt.Y, 0.0);
		}
		public static Point2d MakePoint2d(CaPoint pt)
		{
			// Needs the add-in application to be set, because Inventor points can only be created
			// through its transient geometry.
			return CaAddInGlobals.Application.TransientGeometry.CreatePoint2d(pt.X, pt.Y);
		}


		public static CaPoint MakePoint(Point pt)
		{
			return new CaPoint(pt.X, pt.Y, pt.Z);
		}
		public static Point MakePoint(CaPoint pt)
		{
			return CaAddInGlobals.Application.TransientGeometry.CreatePoint(pt.X, pt.Y, pt.Z);
		}


		public static CaVector MakeVector(Vector pt)
		{
			return new CaVector(pt.X, pt.Y, pt.Z);
		}
		public static Vector MakeVector(CaVector pt)
		{
			return CaAddInGlobals.Application.TransientGeometry.CreateVector(pt.X, pt.Y, pt.Z);
		}



		public static CaVector MakeUnitVector(UnitVector pt)
		{
			// Only the components are copied; the result keeps unit length only because the source
			// was a unit vector.
			return new CaVector(	pt.X, pt.Y, pt.Z);
		}
		public static UnitVector MakeUnitVector(CaVector pt)
		{
			return CaAddInGlobals.Application.TransientGeometry.CreateUnitVector(pt.X, pt.Y, pt.Z);
		}



		//===========================================================================
		//===========================================================================
		//===========================================================================
		//===========================================================================
		//===========================================================================
		/// <summary>
		/// this returns true if this edge has a weld definition in the solid body its in.
		/// </summary>
		/// <param name="spiEdge"></param>
		/// <returns></returns>
		public static bool IsWeldEdge(Edge spiEdge)
		{
			bool bSetRetVal = false;
			try
			{
				//check the faces of the edge
				Faces spiFaces = spiEdge.Faces;
				// Inventor collections are 1-based, so the loop runs from 1 up to and including
				// Count.
				int nCnt = spiFaces.Count;
				for (int i = 1; i <= nCnt; i++)
				{
					Face spiFace = spiFaces[i];
					if (spiFace != null)
					{
						SurfaceBody spiSB = spiFace.SurfaceBody;
						if (spiSB != null)
						{
							WeldsComponentDefinition spiWCD =
							spiSB.ComponentDefinition as WeldsComponentDefinition;
							if (spiWCD != null)
							{
								//the edge is part of a weld body
								bSetRetVal = true;
								break;
							}
						}
					}
				}


			}
			catch
			{
				//just return true 
				//don't want to do inference for weld objects
				bSetRetVal = true;
			}

			return bSetRetVal;
		}


		#endregion methods
	}
}
