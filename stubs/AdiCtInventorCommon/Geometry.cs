// Replacement for the maker's AdiCtInventorCommon library: a connector's geometry, computed from the host
// entity it sits on (MathUtilities, CaConnector.RefreshGeometry and its relatives).
using System;
using System.Collections.Generic;
using System.Linq;
using Inventor;

namespace AdiCtInventorCommon.Common
{
    /// <summary>
    /// Centre, direction and radius of the host entities a connector can sit on: faces (planar, cylindrical, conical,
    /// spherical, toroidal), edges (lines, circles, arcs), vertices, work points, axes and planes, sketch points and curves,
    /// and the several picks of a reference point (three planes, two lines, a plane and a line, a loop of edges).
    /// </summary>
    public static class MathUtilities
    {
        /// <summary>
        /// The centre of a circular edge or face, the middle of a four-sided planar face, the point of a vertex, work point or
        /// sketch point, the centre of a sphere or torus; null for anything else (an irregular face among them).
        /// </summary>
        public static Point GetCenterPoint(object entity)
        {
            V3? center = entity is Face face ? FaceCenter(face, false) : Center(entity);
            return center?.ToPoint();
        }

        /// <summary>A planar face's normal, the axis of a cylinder, cone or torus, a circle's normal, a line's direction; else null.</summary>
        public static UnitVector GetConnectionPointDirection(object entity)
        {
            return DirectionOf(entity)?.ToUnitVector();
        }

        /// <summary>The radius of the circular edge bounding a round face (or of the face's cylinder, cone or sphere); 0 when it has none.</summary>
        public static double GetDependentRadius(Application application, Face face)
        {
            return RadiusOf(face);
        }

        /// <summary>True when the entity (every one of several picks) is still in its document's model.</summary>
        internal static bool Exists(object entity)
        {
            if (entity is ObjectCollection picks)
                return picks.Cast<object>().All(Exists);
            return !(entity is ModelEntity modelEntity) || modelEntity.Alive;
        }

        /// <summary>Where a connector on the entity sits, which way it points (null: no natural direction) and its radius (0: none).</summary>
        internal static bool Evaluate(object entity, out V3 center, out V3? direction, out double radius)
        {
            center = default(V3);
            direction = null;
            radius = 0;
            List<object> picks = entity is ObjectCollection collection ? collection.Cast<object>().ToList() : new List<object> { entity };
            if (picks.Count == 0 || picks.Contains(null))
                return false;
            if (picks.Count == 1)
            {
                V3? c = picks[0] is Face face ? FaceCenter(face, true) : Center(picks[0]);
                if (c == null)
                    return false;
                center = c.Value;
                direction = DirectionOf(picks[0]);
                radius = RadiusOf(picks[0]);
                return true;
            }

            List<Plane> planes = picks.Select(AsPlane).Where(p => p != null).ToList();
            List<Line> lines = picks.Select(AsLine).Where(l => l != null).ToList();
            V3? point = null;
            if (planes.Count == picks.Count && planes.Count >= 3)
            {
                point = Intersect(planes[0], planes[1], planes[2]);
                direction = V3.Of(planes[0].Normal);
            }
            else if (lines.Count == 2 && picks.Count == 2)
            {
                point = Closest(lines[0], lines[1]);
                V3 cross = V3.Of(lines[0].Direction).Cross(V3.Of(lines[1].Direction));
                direction = cross.Length > 1e-9 ? cross.Unit : V3.Of(lines[0].Direction);
            }
            else if (planes.Count == 1 && lines.Count == 1 && picks.Count == 2)
            {
                Point hit = planes[0].IntersectWithLine(lines[0]);
                point = hit == null ? (V3?)null : V3.Of(hit);
                direction = V3.Of(planes[0].Normal);
            }
            else
            {
                // A loop of edges (or several points): the middle of their ends; circles give their centre.
                Edge circular = picks.OfType<Edge>().FirstOrDefault(e => e.GeometryType != CurveTypeEnum.kLineSegmentCurve);
                if (circular != null && picks.All(p => p is Edge e && e.GeometryType != CurveTypeEnum.kLineSegmentCurve))
                    return Evaluate(circular, out center, out direction, out radius);
                List<V3> ends = new List<V3>();
                foreach (object pick in picks)
                {
                    if (pick is Edge edge && edge.StartVertex != null)
                        ends.AddRange(new[] { V3.Of(edge.StartVertex.Point), V3.Of(edge.StopVertex.Point) });
                    else if (pick is SketchLine sketchLine)
                        ends.AddRange(new[] { V3.Of(sketchLine.Geometry3d.StartPoint), V3.Of(sketchLine.Geometry3d.EndPoint) });
                    else if (Center(pick) is V3 c)
                        ends.Add(c);
                }
                List<V3> distinct = new List<V3>();
                foreach (V3 end in ends)
                    if (!distinct.Any(d => (d - end).Length < 1e-6))
                        distinct.Add(end);
                if (distinct.Count > 0)
                    point = distinct.Aggregate((a, b) => a + b) * (1.0 / distinct.Count);
                direction = CommonFaceNormal(picks) ?? picks.Select(DirectionOf).FirstOrDefault(d => d != null);
            }
            if (point == null)
                return false;
            center = point.Value;
            return true;
        }

