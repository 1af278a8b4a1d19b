// Stand-in for the CAD host's API (namespace Inventor): documents, their bodies, faces, edges, vertices, work features, sketches, parameters, properties, render styles and reference keys.
// A plain stand-in that keeps real state; members are the ones the add-in calls.
// Host actions for the example host: Documents.Add/Open, Document.Save/SaveAs/Close/Activate, PartDocument.ReplaceGeometry,
// Document.Describe/DescribeAttributes/FindEntity. Documents are read from and written to the stand-in's own file (DocumentFile.cs).
// Also HostCollection<T>, the 1-based list the stand-in's collections share.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Inventor
{
/// <summary>The stand-in's 1-based host list: x[1]..x[Count]; enumerates a copy.</summary>
public class HostCollection<T> : IEnumerable where T : class
{
    internal readonly List<T> Items = new List<T>();
    internal HostCollection() { }
    internal HostCollection(IEnumerable<T> items) { Items.AddRange(items); }
    public int Count => Items.Count;
    public T this[int index] => index >= 1 && index <= Items.Count ? Items[index - 1] : throw new ArgumentOutOfRangeException(nameof(index));
    public IEnumerator GetEnumerator() => Items.ToArray().GetEnumerator();

    /// <summary>Adds a new item, or throws with that message when <paramref name="taken"/> (its name or id is in use).</summary>
    internal T AddNew(T item, bool taken, string message, string parameter)
    {
        if (taken)
            throw new ArgumentException(message, parameter);
        Items.Add(item);
        return item;
    }

    /// <summary>The first item that matches, or throws with that message when none does.</summary>
    internal T FindOrThrow(Predicate<T> match, string message, string parameter) => Items.Find(match) ?? throw new ArgumentException(message, parameter);

    /// <summary>For a transaction: adds what puts the items back as they are now, and gives them (to snapshot in turn).</summary>
    internal T[] SnapshotItems(List<Action> restore)
    {
        T[] items = Items.ToArray();
        restore.Add(() =>
        {
            Items.Clear();
            Items.AddRange(items);
        });
        return items;
    }
}

/// <summary>
/// The stand-in's own base of a model's entities: the stable name they have in the document file, which
/// reference keys, ReplaceGeometry and FindEntity go by. An entity whose name a replaced model no longer has is gone.
/// </summary>
public abstract class ModelEntity
{
    internal string Id;
    internal Document Document;
    internal bool Removed;
    internal bool Alive => Document != null && !Removed;
    public void GetReferenceKey(ref byte[] refKey, int keyContext) => refKey = ReferenceKeyManager.KeyOf(this);
    public override string ToString() => Id;
}

/// <summary>The open documents (host action: Add, Open).</summary>
public partial class Documents : HostCollection<Document>
{
    private readonly Application application;
    private int newParts, newAssemblies;

    public Documents(Application application) { this.application = application; }

    /// <summary>Host action: a new part or assembly (raises OnNewDocument before, with no document object as the host, and after), made active.</summary>
    public Document Add(DocumentTypeEnum type, string fullFileName = null)
    {
        _Document document = type == DocumentTypeEnum.kAssemblyDocumentObject
            ? (_Document)new AssemblyDocument(application, "Assembly" + ++newAssemblies)
            : new PartDocument(application, "Part" + ++newParts, false);
        if (document is PartDocument part)
            part.ComponentDefinition.AddOriginFeatures();
        if (!string.IsNullOrEmpty(fullFileName))
            document.SetFileName(fullFileName);
        application.ApplicationEvents.RaiseNewDocument(null, EventTimingEnum.kBefore);
        Items.Add(document);
        application.ApplicationEvents.RaiseNewDocument(document, EventTimingEnum.kAfter);
        document.Activate();
        return document;
    }

    /// <summary>Host action: reads a stand-in document file (raises OnOpenDocument before, with no document object as the host, and after) and makes it active.
    /// A document already open is only activated.</summary>
    public Document Open(string fullFileName)
    {
        string path = Path.GetFullPath(fullFileName);
        Document document = Items.Find(d => string.Equals(d.FullFileName, path, StringComparison.OrdinalIgnoreCase));
        if (document == null)
        {
            _Document read = DocumentFile.Read(application, path);
            application.ApplicationEvents.RaiseOpenDocument(null, EventTimingEnum.kBefore, path);
            Items.Add(read);
            application.ApplicationEvents.RaiseOpenDocument(read, EventTimingEnum.kAfter);
            document = read;
        }
        document.Activate();
        return document;
    }

    internal void Remove(Document document) => Items.Remove(document);
    internal Document Last => Items.Count > 0 ? Items[Items.Count - 1] : null;
}

public partial class DocumentsEnumerator : HostCollection<Document>
{
    internal DocumentsEnumerator() { }
}

public partial class Document
{
    /// <summary>The value the add-in hands SetRenderStyle to take a face's override off; the source of a face without one.</summary>
    internal const StyleSourceTypeEnum PartStyleSource = (StyleSourceTypeEnum)37125;
    private int nextTransientKey;

    internal Document(Application application, DocumentTypeEnum type, string displayName, ObjectTypeEnum definitionType)
    {
        Application = application;
        DefinitionType = definitionType;
        DocumentType = type;
        DisplayName = displayName;
        FullFileName = string.Empty;
        AttributeSets = new AttributeSets();
        DocumentEvents = new DocumentEvents();
        ReferenceKeyManager = new ReferenceKeyManager(this);
        RenderStyles = new RenderStyles(this);
        PropertySets = new PropertySets();
        UnitsOfMeasure = new UnitsOfMeasure();
        ReferencedDocuments = new DocumentsEnumerator();
        GraphicsDataSetsCollection = new GraphicsDataSetsCollection();
        CreateContent();
        BrowserPanes = new BrowserPanes(this);
        SelectSet = new SelectSet(this);
        Views = new Views(this);
    }

    internal Application Application { get; }
    /// <summary>The comment at the top of the file it was read from; written back on save.</summary>
    internal string Header;
    /// <summary>What the component definition is: part, sheet metal or assembly.</summary>
    internal readonly ObjectTypeEnum DefinitionType;

    public AttributeSets AttributeSets { get; }
    public BrowserPanes BrowserPanes { get; }
    public string DisplayName { get; set; }
    public DocumentEvents DocumentEvents { get; }
    public DocumentTypeEnum DocumentType { get; }
    public ReferenceKeyManager ReferenceKeyManager { get; }
    public DocumentsEnumerator ReferencedDocuments { get; }
    public RenderStyles RenderStyles { get; }
    public SelectSet SelectSet { get; }
    public Views Views { get; }
    /// <summary>The file the document is saved to; empty for a new document not yet saved.</summary>
    public string FullFileName { get; private set; }
    public GraphicsDataSetsCollection GraphicsDataSetsCollection { get; }
    public PropertySets PropertySets { get; }
    public UnitsOfMeasure UnitsOfMeasure { get; }
    /// <summary>The rules the rule add-in keeps in the document (stubs/Other/RuleAddIn.cs), saved with it.</summary>
    internal readonly List<Autodesk.iLogic.Interfaces.Rule> Rules = new List<Autodesk.iLogic.Interfaces.Rule>();

    /// <summary>Builds what the kind of document holds (component definition, events) before the views are made.</summary>
    internal virtual void CreateContent() { }
    internal int NextTransientKey() => ++nextTransientKey;

    internal void SetFileName(string fileName)
    {
        FullFileName = Path.GetFullPath(fileName);
        DisplayName = Path.GetFileNameWithoutExtension(FullFileName);
    }

    /// <summary>Host action: saves to FullFileName (raises OnSaveDocument before and after; attribute sets are written too).</summary>
    public void Save()
    {
        if (string.IsNullOrEmpty(FullFileName))
            throw new InvalidOperationException("document '" + DisplayName + "' has no file yet; use SaveAs");
        Write(FullFileName);
    }

    public void Save2(bool saveDependents = false) => Save();

    /// <summary>Host action: saves to another file; unless <paramref name="saveCopyAs"/>, the document then goes by that file.</summary>
    public void SaveAs(string fileName, bool saveCopyAs)
    {
        string path = Path.GetFullPath(fileName);
        if (!saveCopyAs)
            SetFileName(path);
        Write(path);
    }

    private void Write(string path)
    {
        Application.ApplicationEvents.RaiseSaveDocument((_Document)this, EventTimingEnum.kBefore);
        DocumentFile.Write(this, path);
        Application.ApplicationEvents.RaiseSaveDocument((_Document)this, EventTimingEnum.kAfter);
    }

    /// <summary>The stand-in keeps its model up to date as it changes, so there is nothing to recompute.</summary>
    public void Update() { }

    /// <summary>
    /// Host action: closes without saving (raises OnCloseDocument before and after). The active document's
    /// environment ends while it is still active with its view, before it goes; another open document becomes active.
    /// </summary>
    public void Close()
    {
        Application.ApplicationEvents.RaiseCloseDocument((_Document)this, EventTimingEnum.kBefore);
        if (Application.ActiveDocument == this)
            Application.UserInterfaceManager.ActivateEnvironment("ZeroDocEnvironment");
        Application.Documents.Remove(this);
        Application.ApplicationEvents.RaiseCloseDocument((_Document)this, EventTimingEnum.kAfter);
        if (Application.ActiveDocument == this)
        {
            Application.ActiveDocument = null;
            Application.Documents.Last?.Activate();
        }
    }

    /// <summary>Host action: makes this the active document (raises OnActivateDocument before and after).</summary>
    public void Activate()
    {
        if (Application.ActiveDocument == this)
            return;
        Application.ApplicationEvents.RaiseActivateDocument((_Document)this, EventTimingEnum.kBefore);
        Application.ActiveDocument = this;
        Application.ApplicationEvents.RaiseActivateDocument((_Document)this, EventTimingEnum.kAfter);
        Application.UserInterfaceManager.ActivateEnvironment(BaseEnvironment);
    }

    /// <summary>The host's environment for this kind of document, entered when it becomes active.</summary>
    internal string BaseEnvironment => DocumentType == DocumentTypeEnum.kAssemblyDocumentObject ? "AMxAssemblyEnvironment"
        : DefinitionType == ObjectTypeEnum.kSheetMetalComponentDefinitionObject ? "MBxSheetMetalEnvironment" : "PMxPartEnvironment";

    /// <summary>The model's named entities, for FindEntity and the reference keys.</summary>
    internal virtual IEnumerable<ModelEntity> Entities => Enumerable.Empty<ModelEntity>();

    /// <summary>Host action: an entity by its name in the file (face, edge, vertex, work feature, sketch entity), or null.</summary>
    public object FindEntity(string name) => Entities.FirstOrDefault(e => string.Equals(e.Id, name, StringComparison.Ordinal));

    /// <summary>The model's edges as polylines of (x, y, z) points, for drawing.</summary>
    internal virtual IEnumerable<double[][]> EdgePolylines() => Enumerable.Empty<double[][]>();

    /// <summary>The component definition's client graphics, for drawing and for transactions.</summary>
    internal ClientGraphicsCollection Graphics => (this as PartDocument)?.ComponentDefinition?.ClientGraphicsCollection
        ?? (this as AssemblyDocument)?.ComponentDefinition?.ClientGraphicsCollection;

    /// <summary>Host action: the document's model as text.</summary>
    public string Describe()
    {
        StringBuilder text = new StringBuilder();
        text.Append(DocumentType == DocumentTypeEnum.kPartDocumentObject ? "part " : "assembly ");
        text.AppendLine(DisplayName + " (" + (FullFileName.Length > 0 ? FullFileName : "not saved") + ")");
        DescribeModel(text);
        foreach (RenderStyle style in RenderStyles)
            text.AppendLine("  render style " + style);
        foreach (PropertySet set in PropertySets)
            foreach (Property property in set)
                text.AppendLine("  property [" + set.Name + "] " + property.Name + " = " + property.Value);
        return text.ToString();
    }

    internal virtual void DescribeModel(StringBuilder text) { }

    /// <summary>Host action: the document's attribute sets and attributes (byte arrays as their length).</summary>
    public string DescribeAttributes()
    {
        StringBuilder text = new StringBuilder();
        text.AppendLine("attribute sets of " + DisplayName + ": " + AttributeSets.Count);
        foreach (AttributeSet set in AttributeSets)
        {
            text.AppendLine("  [" + set.Name + "]");
            foreach (Attribute attribute in set)
                text.AppendLine("    " + attribute.Name + " = " + (attribute.Value is byte[] bytes ? "(" + bytes.Length + " bytes)" : "\"" + attribute.Value + "\""));
        }
        return text.ToString();
    }
}

public partial class _Document : Document
{
    internal _Document(Application application, DocumentTypeEnum type, string displayName, ObjectTypeEnum definitionType) : base(application, type, displayName, definitionType) { }
}

public partial class PartDocument : _Document
{
    internal PartDocument(Application application, string displayName, bool sheetMetal)
        : base(application, DocumentTypeEnum.kPartDocumentObject, displayName, sheetMetal ? ObjectTypeEnum.kSheetMetalComponentDefinitionObject : ObjectTypeEnum.kPartComponentDefinitionObject)
    {
    }

    public PartEvents PartEvents { get; private set; }
    public PartComponentDefinition ComponentDefinition { get; private set; }

    internal override void CreateContent()
    {
        PartEvents = new PartEvents();
        ComponentDefinition = DefinitionType == ObjectTypeEnum.kSheetMetalComponentDefinitionObject ? new SheetMetalComponentDefinition(this) : new PartComponentDefinition(this, ObjectTypeEnum.kPartComponentDefinitionObject);
    }

    internal override IEnumerable<ModelEntity> Entities => ComponentDefinition.Entities;
    internal override IEnumerable<double[][]> EdgePolylines() =>
        ComponentDefinition.SurfaceBodies.Items.SelectMany(b => b.Edges.Items).Select(e => e.Sample(24).Select(p => new[] { p.X, p.Y, p.Z }).ToArray());
    internal override void DescribeModel(StringBuilder text) => ComponentDefinition.Describe(text);

    /// <summary>
    /// Host action: the user's edit of the part's shape. Bodies and sketches become those of the other stand-in file, and
    /// its work features are added or moved; entities the two share by name keep their identity (and reference keys),
    /// entities the new model lacks are gone; work features the file does not name stay. Raises OnSurfaceBodyChanged before and after.
    /// </summary>
    public void ReplaceGeometry(string fileName)
    {
        System.Xml.Linq.XElement root = DocumentFile.Load(Path.GetFullPath(fileName));
        PartEvents.Raise(EventTimingEnum.kBefore);
        DocumentFile.ReadModel(root, ComponentDefinition, true);
        PartEvents.Raise(EventTimingEnum.kAfter);
    }
}

public partial class AssemblyDocument : _Document
{
    internal AssemblyDocument(Application application, string displayName)
        : base(application, DocumentTypeEnum.kAssemblyDocumentObject, displayName, ObjectTypeEnum.kAssemblyComponentDefinitionObject) { }

    public AssemblyEvents AssemblyEvents { get; private set; }
    public AssemblyComponentDefinition ComponentDefinition { get; private set; }

    internal override void CreateContent()
    {
        AssemblyEvents = new AssemblyEvents();
        ComponentDefinition = new AssemblyComponentDefinition(this);
    }

    internal override IEnumerable<double[][]> EdgePolylines() => ComponentDefinition.EdgePolylines();
    /// <summary>Occurrences (grounded ones marked), constraints, patterns, rules and parameters (Assembly.cs).</summary>
    internal override void DescribeModel(StringBuilder text) => ComponentDefinition.Describe(text);
}

public partial class ComponentDefinition
{
    public ObjectTypeEnum Type { get; internal set; }
}

public partial class WeldmentComponentDefinition : AssemblyComponentDefinition
{
    internal WeldmentComponentDefinition(AssemblyDocument document) : base(document) { Type = ObjectTypeEnum.kWeldmentComponentDefinitionObject; }
}

public partial class WeldsComponentDefinition : ComponentDefinition
{
}

/// <summary>A part's model: bodies, work features, sketches and parameters.</summary>
public partial class PartComponentDefinition : ComponentDefinition
{
    internal PartComponentDefinition(PartDocument document, ObjectTypeEnum type)
    {
        Document = document;
        Type = type;
    }

    internal PartDocument Document { get; }
    public SurfaceBodies SurfaceBodies { get; } = new SurfaceBodies();
    public WorkPoints WorkPoints { get; } = new WorkPoints();
    public WorkAxes WorkAxes { get; } = new WorkAxes();
    public WorkPlanes WorkPlanes { get; } = new WorkPlanes();
    public PlanarSketches Sketches { get; } = new PlanarSketches();
    public Parameters Parameters { get; } = new Parameters();
    public ClientGraphicsCollection ClientGraphicsCollection { get; } = new ClientGraphicsCollection();
    internal readonly List<SketchPoint3D> Points3D = new List<SketchPoint3D>();

    internal IEnumerable<ModelEntity> Entities =>
        SurfaceBodies.Items.SelectMany(b => b.Faces.Items.Cast<ModelEntity>().Concat(b.Edges.Items).Concat(b.Vertices.Items))
        .Concat(WorkPlanes.Items).Concat(WorkAxes.Items).Concat(WorkPoints.Items)
        .Concat(Sketches.Items.SelectMany(s => s.Entities)).Concat(Points3D);

    internal static IEnumerable<WorkAxis> OriginAxes(Document document)
    {
        yield return new WorkAxis { Id = "X Axis", Document = document, Line = new Line(new Point(0, 0, 0), new UnitVector(1, 0, 0)) };
        yield return new WorkAxis { Id = "Y Axis", Document = document, Line = new Line(new Point(0, 0, 0), new UnitVector(0, 1, 0)) };
        yield return new WorkAxis { Id = "Z Axis", Document = document, Line = new Line(new Point(0, 0, 0), new UnitVector(0, 0, 1)) };
    }

    /// <summary>What a new part starts with: the origin planes, axes and centre point.</summary>
    internal void AddOriginFeatures()
    {
        string[] planes = { "YZ Plane", "XZ Plane", "XY Plane" };
        for (int i = 0; i < 3; i++)
            WorkPlanes.Items.Add(new WorkPlane { Id = planes[i], Document = Document, Plane = new Plane(new Point(0, 0, 0), new UnitVector(i == 0 ? 1 : 0, i == 1 ? 1 : 0, i == 2 ? 1 : 0)) });
        WorkAxes.Items.AddRange(OriginAxes(Document));
        WorkPoints.Items.Add(new WorkPoint { Id = "Center Point", Document = Document, Point = new Point(0, 0, 0) });
    }

    internal void Describe(StringBuilder text)
    {
        foreach (SurfaceBody body in SurfaceBodies.Items)
        {
            text.AppendLine("  body " + body.Id + ": " + body.Faces.Count + " faces, " + body.Edges.Count + " edges, " + body.Vertices.Count + " vertices");
            foreach (Face face in body.Faces.Items)
            {
                string style = face.OverrideStyle != null ? "; override style " + face.OverrideStyle : string.Empty; // name, textures, scales
                string loops = string.Join(" | ", face.EdgeLoops.Items.Select(l => string.Join(" ", l.Edges.Items.Select(e => e.Id))));
                text.AppendLine("    " + face.Id + " " + face.Geometry + (loops.Length > 0 ? "; loops " + loops : string.Empty) + style);
            }
            foreach (Edge edge in body.Edges.Items)
                text.AppendLine("    " + edge.Id + " " + edge.Geometry);
            foreach (Vertex vertex in body.Vertices.Items)
                text.AppendLine("    " + vertex.Id + " " + vertex.Point);
        }
        foreach (WorkPlane plane in WorkPlanes.Items)
            text.AppendLine("  work plane " + plane.Name + " " + plane.Plane);
        foreach (WorkAxis axis in WorkAxes.Items)
            text.AppendLine("  work axis " + axis.Name + " point " + axis.Line.RootPoint + " direction " + axis.Line.Direction);
        foreach (WorkPoint point in WorkPoints.Items)
            text.AppendLine("  work point " + point.Name + " " + point.Point);
        foreach (PlanarSketch sketch in Sketches.Items)
        {
            text.AppendLine("  sketch " + sketch.Name + " on " + sketch.PlanarEntityGeometry);
            foreach (ModelEntity entity in sketch.Entities)
                text.AppendLine("    " + entity.Id + " " + sketch.DescribeEntity(entity));
        }
        foreach (SketchPoint3D point in Points3D)
            text.AppendLine("  3D sketch point " + point.Id + " " + point.Geometry);
        foreach (Parameter parameter in Parameters)
            text.AppendLine("  " + (parameter is UserParameter ? "user parameter " : "parameter ") + parameter.Name + " = " + Convert.ToString(parameter.Value, CultureInfo.InvariantCulture) + " (" + parameter.Expression + ")");
    }
}

public partial class SheetMetalComponentDefinition : PartComponentDefinition
{
    internal SheetMetalComponentDefinition(PartDocument document) : base(document, ObjectTypeEnum.kSheetMetalComponentDefinitionObject) { }
}

public partial class SurfaceBodies : HostCollection<SurfaceBody> { }

public partial class SurfaceBody : ModelEntity
{
    public Faces Faces { get; } = new Faces();
    public Edges Edges { get; } = new Edges();
    public Vertices Vertices { get; } = new Vertices();
    /// <summary>The part's component definition.</summary>
    public object ComponentDefinition { get; internal set; }
}

public partial class Vertices : HostCollection<Vertex> { }

public partial class Vertex : ModelEntity
{
    public Point Point { get; internal set; }
}

public partial class Edges : HostCollection<Edge>
{
    internal Edges() { }
    internal Edges(IEnumerable<Edge> edges) : base(edges) { }
}

/// <summary>A line segment between two vertices, a full circle (its seam vertex is start and stop), or an arc between two vertices.</summary>
public partial class Edge : ModelEntity
{
    internal SurfaceBody Body;
    internal Circle Circle;
    internal Point ArcCenter;
    internal UnitVector ArcNormal;

    public CurveTypeEnum GeometryType { get; internal set; }
    public Vertex StartVertex { get; internal set; }
    public Vertex StopVertex { get; internal set; }

    /// <summary>LineSegment, Circle or Arc3d.</summary>
    public object Geometry
    {
        get
        {
            switch (GeometryType)
            {
                case CurveTypeEnum.kLineSegmentCurve: return new LineSegment(StartVertex.Point.Copy(), StopVertex.Point.Copy());
                case CurveTypeEnum.kCircleCurve: return Circle;
                default: return new Arc3d(ArcCenter, ArcNormal, StartVertex.Point.Copy(), StopVertex.Point.Copy());
            }
        }
    }

    /// <summary>The faces of the body bounded by this edge.</summary>
    public Faces Faces => new Faces(Body?.Faces.Items.Where(f => f.EdgeLoops.Items.Any(l => l.Edges.Items.Contains(this))) ?? Enumerable.Empty<Face>());

    /// <summary>A point half way along the edge.</summary>
    public Point PointOnEdge { get { List<V3> p = Sample(2); return p[1].ToPoint(); } }

    /// <summary>Points along the edge from its start to its end (n segments; lines take two points).</summary>
    internal List<V3> Sample(int segments)
    {
        if (GeometryType == CurveTypeEnum.kLineSegmentCurve)
        {
            V3 a = V3.Of(StartVertex.Point), b = V3.Of(StopVertex.Point);
            return segments == 2 ? new List<V3> { a, (a + b) * 0.5, b } : new List<V3> { a, b };
        }
        V3 center = V3.Of(GeometryType == CurveTypeEnum.kCircleCurve ? Circle.Center : ArcCenter);
        V3 normal = V3.Of(GeometryType == CurveTypeEnum.kCircleCurve ? Circle.Normal : ArcNormal);
        V3? seam = StartVertex != null ? V3.Of(StartVertex.Point) - center : (V3?)null;
        Frame frame = new Frame(center, normal, seam);
        double radius = GeometryType == CurveTypeEnum.kCircleCurve ? Circle.Radius : seam.Value.Length;
        double sweep = GeometryType == CurveTypeEnum.kCircleCurve ? 2 * Math.PI : ((Arc3d)Geometry).Sweep;
        List<V3> points = new List<V3>();
        for (int i = 0; i <= segments; i++)
            points.Add(center + frame.Radial(sweep * i / segments) * radius);
        return points;
    }
}

public partial class EdgeLoop
{
    public Edges Edges { get; internal set; }
    public bool IsOuterEdgeLoop { get; internal set; }
}

public partial class EdgeLoops : HostCollection<EdgeLoop> { }

public partial class Faces : HostCollection<Face>
{
    internal Faces() { }
    internal Faces(IEnumerable<Face> faces) : base(faces) { }
}

/// <summary>A face: a surface (Plane, Cylinder, Cone, Sphere, Torus) bounded by edge loops, the first one the outer loop.</summary>
public partial class Face : ModelEntity
{
    internal object Surface;
    internal RenderStyle OverrideStyle;

    public SurfaceBody SurfaceBody { get; internal set; }
    public EdgeLoops EdgeLoops { get; } = new EdgeLoops();
    /// <summary>All the edges of the face's loops.</summary>
    public Edges Edges => new Edges(EdgeLoops.Items.SelectMany(l => l.Edges.Items).Distinct());
    public object Geometry => Surface;
    public SurfaceTypeEnum SurfaceType { get; internal set; }
    public SurfaceEvaluator Evaluator => new SurfaceEvaluator(this);
    public string InternalName => Id;
    public int TransientKey { get; internal set; }

    /// <summary>A point inside the face.</summary>
    public Point PointOnFace
    {
        get
        {
            if (Surface is Plane plane)
            {
                Facets(out List<V3> points, out _, out List<int> triangles, out _);
                if (triangles.Count == 0)
                    return plane.RootPoint.Copy();
                int best = 0;
                double area = -1;
                for (int t = 0; t < triangles.Count; t += 3)
                {
                    double a = (points[triangles[t + 1]] - points[triangles[t]]).Cross(points[triangles[t + 2]] - points[triangles[t]]).Length;
                    if (a > area) { area = a; best = t; }
                }
                return ((points[triangles[best]] + points[triangles[best + 1]] + points[triangles[best + 2]]) * (1.0 / 3)).ToPoint();
            }
            ParamRange(out double u0, out double u1, out double v0, out double v1);
            return ((ISurface)Surface).PointAt((u0 + u1) / 2, (v0 + v1) / 2).ToPoint();
        }
    }

    /// <summary>The face's render style when it is overridden on the face (source kObjectOverrideStyle); otherwise null.</summary>
    public RenderStyle GetRenderStyle(out StyleSourceTypeEnum sourceType)
    {
        sourceType = OverrideStyle != null ? StyleSourceTypeEnum.kObjectOverrideStyle : Document.PartStyleSource;
        return OverrideStyle;
    }

    /// <summary>An override source with a render style puts that style on the face; any other source takes the override off.</summary>
    public void SetRenderStyle(StyleSourceTypeEnum styleSource, object renderStyle)
    {
        bool isOverride = styleSource == StyleSourceTypeEnum.kOverrideRenderStyle || styleSource == StyleSourceTypeEnum.kObjectOverrideStyle;
        OverrideStyle = isOverride ? renderStyle as RenderStyle ?? throw new ArgumentException("an override needs a render style", nameof(renderStyle)) : null;
    }

    /// <summary>
    /// The face as triangles: vertex coordinates (x, y, z each), normals (x, y, z each), 1-based vertex indices (three
    /// per facet) and texture coordinates (u, v each; for a planar face the position in the face's plane, in cm, with
    /// u along the first edge of its outer loop).
    /// </summary>
    public void CalculateFacetsAndTextureMap(double tolerance, out int vertexCount, out int facetCount, out double[] vertexCoordinates, out double[] normalVectors, out int[] vertexIndices, out double[] textureCoordinates)
    {
        Facets(out List<V3> points, out List<V3> normals, out List<int> triangles, out List<double> texture);
        vertexCount = points.Count;
        facetCount = triangles.Count / 3;
        vertexCoordinates = points.SelectMany(p => new[] { p.X, p.Y, p.Z }).ToArray();
        normalVectors = normals.SelectMany(p => new[] { p.X, p.Y, p.Z }).ToArray();
        vertexIndices = triangles.Select(i => i + 1).ToArray();
        textureCoordinates = texture.ToArray();
    }

    /// <summary>The outer loop as a closed polygon (last point not repeated); edges are listed in order round the loop.</summary>
    internal List<V3> OuterPolygon(int segments = 32)
    {
        EdgeLoop loop = EdgeLoops.Items.FirstOrDefault(l => l.IsOuterEdgeLoop) ?? EdgeLoops.Items.FirstOrDefault();
        List<List<V3>> pieces = loop == null ? new List<List<V3>>() : loop.Edges.Items.Select(e => e.Sample(segments)).ToList();
        List<V3> polygon = new List<V3>();
        for (int k = 0; k < pieces.Count; k++)
        {
            List<V3> piece = pieces[k];
            if (k == 0)
            {
                // The first edge runs towards the second.
                Func<V3, double> gap = p => pieces.Count > 1 ? Math.Min((p - pieces[1][0]).Length, (p - pieces[1][pieces[1].Count - 1]).Length) : 0;
                if (gap(piece[0]) < gap(piece[piece.Count - 1]))
                    piece.Reverse();
                polygon.AddRange(piece);
                continue;
            }
            V3 joint = polygon[polygon.Count - 1];
            if ((piece[piece.Count - 1] - joint).Length < (piece[0] - joint).Length)
                piece.Reverse();
            polygon.AddRange(piece.Skip(1));
        }
        if (polygon.Count > 1 && (polygon[0] - polygon[polygon.Count - 1]).Length < 1e-9)
            polygon.RemoveAt(polygon.Count - 1);
        return polygon;
    }

    private void ParamRange(out double u0, out double u1, out double v0, out double v1)
    {
        u0 = -Math.PI; u1 = Math.PI; v0 = 0; v1 = 1;
        if (Surface is Sphere) { v0 = -Math.PI / 2; v1 = Math.PI / 2; }
        else if (Surface is Torus) { v0 = -Math.PI; v1 = Math.PI; }
        else
        {
            List<double> heights = new List<double>();
            foreach (Edge edge in Edges.Items)
                foreach (V3 p in edge.Sample(8))
                {
                    ((ISurface)Surface).ParamAt(p, out _, out double v);
                    heights.Add(v);
                }
            if (heights.Count > 0) { v0 = heights.Min(); v1 = heights.Max(); }
        }
    }

    internal void Facets(out List<V3> points, out List<V3> normals, out List<int> triangles, out List<double> texture)
    {
        points = new List<V3>(); normals = new List<V3>(); triangles = new List<int>(); texture = new List<double>();
        if (Surface is Plane plane)
        {
            List<V3> polygon = OuterPolygon();
            if (polygon.Count < 3)
                return;
            Frame frame = plane.Frame(polygon[1] - polygon[0]);
            List<V3> local = polygon.Select(frame.Local).ToList();
            foreach (V3 p in polygon)
            {
                V3 l = frame.Local(p);
                points.Add(frame.At(l.X, l.Y));
                normals.Add(frame.Zd);
                texture.Add(l.X); texture.Add(l.Y);
            }
            triangles.AddRange(EarClip(local));
            return;
        }
        ISurface surface = (ISurface)Surface;
        ParamRange(out double u0, out double u1, out double v0, out double v1);
        const int n = 24, m = 8;
        for (int i = 0; i <= n; i++)
            for (int j = 0; j <= m; j++)
            {
                double u = u0 + (u1 - u0) * i / n, v = v0 + (v1 - v0) * j / m;
                points.Add(surface.PointAt(u, v));
                normals.Add(surface.NormalAt(u, v));
                texture.Add(u); texture.Add(v);
            }
        for (int i = 0; i < n; i++)
            for (int j = 0; j < m; j++)
            {
                int a = i * (m + 1) + j, b = a + m + 1;
                triangles.AddRange(new[] { a, b, b + 1, a, b + 1, a + 1 });
            }
    }

    /// <summary>Triangles (0-based corners) of a simple polygon given in plane coordinates.</summary>
    private static List<int> EarClip(List<V3> polygon)
    {
        List<int> result = new List<int>();
        List<int> left = Enumerable.Range(0, polygon.Count).ToList();
        double area = 0;
        for (int i = 0; i < polygon.Count; i++)
        {
            V3 a = polygon[i], b = polygon[(i + 1) % polygon.Count];
            area += a.X * b.Y - b.X * a.Y;
        }
        if (area < 0)
            left.Reverse();
        Func<V3, V3, V3, double> turn = (a, b, c) => (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);
        int guard = 0;
        while (left.Count > 3 && guard++ < 10000)
        {
            for (int i = 0; i < left.Count; i++)
            {
                int ia = left[(i + left.Count - 1) % left.Count], ib = left[i], ic = left[(i + 1) % left.Count];
                V3 a = polygon[ia], b = polygon[ib], c = polygon[ic];
                if (turn(a, b, c) <= 1e-12)
                    continue;
                bool inside = left.Any(k => k != ia && k != ib && k != ic
                    && turn(a, b, polygon[k]) >= 0 && turn(b, c, polygon[k]) >= 0 && turn(c, a, polygon[k]) >= 0);
                if (inside)
                    continue;
                result.AddRange(new[] { ia, ib, ic });
                left.RemoveAt(i);
                break;
            }
        }
        if (left.Count == 3)
            result.AddRange(left);
        return result;
    }
}

/// <summary>Evaluates a face's surface: (u, v) parameters of points, normals at parameters.</summary>
public partial class SurfaceEvaluator
{
    private readonly Face face;
    internal SurfaceEvaluator(Face face) { this.face = face; }

    /// <summary>The (u, v) parameters of the points (x, y, z each); one solution nature per point.</summary>
    public void GetParamAtPoint(ref double[] points, ref double[] guessParams, ref double[] maxDeviations, ref double[] parameters, ref SolutionNatureEnum[] solutionNatures)
    {
        int count = points.Length / 3;
        parameters = new double[count * 2];
        solutionNatures = new SolutionNatureEnum[count];
        for (int i = 0; i < count; i++)
            ((ISurface)face.Surface).ParamAt(new V3(points[3 * i], points[3 * i + 1], points[3 * i + 2]), out parameters[2 * i], out parameters[2 * i + 1]);
    }

    /// <summary>The outward normals (x, y, z each) at the (u, v) parameters.</summary>
    public void GetNormal(ref double[] parameters, ref double[] normals)
    {
        int count = parameters.Length / 2;
        normals = new double[count * 3];
        for (int i = 0; i < count; i++)
        {
            V3 n = ((ISurface)face.Surface).NormalAt(parameters[2 * i], parameters[2 * i + 1]);
            normals[3 * i] = n.X; normals[3 * i + 1] = n.Y; normals[3 * i + 2] = n.Z;
        }
    }
}

public partial class WorkPoints : HostCollection<WorkPoint>
{
    /// <summary>Puts a work point of that name at the point, adding one when there is none.</summary>
    internal WorkPoint Place(Document document, string name, Point point)
    {
        WorkPoint workPoint = Items.Find(w => w.Name == name);
        if (workPoint == null)
            Items.Add(workPoint = new WorkPoint { Id = name, Document = document });
        workPoint.Point = point;
        return workPoint;
    }
}

public partial class WorkAxes : HostCollection<WorkAxis>
{
    internal WorkAxis Place(Document document, string name, Line line)
    {
        WorkAxis axis = Items.Find(w => w.Name == name);
        if (axis == null)
            Items.Add(axis = new WorkAxis { Id = name, Document = document });
        axis.Line = line;
        return axis;
    }
}

public partial class WorkPlanes : HostCollection<WorkPlane> { }

public partial class WorkPoint : ModelEntity
{
    public string Name { get => Id; set => Id = value; }
    /// <summary>Virtual: a proxy gives the point in the assembly's space.</summary>
    public virtual Point Point { get; internal set; }
}

public partial class WorkAxis : ModelEntity
{
    public string Name { get => Id; set => Id = value; }
    public virtual Line Line { get; internal set; }
}

public partial class WorkPlane : ModelEntity
{
    public string Name { get => Id; set => Id = value; }
    public virtual Plane Plane { get; internal set; }
}

public partial class PlanarSketches : HostCollection<PlanarSketch> { }

/// <summary>A sketch on a plane: its 2D points map to model space through the plane's origin and x axis.</summary>
public partial class PlanarSketch
{
    internal string Id;
    internal Frame Frame;
    internal readonly List<SketchPoint> Points = new List<SketchPoint>();
    internal readonly List<ModelEntity> Curves = new List<ModelEntity>();

    public string Name => Id;
    /// <summary>The sketch's plane.</summary>
    public object Parent => PlanarEntityGeometry;
    public Plane PlanarEntityGeometry => new Plane(Frame.O.ToPoint(), Frame.Zd.ToUnitVector());
    public Point SketchToModelSpace(Point2d point) => Frame.At(point.X, point.Y).ToPoint();
    internal IEnumerable<ModelEntity> Entities => Points.Cast<ModelEntity>().Concat(Curves);

    internal string DescribeEntity(ModelEntity entity)
    {
        switch (entity)
        {
            case SketchPoint p: return string.Format(CultureInfo.InvariantCulture, "point ({0:0.###}, {1:0.###}) = {2}", p.Geometry.X, p.Geometry.Y, p.Geometry3d);
            case SketchLine l: return "line " + l.StartSketchPoint.Id + " - " + l.EndSketchPoint.Id;
            case SketchCircle c: return string.Format(CultureInfo.InvariantCulture, "circle center {0} radius {1:0.###}", c.CenterSketchPoint.Id, c.Radius);
            case SketchArc a: return "arc center " + a.CenterSketchPoint.Id + " from " + a.StartSketchPoint.Id + " to " + a.EndSketchPoint.Id;
            default: return string.Empty;
        }
    }
}

public partial class SketchPoint : ModelEntity
{
    internal PlanarSketch Sketch;
    public Point2d Geometry { get; internal set; }
    internal Point Geometry3d => Sketch.SketchToModelSpace(Geometry);
}

public partial class SketchLine : ModelEntity
{
    internal SketchPoint StartSketchPoint, EndSketchPoint;
    public object Parent { get; internal set; }
    internal LineSegment Geometry3d => new LineSegment(StartSketchPoint.Geometry3d, EndSketchPoint.Geometry3d);
}

public partial class SketchCircle : ModelEntity
{
    internal SketchPoint CenterSketchPoint;
    public object Parent { get; internal set; }
    public double Radius { get; internal set; }
    public Circle2d Geometry => new Circle2d(new Point2d(CenterSketchPoint.Geometry.X, CenterSketchPoint.Geometry.Y), Radius);
    internal Circle Geometry3d => new Circle(CenterSketchPoint.Geometry3d, CenterSketchPoint.Sketch.Frame.Zd.ToUnitVector(), Radius);
}

public partial class SketchArc : ModelEntity
{
    internal SketchPoint CenterSketchPoint, StartSketchPoint, EndSketchPoint;
    public object Parent { get; internal set; }
    internal Arc3d Geometry3d => new Arc3d(CenterSketchPoint.Geometry3d, CenterSketchPoint.Sketch.Frame.Zd.ToUnitVector(), StartSketchPoint.Geometry3d, EndSketchPoint.Geometry3d);
}

/// <summary>A point of a 3D sketch.</summary>
public partial class SketchPoint3D : ModelEntity
{
    internal Point Geometry;
}

/// <summary>
/// Reference keys of a document's entities. A key names the entity (its name in the file), so it binds to the same
/// entity after save and reopen or a replaced model, as long as the model still has an entity of that kind and name.
/// </summary>
public partial class ReferenceKeyManager
{
    private const string KeyPrefix = "stand-in key:", ContextPrefix = "stand-in key context:";
    private readonly Document document;
    private int contexts;

    public ReferenceKeyManager(Document document) { this.document = document; }

    internal static byte[] KeyOf(ModelEntity entity) => Encoding.UTF8.GetBytes(KeyPrefix + entity.GetType().Name + ":" + entity.Id);

    public int CreateKeyContext() => ++contexts;

    public void SaveContextToArray(int context, ref byte[] contextBuffer) => contextBuffer = Encoding.UTF8.GetBytes(ContextPrefix + context);

    public int LoadContextFromArray(ref byte[] contextKeyBytes)
    {
        if (contextKeyBytes == null || !Encoding.UTF8.GetString(contextKeyBytes).StartsWith(ContextPrefix, StringComparison.Ordinal))
            throw new ArgumentException("not a key context", nameof(contextKeyBytes));
        return ++contexts;
    }

    /// <summary>True, with the entity, when the document's model has the entity the key was made for.</summary>
    public bool CanBindKeyToObject(ref byte[] contextKeyObject, int context, out object foundEntity, out object matchType)
    {
        foundEntity = null;
        matchType = null;
        string key = contextKeyObject == null ? string.Empty : Encoding.UTF8.GetString(contextKeyObject);
        if (!key.StartsWith(KeyPrefix, StringComparison.Ordinal))
            throw new ArgumentException("not a reference key", nameof(contextKeyObject));
        foundEntity = document.Entities.FirstOrDefault(e => KeyPrefix + e.GetType().Name + ":" + e.Id == key);
        return foundEntity != null;
    }
}

public partial class RenderStyle
{
    internal RenderStyle(string name) { Name = name; }
    public string Name { get; }
    public string TextureFilename { get; set; }
    public double TextureScale { get; set; } = 1;
    public double TextureRotation { get; set; }
    public string BumpMapImageFilename { get; set; }
    public double BumpMapScale { get; set; } = 1;
    public double BumpMapRotation { get; set; }
    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0}: texture {1} scale {2:0.###} rotation {3:0.###}; bump {4} scale {5:0.###} rotation {6:0.###}",
        Name, TextureFilename ?? "-", TextureScale, TextureRotation, BumpMapImageFilename ?? "-", BumpMapScale, BumpMapRotation);
}

