// Stand-in for the CAD host's API (namespace Inventor): assembly component definitions: occurrences, constraints and patterns.
// A plain stand-in that keeps real state; members are the ones the add-in calls.
// An occurrence places a part read from a stand-in document file (DocumentFile.cs) at a position; geometry proxies give
// an occurrence's work features in the assembly's space. The stand-in's solving is small: a mate of two work points moves
// the first point's occurrence onto the second point (the second's occurrence when the first is grounded or patterned),
// pattern elements follow their parent occurrence; everything else a constraint asks is kept as asked, not solved.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Inventor
{
/// <summary>An assembly's model: occurrences, constraints, occurrence patterns, parameters and the origin axes.</summary>
public partial class AssemblyComponentDefinition : ComponentDefinition
{
    public AssemblyComponentDefinition(AssemblyDocument document)
    {
        Document = document;
        Type = ObjectTypeEnum.kAssemblyComponentDefinitionObject;
        ClientGraphicsCollection = new ClientGraphicsCollection();
        Parameters = new Parameters();
        WorkAxes = new WorkAxes();
        foreach (WorkAxis axis in PartComponentDefinition.OriginAxes(document))
            WorkAxes.Items.Add(axis);
        Occurrences = new ComponentOccurrences(this);
        Constraints = new AssemblyConstraints(this);
        OccurrencePatterns = new OccurrencePatterns(this);
    }

    internal AssemblyDocument Document { get; }
    /// <summary>The occurrence edited in place; the stand-in always edits the assembly itself.</summary>
    public ComponentOccurrence ActiveOccurrence { get; set; }
    public ClientGraphicsCollection ClientGraphicsCollection { get; }
    public AssemblyConstraints Constraints { get; }
    public OccurrencePatterns OccurrencePatterns { get; }
    public ComponentOccurrences Occurrences { get; }
    public Parameters Parameters { get; }
    public WorkAxes WorkAxes { get; }

    /// <summary>The occurrences' part edges, placed in the assembly.</summary>
    internal IEnumerable<double[][]> EdgePolylines() =>
        Occurrences.Items.SelectMany(o => o.ReferencedDocument.EdgePolylines().Select(edge => edge.Select(p => o.ToAssembly(new V3(p[0], p[1], p[2]))).Select(p => new[] { p.X, p.Y, p.Z }).ToArray()));

    internal void Describe(StringBuilder text)
    {
        foreach (ComponentOccurrence occurrence in Occurrences.Items)
            text.AppendLine("  occurrence " + occurrence.Name + (occurrence.Grounded ? " (grounded)" : string.Empty) + ": " + Path.GetFileName(occurrence.ReferencedDocument.FullFileName)
                + " at " + occurrence.ToAssembly(new V3(0, 0, 0)) + (occurrence.PatternParent != null ? " (element of a pattern of " + occurrence.PatternParent.Name + ")" : string.Empty));
        foreach (object constraint in Constraints.Items)
            text.AppendLine("  constraint " + (constraint as MateConstraint)?.Describe() + (constraint as AngleConstraint)?.Describe());
        foreach (OccurrencePattern pattern in OccurrencePatterns.Items)
            text.AppendLine("  " + pattern.Describe());
        foreach (Autodesk.iLogic.Interfaces.Rule rule in Document.Rules)
        {
            text.AppendLine("  rule " + rule.Name + (rule.SilentOperation ? " (silent)" : string.Empty) + (rule.AutomaticOnParamChange ? " (runs on parameter change)" : string.Empty) + ":");
            foreach (string line in rule.Text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
                text.AppendLine("    " + line.TrimEnd('\r'));
        }
        foreach (Parameter parameter in Parameters)
        {
            UserParameter user = parameter as UserParameter;
            text.AppendLine("  " + (user != null ? "user parameter " : "parameter ") + parameter.Name + " = " + Convert.ToString(parameter.Value, CultureInfo.InvariantCulture)
                + " (" + parameter.Expression + ") " + parameter.Units + (user != null && user.IsKey ? " key" : string.Empty) + (string.IsNullOrEmpty(user?.Comment) ? string.Empty : " \"" + user.Comment + "\""));
        }
    }

    /// <summary>How an entity of the assembly reads: "occurrence/feature" for a proxy, the feature's name otherwise.</summary>
    internal static string NameOf(object entity)
    {
        switch (entity)
        {
            case WorkPointProxy p: return p.ContainingOccurrence.Name + "/" + p.Name;
            case WorkAxisProxy a: return a.ContainingOccurrence.Name + "/" + a.Name;
            case WorkPlaneProxy w: return w.ContainingOccurrence.Name + "/" + w.Name;
            case null: return "-";
            default: return entity.ToString();
        }
    }
}

/// <summary>An assembly's occurrences; each places a part document the assembly references.</summary>
public partial class ComponentOccurrences : HostCollection<ComponentOccurrence>
{
    private readonly AssemblyComponentDefinition definition;

    internal ComponentOccurrences(AssemblyComponentDefinition definition) { this.definition = definition; }

    /// <summary>
    /// Places the part in that stand-in file at the position (its rotation and translation). A file the assembly
    /// already references is read once; a part document open in the application is used as it is.
    /// </summary>
    public ComponentOccurrence Add(string fullDocumentName, Matrix position)
    {
        return Place(Reference(fullDocumentName), (double[,])position.Cells.Clone());
    }

    internal PartDocument Reference(string fileName)
    {
        string path = Path.GetFullPath(fileName);
        Document document = definition.Document.ReferencedDocuments.Items.FirstOrDefault(d => Same(d, path));
        if (document == null)
        {
            document = definition.Document.Application.Documents.Cast<Document>().FirstOrDefault(d => Same(d, path));
            if (document == null)
            {
                if (!File.Exists(path))
                    throw new FileNotFoundException("no document file " + path, path);
                document = DocumentFile.Read(definition.Document.Application, path);
            }
            if (!(document is PartDocument))
                throw new ArgumentException("the stand-in places parts only: " + path, nameof(fileName));
            definition.Document.ReferencedDocuments.Items.Add(document);
        }
        return (PartDocument)document;
    }

    private static bool Same(Document document, string path) => string.Equals(document.FullFileName, path, StringComparison.OrdinalIgnoreCase);

    internal ComponentOccurrence Place(PartDocument part, double[,] placement)
    {
        ComponentOccurrence occurrence = new ComponentOccurrence(definition, part, placement);
        int n = 1;
        while (Items.Any(o => o.Name == part.DisplayName + ":" + n))
            n++;
        occurrence.Name = part.DisplayName + ":" + n;
        Items.Add(occurrence);
        return occurrence;
    }
}

/// <summary>A part placed in the assembly. An element of an occurrence pattern follows its parent at an offset.</summary>
public partial class ComponentOccurrence
{
    private string name;
    private readonly double[,] placement;
    internal readonly AssemblyComponentDefinition Parent;
    internal readonly PartDocument ReferencedDocument;
    /// <summary>Set for the occurrences a pattern made: they sit at their parent's position moved by the offset.</summary>
    internal ComponentOccurrence PatternParent;
    internal V3 PatternOffset;

    internal ComponentOccurrence() { }

    internal ComponentOccurrence(AssemblyComponentDefinition parent, PartDocument document, double[,] placement)
    {
        Parent = parent;
        ReferencedDocument = document;
        this.placement = placement;
    }

    /// <summary>The part's component definition.</summary>
    public object Definition => ReferencedDocument.ComponentDefinition;
    public bool Grounded { get; set; }

    /// <summary>Unique in the assembly: a name another occurrence has throws.</summary>
    public string Name
    {
        get => name;
        set
        {
            if (string.IsNullOrEmpty(value) || Parent.Occurrences.Items.Any(o => o != this && o.name == value))
                throw new ArgumentException("occurrence name '" + value + "' is empty or taken", nameof(value));
            name = value;
        }
    }

    /// <summary>The occurrence's work point, axis or plane as a proxy in the assembly's space.</summary>
    public void CreateGeometryProxy(object geometry, out object result)
    {
        switch (geometry)
        {
            case WorkPoint point when Owns(point): result = new WorkPointProxy(this, point); break;
            case WorkAxis axis when Owns(axis): result = new WorkAxisProxy(this, axis); break;
            case WorkPlane plane when Owns(plane): result = new WorkPlaneProxy(this, plane); break;
            default: throw new ArgumentException("not a work feature of " + Name + "'s part: " + geometry, nameof(geometry));
        }
    }

    /// <summary>A work feature of the part itself (a proxy belongs to the assembly's document).</summary>
    private bool Owns(ModelEntity entity) => entity.Document == ReferencedDocument;

    /// <summary>The 4x4 position (rotation, translation in the last column).</summary>
    internal double[,] Transform
    {
        get
        {
            if (PatternParent == null)
                return placement;
            double[,] cells = (double[,])PatternParent.Transform.Clone();
            cells[0, 3] += PatternOffset.X; cells[1, 3] += PatternOffset.Y; cells[2, 3] += PatternOffset.Z;
            return cells;
        }
    }

    /// <summary>Whether the stand-in's solving may move it: not grounded and not a pattern's element.</summary>
    internal bool Movable => !Grounded && PatternParent == null;

    internal V3 ToAssembly(V3 p)
    {
        double[,] m = Transform;
        return new V3(m[0, 0] * p.X + m[0, 1] * p.Y + m[0, 2] * p.Z + m[0, 3], m[1, 0] * p.X + m[1, 1] * p.Y + m[1, 2] * p.Z + m[1, 3], m[2, 0] * p.X + m[2, 1] * p.Y + m[2, 2] * p.Z + m[2, 3]);
    }

    internal V3 DirectionToAssembly(V3 d)
    {
        double[,] m = Transform;
        return new V3(m[0, 0] * d.X + m[0, 1] * d.Y + m[0, 2] * d.Z, m[1, 0] * d.X + m[1, 1] * d.Y + m[1, 2] * d.Z, m[2, 0] * d.X + m[2, 1] * d.Y + m[2, 2] * d.Z);
    }

    internal void Move(V3 by)
    {
        placement[0, 3] += by.X; placement[1, 3] += by.Y; placement[2, 3] += by.Z;
    }
}

public partial class ComponentOccurrenceProxy : ComponentOccurrence
{
}

public partial class ComponentOccurrencesEnumerator : HostCollection<ComponentOccurrence>
{
    internal ComponentOccurrencesEnumerator(IEnumerable<ComponentOccurrence> occurrences) : base(occurrences) { }
}

/// <summary>A part's work point seen in the assembly through an occurrence.</summary>
public partial class WorkPointProxy : WorkPoint
{
    internal WorkPointProxy(ComponentOccurrence occurrence, WorkPoint native)
    {
        ContainingOccurrence = occurrence;
        NativeObject = native;
        Id = native.Id;
        Document = occurrence.Parent.Document;
    }

    internal ComponentOccurrence ContainingOccurrence { get; }
    internal WorkPoint NativeObject { get; }
    public override Point Point => ContainingOccurrence.ToAssembly(V3.Of(NativeObject.Point)).ToPoint();
}

/// <summary>A part's work axis seen in the assembly through an occurrence.</summary>
public partial class WorkAxisProxy : WorkAxis
{
    internal WorkAxisProxy(ComponentOccurrence occurrence, WorkAxis native)
    {
        ContainingOccurrence = occurrence;
        NativeObject = native;
        Id = native.Id;
        Document = occurrence.Parent.Document;
    }

    internal ComponentOccurrence ContainingOccurrence { get; }
    internal WorkAxis NativeObject { get; }
    public override Line Line => new Line(ContainingOccurrence.ToAssembly(V3.Of(NativeObject.Line.RootPoint)).ToPoint(),
        ContainingOccurrence.DirectionToAssembly(V3.Of(NativeObject.Line.Direction)).ToUnitVector());
}

/// <summary>A part's work plane seen in the assembly through an occurrence.</summary>
public partial class WorkPlaneProxy : WorkPlane
{
    internal WorkPlaneProxy(ComponentOccurrence occurrence, WorkPlane native)
    {
        ContainingOccurrence = occurrence;
        NativeObject = native;
        Id = native.Id;
        Document = occurrence.Parent.Document;
    }

    internal ComponentOccurrence ContainingOccurrence { get; }
    internal WorkPlane NativeObject { get; }
    public override Plane Plane => new Plane(ContainingOccurrence.ToAssembly(V3.Of(NativeObject.Plane.RootPoint)).ToPoint(),
        ContainingOccurrence.DirectionToAssembly(V3.Of(NativeObject.Plane.Normal)).ToUnitVector());
}

/// <summary>An assembly's constraints (MateConstraint, AngleConstraint), in the order they were added.</summary>
public partial class AssemblyConstraints : HostCollection<object>
{
    private readonly AssemblyComponentDefinition definition;

    internal AssemblyConstraints(AssemblyComponentDefinition definition) { this.definition = definition; }

    /// <summary>
    /// Mates the two entities at the offset. Two work points: the first point's occurrence moves onto the second
    /// point (the second's occurrence moves when the first cannot); other entities are kept as asked.
    /// </summary>
    public MateConstraint AddMateConstraint(object entityOne, object entityTwo, double offset, InferredTypeEnum entityOneInferenceType, InferredTypeEnum entityTwoInferenceType)
    {
        Check(entityOne, nameof(entityOne));
        Check(entityTwo, nameof(entityTwo));
        MateConstraint mate = new MateConstraint
        {
            Name = NextName("Mate"), EntityOne = entityOne, EntityTwo = entityTwo, Offset = offset,
            EntityOneInference = entityOneInferenceType, EntityTwoInference = entityTwoInferenceType,
        };
        if (entityOne is WorkPointProxy one && entityTwo is WorkPointProxy two && one.ContainingOccurrence != two.ContainingOccurrence)
        {
            V3 gap = V3.Of(two.Point) - V3.Of(one.Point);
            if (one.ContainingOccurrence.Movable)
                one.ContainingOccurrence.Move(gap);
            else if (two.ContainingOccurrence.Movable)
                two.ContainingOccurrence.Move(-gap);
        }
        Items.Add(mate);
        return mate;
    }

    /// <summary>An angle (radians) between the two entities, solved as asked (the reference vector's entity kept); kept, not solved.</summary>
    public AngleConstraint AddAngleConstraint(object entityOne, object entityTwo, double angle, AngleConstraintSolutionTypeEnum solutionType, WorkAxis referenceVectorEntity)
    {
        Check(entityOne, nameof(entityOne));
        Check(entityTwo, nameof(entityTwo));
        AngleConstraint constraint = new AngleConstraint
        {
            Name = NextName("Angle"), EntityOne = entityOne, EntityTwo = entityTwo, Angle = angle, SolutionType = solutionType, ReferenceVectorEntity = referenceVectorEntity,
        };
        Items.Add(constraint);
        return constraint;
    }

    /// <summary>Constraints take the assembly's own work features or proxies of its occurrences' ones.</summary>
    private void Check(object entity, string parameter)
    {
        bool ok = entity is WorkPointProxy p ? p.ContainingOccurrence.Parent == definition
            : entity is WorkAxisProxy a ? a.ContainingOccurrence.Parent == definition
            : entity is WorkPlaneProxy w ? w.ContainingOccurrence.Parent == definition
            : entity is WorkAxis axis && definition.WorkAxes.Items.Contains(axis);
        if (!ok)
            throw new ArgumentException("not an entity of the assembly: " + (entity ?? "null"), parameter);
    }

    private string NextName(string kind)
    {
        int n = 1;
        while (Items.Any(c => (c as MateConstraint)?.Name == kind + ":" + n || (c as AngleConstraint)?.Name == kind + ":" + n))
            n++;
        return kind + ":" + n;
    }
}

public partial class MateConstraint
{
    internal string Name;
    internal object EntityOne, EntityTwo;
    internal double Offset;
    internal InferredTypeEnum EntityOneInference, EntityTwoInference;

    internal string Describe() => string.Format(CultureInfo.InvariantCulture, "{0}: mate {1} to {2}, offset {3:0.###}",
        Name, AssemblyComponentDefinition.NameOf(EntityOne), AssemblyComponentDefinition.NameOf(EntityTwo), Offset);
}

public partial class AngleConstraint
{
    internal string Name;
    internal object EntityOne, EntityTwo;
    /// <summary>Radians.</summary>
    internal double Angle;
    internal AngleConstraintSolutionTypeEnum SolutionType;
    internal WorkAxis ReferenceVectorEntity;

    internal string Describe() => string.Format(CultureInfo.InvariantCulture, "{0}: angle {1:0.###} deg from {2} to {3}, {4}, reference {5}",
        Name, Angle * 180 / Math.PI, AssemblyComponentDefinition.NameOf(EntityOne), AssemblyComponentDefinition.NameOf(EntityTwo), SolutionType, AssemblyComponentDefinition.NameOf(ReferenceVectorEntity));
}

/// <summary>An assembly's occurrence patterns.</summary>
public partial class OccurrencePatterns : HostCollection<OccurrencePattern>
{
    private readonly AssemblyComponentDefinition definition;

    internal OccurrencePatterns(AssemblyComponentDefinition definition) { this.definition = definition; }

    /// <summary>
    /// Repeats the occurrences along the column entity's direction (reversed unless natural): count elements, offset apart,
    /// the first element being the occurrences themselves. Offset and count are numbers (cm) or a parameter's name or
    /// expression. The stand-in makes columns only: a row entity throws.
    /// </summary>
    public RectangularOccurrencePattern AddRectangularPattern(ObjectCollection parentComponents, object columnEntity, bool columnEntityNaturalDirection, object columnOffset, object columnCount,
        object rowEntity, bool rowEntityNaturalDirection, object rowOffset, object rowCount)
    {
        if (rowEntity != null && !(rowEntity is System.Reflection.Missing))
            throw new NotSupportedException("the stand-in makes patterns of one column only");
        List<ComponentOccurrence> parents = parentComponents.Cast<object>().Select(o => o as ComponentOccurrence
            ?? throw new ArgumentException("not an occurrence: " + o, nameof(parentComponents))).ToList();
        if (parents.Count == 0 || parents.Any(o => o.Parent != definition))
            throw new ArgumentException("the pattern needs occurrences of this assembly", nameof(parentComponents));
        WorkAxis axis = columnEntity as WorkAxis ?? throw new ArgumentException("the column entity must be a work axis", nameof(columnEntity));
        V3 direction = V3.Of(axis.Line.Direction).Unit;
        if (!columnEntityNaturalDirection)
            direction = -direction;
        double offset = Evaluate(columnOffset, nameof(columnOffset));
        int count = (int)Math.Round(Evaluate(columnCount, nameof(columnCount)));
        if (count < 1)
            throw new ArgumentException("the column count must be 1 or more", nameof(columnCount));

        RectangularOccurrencePattern pattern = new RectangularOccurrencePattern
        {
            ColumnEntity = axis, NaturalDirection = columnEntityNaturalDirection, ColumnOffset = columnOffset, ColumnCount = columnCount,
        };
        int n = 1;
        while (Items.Any(p => p.Name == "Component Pattern " + n + ":1"))
            n++;
        pattern.Name = "Component Pattern " + n + ":1";
        pattern.OccurrencePatternElements.Items.Add(new OccurrencePatternElement(parents));
        for (int k = 1; k < count; k++)
        {
            List<ComponentOccurrence> copies = new List<ComponentOccurrence>();
            foreach (ComponentOccurrence parent in parents)
            {
                ComponentOccurrence copy = definition.Occurrences.Place(parent.ReferencedDocument, new Matrix().Cells);
                copy.PatternParent = parent;
                copy.PatternOffset = direction * (offset * k);
                copies.Add(copy);
            }
            pattern.OccurrencePatternElements.Items.Add(new OccurrencePatternElement(copies));
        }
        Items.Add(pattern);
        return pattern;
    }

    private double Evaluate(object value, string parameter)
    {
        if (value is string text)
            return definition.Parameters.TryEvaluate(text, out double result) ? result : throw new ArgumentException("'" + text + "' does not evaluate", parameter);
        try
        {
            return Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }
        catch (Exception e) when (e is InvalidCastException || e is FormatException)
        {
            throw new ArgumentException("not a number or an expression: " + value, parameter, e);
        }
    }
}

public partial class OccurrencePattern
{
    public string Name { get; set; }
    /// <summary>The elements in order; the first holds the parent occurrences.</summary>
    public OccurrencePatternElements OccurrencePatternElements { get; } = new OccurrencePatternElements();
    internal virtual string Describe() => "pattern " + Name;
}

public partial class RectangularOccurrencePattern : OccurrencePattern
{
    internal WorkAxis ColumnEntity;
    internal bool NaturalDirection;
    /// <summary>As asked: a number or an expression.</summary>
    internal object ColumnOffset, ColumnCount;

    internal override string Describe() => string.Format(CultureInfo.InvariantCulture, "pattern {0}: {1} elements along {2}{3} every {4}: {5}",
        Name, OccurrencePatternElements.Count, ColumnEntity.Name, NaturalDirection ? string.Empty : " (reversed)", Convert.ToString(ColumnOffset, CultureInfo.InvariantCulture),
        string.Join(", ", OccurrencePatternElements.Items.Select(e => "[" + string.Join(" ", e.Occurrences.Items.Select(o => o.Name)) + "]")));
}

public partial class CircularOccurrencePattern : OccurrencePattern
{
}

public partial class FeatureBasedOccurrencePattern : OccurrencePattern
{
}

public partial class OccurrencePatternElements : HostCollection<OccurrencePatternElement>
{
}

public partial class OccurrencePatternElement
{
    internal OccurrencePatternElement(IEnumerable<ComponentOccurrence> occurrences) { Occurrences = new ComponentOccurrencesEnumerator(occurrences); }

    public ComponentOccurrencesEnumerator Occurrences { get; }
}
}