        /// <summary>The direction a connector takes from an entity or from several picks.</summary>
        internal static V3? DirectionOf(object entity)
        {
            switch (entity)
            {
                case ObjectCollection picks:
                    return Evaluate(picks, out _, out V3? direction, out _) ? direction : null;
                case Face face:
                    switch (face.Geometry)
                    {
                        case Plane plane: return V3.Of(plane.Normal);
                        case Cylinder cylinder: return V3.Of(cylinder.AxisVector);
                        case Cone cone: return V3.Of(cone.AxisVector);
                        case Torus torus: return V3.Of(torus.AxisVector);
                        default: return null;
                    }
                case Edge edge:
                    switch (edge.Geometry)
                    {
                        case Circle circle: return V3.Of(circle.Normal);
                        case Arc3d arc: return V3.Of(arc.Normal);
                        case LineSegment line: return V3.Of(line.Direction);
                        default: return null;
                    }
                case WorkAxis axis: return V3.Of(axis.Line.Direction);
                case WorkPlane plane: return V3.Of(plane.Plane.Normal);
                case SketchLine line: return V3.Of(line.Geometry3d.Direction);
                case SketchCircle circle: return V3.Of(circle.Geometry3d.Normal);
                case SketchArc arc: return V3.Of(arc.Geometry3d.Normal);
                case Plane plane: return V3.Of(plane.Normal);
                case Line line: return V3.Of(line.Direction);
                default: return null;
            }
        }

        private static double RadiusOf(object entity)
        {
            switch (entity)
            {
                case Face face:
                    switch (face.Geometry)
                    {
                        case Plane _:
                            Edge edge = OuterLoop(face)?.FirstOrDefault();
                            return OuterLoop(face)?.Count == 1 && edge.GeometryType != CurveTypeEnum.kLineSegmentCurve ? RadiusOf(edge) : 0;
                        case Cylinder cylinder: return cylinder.Radius;
                        case Cone cone: return cone.Radius;
                        case Sphere sphere: return sphere.Radius;
                        default: return 0;
                    }
                case Edge edge:
                    return edge.Geometry is Circle edgeCircle ? edgeCircle.Radius : edge.Geometry is Arc3d edgeArc ? edgeArc.Radius : 0;
                case SketchCircle circle: return circle.Radius;
                case SketchArc arc: return arc.Geometry3d.Radius;
                default: return 0;
            }
        }

