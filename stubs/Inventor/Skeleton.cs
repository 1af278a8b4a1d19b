namespace Inventor
{
public enum AngleConstraintSolutionTypeEnum { kReferenceVectorSolution }
/// <summary>
/// How a browser node shows. The stand-in gives the suppressed states the disabled value, and the active
/// state the default one, so that one suppress toggle shows the same in the pane and the view.
/// </summary>
public enum BrowserNodeDisplayStateEnum { kDefaultDisplayState = 0, kActiveState = kDefaultDisplayState, kDisabledState = 1, kAllSuppressedState = kDisabledState, kLightSuppressedState = kDisabledState, kMissingReferenceState = 2, kTransitionNormalState = 3, kGreyRedDisplayState = 4 }
public enum ButtonDisplayEnum { kNoTextWithIcon }
public enum CommandBarTypeEnum { kRegularCommandBar }
public enum CommandTypesEnum { kNonShapeEditCmdType }
public enum CurveTypeEnum { kCircleCurve }
public enum DisplayModeEnum { kShadedWithHiddenEdgesRendering, kShadedDisplayMode, kShadedWithEdgesDisplayMode }
public enum DisplayTransformBehaviorEnum { kPixelScale }
public enum DocumentTypeEnum { kAssemblyDocumentObject, kPartDocumentObject }
public enum EnvironmentStateEnum { kActivateEnvironmentState, kResumeEnvironmentState, kTerminateEnvironmentState, kSuspendEnvironmentState }
public enum EventTimingEnum { kBefore, kAfter, kAbort }
public enum HandlingCodeEnum { kEventNotHandled, kEventHandled, kEventCanceled }
public enum HorizontalTextAlignmentEnum { kAlignTextCenter }
public enum InferredTypeEnum { kNoInference }
public enum InterfaceStyleEnum { kRibbonInterface, kClassicInterface }
public enum LineTypeEnum { kDefaultLineType }
public enum MouseButtonEnum {  }
public enum ObjectTypeEnum { kPartComponentDefinitionObject, kAssemblyComponentDefinitionObject, kSheetMetalComponentDefinitionObject, kWeldmentComponentDefinitionObject }
public enum SelectionDeviceEnum { kGraphicsWindowSelection = 1, kBrowserPaneSelection = 2 }
public enum SelectionFilterEnum { kPartVertexFilter, kPlanarFaceAndCylindricalFaceFilter, kPlanarFaceFilter, kAllGeometricFaceFilter, kLinearEdgeOnlyFilter, kSketchCurveFilter, kCurveSegmentFilter, kLinearEdgeFaceFilter, kAllTopologyFilter, kSketchVertexFilter, kSketchEndpointFilter, kLinearEdgeMidPointFilter, kTorusFaceFilter, kSphereFaceFilter, kAllLinearEntities, kAllPlanarEntities, kPartFaceFilter, kWorkPointFilter, kSketchPointFilter }
public enum ShiftStateEnum {  }
public enum SolutionNatureEnum {  }
public enum StyleSourceTypeEnum { kObjectOverrideStyle, kOverrideRenderStyle }
public enum SurfaceTypeEnum { kCylinderSurface }
public enum TriadSegmentEnum {  }
public enum UnitsTypeEnum { kMillimeterLengthUnits, kKilogramMassUnits, kInchLengthUnits, kLbMassMassUnits, kDegreeAngleUnits, kUnitlessUnits, kBooleanUnits, kTextUnits }
public enum ValueTypeEnum { kStringType, kByteArrayType }
public enum VerticalTextAlignmentEnum { kAlignTextMiddle }
public class AngleConstraint
{
}
public class Application
{
    public ApplicationEvents ApplicationEvents { get; set; }
    public Document ActiveDocument { get; set; }
    public View ActiveView { get; set; }
    public ApplicationAddIns ApplicationAddIns { get; set; }
    public ChangeManager ChangeManager { get; set; }
    public CommandManager CommandManager { get; set; }
    public SoftwareVersion SoftwareVersion { get; set; }
    public TransactionManager TransactionManager { get; set; }
    public TransientGeometry TransientGeometry { get; set; }
    public TransientObjects TransientObjects { get; set; }
    public UserInterfaceManager UserInterfaceManager { get; set; }
}
public class ApplicationAddIn
{
    public object Automation { get; set; }
    public string ClassIdString { get; set; }
}
public class ApplicationAddInServer
{
}
public class ApplicationAddInSite
{
    public Application Application { get; set; }
    public string LicenseChallenge() => throw new System.NotImplementedException();
    public void LicenseResponse(string licenseChallenge) => throw new System.NotImplementedException();
}
public class ApplicationAddIns : System.Collections.IEnumerable
{
    public System.Collections.IEnumerator GetEnumerator() => throw new System.NotImplementedException(); // ApplicationAddIn
}
public class Arc3d
{
    public Point Center { get; set; }
    public Point EndPoint { get; set; }
    public UnitVector Normal { get; set; }
    public Point StartPoint { get; set; }
}
public class AssemblyComponentDefinition : ComponentDefinition
{
    public ComponentOccurrence ActiveOccurrence { get; set; }
    public ClientGraphicsCollection ClientGraphicsCollection { get; set; }
    public AssemblyConstraints Constraints { get; set; }
    public OccurrencePatterns OccurrencePatterns { get; set; }
    public ComponentOccurrences Occurrences { get; set; }
    public Parameters Parameters { get; set; }
    public WorkAxes WorkAxes { get; set; }
}
public class AssemblyConstraints
{
    public AngleConstraint AddAngleConstraint(object workAxisToRelease, object workAxisToMateWithRelease, double p2, AngleConstraintSolutionTypeEnum kReferenceVectorSolution, WorkAxis p4) => throw new System.NotImplementedException();
    public MateConstraint AddMateConstraint(object workPointToRelease, object workPointToMateWithRelease, double p2, InferredTypeEnum kNoInference, InferredTypeEnum p4) => throw new System.NotImplementedException();
}
public class AssemblyDocument : _Document
{
    public AssemblyEvents AssemblyEvents { get; set; }
    public AssemblyComponentDefinition ComponentDefinition { get; set; }
}
public class Attribute
{
    public void Delete() => throw new System.NotImplementedException();
    public object Value { get; set; }
}
public class AttributeSet
{
    public string Name { get; set; }
    public void Add(string attribName, ValueTypeEnum kStringType, object value) => throw new System.NotImplementedException();
    public void Delete() => throw new System.NotImplementedException();
    public Attribute get_Item(string attribName) => throw new System.NotImplementedException();
    public bool get_NameIsUsed(string attribName) => throw new System.NotImplementedException();
}
public class AttributeSets : System.Collections.IEnumerable
{
    public AttributeSet Add(string attribSetName) => throw new System.NotImplementedException();
    public AttributeSet get_Item(string attribSetName) => throw new System.NotImplementedException();
    public bool get_NameIsUsed(string attribSetName) => throw new System.NotImplementedException();
    public System.Collections.IEnumerator GetEnumerator() => throw new System.NotImplementedException(); // AttributeSet
}
public class BrowserFolder
{
}
public class BrowserNode
{
    public BrowserNodeDefinition BrowserNodeDefinition { get; set; }
    public BrowserNodesEnumerator BrowserNodes { get; set; }
    public object NativeObject { get; set; }
    public bool Visible { get; set; }
    public BrowserNode AddChild(BrowserNodeDefinition nodeDef) => throw new System.NotImplementedException();
    public void Delete() => throw new System.NotImplementedException();
    public void DoSelect() => throw new System.NotImplementedException();
    public void EnsureVisible() => throw new System.NotImplementedException();
    public BrowserNode InsertChild(BrowserNodeDefinition newNodeDef, BrowserNode insertBeforeNode, bool p2) => throw new System.NotImplementedException();
    public bool Expanded { get; set; }
}
public class BrowserNodeDefinition
{
    public AttributeSets AttributeSets { get; set; }
}
public class BrowserNodesEnumerator : System.Collections.IEnumerable
{
    public int Count { get; set; }
    public BrowserNode this[int p0] => throw new System.NotImplementedException();
    public System.Collections.IEnumerator GetEnumerator() => throw new System.NotImplementedException(); // BrowserNode
}
public class BrowserPane
{
    public string InternalName { get; set; }
    public BrowserNode TopNode { get; set; }
    public bool Visible { get; set; }
    public void Activate() => throw new System.NotImplementedException();
    public void Delete() => throw new System.NotImplementedException();
    public void Refresh() => throw new System.NotImplementedException();
}
public class BrowserPanes : System.Collections.IEnumerable
{
    public BrowserPane ActivePane { get; set; }
    public BrowserPanesEvents BrowserPanesEvents { get; set; }
    public ClientNodeResources ClientNodeResources { get; set; }
    public BrowserPane this[string nodeName] => throw new System.NotImplementedException();
    public BrowserPane AddTransientTreeBrowserPane(string infrastructure_Part_Shape_Modeler, string strInternalID, BrowserNodeDefinition topNodeDef) => throw new System.NotImplementedException();
    public ClientBrowserNodeDefinition CreateBrowserNodeDefinition(string displayName, int nodeDefID, ClientNodeResource nodeResource, object missing, object p4, object p5, object p6) => throw new System.NotImplementedException();
    public ClientBrowserNodeDefinition GetClientBrowserNodeDefinition(string p0, int nodeDefID) => throw new System.NotImplementedException();
    public System.Collections.IEnumerator GetEnumerator() => throw new System.NotImplementedException(); // BrowserPane
}
public class ButtonDefinition : ControlDefinition
{
    public bool Enabled { get; set; }
    public string InternalName { get; set; }
    public bool Pressed { get; set; }
    public void Execute() => throw new System.NotImplementedException();
    public event ButtonDefinitionSink_OnExecuteEventHandler OnExecute;
}
public class Camera
{
    public void SaveAsBitmap(string fileName, int width, int height, System.Drawing.Color background) => throw new System.NotImplementedException();
    public Point Eye { get; set; }
    public Point Target { get; set; }
    public UnitVector UpVector { get; set; }
    public void Apply() => throw new System.NotImplementedException();
    public void Fit() => throw new System.NotImplementedException();
}
public class ChangeDefinition
{
    public string InternalName { get; set; }
    public ChangeProcessor CreateChangeProcessor() => throw new System.NotImplementedException();
    public void Delete() => throw new System.NotImplementedException();
    public event ChangeDefinitionSink_OnReplayEventHandler OnReplay;
}
public class ChangeDefinitions : System.Collections.IEnumerable
{
    public string ClientId { get; set; }
    public ChangeDefinition Add(string caInternalName, string p1) => throw new System.NotImplementedException();
    public System.Collections.IEnumerator GetEnumerator() => throw new System.NotImplementedException(); // ChangeDefinition
}
public class ChangeManager : System.Collections.IEnumerable
{
    public ChangeDefinitions Add(string clientID) => throw new System.NotImplementedException();
    public System.Collections.IEnumerator GetEnumerator() => throw new System.NotImplementedException(); // ChangeDefinitions
}
public class ChangeProcessor
{
    public bool GlobalChangeProcess { get; set; }
    public bool MergeWithPrevious { get; set; }
    public bool Transact { get; set; }
    public void Execute(_Document p0) => throw new System.NotImplementedException();
    public event ChangeProcessorSink_OnExecuteEventHandler OnExecute;
    public event ChangeProcessorSink_OnTerminateEventHandler OnTerminate;
}
public class CheckPoint
{
}
public class Circle
{
    public Point Center { get; set; }
    public UnitVector Normal { get; set; }
    public double Radius { get; set; }
}
public class Circle2d
{
    public Point2d Center { get; set; }
    public double Radius { get; set; }
}
public class CircularOccurrencePattern : OccurrencePattern
{
}
public class ClientBrowserNodeDefinition : ClientBrowserNodeDefinitionObject
{
    public BrowserNodeDisplayStateEnum DisplayState { get; set; }
    public ClientNodeResource ExpandedIcon { get; set; }
    public int Id { get; set; }
    public string Label { get; set; }
    public string StateIconToolTipText { get; set; }
    public string ToolTipText { get; set; }
    public void Delete() => throw new System.NotImplementedException();
    public void SetLabel(string displayName) => throw new System.NotImplementedException();
}
public class ClientBrowserNodeDefinitionObject : BrowserNodeDefinition
{
    public void Delete() => throw new System.NotImplementedException();
}
public class ClientGraphics
{
    public string ClientId { get; set; }
    public GraphicsNodesById ItemById { get; set; }
    public GraphicsNode AddNode(int graphicsNodeId) => throw new System.NotImplementedException();
}
public class ClientGraphicsCollection : System.Collections.IEnumerable
{
    public ClientGraphics Add(string clientID) => throw new System.NotImplementedException();
    public System.Collections.IEnumerator GetEnumerator() => throw new System.NotImplementedException(); // ClientGraphics
}
public class ClientNodeResource
{
    public string ClientId { get; set; }
    public int Id { get; set; }
}
public class ClientNodeResources
{
    public int Count { get; set; }
    public ClientNodeResource this[int i] => throw new System.NotImplementedException();
    public ClientNodeResource Add(string clientID, int clientResID, stdole.IPictureDisp pic) => throw new System.NotImplementedException();
}
public class Color
{
}
public class CommandBar
{
    public CommandBarControls Controls { get; set; }
    public string InternalName { get; set; }
}
public class CommandBarControls
{
    public void AddButton(ButtonDefinition p0, int p1) => throw new System.NotImplementedException();
    public void AddButton(ButtonDefinition p0) => throw new System.NotImplementedException();
}
public class CommandBarList
{
    public void Add(CommandBar caCommandBar) => throw new System.NotImplementedException();
}
public class CommandBars : System.Collections.IEnumerable
{
    public CommandBar this[string p0] => throw new System.NotImplementedException();
    public CommandBar Add(string infrastructure_Part_Shape_Modeler, string commandBarName, CommandBarTypeEnum kRegularCommandBar, string clientID) => throw new System.NotImplementedException();
    public System.Collections.IEnumerator GetEnumerator() => throw new System.NotImplementedException(); // CommandBar
}
public class CommandControls
{
    public void AddButton(ButtonDefinition p0, bool p1, bool p2, string p3, bool p4) => throw new System.NotImplementedException();
    public void AddSeparator() => throw new System.NotImplementedException();
    public void AddSeparator(string empty, bool p1) => throw new System.NotImplementedException();
}
public class CommandManager
{
    public UserInputEvents UserInputEvents { get; set; }
    public InteractionEvents CreateInteractionEvents() => throw new System.NotImplementedException();
    public ControlDefinitions ControlDefinitions { get; set; }
    public void StopActiveCommand() => throw new System.NotImplementedException();
}
public class ComponentDefinition
{
    public ObjectTypeEnum Type { get; set; }
}
public class ComponentOccurrence
{
    public object Definition { get; set; }
    public bool Grounded { get; set; }
    public string Name { get; set; }
    public void CreateGeometryProxy(object item, out object result) => throw new System.NotImplementedException();
}
public class ComponentOccurrenceProxy : ComponentOccurrence
{
}
public class ComponentOccurrences
{
    public ComponentOccurrence Add(string newTempName, Matrix m) => throw new System.NotImplementedException();
}
public class ComponentOccurrencesEnumerator : System.Collections.IEnumerable
{
    public System.Collections.IEnumerator GetEnumerator() => throw new System.NotImplementedException(); // ComponentOccurrence
}
public class ControlDefinition
{
    public string InternalName { get; set; }
}
public class ControlDefinitions : System.Collections.IEnumerable
{
    public object this[string assemblyToolCommand] => throw new System.NotImplementedException();
    public ButtonDefinition AddButtonDefinition(string iDS_RIBBON_Pipe_Connector, string connectorPipeCommand, CommandTypesEnum kNonShapeEditCmdType, string clientID, string empty, string iDS_RIBBON_Pipe_Connector_TOOLTIP, object standard16, object large32, ButtonDisplayEnum kNoTextWithIcon) => throw new System.NotImplementedException();
    public System.Collections.IEnumerator GetEnumerator() => throw new System.NotImplementedException(); // ControlDefinition
}
public class DisabledCommandList
{
    public void Add(ControlDefinition cmdDef) => throw new System.NotImplementedException();
}
public class Document
{
    public AttributeSets AttributeSets { get; set; }
    public BrowserPanes BrowserPanes { get; set; }
    public string DisplayName { get; set; }
    public DocumentEvents DocumentEvents { get; set; }
    public DocumentTypeEnum DocumentType { get; set; }
    public ReferenceKeyManager ReferenceKeyManager { get; set; }
    public DocumentsEnumerator ReferencedDocuments { get; set; }
    public RenderStyles RenderStyles { get; set; }
    public SelectSet SelectSet { get; set; }
    public Views Views { get; set; }
    public string FullFileName { get; set; }
    public GraphicsDataSetsCollection GraphicsDataSetsCollection { get; set; }
    public PropertySets PropertySets { get; set; }
    public UnitsOfMeasure UnitsOfMeasure { get; set; }
    public void Save2(bool p0) => throw new System.NotImplementedException();
    public void SaveAs(string m_fileName, bool p1) => throw new System.NotImplementedException();
    public void Update() => throw new System.NotImplementedException();
}
public class DocumentsEnumerator : System.Collections.IEnumerable
{
    public System.Collections.IEnumerator GetEnumerator() => throw new System.NotImplementedException(); // Document
}
public class Edge
{
    public Faces Faces { get; set; }
    public object Geometry { get; set; }
    public Point PointOnEdge { get; set; }
    public Vertex StartVertex { get; set; }
    public void GetReferenceKey(ref byte[] refKey, int keyContext) => throw new System.NotImplementedException();
    public CurveTypeEnum GeometryType { get; set; }
}
public class EdgeLoop
{
    public Edges Edges { get; set; }
    public bool IsOuterEdgeLoop { get; set; }
}
public class EdgeLoops
{
    public int Count { get; set; }
    public EdgeLoop this[int p0] => throw new System.NotImplementedException();
}
public class Edges
{
    public int Count { get; set; }
    public Edge this[int p0] => throw new System.NotImplementedException();
}
public class Environment
{
    public string[] AdditionalVisibleRibbonTabs { get; set; }
    public CommandBarList ContextMenuList { get; set; }
    public string DefaultRibbonTab { get; set; }
    public object DefaultToolBar { get; set; }
    public DisabledCommandList DisabledCommandList { get; set; }
    public string InternalName { get; set; }
    public PanelBarObject PanelBar { get; set; }
}
public class EnvironmentList
{
    public int Count { get; set; }
    public Environment this[int i] => throw new System.NotImplementedException();
    public void Add(Environment ourEnv) => throw new System.NotImplementedException();
    public void Remove(int inx) => throw new System.NotImplementedException();
}
public class Environments : System.Collections.IEnumerable
{
    public Environment this[string environmentName] => throw new System.NotImplementedException();
    public Environment Add(string infrastructure_Part_Shape_Modeler_Button, string environmentName, string p2, stdole.IPictureDisp standard16, stdole.IPictureDisp large32) => throw new System.NotImplementedException();
    public System.Collections.IEnumerator GetEnumerator() => throw new System.NotImplementedException(); // Environment
}
public class Face
{
    public EdgeLoops EdgeLoops { get; set; }
    public Edges Edges { get; set; }
    public SurfaceEvaluator Evaluator { get; set; }
    public string InternalName { get; set; }
    public Point PointOnFace { get; set; }
    public SurfaceBody SurfaceBody { get; set; }
    public SurfaceTypeEnum SurfaceType { get; set; }
    public int TransientKey { get; set; }
    public void CalculateFacetsAndTextureMap(double p0, out int vertexCount, out int facetCount, out double[] facetIndexBuffer, out double[] tritexCoordBuffer, out int[] normalVectorIndexs, out double[] facetVertexCoordBuffer) => throw new System.NotImplementedException();
    public void GetReferenceKey(ref byte[] refKey, int keyContext) => throw new System.NotImplementedException();
    public RenderStyle GetRenderStyle(out StyleSourceTypeEnum sourceType) => throw new System.NotImplementedException();
    public void SetRenderStyle(StyleSourceTypeEnum p0, object missing) => throw new System.NotImplementedException();
}
public class Faces
{
    public int Count { get; set; }
    public Face this[int i] => throw new System.NotImplementedException();
}
public class FeatureBasedOccurrencePattern : OccurrencePattern
{
}
public class GraphicsColorSet
{
    public GraphicsColors Color { get; set; }
    public void Add(int p0, byte r, byte g, byte b) => throw new System.NotImplementedException();
    public void set_Color(int p0, Color p1) => throw new System.NotImplementedException();
}
public class GraphicsColors
{
    public Color this[int p0] { get => throw new System.NotImplementedException(); set => throw new System.NotImplementedException(); }
}
public class GraphicsCoordinateSet
{
    public void PutCoordinates(ref double[] coords) => throw new System.NotImplementedException();
}
public class GraphicsDataSets
{
    public string ClientId { get; set; }
    public GraphicsColorSet CreateColorSet(int p0) => throw new System.NotImplementedException();
    public GraphicsCoordinateSet CreateCoordinateSet(int p0) => throw new System.NotImplementedException();
    public GraphicsIndexSet CreateIndexSet(int p0) => throw new System.NotImplementedException();
    public GraphicsNormalSet CreateNormalSet(int p0) => throw new System.NotImplementedException();
}
public class GraphicsDataSetsCollection
{
    public int Count { get; set; }
    public GraphicsDataSets this[int i] => throw new System.NotImplementedException();
    public GraphicsDataSets Add(string clientID) => throw new System.NotImplementedException();
}
public class GraphicsIndexSet
{
}
public class GraphicsNode : System.Collections.IEnumerable
{
    public string DisplayName { get; set; }
    public bool Selectable { get; set; }
    public bool Visible { get; set; }
    public bool VisibleInActiveEditObject { get; set; }
    public LineGraphics AddLineGraphics() => throw new System.NotImplementedException();
    public LineStripGraphics AddLineStripGraphics() => throw new System.NotImplementedException();
    public SurfaceGraphics AddSurfaceGraphics(object surface) => throw new System.NotImplementedException();
    public TextGraphics AddTextGraphics() => throw new System.NotImplementedException();
    public TriangleFanGraphics AddTriangleFanGraphics() => throw new System.NotImplementedException();
    public TriangleGraphics AddTriangleGraphics() => throw new System.NotImplementedException();
    public TriangleStripGraphics AddTriangleStripGraphics() => throw new System.NotImplementedException();
    public void Delete() => throw new System.NotImplementedException();
    public System.Collections.IEnumerator GetEnumerator() => throw new System.NotImplementedException(); // GraphicsPrimitive
}
public class GraphicsNodesById
{
    public GraphicsNode this[int graphicsNodeId] => throw new System.NotImplementedException();
}
public class GraphicsNormalSet
{
    public void PutNormals(ref double[] norms) => throw new System.NotImplementedException();
}
public class GraphicsPrimitive
{
}
public class OccurrencePattern
{
}
public class InteractionEventsObject
{
    public InteractionGraphics InteractionGraphics { get; set; }
}
public class InteractionGraphics
{
    public GraphicsDataSets GraphicsDataSets { get; set; }
    public ClientGraphics PreviewClientGraphics { get; set; }
}
public class Line
{
    public UnitVector Direction { get; set; }
}
public class LineGraphics : GraphicsPrimitive
{
    public bool BurnThrough { get; set; }
    public GraphicsColorSet ColorSet { get; set; }
    public GraphicsCoordinateSet CoordinateSet { get; set; }
    public LineTypeEnum LineType { get; set; }
    public double LineWeight { get; set; }
    public void SetTransformBehavior(Point p0, DisplayTransformBehaviorEnum behavior, double pixelScale) => throw new System.NotImplementedException();
}
public class LineSegment
{
    public UnitVector Direction { get; set; }
    public Point EndPoint { get; set; }
    public Point StartPoint { get; set; }
}
public class LineStripGraphics : GraphicsPrimitive
{
    public bool BurnThrough { get; set; }
    public GraphicsColorSet ColorSet { get; set; }
    public GraphicsCoordinateSet CoordinateSet { get; set; }
    public void SetTransformBehavior(Point pt, DisplayTransformBehaviorEnum behavior, double pixelScale) => throw new System.NotImplementedException();
}
public class MateConstraint
{
}
public class Matrix
{
    public void SetTranslation(Vector p0, bool p1) => throw new System.NotImplementedException();
}
public class NameValueMap
{
    public int Count { get; set; }
    public string get_Name(int inx) => throw new System.NotImplementedException();
    public object get_Value(string iDS_Inventor_NameValueMap_Content_Undo) => throw new System.NotImplementedException();
}
public class ObjectCollection : System.Collections.IEnumerable
{
    public int Count { get; set; }
    public object this[int index] => throw new System.NotImplementedException();
    public void Add(object obj) => throw new System.NotImplementedException();
    public void RemoveByObject(object selectedEntity) => throw new System.NotImplementedException();
    public System.Collections.IEnumerator GetEnumerator() => throw new System.NotImplementedException(); // object
}
public class ObjectsEnumerator : System.Collections.IEnumerable
{
    public int Count { get; set; }
    public GraphicsNode this[int p0] => throw new System.NotImplementedException();
    public System.Collections.IEnumerator GetEnumerator() => throw new System.NotImplementedException(); // CommandBar
}
public class OccurrencePatternElement
{
    public ComponentOccurrencesEnumerator Occurrences { get; set; }
}
public class OccurrencePatternElements : System.Collections.IEnumerable
{
    public System.Collections.IEnumerator GetEnumerator() => throw new System.NotImplementedException(); // OccurrencePatternElement
}
public class OccurrencePatterns
{
    public RectangularOccurrencePattern AddRectangularPattern(ObjectCollection oObjectCollection, WorkAxis x_Axis, bool p2, object distX, object countXO, object missing, bool p6, object p7, object p8) => throw new System.NotImplementedException();
}
public class PanelBarObject
{
    public CommandBarList CommandBarList { get; set; }
    public CommandBar DefaultCommandBar { get; set; }
}
public class Parameter
{
    public object Value { get; set; }
}
public class Parameters
{
    public UserParameters UserParameters { get; set; }
    public Parameter this[object countXO] => throw new System.NotImplementedException();
}
public class PartComponentDefinition : ComponentDefinition
{
    public WorkAxes WorkAxes { get; set; }
    public WorkPoints WorkPoints { get; set; }
    public ClientGraphicsCollection ClientGraphicsCollection { get; set; }
}
public class PartDocument : _Document
{
    public PartEvents PartEvents { get; set; }
    public PartComponentDefinition ComponentDefinition { get; set; }
}
public class PlanarSketch
{
    public object Parent { get; set; }
    public Plane PlanarEntityGeometry { get; set; }
    public Point SketchToModelSpace(Point2d spiPoint2d) => throw new System.NotImplementedException();
}
public class Plane
{
    public UnitVector Normal { get; set; }
    public double DistanceTo(Point startPoint) => throw new System.NotImplementedException();
    public Point IntersectWithLine(Line spiLine) => throw new System.NotImplementedException();
}
public class Point
{
    public double X { get; set; }
    public double Y { get; set; }
    public double Z { get; set; }
    public double DistanceTo(Point spiPoint2) => throw new System.NotImplementedException();
    public void GetPointData(ref double[] u) => throw new System.NotImplementedException();
    public bool IsEqualTo(Point spiPoint2) => throw new System.NotImplementedException();
    public Vector VectorTo(Point spiArcCloasePnt) => throw new System.NotImplementedException();
}
public class Point2d
{
    public double X { get; set; }
    public double Y { get; set; }
}
public class Property
{
    public object Value { get; set; }
}
public class PropertySet
{
    public Property this[string propertyName] => throw new System.NotImplementedException();
    public Property Add(object propertyValue, string propertyName) => throw new System.NotImplementedException();
}
public class PropertySets
{
    public PropertySet this[string p0] => throw new System.NotImplementedException();
}
public class RectangularOccurrencePattern : OccurrencePattern
{
    public string Name { get; set; }
    public OccurrencePatternElements OccurrencePatternElements { get; set; }
}
public class ReferenceKeyManager
{
    public bool CanBindKeyToObject(ref byte[] contextKeyObject, int context, out object foundEntity, out object _par) => throw new System.NotImplementedException();
    public int CreateKeyContext() => throw new System.NotImplementedException();
    public int LoadContextFromArray(ref byte[] contextKeyBytes) => throw new System.NotImplementedException();
    public void SaveContextToArray(int context, ref byte[] contextBuffer) => throw new System.NotImplementedException();
}
public class RenderStyle
{
    public string BumpMapImageFilename { get; set; }
    public double BumpMapRotation { get; set; }
    public double BumpMapScale { get; set; }
    public string Name { get; set; }
    public string TextureFilename { get; set; }
    public double TextureRotation { get; set; }
    public double TextureScale { get; set; }
}
public class RenderStyles : System.Collections.IEnumerable
{
    public RenderStyle Add(string materialName) => throw new System.NotImplementedException();
    public System.Collections.IEnumerator GetEnumerator() => throw new System.NotImplementedException(); // RenderStyle
}
public class RepresentationsManager
{
}
public class Ribbon
{
    public RibbonTabs RibbonTabs { get; set; }
}
public class RibbonPanel
{
    public CommandControls CommandControls { get; set; }
}
public class RibbonPanels
{
    public RibbonPanel Add(string infrastructure_Part_Shape_Modeler, string ribbonPanelName, string clientID, string p3, bool p4) => throw new System.NotImplementedException();
}
public class RibbonTab
{
    public RibbonPanels RibbonPanels { get; set; }
}
public class RibbonTabs
{
    public RibbonTab Add(string infrastructure_Part_Shape_Modeler, string ribbonTabName, string clientID, string empty, bool p4, bool p5) => throw new System.NotImplementedException();
}
public class Ribbons
{
    public Ribbon this[string baseRibbonName] => throw new System.NotImplementedException();
}
public class SelectSet : System.Collections.IEnumerable
{
    public int Count { get; set; }
    public object this[int selectSetCount] => throw new System.NotImplementedException();
    public void Remove(int selectSetCount) => throw new System.NotImplementedException();
    public System.Collections.IEnumerator GetEnumerator() => throw new System.NotImplementedException(); // object
}
public class SheetMetalComponentDefinition : PartComponentDefinition
{
}
public class SketchArc
{
    public object Parent { get; set; }
}
public class SketchCircle
{
    public Circle2d Geometry { get; set; }
    public object Parent { get; set; }
    public double Radius { get; set; }
}
public class SketchLine
{
    public object Parent { get; set; }
    public void GetReferenceKey(ref byte[] refKey, int keyContext) => throw new System.NotImplementedException();
}
public class SketchPoint
{
    public void GetReferenceKey(ref byte[] refKey, int keyContext) => throw new System.NotImplementedException();
}
public class SketchPoint3D
{
    public void GetReferenceKey(ref byte[] refKey, int keyContext) => throw new System.NotImplementedException();
}
public class SoftwareVersion
{
}
public class SurfaceBody
{
    public object ComponentDefinition { get; set; }
}
public class SurfaceEvaluator
{
    public void GetNormal(ref double[] y, ref double[] z) => throw new System.NotImplementedException();
    public void GetParamAtPoint(ref double[] u, ref double[] v, ref double[] x, ref double[] y, ref SolutionNatureEnum[] na) => throw new System.NotImplementedException();
}
public class SurfaceGraphics : GraphicsPrimitive
{
}
public class TextGraphics : GraphicsPrimitive
{
    public Point Anchor { get; set; }
    public bool Bold { get; set; }
    public bool BurnThrough { get; set; }
    public string Font { get; set; }
    public int FontSize { get; set; }
    public HorizontalTextAlignmentEnum HorizontalAlignment { get; set; }
    public string Text { get; set; }
    public VerticalTextAlignmentEnum VerticalAlignment { get; set; }
    public void PutTextColor(byte r, byte g, byte b) => throw new System.NotImplementedException();
    public void SetTransformBehavior(Point p0, DisplayTransformBehaviorEnum behavior, double pixelScale) => throw new System.NotImplementedException();
}
public class Transaction
{
    public bool MergeWithPrevious { get; set; }
    public void Abort() => throw new System.NotImplementedException();
    public void End() => throw new System.NotImplementedException();
}
public class TransactionManager
{
    public TransactionEvents TransactionEvents { get; set; }
    public Transactions CommittedTransactions { get; set; }
    public void GoToCheckPoint(CheckPoint checkPoint) => throw new System.NotImplementedException();
    public CheckPoint SetCheckPoint() => throw new System.NotImplementedException();
    public Transaction StartGlobalTransaction(_Document p0, string strName) => throw new System.NotImplementedException();
    public Transaction StartTransaction(_Document p0, string strName) => throw new System.NotImplementedException();
    public Transaction _StartUnidentifiedTransaction() => throw new System.NotImplementedException();
}
public class Transactions
{
    public int Count { get; set; }
}
public class TransientGeometry
{
    public Line CreateLine(Point startPoint, Vector spiVector) => throw new System.NotImplementedException();
    public Matrix CreateMatrix() => throw new System.NotImplementedException();
    public Plane CreatePlane(Point startPoint, Vector spiVector) => throw new System.NotImplementedException();
    public Point CreatePoint(double x, double y, double z) => throw new System.NotImplementedException();
    public Point2d CreatePoint2d(double x, double y) => throw new System.NotImplementedException();
    public UnitVector CreateUnitVector(double x, double y, double z) => throw new System.NotImplementedException();
    public Vector CreateVector(double m_oStep, double p1, double p2) => throw new System.NotImplementedException();
}
public class TransientObjects
{
    public ObjectCollection CreateObjectCollection() => throw new System.NotImplementedException();
    public ObjectCollection CreateObjectCollection(object p0) => throw new System.NotImplementedException();
}
public class TriangleFanGraphics : GraphicsPrimitive
{
    public bool BurnThrough { get; set; }
    public GraphicsColorSet ColorSet { get; set; }
    public GraphicsCoordinateSet CoordinateSet { get; set; }
    public GraphicsNormalSet NormalSet { get; set; }
    public void SetTransformBehavior(Point pt, DisplayTransformBehaviorEnum behavior, double pixelScale) => throw new System.NotImplementedException();
}
public class TriangleGraphics : GraphicsPrimitive
{
}
public class TriangleStripGraphics : GraphicsPrimitive
{
    public bool BurnThrough { get; set; }
    public GraphicsColorSet ColorSet { get; set; }
    public GraphicsCoordinateSet CoordinateSet { get; set; }
    public GraphicsNormalSet NormalSet { get; set; }
    public void SetTransformBehavior(Point pt, DisplayTransformBehaviorEnum behavior, double pixelScale) => throw new System.NotImplementedException();
}
public class UnitVector
{
    public double X { get; set; }
    public double Y { get; set; }
    public double Z { get; set; }
    public Vector AsVector() => throw new System.NotImplementedException();
    public UnitVector CrossProduct(UnitVector spiLineDirection2) => throw new System.NotImplementedException();
    public bool IsParallelTo(UnitVector spiLineUV2) => throw new System.NotImplementedException();
    public bool IsPerpendicularTo(UnitVector spiVector2) => throw new System.NotImplementedException();
    public int AngleTo(UnitVector direction) => throw new System.NotImplementedException();
}
public class UnitsOfMeasure
{
    public UnitsTypeEnum AngleUnits { get; set; }
    public UnitsTypeEnum LengthUnits { get; set; }
    public UnitsTypeEnum MassUnits { get; set; }
}
public class UserCoordinateSystem
{
}
public class UserInterfaceManager
{
    public UserInterfaceEvents UserInterfaceEvents { get; set; }
    public Environment ActiveEnvironment { get; set; }
    public CommandBars CommandBars { get; set; }
    public Environments Environments { get; set; }
    public InterfaceStyleEnum InterfaceStyle { get; set; }
    public EnvironmentList ParallelEnvironments { get; set; }
    public Ribbons Ribbons { get; set; }
}
public class UserParameter
{
    public string Comment { get; set; }
    public string Expression { get; set; }
    public bool IsKey { get; set; }
}
public class UserParameters
{
    public UserParameter this[string calcparam] => throw new System.NotImplementedException();
    public UserParameter AddByExpression(string name, string defaultValue, UnitsTypeEnum unit) => throw new System.NotImplementedException();
    public UserParameter AddByValue(string name, object oldValue, UnitsTypeEnum unit) => throw new System.NotImplementedException();
}
public class Vector
{
    public double X { get; set; }
    public double Y { get; set; }
    public double Z { get; set; }
    public UnitVector AsUnitVector() => throw new System.NotImplementedException();
}
public class Vertex
{
    public void GetReferenceKey(ref byte[] refKey, int keyContext) => throw new System.NotImplementedException();
    public Point Point { get; set; }
}
public class View
{
    public Camera Camera { get; set; }
    public DisplayModeEnum DisplayMode { get; set; }
    public void Update() => throw new System.NotImplementedException();
}
public class Views : System.Collections.IEnumerable
{
    public System.Collections.IEnumerator GetEnumerator() => throw new System.NotImplementedException(); // View
}
public class WeldmentComponentDefinition : AssemblyComponentDefinition
{
}
public class WeldsComponentDefinition : ComponentDefinition
{
}
public class WorkAxes : System.Collections.IEnumerable
{
    public WorkAxis this[int p0] => throw new System.NotImplementedException();
    public System.Collections.IEnumerator GetEnumerator() => throw new System.NotImplementedException(); // WorkAxis
}
public class WorkAxis
{
    public Line Line { get; set; }
    public string Name { get; set; }
    public void GetReferenceKey(ref byte[] refKey, int keyContext) => throw new System.NotImplementedException();
}
public class WorkAxisProxy : WorkAxis
{
}
public class WorkPlane
{
    public void GetReferenceKey(ref byte[] refKey, int keyContext) => throw new System.NotImplementedException();
}
public class WorkPlaneProxy : WorkPlane
{
}
public class WorkPoint
{
    public string Name { get; set; }
    public void GetReferenceKey(ref byte[] refKey, int keyContext) => throw new System.NotImplementedException();
}
public class WorkPointProxy : WorkPoint
{
}
public class WorkPoints : System.Collections.IEnumerable
{
    public System.Collections.IEnumerator GetEnumerator() => throw new System.NotImplementedException(); // WorkPoint
}
public class _Document : Document
{
}
public class iAssemblyTableRow
{
}
public class iPartTableRow
{
}
}
