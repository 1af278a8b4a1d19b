/*
 * Maps each FaceShapeType value to three things: a text stored in a parameter, a prompt shown
 * while the user picks geometry, and a list of Inventor selection filters for that pick. The three
 * extension methods switch over the enum independently, so adding a new shape type means adding a
 * case to each of them. Their fallbacks differ: AsText returns the enum identifier,
 * AsSelectionText appends the identifier to the undefined prompt, and GetFilter returns null. The
 * two text methods both cover the same thirteen values, but GetFilter has no case for Surface or
 * Undefined.
 */
using System.Collections.Generic;
using Inventor;
using UtilitiesPartModeler.Properties;

namespace UtilitiesPartModeler.Common
{
    /// <summary>
    /// Ein EnumTypeExtender.
    /// </summary>
    internal static class FaceShapeTypeTextExtender
    {
        /// <summary>
        /// Calculates the parameter text.
        /// </summary>
        /// <param name="fType">The FaceShapeType.</param>
        /// <returns>This text gets stored in the parameter as dimension.</returns>
        public static string AsText(this FaceShapeType fType)
        {
            // Each listed value returns its own resource string, so the stored text follows the
            // project's resource strings rather than the enum spelling.
            switch (fType)
            {
                case FaceShapeType.Center:
                    return Resources.SelectFilterAsText_Center;
                case FaceShapeType.Surface:
                    return Resources.SelectFilterAsText_Surface;
                case FaceShapeType.Undefined:
                    return Resources.SelectFilterAsText_Undefined;
                case FaceShapeType.Edge:
                    return Resources.SelectFilterAsText_Edge;
                case FaceShapeType.Point:
                    return Resources.SelectFilterAsText_Point;
                case FaceShapeType.Face:
                    return Resources.SelectFilterAsText_Face;
                case FaceShapeType.Direction:
                    return Resources.SelectFilterAsText_Direction;
                case FaceShapeType.PtVertexSketchMidPoint:
                    return Resources.SelectFilterAsText_PtVertexSketchMidPoint;
                case FaceShapeType.PtIntersectiom3Planes:
                    return Resources.SelectFilterAsText_PtIntersectiom3Planes;
                case FaceShapeType.PtIntersection2Lines:
                    return Resources.SelectFilterAsText_PtIntersection2Lines;
                case FaceShapeType.PtIntersectionPlaneLine:
                    return Resources.SelectFilterAsText_PtIntersectionPlaneLine;
                case FaceShapeType.PtTorusCenter:
                    return Resources.SelectFilterAsText_PtTorusCenter;
                case FaceShapeType.PtCenterSphere:
                    return Resources.SelectFilterAsText_PtCenterSphere;
                // Unlisted values fall back to the enum identifier as it stands, which is not
                // taken from the resources.
                default:
                    return fType.ToString();
            }
        }


        /// <summary>
        /// As the selection text.
        /// </summary>
        /// <param name="fType">The FaceType.</param>
        /// <returns>This text gets used while selecting a face.</returns>
        public static string AsSelectionText(this FaceShapeType fType)
        {
            // This switch parallels AsText case for case, but reads the separate SelectionText
            // resource strings.
            switch (fType)
            {
                case FaceShapeType.Center:
                    return Resources.SelectFilterAsSelectionText_Center;
                case FaceShapeType.Surface:
                    return Resources.SelectFilterAsSelectionText_Surface;
                case FaceShapeType.Undefined:
                    return Resources.SelectFilterAsSelectionText_Undefined;
                case FaceShapeType.Edge:
                    return Resources.SelectFilterAsSelectionText_Edge;
                case FaceShapeType.Point:
                    return Resources.SelectFilterAsSelectionText_Point;
                case FaceShapeType.Face:
                    return Resources.SelectFilterAsSelectionText_Face;
                case FaceShapeType.Direction:
                    return Resources.SelectFilterAsSelectionText_Direction;
                case FaceShapeType.PtVertexSketchMidPoint:
                    return Resources.SelectFilterAsSelectionText_PtVertexSketchMidPoint;
                case FaceShapeType.PtIntersectiom3Planes:
                    return Resources.SelectFilterAsSelectionText_PtIntersectiom3Planes;
                case FaceShapeType.PtIntersection2Lines:
                    return Resources.SelectFilterAsSelectionText_PtIntersection2Lines;
                case FaceShapeType.PtIntersectionPlaneLine:
                    return Resources.SelectFilterAsSelectionText_PtIntersectionPlaneLine;
                case FaceShapeType.PtTorusCenter:
                    return Resources.SelectFilterAsSelectionText_PtTorusCenter;
                case FaceShapeType.PtCenterSphere:
                    return Resources.SelectFilterAsSelectionText_PtCenterSphere;
                // An unlisted value reuses the Undefined prompt followed by a space and the
                // identifier, so the prompt still names the requested type.
                default:
                    return $"{Resources.SelectFilterAsSelectionText_Undefined} {fType}";
            }
        }