        /// <summary>The point of a point-like entity, the centre of a circular one, the middle of a line.</summary>
        private static V3? Center(object entity)
        {
            switch (entity)
            {
                case Face face: return FaceCenter(face, true);
                case Edge edge:
                    switch (edge.Geometry)
                    {
                        case Circle circle: return V3.Of(circle.Center);
                        case Arc3d arc: return V3.Of(arc.Center);
                        default: return V3.Of(edge.PointOnEdge);
                    }
                case Vertex vertex: return V3.Of(vertex.Point);
                case WorkPoint point: return V3.Of(point.Point);
                case SketchPoint point: return V3.Of(point.Geometry3d);
                case SketchPoint3D point: return V3.Of(point.Geometry);
                case WorkAxis axis: return V3.Of(axis.Line.RootPoint);
                case WorkPlane plane: return V3.Of(plane.Plane.RootPoint);
                case SketchLine line: return (V3.Of(line.Geometry3d.StartPoint) + V3.Of(line.Geometry3d.EndPoint)) * 0.5;
                case SketchCircle circle: return V3.Of(circle.Geometry3d.Center);
                case SketchArc arc: return V3.Of(arc.Geometry3d.Center);
                case Point point: return V3.Of(point);
                default: return null;
            }
        }

        private static List<Edge> OuterLoop(Face face)
        {
            EdgeLoop loop = face.EdgeLoops.Cast<EdgeLoop>().FirstOrDefault(l => l.IsOuterEdgeLoop);
            return loop?.Edges.Cast<Edge>().ToList();
        }

        /// <summary>
        /// A face's centre: the centre of a round planar face, the middle of the corners of a four-sided one (of any
        /// polygon when <paramref name="anyLoop"/>), the middle of a cylinder's or cone's axis between its circles, the
        /// centre of a sphere or torus.
        /// </summary>
        private static V3? FaceCenter(Face face, bool anyLoop)
        {
            switch (face.Geometry)
            {
                case Plane plane:
                    List<Edge> loop = OuterLoop(face);
                    if (loop == null || loop.Count == 0)
                        return anyLoop ? V3.Of(plane.RootPoint) : (V3?)null;
                    if (loop.Count == 1 && loop[0].GeometryType != CurveTypeEnum.kLineSegmentCurve)
                        return Center(loop[0]);
                    if (!anyLoop && (loop.Count != 4 || loop.Any(e => e.GeometryType != CurveTypeEnum.kLineSegmentCurve)))
                        return null;
                    List<V3> corners = face.OuterPolygon(1);
                    return corners.Aggregate((a, b) => a + b) * (1.0 / corners.Count);
                case Cylinder _:
                case Cone _:
                    List<V3> centers = face.Edges.Cast<Edge>().Where(e => e.GeometryType != CurveTypeEnum.kLineSegmentCurve).Select(e => Center(e).Value).ToList();
                    if (centers.Count == 0)
                        return V3.Of(face.Geometry is Cylinder c ? c.BasePoint : ((Cone)face.Geometry).BasePoint);
                    return centers.Aggregate((a, b) => a + b) * (1.0 / centers.Count);
                case Sphere sphere: return V3.Of(sphere.CenterPoint);
                case Torus torus: return V3.Of(torus.CenterPoint);
                default: return null;
            }
        }

        private static Plane AsPlane(object entity)
        {
            switch (entity)
            {
                case Face face: return face.Geometry as Plane;
                case WorkPlane plane: return plane.Plane;
                default: return entity as Plane;
            }
        }

        private static Line AsLine(object entity)
        {
            switch (entity)
            {
                case Edge edge when edge.Geometry is LineSegment segment: return new Line(segment.StartPoint, segment.Direction);
                case WorkAxis axis: return axis.Line;
                case SketchLine line: return new Line(line.Geometry3d.StartPoint, line.Geometry3d.Direction);
                default: return entity as Line;
            }
        }