/// <summary>A document's render styles.</summary>
public partial class RenderStyles : HostCollection<RenderStyle>
{
    public RenderStyles(Document document) { }

    /// <summary>A new style; throws when one of that name exists.</summary>
    public RenderStyle Add(string name) => AddNew(new RenderStyle(name), string.IsNullOrEmpty(name) || Items.Exists(s => s.Name == name),
        "render style '" + name + "' already exists or has no name", nameof(name));
}

public partial class Parameter
{
    internal Parameters Owner;
    public string Name { get; internal set; }
    public object Value { get; set; }
    public UnitsTypeEnum Units { get; internal set; }
    private string expression;

    /// <summary>A number (an optional unit word after it is ignored) or the name of another parameter; the value follows when it evaluates.</summary>
    public string Expression
    {
        get => expression;
        set
        {
            expression = value;
            if (Owner != null && Owner.TryEvaluate(value, out double result))
                Value = result;
        }
    }
}

public partial class UserParameter : Parameter
{
    public string Comment { get; set; }
    public bool IsKey { get; set; }
}

/// <summary>A component definition's parameters, model and user ones: by 1-based index or by name.</summary>
public partial class Parameters : HostCollection<Parameter>
{
    internal Parameters() { UserParameters = new UserParameters(this); }

    public UserParameters UserParameters { get; }

