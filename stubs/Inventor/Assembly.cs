// Stand-in for the CAD host's API (namespace Inventor): assembly component definitions: occurrences, constraints and patterns.
// A plain stand-in that keeps real state; members are the ones the add-in calls.
namespace Inventor
{
public partial class AngleConstraint
{
}
public partial class AssemblyComponentDefinition : ComponentDefinition
{
    public ComponentOccurrence ActiveOccurrence { get; set; }
    public ClientGraphicsCollection ClientGraphicsCollection { get; set; }
    public AssemblyConstraints Constraints { get; set; }
    public OccurrencePatterns OccurrencePatterns { get; set; }
    public ComponentOccurrences Occurrences { get; set; }
    public Parameters Parameters { get; set; }
    public WorkAxes WorkAxes { get; set; }
}
public partial class AssemblyConstraints
{
    public AngleConstraint AddAngleConstraint(object workAxisToRelease, object workAxisToMateWithRelease, double p2, AngleConstraintSolutionTypeEnum kReferenceVectorSolution, WorkAxis p4) => throw new System.NotImplementedException();
    public MateConstraint AddMateConstraint(object workPointToRelease, object workPointToMateWithRelease, double p2, InferredTypeEnum kNoInference, InferredTypeEnum p4) => throw new System.NotImplementedException();
}
public partial class CircularOccurrencePattern : OccurrencePattern
{
}
public partial class ComponentOccurrence
{
    public object Definition { get; set; }
    public bool Grounded { get; set; }
    public string Name { get; set; }
    public void CreateGeometryProxy(object item, out object result) => throw new System.NotImplementedException();
}
public partial class ComponentOccurrenceProxy : ComponentOccurrence
{
}
public partial class ComponentOccurrences
{
    public ComponentOccurrence Add(string newTempName, Matrix m) => throw new System.NotImplementedException();
}
public partial class ComponentOccurrencesEnumerator : System.Collections.IEnumerable
{
    public System.Collections.IEnumerator GetEnumerator() => throw new System.NotImplementedException(); // ComponentOccurrence
}
public partial class FeatureBasedOccurrencePattern : OccurrencePattern
{
}
public partial class OccurrencePattern
{
}
public partial class MateConstraint
{
}
public partial class OccurrencePatternElement
{
    public ComponentOccurrencesEnumerator Occurrences { get; set; }
}
public partial class OccurrencePatternElements : System.Collections.IEnumerable
{
    public System.Collections.IEnumerator GetEnumerator() => throw new System.NotImplementedException(); // OccurrencePatternElement
}
public partial class OccurrencePatterns
{
    public RectangularOccurrencePattern AddRectangularPattern(ObjectCollection oObjectCollection, WorkAxis x_Axis, bool p2, object distX, object countXO, object missing, bool p6, object p7, object p8) => throw new System.NotImplementedException();
}
public partial class RectangularOccurrencePattern : OccurrencePattern
{
    public string Name { get; set; }
    public OccurrencePatternElements OccurrencePatternElements { get; set; }
}
}
