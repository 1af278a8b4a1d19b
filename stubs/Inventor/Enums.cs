// Stand-in for the CAD host's API (namespace Inventor): the enumerations the add-in uses, with the values the add-in
// and the stand-in name.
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
public enum CurveTypeEnum { kLineSegmentCurve, kCircleCurve, kCircularArcCurve }
public enum DisplayModeEnum { kShadedWithHiddenEdgesRendering, kShadedDisplayMode, kShadedWithEdgesDisplayMode, kWireframeRendering, kWireframeWithHiddenEdgesRendering, kWireframeNoHiddenEdges, kMonochromeRendering }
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
public enum SurfaceTypeEnum { kPlaneSurface, kCylinderSurface, kConeSurface, kSphereSurface, kTorusSurface }
public enum TriadSegmentEnum {  }
public enum UnitsTypeEnum { kMillimeterLengthUnits, kKilogramMassUnits, kInchLengthUnits, kLbMassMassUnits, kDegreeAngleUnits, kUnitlessUnits, kBooleanUnits, kTextUnits }
public enum ValueTypeEnum { kStringType, kByteArrayType }
public enum VerticalTextAlignmentEnum { kAlignTextMiddle }
}