    public Parameter this[object nameOrIndex]
    {
        get
        {
            if (nameOrIndex is int index)
                return index >= 1 && index <= Items.Count ? Items[index - 1] : throw new ArgumentOutOfRangeException(nameof(nameOrIndex));
            string name = Convert.ToString(nameOrIndex, CultureInfo.InvariantCulture);
            return Items.Find(p => p.Name == name) ?? throw new ArgumentException("no parameter '" + name + "'", nameof(nameOrIndex));
        }
    }

    internal T Add<T>(T parameter, string name, UnitsTypeEnum units) where T : Parameter
    {
        if (string.IsNullOrEmpty(name) || Items.Exists(p => p.Name == name))
            throw new ArgumentException("parameter '" + name + "' already exists or has no name", nameof(name));
        parameter.Name = name;
        parameter.Units = units;
        parameter.Owner = this;
        Items.Add(parameter);
        return parameter;
    }

    internal bool TryEvaluate(string expression, out double value)
    {
        value = 0;
        string text = (expression ?? string.Empty).Trim();
        if (text.Length == 0)
            return false;
        string number = text.Split(' ')[0];
        if (double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            return true;
        Parameter other = Items.Find(p => p.Name == text);
        if (other == null)
            return false;
        try { value = Convert.ToDouble(other.Value, CultureInfo.InvariantCulture); return true; }
        catch (Exception) { return false; }
    }
}

public partial class UserParameters : IEnumerable
{
    private readonly Parameters owner;
    internal UserParameters(Parameters owner) { this.owner = owner; }