        /// <summary>The point the three planes share; null when two of them are parallel.</summary>
        private static V3? Intersect(Plane a, Plane b, Plane c)
        {
            V3 n1 = V3.Of(a.Normal), n2 = V3.Of(b.Normal), n3 = V3.Of(c.Normal);
            double det = n1.Dot(n2.Cross(n3));
            if (Math.Abs(det) < 1e-9)
                return null;
            double d1 = n1.Dot(V3.Of(a.RootPoint)), d2 = n2.Dot(V3.Of(b.RootPoint)), d3 = n3.Dot(V3.Of(c.RootPoint));
            return (n2.Cross(n3) * d1 + n3.Cross(n1) * d2 + n1.Cross(n2) * d3) * (1 / det);
        }

        /// <summary>Where two lines cross, or the middle of their closest points when they miss; null when parallel.</summary>
        private static V3? Closest(Line a, Line b)
        {
            V3 p1 = V3.Of(a.RootPoint), d1 = V3.Of(a.Direction), p2 = V3.Of(b.RootPoint), d2 = V3.Of(b.Direction), w = p1 - p2;
            double aa = d1.Dot(d1), bb = d1.Dot(d2), cc = d2.Dot(d2), dd = d1.Dot(w), ee = d2.Dot(w), den = aa * cc - bb * bb;
            if (Math.Abs(den) < 1e-12)
                return null;
            double t = (bb * ee - cc * dd) / den, s = (aa * ee - bb * dd) / den;
            return ((p1 + d1 * t) + (p2 + d2 * s)) * 0.5;
        }

        /// <summary>The normal of a planar face every picked edge bounds, if there is one.</summary>
        private static V3? CommonFaceNormal(List<object> picks)
        {
            if (!picks.All(p => p is Edge))
                return null;
            IEnumerable<Face> shared = picks.Cast<Edge>().Select(e => e.Faces.Cast<Face>()).Aggregate((x, y) => x.Intersect(y));
            Plane plane = shared.Select(f => f.Geometry as Plane).FirstOrDefault(p => p != null);
            return plane == null ? (V3?)null : V3.Of(plane.Normal);
        }
    }
}

namespace AdiCtInventorCommon.Data
{
    using AdiCtInventorCommon.Common;

    public abstract partial class CaConnector
    {
        /// <summary>The direction as a host unit vector; null before the connector has one.</summary>
        public UnitVector GetDirection()
        {
            Vector3d d = Direction;
            return d == null || (d.X == 0 && d.Y == 0 && d.Z == 0) ? null : new UnitVector(d.X, d.Y, d.Z);
        }

        /// <summary>
        /// Takes the entity (or several picks) the connector sits on and the one it points along, and computes its centre,
        /// direction (the position entity's own when no other is given; reversed when ReverseNormal) and radius. With no
        /// entities, recomputes from those it holds (after a model change). Sick when an entity is gone from its model or
        /// cannot be evaluated; the last good position and direction are kept then.
        /// </summary>
        public void RefreshGeometry(object positionEntity, object directionEntity)
        {
            if (positionEntity != null || directionEntity != null)
            {
                bool followsPosition = DependentDirectionEntity == null || SameEntity(DependentDirectionEntity, DependentPositionEntity);
                bool positionChanged = positionEntity != null && !SameEntity(positionEntity, DependentPositionEntity);
                positionEntity = positionEntity ?? DependentPositionEntity;
                if (directionEntity == null || (followsPosition && positionChanged && SameEntity(directionEntity, DependentDirectionEntity)))
                    directionEntity = positionEntity;
                DependentPositionEntity = positionEntity;
                DependentDirectionEntity = directionEntity;
            }
            IsSick = !Recompute();
            if (!IsSick)
                MoveWorkFeatures(ConnectorName, false);
        }

