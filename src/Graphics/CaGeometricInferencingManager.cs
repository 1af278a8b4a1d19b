/*
 * Static helpers that test and measure Inventor transient geometry (points, unit vectors, line
 * segments, arcs and planes) and wrap results as CaVector or CaPoint. They also include an entry
 * point for geometric inference and a routine that orders input objects into a connected chain.
 * Most methods wrap their Inventor calls in try/catch and report failure through a false return,
 * leaving out values at zero or null. The higher-level tests build on the lower ones: coplanarity
 * and tangency call the point-equality and perpendicularity checks, and the parallel-line distance
 * combines VectorOfTwoPoints with DistanceOfTwoPoints. The only shared state is
 * CaAddInGlobals.Application, whose TransientGeometry builds the planes and lines.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using Inventor;
using AdiCtInventorCommon.Types;
using AdiCtInventorCommon.Globals;
using AdiCtInventorCommon.Common;

namespace UtilitiesPartModeler.Graphics
{
    public class CaGeometricInferencingManager
    {
        /// <summary>
        /// Tries the circle inference only, and returns null when that inference does not apply to
        /// the inputs.
        /// </summary>
        public static CaGeometricInference Evaluate(CaGeometricInferenceInputs inputs)
        {
            CaGeometricInference pGeometricInference = null;
            if (pGeometricInference == null) { pGeometricInference = Evaluate(CaGeometricInferenceType.GeometricInferenceCircle, inputs); }
            return pGeometricInference;
        }

        /// <summary>
        /// Builds the inference object for the requested type and keeps it only if its own Evaluate
        /// accepts the inputs; a rejected circle, or any type other than GeometricInferenceCircle,
        /// yields null.
        /// </summary>
        public static CaGeometricInference Evaluate(CaGeometricInferenceType type, CaGeometricInferenceInputs inputs)
        {
            CaGeometricInference pGeometricInference = null;
            if (type == CaGeometricInferenceType.GeometricInferenceCircle)
            {
                pGeometricInference = new CaGeometricInferenceCircle();
                if (!pGeometricInference.Evaluate(inputs))
                    pGeometricInference = null;
            }

            return pGeometricInference;
        }

        /// <summary>
        /// True only when both directions are obtained and Inventor reports them parallel; a null
        /// segment or any exception from the Inventor calls gives false.
        /// </summary>
        public static bool IsTwoLinesParallel(
            Inventor.LineSegment spiLineSegment1,
            Inventor.LineSegment spiLineSegment2)
        {
            bool bRes = false;
            try
            {
                Inventor.UnitVector spiLineUV1 = spiLineSegment1.Direction;
                Inventor.UnitVector spiLineUV2 = spiLineSegment2.Direction;
                if (spiLineUV1 != null && spiLineUV2 != null)
                {
                    bRes = spiLineUV1.IsParallelTo(spiLineUV2);
                }
            }
            catch
            {
                bRes = false;
            }

            return bRes;
        }

        /// <summary>
        /// Equality is decided by Inventor's IsEqualTo; an exception, such as from a null first
        /// point, is swallowed and reported as not equal.
        /// </summary>
        public static bool IsTwoPointsEqual(
            Inventor.Point spiPoint1,
            Inventor.Point spiPoint2)
        {
            bool bRes = false;
            try
            {
                bRes = spiPoint1.IsEqualTo(spiPoint2);
            }
            catch
            {
                bRes = false;
            }

            return bRes;
        }

        /// <summary>
        /// An exception from the Inventor call, such as from a null first vector, is reported as
        /// not perpendicular.
        /// </summary>
        public static bool IsTwoVectorsPerpendicular(
            Inventor.UnitVector spiVector1,
            Inventor.UnitVector spiVector2)
        {
            bool bRes = false;
            try
            {
                bRes = spiVector1.IsPerpendicularTo(spiVector2);
            }
            catch
            {
                bRes = false;
            }

            return bRes;
        }

        /// <summary>
        /// Non-concentric arcs count as coplanar when their normals are parallel and the line
        /// joining the centers is perpendicular to both normals, so it lies in their common plane.
        /// Example: centers (0,0,0) and (5,0,0) with both normals along Z pass; the same centers
        /// with both normals along X fail, because the center line is parallel to those normals,
        /// not perpendicular.
        /// </summary>
        public static bool IsTwoArcsCoplanar(
            Inventor.Arc3d spiArc1,
            Inventor.Arc3d spiArc2)
        {
            bool bRes = false;
            try
            {
                Inventor.Vector spiVector = null;
                spiVector = spiArc1.Center.VectorTo(spiArc2.Center);
                // When both centers coincide the vector has zero length and no unit vector, so
                // concentric arcs are coplanar when their normals are parallel.
                if (IsTwoPointsEqual(spiArc1.Center, spiArc2.Center))
                {
                    bRes = spiArc1.Normal.IsParallelTo(spiArc2.Normal);
                }
                else if (spiVector != null)
                {
                    Inventor.UnitVector spiUnitVector = spiVector.AsUnitVector();
                    if (spiUnitVector != null)
                    {
                        bool bParallel = spiArc1.Normal.IsParallelTo(spiArc2.Normal);
                        if (bParallel == true)
                        {
                            bRes = IsTwoVectorsPerpendicular(spiArc1.Normal, spiUnitVector) &&
                                IsTwoVectorsPerpendicular(spiArc2.Normal, spiUnitVector);
                        }
                    }
                }
            }
            catch
            {
                bRes = false;
            }

            return bRes;
        }

        /// <summary>
        /// Tangency is tested only where the arc and the segment share an endpoint: the radius from
        /// the arc center to that shared point must be perpendicular to the segment direction. With
        /// no shared endpoint the result is false, even if the line touches the arc elsewhere.
        /// </summary>
        public static bool IsArcAndLineTangent(
            Inventor.Arc3d spiArc,
            Inventor.LineSegment spiLineSegment)
        {
            bool bRes = false;
            try
            {
                Inventor.Point spiLinePnt1 = spiLineSegment.StartPoint;
                Inventor.Point spiLinePnt2 = spiLineSegment.EndPoint;
                Inventor.Point spiArcCenter = spiArc.Center;
                Inventor.Point spiArcStartPnt = spiArc.StartPoint;
                Inventor.Point spiArcEndPnt = spiArc.EndPoint;
                Inventor.Point spiArcCloasePnt = null;
                // The arc start is checked first, so when both arc ends touch the segment, only
                // the start point is used.
                if (IsTwoPointsEqual(spiArcStartPnt, spiLinePnt1) || IsTwoPointsEqual(spiArcStartPnt, spiLinePnt2))
                {
                    spiArcCloasePnt = spiArcStartPnt;
                }
                else if (IsTwoPointsEqual(spiArcEndPnt, spiLinePnt1) || IsTwoPointsEqual(spiArcEndPnt, spiLinePnt2))
                {
                    spiArcCloasePnt = spiArcEndPnt;
                }
                
                if (spiArcCloasePnt != null)
                {
                    Inventor.Vector spiVector = spiArcCenter.VectorTo(spiArcCloasePnt);
                    if (spiVector != null)
                    {
                        Inventor.UnitVector spiUnitVector = spiVector.AsUnitVector();
                        if (spiUnitVector != null)
                        {
                            bRes = IsTwoVectorsPerpendicular(spiUnitVector, spiLineSegment.Direction);
                        }
                    }
                }

            }
            catch
            {
                bRes = false;
            }

            return bRes;
        }

        public static bool IsFourLinesCoplanar(
            Inventor.LineSegment spiLine1,
            Inventor.LineSegment spiLine2,
            Inventor.LineSegment spiLine3,
            Inventor.LineSegment spiLine4,
            Inventor.UnitVector spiNormal)
        {
            bool bRes = false;

            try
            {
                Inventor.UnitVector spiLineDirection1 = spiLine1.Direction;
                Inventor.UnitVector spiLineDirection2 = spiLine2.Direction;
                Inventor.UnitVector spiLineDirection3 = spiLine3.Direction;
                Inventor.UnitVector spiLineDirection4 = spiLine4.Direction;
                bRes = (spiLine1 != null && spiLine2 != null && spiLine3 != null && spiLine4 != null);
                if (bRes == true)
                {
                    spiNormal = spiLineDirection1.CrossProduct(spiLineDirection2);
                    if (spiNormal != null)
                    {
                        TransientGeometry spiTransGeometry = CaAddInGlobals.Application.TransientGeometry;
                        if (spiTransGeometry != null)
                        {
                            Inventor.Vector spiVector = spiNormal.AsVector();
                            if (spiVector != null)
                            {
                                Inventor.Plane spiPlane = spiTransGeometry.CreatePlane(spiLine1.StartPoint, spiVector);
                                if (spiPlane != null)
                                {
                                    bRes = IsLineSegmentInPlane(spiPlane, spiLine2) &&
                                        IsLineSegmentInPlane(spiPlane, spiLine3) &&
                                        IsLineSegmentInPlane(spiPlane, spiLine4);
                                }
                            }
                        }
                    }
                }

            }
            catch
            {
                bRes = false;
            }

            return bRes;
        }

        /// <summary>
        /// Both endpoints must be at zero distance from the plane as judged by
        /// CaDoubleTrait.IsZero; the end point is measured only when the start point passes.
        /// </summary>
        public static bool IsLineSegmentInPlane(
            Inventor.Plane spiPlane, 
            Inventor.LineSegment spiLine)
        {
            bool bRes = false;

            try
            {
                double dDistance = spiPlane.DistanceTo(spiLine.StartPoint);
                if (CaDoubleTrait.IsZero(dDistance))
                {
                    dDistance = spiPlane.DistanceTo(spiLine.EndPoint);
                    if (CaDoubleTrait.IsZero(dDistance))
                    {
                        bRes = true;
                    }
                }
            }
            catch
            {
                bRes = false;
            }

            return bRes;
        }

        /// <summary>
        /// Returns true unless the Inventor call throws, in which case the distance stays 0.
        /// </summary>
        public static bool DistanceOfTwoPoints(
            Inventor.Point spiPoint1,
            Inventor.Point spiPoint2,
            out double pdDistance)
        {
            bool bRes = true;
            pdDistance = 0;
            try
            {
                pdDistance = spiPoint1.DistanceTo(spiPoint2);
            }
            catch
            {
                bRes = false;
            }

            return bRes;
        }

        public static bool DistanceOfTwoParallelLines(
            Inventor.LineSegment spiLineSegment1,
            Inventor.LineSegment spiLineSegment2,
            out double pdDistance)
        {
            pdDistance = 0;
            bool bRes = false;

            try
            {
                Inventor.Point spiPnt11 = spiLineSegment1.StartPoint;
                Inventor.Point spiPnt21 = spiLineSegment2.StartPoint;
                Inventor.Point spiPnt22 = spiLineSegment2.EndPoint;
                bRes = (spiPnt11 != null && spiPnt21 != null && spiPnt22 != null);
                if (bRes == true)
                {
                    CaVector spiVector1 = null;
                    CaVector spiVector2 = null;
                    double dLength = 0.0;

                    // The && chain stops at the first failing helper, leaving pdDistance at 0.
                    bRes = (VectorOfTwoPoints(spiPnt11, spiPnt21, out spiVector1) &&
                        VectorOfTwoPoints(spiPnt11, spiPnt22, out spiVector2) &&
                        DistanceOfTwoPoints(spiPnt21, spiPnt22, out dLength));
                    if (bRes == true)
                    {
                        // A zero-length segment 2 makes dLength 0, and the double division then
                        // yields infinity or NaN rather than throwing.
                        pdDistance = (spiVector1 ^ spiVector2).Length / dLength;
                    }
                }
            }
            catch
            {
                bRes = false;
            }

            return bRes;
        }

        /// <summary>
        /// Wraps the Inventor vector that runs from the begin point to the end point; any exception
        /// leaves pVector null and returns false.
        /// </summary>
        public static bool VectorOfTwoPoints(
            Inventor.Point spiBeginPoint,
            Inventor.Point spiEndPoint,
            out CaVector pVector)
        {
            pVector = null;
            bool bRes = false;
            try
            {
                Inventor.Vector spiVector = spiBeginPoint.VectorTo(spiEndPoint);
                pVector = CaInferenceInputObject.MakeVector(spiVector);
                bRes = true;
            }
            catch
            {

            }

            return bRes;
        }

        /// <summary>
        /// Each segment's length is taken as the length of its start-to-end vector, and the largest
        /// of the four is returned; for example, lengths 3, 7, 2 and 5 give 7. The segment
        /// properties are read outside any try, so an exception there reaches the caller, while a
        /// failure inside VectorOfTwoPoints gives false with pdMaxLength 0.
        /// </summary>
        public static bool MaxLengthOfFourLines(
            Inventor.LineSegment spiLine1,
            Inventor.LineSegment spiLine2,
            Inventor.LineSegment spiLine3,
            Inventor.LineSegment spiLine4,
            out double pdMaxLength)
        {
            pdMaxLength = 0;
            bool bRes = false;

            CaVector pCaVector1 = null;
            CaVector pCaVector2 = null;
            CaVector pCaVector3 = null;
            CaVector pCaVector4 = null;

            bRes = (VectorOfTwoPoints(spiLine1.StartPoint, spiLine1.EndPoint, out pCaVector1) &&
                VectorOfTwoPoints(spiLine2.StartPoint, spiLine2.EndPoint, out pCaVector2) &&
                VectorOfTwoPoints(spiLine3.StartPoint, spiLine3.EndPoint, out pCaVector3) &&
                VectorOfTwoPoints(spiLine4.StartPoint, spiLine4.EndPoint, out pCaVector4));
            if (bRes == true)
            {
                pdMaxLength = Math.Max(Math.Max(pCaVector1.Length, pCaVector2.Length),
                    Math.Max(pCaVector3.Length, pCaVector4.Length));
            }

            return bRes;
        }

        /// <summary>
        /// Projects segment 2's start point onto the infinite line of segment 1. A plane through
        /// that point, with segment 1's direction as its normal, is intersected with the line
        /// through segment 1's start along that same direction. Example: segment 1 along X from the
        /// origin and segment 2 starting at (3,5,0) give the plane x = 3 and the point (3,0,0).
        /// Only segment 2's start point is used.
        /// </summary>
        public static bool IntersectOfTwoLines(
            Inventor.LineSegment spiLine1,
            Inventor.LineSegment spiLine2,
            out CaPoint ptIntersect)
        {
            ptIntersect = null;
            bool bRes = false;

            try
            {
                Inventor.TransientGeometry spiTransGeometry = CaAddInGlobals.Application.TransientGeometry;
                if (spiTransGeometry != null)
                {
                    Inventor.Vector spiVector = spiLine1.Direction.AsVector();

                    Inventor.Plane spiPlane = spiTransGeometry.CreatePlane(spiLine2.StartPoint, spiVector);
                    if (spiPlane != null)
                    {
                        Inventor.Line spiLine = spiTransGeometry.CreateLine(spiLine1.StartPoint, spiVector);
                        if (spiLine != null)
                        {
                            Inventor.Point spiPoint = spiPlane.IntersectWithLine(spiLine);
                            if (spiPoint != null)
                            {
                                ptIntersect = CaInferenceInputObject.MakePoint(spiPoint);
                                bRes = true;
                            }
                        }
                    }
                }
            }
            catch
            {
                bRes = false;
            }

            return bRes;
        }

        /// <summary>
        /// Maps a 2D sketch point into model coordinates with the sketch's own transform and wraps
        /// the result as a CaPoint; null inputs or any exception return false with point3d null.
        /// </summary>
        public static bool PlanarSketchToModelSpace(
            Inventor.PlanarSketch spiSketch,
            Inventor.Point2d spiPoint2d,
            out CaPoint point3d)
        {
            point3d = null;
            bool bRes = false;

            try
            {
                if (spiSketch != null && spiPoint2d != null)
                {
                    Inventor.Point spiPoint = spiSketch.SketchToModelSpace(spiPoint2d);
                    if (spiPoint != null)
                    {
                        point3d = CaInferenceInputObject.MakePoint(spiPoint);
                        bRes = true;
                    }
                }
            }
            catch
            {

            }
            return bRes;
        }

        /// <summary>
        /// Reorders the objects into one chain in which each object's end point equals the next
        /// object's start point. Starting from the first object, it repeatedly takes the first
        /// remaining object that begins at the current end point, or that ends there, in which case
        /// its start and end are swapped so it runs forward. Success means every object was chained
        /// and the chain closes on the first object's start point. An empty list returns false.
        /// </summary>
        public static bool InferenceInputObjectsSort(ref List<CaInferenceInputObject> inputObjects)
        {
            bool bSortSuccess = false;

            if (inputObjects.Count > 0)
            {
                List<CaInferenceInputObject> inputSortObjects = new List<CaInferenceInputObject>();
                CaInferenceInputObject tempInputObject = inputObjects[0];
                inputSortObjects.Add(tempInputObject);
                inputObjects.Remove(tempInputObject);

                CaPoint tempPoint = tempInputObject.EndPoint;
                bool bSortOK = true;
                // The loop stops when the list is empty or when a pass finds no object touching
                // the current end point.
                while (inputObjects.Count > 0 && bSortOK == true)
                {
                    bSortOK = false;
                    for (int i = 0; i < inputObjects.Count; i++)
                    {
                        CaInferenceInputObject sortInput = inputObjects[i];
                        // Points are compared with CaPoint's == operator.
                        if (tempPoint == sortInput.StartPoint)
                        {
                            bSortOK = true;
                        }
                        else if (tempPoint == sortInput.EndPoint)
                        {
                            // This reverses the caller's own object, so the reversal remains even
                            // when sorting fails.
                            sortInput.EndPoint = sortInput.StartPoint;
                            sortInput.StartPoint = tempPoint;
                            bSortOK = true;
                        }

                        if (bSortOK == true)
                        {
                            tempPoint = sortInput.EndPoint;
                            inputSortObjects.Add(sortInput);
                            inputObjects.Remove(sortInput);
                            break;
                        }
                    }
                }

                // bSortOK is still true only when every object was chained. Example: A (p1 to p2),
                // B (p3 to p2) and C (p3 to p1) sort as follows: B is reversed to run p2 to p3, C
                // follows from p3, and the chain ends at p1, which is A's start. The result is
                // true, in the order A, B, C.
                bSortSuccess = (bSortOK == true && tempPoint == tempInputObject.StartPoint);
                // The list is rebuilt in place: objects that could not be chained stay at the
                // front, followed by the chain in order, so on success the list holds exactly the
                // chain.
                foreach (CaInferenceInputObject tempObject in inputSortObjects)
                {
                    inputObjects.Add(tempObject);
                }
                inputSortObjects.Clear();
            }

            return bSortSuccess;
        }
    }
}