    private IEnumerable<UserParameter> All => owner.Items.OfType<UserParameter>();
    public UserParameter this[string name] => All.FirstOrDefault(p => p.Name == name) ?? throw new ArgumentException("no user parameter '" + name + "'", nameof(name));
    public IEnumerator GetEnumerator() => All.ToArray().GetEnumerator(); // UserParameter

    /// <summary>Throws when the name is taken or the expression does not evaluate.</summary>
    public UserParameter AddByExpression(string name, string expression, UnitsTypeEnum units)
    {
        if (!owner.TryEvaluate(expression, out _))
            throw new ArgumentException("expression '" + expression + "' does not evaluate", nameof(expression));
        UserParameter parameter = owner.Add(new UserParameter(), name, units);
        parameter.Expression = expression;
        return parameter;
    }

    public UserParameter AddByValue(string name, object value, UnitsTypeEnum units)
    {
        UserParameter parameter = owner.Add(new UserParameter(), name, units);
        parameter.Value = value;
        parameter.Expression = Convert.ToString(value, CultureInfo.InvariantCulture);
        return parameter;
    }
}

public partial class Property
{
    internal Property(string name, object value) { Name = name; Value = value; }
    public string Name { get; }
    public object Value { get; set; }
}

/// <summary>A property set: its properties by name (a missing name throws, as the add-in expects).</summary>
public partial class PropertySet : HostCollection<Property>
{
    internal PropertySet(string name) { Name = name; }