        private bool Recompute()
        {
            object position = DependentPositionEntity, direction = DependentDirectionEntity ?? position;
            try
            {
                if (position == null || !MathUtilities.Exists(position) || !MathUtilities.Exists(direction))
                    return false;
                if (!MathUtilities.Evaluate(position, out V3 center, out V3? along, out double radius))
                    return false;
                if (!SameEntity(direction, position))
                    along = MathUtilities.DirectionOf(direction) ?? along;
                V3 d = (along ?? new V3(0, 0, 1)).Unit;
                if (ReverseNormal)
                    d = -d;
                // (+ 0.0 writes a negative zero as 0)
                CenterPoint = new Point3d(center.X + 0.0, center.Y + 0.0, center.Z + 0.0);
                Direction = new Vector3d(d.X + 0.0, d.Y + 0.0, d.Z + 0.0);
                if (radius > 0)
                    TakeRadius(radius);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Connectors drawn with a radius take the entity's.</summary>
        internal virtual void TakeRadius(double radius) { }

        /// <summary>
        /// Puts a work point and a work axis named after the connector at its centre and along its direction, in the part
        /// its entity belongs to (an assembly tool finds them by that name); they follow the connector from then on.
        /// </summary>
        public void UpdateWorkPointAxis(string connectorName, object positionEntity, object directionEntity)
        {
            MoveWorkFeatures(connectorName, true);
        }

        /// <summary>Takes the connector's work point and axis out of the part.</summary>
        public void OnDeletingConnector()
        {
            foreach (ModelEntity feature in WorkFeatures())
            {
                feature.Removed = true;
                if (feature is WorkPoint point)
                    Definition().WorkPoints.Items.Remove(point);
                else
                    Definition().WorkAxes.Items.Remove((WorkAxis)feature);
            }
        }

        /// <summary>The connector and its work point and axis take the new name.</summary>
        public void OnRenamingConnector(string newName)
        {
            foreach (ModelEntity feature in WorkFeatures())
                feature.Id = newName;
            ConnectorName = newName;
        }

        private List<ModelEntity> WorkFeatures()
        {
            PartComponentDefinition definition = Definition();
            if (definition == null)
                return new List<ModelEntity>();
            return definition.WorkPoints.Items.Where(w => w.Name == ConnectorName).Cast<ModelEntity>()
                .Concat(definition.WorkAxes.Items.Where(w => w.Name == ConnectorName)).ToList();
        }

        private void MoveWorkFeatures(string name, bool add)
        {
            PartComponentDefinition definition = Definition();
            if (definition == null || string.IsNullOrEmpty(name) || CenterPoint == null || GetDirection() == null)
                return;
            if (!add && !definition.WorkPoints.Items.Exists(w => w.Name == name))
                return;
            Point center = new Point(CenterPoint.X, CenterPoint.Y, CenterPoint.Z);
            definition.WorkPoints.Place(definition.Document, name, center);
            definition.WorkAxes.Place(definition.Document, name, new Line(center.Copy(), GetDirection()));
        }

        /// <summary>The part the connector's entity belongs to, else the connector's document when that is a part.</summary>
        private PartComponentDefinition Definition()
        {
            object entity = DependentPositionEntity is ObjectCollection picks && picks.Count > 0 ? picks[1] : DependentPositionEntity;
            Document document = (entity as ModelEntity)?.Document ?? Document;
            return (document as PartDocument)?.ComponentDefinition;
        }

        private static bool SameEntity(object a, object b)
        {
            if (ReferenceEquals(a, b))
                return true;
            ObjectCollection x = a as ObjectCollection, y = b as ObjectCollection;
            return x != null && y != null && x.Count == y.Count && x.Cast<object>().Zip(y.Cast<object>(), ReferenceEquals).All(same => same);
        }
    }

    public partial class CaConeConnector
    {
        internal override void TakeRadius(double radius) { Radius = radius; }
    }

    public partial class CaCircularConnector
    {
        internal override void TakeRadius(double radius) { Radius = radius; }
    }
}
