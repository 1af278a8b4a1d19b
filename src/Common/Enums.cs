namespace UtilitiesPartModeler.Common
{

  public enum SpecialAssemblyPrefixKeys
  {
    DerivedSubtractAll,
    DerivedExcludeAll,
    DerivedIntersect,
    DerivedBoundingBox,
    DerivedIndividualDefined,
    DerivedIncludeAll,
  }

  /// <summary>
  /// Values are set by hand and leave gaps such as 3, 5 and 7, so stored or compared numbers stay
  /// valid only if existing members keep their values.
  /// </summary>
  public enum BrowserNodeType
  {
    eUnknownDefinitionNode = 0,             //一般节点
    eTopDefinitionNode = 1,                 //顶层节点
    eConnectorGroupsNode = 2,               //连接点组节点
    eAssemblyGroupNode = 4,                 //装配组节点
    ePipeGroupNode = 6,                     //管道组节点
    eAssemblyDefinitionNode = 8,            //装配	节点
    ePipeDefinitionNode = 10,               //管道节点
    eReferencePointGroupNode = 13,          //参考点组节点
    eReferencePointDefinitionNode = 14,     //参考点节点
  }

  /// <summary>
  /// eUnknownStatus is 0, the value a field of this type holds before anything assigns it.
  /// </summary>
  public enum BrowserNodeStatus
  {
    eUnknownStatus,
    eEnableStatus,
    eSickStatus,
    eDisableStatus
  }

  public enum FaceShapeType
  {
    Center,                    // Center face.
    Surface,                   // Circunference ie Surface of a edge, cone or cylinder.
    Undefined,
    Edge,                      // Support circuferences
    Point,
    Face,                      // To override support flat surfaces XY
    Direction,                 // Performs the operation of alignment of the axes of the icons to create connections and sub Assamblies

    PtVertexSketchMidPoint,    // Vertices in a sketch/curve
    PtIntersectiom3Planes,     // Point defined by the intersection of 3 planes
    PtIntersection2Lines,      // Point defined by the intersection of 2 lines
    PtIntersectionPlaneLine,   // Point defined by the intersection of plane and line
    PtTorusCenter,             // Intersection of planes with a torus
    PtCenterSphere,            // Intersection of planes with a sphere
    /// <summary>
    /// Count follows the last real kind, so its value is the number of kinds before it; new kinds
    /// must go above it.
    /// </summary>
    Count,                     // To clean the flags if necessary.
  }
}