        /// <summary>
        /// Gets the selection filters for the face shape type.
        /// </summary>
        /// <param name="fType">The FaceType.</param>
        /// <returns>A list of SelectionFilters</returns>
        public static IList<SelectionFilterEnum> GetFilter(this FaceShapeType fType)
        {
            // A new list is built on each call, so a caller can change the returned list without
            // affecting later calls.
            IList<SelectionFilterEnum> lstFilter = new List<SelectionFilterEnum>();

            switch (fType)
            {
                case FaceShapeType.Point:
                    lstFilter.Add(SelectionFilterEnum.kPartVertexFilter);
                    break;
                // Center adds three face filters in this order: planar-or-cylindrical, planar
                // only, then any geometric face.
                case FaceShapeType.Center:
                    lstFilter.Add(SelectionFilterEnum.kPlanarFaceAndCylindricalFaceFilter);
                    lstFilter.Add(SelectionFilterEnum.kPlanarFaceFilter);
                    lstFilter.Add(SelectionFilterEnum.kAllGeometricFaceFilter);
                    break;
                // Direction accepts linear edges, sketch curves and curve segments, so a direction
                // can come from either model or sketch geometry.
                case FaceShapeType.Direction:
                    lstFilter.Add(SelectionFilterEnum.kLinearEdgeOnlyFilter);
                    lstFilter.Add(SelectionFilterEnum.kSketchCurveFilter);
                    lstFilter.Add(SelectionFilterEnum.kCurveSegmentFilter);
                    lstFilter.Add(SelectionFilterEnum.kLinearEdgeFaceFilter);
                    break;
                // Edge and Face share a single filter that accepts any topology.
                case FaceShapeType.Edge:
                case FaceShapeType.Face:
                    lstFilter.Add(SelectionFilterEnum.kAllTopologyFilter);
                    break;
                case FaceShapeType.PtVertexSketchMidPoint: // selected vertex
                    lstFilter.Add(SelectionFilterEnum.kSketchVertexFilter);
                    lstFilter.Add(SelectionFilterEnum.kSketchEndpointFilter);
                    lstFilter.Add(SelectionFilterEnum.kLinearEdgeMidPointFilter);
                    lstFilter.Add(SelectionFilterEnum.kPartVertexFilter);
                    break;
                // Three-plane intersection registers only the geometric face filter.
                case FaceShapeType.PtIntersectiom3Planes:    // selected planes  
                    lstFilter.Add(SelectionFilterEnum.kAllGeometricFaceFilter);
                    break;
                case FaceShapeType.PtIntersection2Lines:
                    lstFilter.Add(SelectionFilterEnum.kLinearEdgeFaceFilter);
                    break;
                // Plane-line intersection needs both kinds of pick, so both a face filter and a
                // linear edge filter are added.
                case FaceShapeType.PtIntersectionPlaneLine:
                    lstFilter.Add(SelectionFilterEnum.kAllGeometricFaceFilter);
                    lstFilter.Add(SelectionFilterEnum.kLinearEdgeFaceFilter);
                    break;
                case FaceShapeType.PtTorusCenter:
                    lstFilter.Add(SelectionFilterEnum.kTorusFaceFilter);
                    break;
                case FaceShapeType.PtCenterSphere: // selected sphere
                    lstFilter.Add(SelectionFilterEnum.kSphereFaceFilter);
                    break;
                // Surface, Undefined and any unlisted value give null rather than an empty list,
                // so callers must check for null before iterating.
                default:
                    lstFilter = null;
                    break;
            }

            return lstFilter;
        }
    }
}
