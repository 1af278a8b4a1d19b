// Stand-in for the CAD host's API (namespace Inventor): transient geometry: points, vectors, matrices, lines, circles and planes.
// A plain stand-in that keeps real state; members are the ones the add-in calls.
// Also the surface geometry of faces (plane, cylinder, cone, sphere, torus). Lengths are in the host's unit, cm.
using System;

namespace Inventor
{
/// <summary>The stand-in's own 3D arithmetic, shared by the geometry, the documents and the library replacement.</summary>
internal struct V3
{
    public readonly double X, Y, Z;
    public V3(double x, double y, double z) { X = x; Y = y; Z = z; }
    public static V3 Of(Point p) => new V3(p.X, p.Y, p.Z);
    public static V3 Of(UnitVector v) => new V3(v.X, v.Y, v.Z);
    public static V3 operator +(V3 a, V3 b) => new V3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
    public static V3 operator -(V3 a, V3 b) => new V3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
    public static V3 operator -(V3 a) => new V3(-a.X, -a.Y, -a.Z);
    public static V3 operator *(V3 a, double s) => new V3(a.X * s, a.Y * s, a.Z * s);
    public double Dot(V3 b) => X * b.X + Y * b.Y + Z * b.Z;
    public V3 Cross(V3 b) => new V3(Y * b.Z - Z * b.Y, Z * b.X - X * b.Z, X * b.Y - Y * b.X);
    public double Length => Math.Sqrt(Dot(this));
    public V3 Unit { get { double l = Length; return l > 1e-12 ? this * (1 / l) : this; } }
    /// <summary>A unit vector perpendicular to this one.</summary>
    public V3 AnyPerpendicular => (Math.Abs(Z) < 0.9 ? new V3(0, 0, 1) : new V3(1, 0, 0)).Cross(this).Unit;
    public Point ToPoint() => new Point(X, Y, Z);
    public UnitVector ToUnitVector() => new UnitVector(X, Y, Z);
    public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.###}, {1:0.###}, {2:0.###})", X, Y, Z);
}

/// <summary>An orthonormal frame (origin, x, y, z) that the surfaces are parametrized in.</summary>
internal struct Frame
{
    public readonly V3 O, Xd, Yd, Zd;
    public Frame(V3 origin, V3 z, V3? x = null)
    {
        O = origin; Zd = z.Unit;
        V3 xd = x.HasValue ? x.Value - Zd * x.Value.Dot(Zd) : Zd.AnyPerpendicular;
        Xd = xd.Length < 1e-9 ? Zd.AnyPerpendicular : xd.Unit;
        Yd = Zd.Cross(Xd);
    }
    public V3 At(double u, double v, double w = 0) => O + Xd * u + Yd * v + Zd * w;
    public V3 Local(V3 p) { V3 d = p - O; return new V3(d.Dot(Xd), d.Dot(Yd), d.Dot(Zd)); }
    public V3 Radial(double angle) => Xd * Math.Cos(angle) + Yd * Math.Sin(angle);
}

/// <summary>What the face evaluator asks of a surface: points and normals by (u, v) parameters.</summary>
internal interface ISurface
{
    V3 PointAt(double u, double v);
    void ParamAt(V3 p, out double u, out double v);
    V3 NormalAt(double u, double v);
}

public partial class TransientGeometry
{
    public Line CreateLine(Point rootPoint, Vector direction) => new Line(rootPoint.Copy(), direction.AsUnitVector());
    public Matrix CreateMatrix() => new Matrix();
    public Plane CreatePlane(Point rootPoint, Vector normal) => new Plane(rootPoint.Copy(), normal.AsUnitVector());
    public Point CreatePoint(double x = 0, double y = 0, double z = 0) => new Point(x, y, z);
    public Point2d CreatePoint2d(double x = 0, double y = 0) => new Point2d(x, y);
    public UnitVector CreateUnitVector(double x = 1, double y = 0, double z = 0) => new UnitVector(x, y, z);
    public Vector CreateVector(double x = 0, double y = 0, double z = 0) => new Vector(x, y, z);
}
public partial class Point
{
    public Point(double x, double y, double z) { X = x; Y = y; Z = z; }
    public double X { get; set; }
    public double Y { get; set; }
    public double Z { get; set; }
    public double DistanceTo(Point point) => (V3.Of(point) - V3.Of(this)).Length;
    public void GetPointData(ref double[] coordinates) => coordinates = new[] { X, Y, Z };
    public bool IsEqualTo(Point point, double tolerance = 1e-6) => DistanceTo(point) <= tolerance;
    public Vector VectorTo(Point point) => new Vector(point.X - X, point.Y - Y, point.Z - Z);
    internal Point Copy() => new Point(X, Y, Z);
    public override string ToString() => V3.Of(this).ToString();
}
public partial class Point2d
{
    public Point2d(double x, double y) { X = x; Y = y; }
    public double X { get; set; }
    public double Y { get; set; }
}
public partial class Vector
{
    public Vector(double x, double y, double z) { X = x; Y = y; Z = z; }
    public double X { get; set; }
    public double Y { get; set; }
    public double Z { get; set; }
    public UnitVector AsUnitVector() => new UnitVector(X, Y, Z);
}
/// <summary>A direction; normalized when made. Its components can be set one by one (the add-in flips them).</summary>
public partial class UnitVector
{
    public UnitVector(double x, double y, double z)
    {
        V3 u = new V3(x, y, z).Unit;
        X = u.X; Y = u.Y; Z = u.Z;
    }
    public double X { get; set; }
    public double Y { get; set; }
    public double Z { get; set; }
    public Vector AsVector() => new Vector(X, Y, Z);
    public UnitVector CrossProduct(UnitVector other) => V3.Of(this).Cross(V3.Of(other)).ToUnitVector();
    /// <summary>True for the same or the opposite direction.</summary>
    public bool IsParallelTo(UnitVector other, double tolerance = 1e-6) => V3.Of(this).Unit.Cross(V3.Of(other).Unit).Length <= tolerance;
    public bool IsPerpendicularTo(UnitVector other, double tolerance = 1e-6) => Math.Abs(V3.Of(this).Unit.Dot(V3.Of(other).Unit)) <= tolerance;
    /// <summary>The angle between the two directions, in radians (0 to pi).</summary>
    public double AngleTo(UnitVector other) => Math.Acos(Math.Max(-1, Math.Min(1, V3.Of(this).Unit.Dot(V3.Of(other).Unit))));
    public override string ToString() => V3.Of(this).ToString();
}
/// <summary>A 4x4 transform, row-major, translation in the last column.</summary>
public partial class Matrix
{
    internal readonly double[,] Cells = { { 1, 0, 0, 0 }, { 0, 1, 0, 0 }, { 0, 0, 1, 0 }, { 0, 0, 0, 1 } };
    /// <summary>Sets the translation; <paramref name="resetRotation"/> also makes the rotation the identity.</summary>
    public void SetTranslation(Vector translation, bool resetRotation = false)
    {
        if (resetRotation)
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    Cells[i, j] = i == j ? 1 : 0;
        Cells[0, 3] = translation.X; Cells[1, 3] = translation.Y; Cells[2, 3] = translation.Z;
    }
}
public partial class Line
{
    public Line(Point rootPoint, UnitVector direction) { RootPoint = rootPoint; Direction = direction; }
    public Point RootPoint { get; set; }
    public UnitVector Direction { get; set; }
}
public partial class LineSegment
{
    public LineSegment(Point startPoint, Point endPoint) { StartPoint = startPoint; EndPoint = endPoint; }
    public UnitVector Direction => StartPoint.VectorTo(EndPoint).AsUnitVector();
    public Point EndPoint { get; set; }
    public Point StartPoint { get; set; }
    public override string ToString() => "line " + StartPoint + " - " + EndPoint;
}
public partial class Circle
{
    public Circle(Point center, UnitVector normal, double radius) { Center = center; Normal = normal; Radius = radius; }
    public Point Center { get; set; }
    public UnitVector Normal { get; set; }
    public double Radius { get; set; }
    public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "circle center {0} normal {1} radius {2:0.###}", Center, Normal, Radius);
}
public partial class Circle2d
{
    public Circle2d(Point2d center, double radius) { Center = center; Radius = radius; }
    public Point2d Center { get; set; }
    public double Radius { get; set; }
}
/// <summary>A circular arc, counter-clockwise about the normal from the start to the end point.</summary>
public partial class Arc3d
{
    public Arc3d(Point center, UnitVector normal, Point startPoint, Point endPoint) { Center = center; Normal = normal; StartPoint = startPoint; EndPoint = endPoint; }
    public Point Center { get; set; }
    public Point EndPoint { get; set; }
    public UnitVector Normal { get; set; }
    public Point StartPoint { get; set; }
    public double Radius => Center.DistanceTo(StartPoint);
    /// <summary>The swept angle, 0 to 2 pi.</summary>
    internal double Sweep
    {
        get
        {
            Frame f = new Frame(V3.Of(Center), V3.Of(Normal), V3.Of(StartPoint) - V3.Of(Center));
            V3 e = f.Local(V3.Of(EndPoint));
            double a = Math.Atan2(e.Y, e.X);
            return a <= 1e-9 ? a + 2 * Math.PI : a;
        }
    }
    public override string ToString() => "arc center " + Center + " normal " + Normal + " from " + StartPoint + " to " + EndPoint;
}
public partial class Plane : ISurface
{
    public Plane(Point rootPoint, UnitVector normal) { RootPoint = rootPoint; Normal = normal; }
    public Point RootPoint { get; set; }
    public UnitVector Normal { get; set; }
    public double DistanceTo(Point point) => Math.Abs((V3.Of(point) - V3.Of(RootPoint)).Dot(V3.Of(Normal)));
    /// <summary>The point where the line meets the plane; null when the line runs parallel to it.</summary>
    public Point IntersectWithLine(Line line)
    {
        V3 n = V3.Of(Normal), d = V3.Of(line.Direction), r = V3.Of(line.RootPoint);
        double den = n.Dot(d);
        if (Math.Abs(den) < 1e-12) return null;
        return (r + d * ((V3.Of(RootPoint) - r).Dot(n) / den)).ToPoint();
    }
    internal Frame Frame(V3? xAxis = null) => new Frame(V3.Of(RootPoint), V3.Of(Normal), xAxis);
    V3 ISurface.PointAt(double u, double v) => Frame().At(u, v);
    void ISurface.ParamAt(V3 p, out double u, out double v) { V3 l = Frame().Local(p); u = l.X; v = l.Y; }
    V3 ISurface.NormalAt(double u, double v) => V3.Of(Normal).Unit;
    public override string ToString() => "plane point " + RootPoint + " normal " + Normal;
}
/// <summary>A cylinder about the axis through the base point; u is the angle, v the height along the axis.</summary>
public partial class Cylinder : ISurface
{
    public Cylinder(Point basePoint, UnitVector axisVector, double radius) { BasePoint = basePoint; AxisVector = axisVector; Radius = radius; }
    public Point BasePoint { get; set; }
    public UnitVector AxisVector { get; set; }
    public double Radius { get; set; }
    Frame F => new Frame(V3.Of(BasePoint), V3.Of(AxisVector));
    V3 ISurface.PointAt(double u, double v) => F.O + F.Radial(u) * Radius + F.Zd * v;
    void ISurface.ParamAt(V3 p, out double u, out double v) { V3 l = F.Local(p); u = Math.Atan2(l.Y, l.X); v = l.Z; }
    V3 ISurface.NormalAt(double u, double v) => F.Radial(u);
    public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "cylinder base {0} axis {1} radius {2:0.###}", BasePoint, AxisVector, Radius);
}
/// <summary>A cone with the given radius at the base point, widening along the axis by the half angle (radians).</summary>
public partial class Cone : ISurface
{
    public Cone(Point basePoint, UnitVector axisVector, double radius, double halfAngle) { BasePoint = basePoint; AxisVector = axisVector; Radius = radius; HalfAngle = halfAngle; }
    public Point BasePoint { get; set; }
    public UnitVector AxisVector { get; set; }
    public double Radius { get; set; }
    public double HalfAngle { get; set; }
    Frame F => new Frame(V3.Of(BasePoint), V3.Of(AxisVector));
    V3 ISurface.PointAt(double u, double v) => F.O + F.Radial(u) * (Radius + v * Math.Tan(HalfAngle)) + F.Zd * v;
    void ISurface.ParamAt(V3 p, out double u, out double v) { V3 l = F.Local(p); u = Math.Atan2(l.Y, l.X); v = l.Z; }
    V3 ISurface.NormalAt(double u, double v) => F.Radial(u) * Math.Cos(HalfAngle) - F.Zd * Math.Sin(HalfAngle);
    public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "cone base {0} axis {1} radius {2:0.###} half angle {3:0.###}", BasePoint, AxisVector, Radius, HalfAngle);
}
/// <summary>A sphere; u is the longitude, v the latitude.</summary>
public partial class Sphere : ISurface
{
    public Sphere(Point centerPoint, double radius) { CenterPoint = centerPoint; Radius = radius; }
    public Point CenterPoint { get; set; }
    public double Radius { get; set; }
    Frame F => new Frame(V3.Of(CenterPoint), new V3(0, 0, 1));
    V3 ISurface.PointAt(double u, double v) => F.O + ((ISurface)this).NormalAt(u, v) * Radius;
    void ISurface.ParamAt(V3 p, out double u, out double v) { V3 l = F.Local(p); u = Math.Atan2(l.Y, l.X); v = Math.Atan2(l.Z, Math.Sqrt(l.X * l.X + l.Y * l.Y)); }
    V3 ISurface.NormalAt(double u, double v) => F.Radial(u) * Math.Cos(v) + F.Zd * Math.Sin(v);
    public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "sphere center {0} radius {1:0.###}", CenterPoint, Radius);
}
/// <summary>A torus about the axis; u is the angle about the axis, v the angle about the tube.</summary>
public partial class Torus : ISurface
{
    public Torus(Point centerPoint, UnitVector axisVector, double majorRadius, double minorRadius) { CenterPoint = centerPoint; AxisVector = axisVector; MajorRadius = majorRadius; MinorRadius = minorRadius; }
    public Point CenterPoint { get; set; }
    public UnitVector AxisVector { get; set; }
    public double MajorRadius { get; set; }
    public double MinorRadius { get; set; }
    Frame F => new Frame(V3.Of(CenterPoint), V3.Of(AxisVector));
    V3 ISurface.PointAt(double u, double v) => F.O + F.Radial(u) * MajorRadius + ((ISurface)this).NormalAt(u, v) * MinorRadius;
    void ISurface.ParamAt(V3 p, out double u, out double v)
    {
        V3 l = F.Local(p);
        u = Math.Atan2(l.Y, l.X);
        v = Math.Atan2(l.Z, Math.Sqrt(l.X * l.X + l.Y * l.Y) - MajorRadius);
    }
    V3 ISurface.NormalAt(double u, double v) => F.Radial(u) * Math.Cos(v) + F.Zd * Math.Sin(v);
    public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "torus center {0} axis {1} radii {2:0.###}/{3:0.###}", CenterPoint, AxisVector, MajorRadius, MinorRadius);
}
}