    public string Name { get; }
    public Property this[string propertyName] => Items.Find(p => p.Name == propertyName) ?? throw new ArgumentException("no property '" + propertyName + "' in " + Name, nameof(propertyName));

    public Property Add(object propertyValue, string propertyName) => AddNew(new Property(propertyName, propertyValue),
        string.IsNullOrEmpty(propertyName) || Items.Exists(p => p.Name == propertyName), "property '" + propertyName + "' already exists or has no name", nameof(propertyName));
}

/// <summary>A document's property sets; every document has the custom set "Inventor User Defined Properties".</summary>
public partial class PropertySets : HostCollection<PropertySet>
{
    internal const string Custom = "Inventor User Defined Properties";

    internal PropertySets() { Items.Add(new PropertySet(Custom)); }

    public PropertySet this[string name] => Items.Find(s => s.Name == name) ?? throw new ArgumentException("no property set '" + name + "'", nameof(name));

    internal PropertySet GetOrAdd(string name)
    {
        PropertySet set = Items.Find(s => s.Name == name);
        if (set == null)
            Items.Add(set = new PropertySet(name));
        return set;
    }
}

/// <summary>The units the document shows; the model itself is in cm.</summary>
public partial class UnitsOfMeasure
{
    public UnitsTypeEnum AngleUnits { get; set; } = UnitsTypeEnum.kDegreeAngleUnits;
    public UnitsTypeEnum LengthUnits { get; set; } = UnitsTypeEnum.kMillimeterLengthUnits;
    public UnitsTypeEnum MassUnits { get; set; } = UnitsTypeEnum.kKilogramMassUnits;
}

public partial class RepresentationsManager
{
}

public partial class UserCoordinateSystem
{
}

public partial class iAssemblyTableRow
{
}

public partial class iPartTableRow
{
}
}
