// Stand-in for the CAD host's API (namespace Inventor): a running command's interaction (select, mouse and
// triad events). The host's user picks are handed in through SelectEvents.Pick.
using System.Collections.Generic;

namespace Inventor
{
    public delegate void InteractionEventsSink_OnHelpEventHandler(EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode);
    public delegate void InteractionEventsSink_OnActivateEventHandler(NameValueMap context, out HandlingCodeEnum handlingCode);
    public delegate void InteractionEventsSink_OnTerminateEventHandler(bool cancelled, NameValueMap context, out HandlingCodeEnum handlingCode);

    /// <summary>
    /// The interaction of a running command: at most one runs at a time (CommandManager.ActiveInteraction).
    /// Its preview graphics show while it runs and are cleared when it stops.
    /// </summary>
    public partial class InteractionEvents : InteractionEventsObject
    {
        private readonly CommandManager commandManager;

        internal InteractionEvents(CommandManager commandManager, Document activeDocument)
        {
            this.commandManager = commandManager;
            InteractionGraphics = new InteractionGraphics(activeDocument);
            SelectEvents = new SelectEvents(this);
        }

        public string StatusBarText { get; set; }
        public SelectEvents SelectEvents { get; }
        public MouseEvents MouseEvents { get; } = new MouseEvents();
        public TriadEvents TriadEvents { get; } = new TriadEvents();
        /// <summary>True between Start and Stop.</summary>
        internal bool IsRunning => ReferenceEquals(commandManager.ActiveInteraction, this);
#pragma warning disable CS0067 // the stand-in has no help mode; never raised
        public event InteractionEventsSink_OnHelpEventHandler OnHelp;
#pragma warning restore CS0067
        public event InteractionEventsSink_OnActivateEventHandler OnActivate;
        public event InteractionEventsSink_OnTerminateEventHandler OnTerminate;

        internal Application Application => commandManager.Application;

        /// <summary>
        /// Makes this the running interaction and raises OnActivate. Another running interaction is
        /// ended first, as the host ends the running command (its OnTerminate, then its Stop).
        /// Starting a running interaction again does nothing.
        /// </summary>
        public void Start()
        {
            if (IsRunning)
                return;
            if (commandManager.ActiveInteraction != null)
                commandManager.StopActiveCommand();
            commandManager.ActiveInteraction = this;
            HandlingCodeEnum code;
            OnActivate?.Invoke(new NameValueMap(), out code);
        }

        /// <summary>Stops the interaction: no longer the running one, its preview graphics cleared.</summary>
        public void Stop()
        {
            if (!IsRunning)
                return;
            commandManager.ActiveInteraction = null;
            InteractionGraphics.Clear();
        }

        internal void RaiseTerminate(bool cancelled)
        {
            HandlingCodeEnum code;
            OnTerminate?.Invoke(cancelled, new NameValueMap(), out code);
        }
    }

    public delegate void SelectEventsSink_OnPreSelectEventHandler(object preSelectEntity, out bool doHighlight, ObjectCollection morePreSelectEntities, SelectionDeviceEnum selectionDevice, Point modelPosition, Point2d viewPosition, View view);
    public delegate void SelectEventsSink_OnPreSelectMouseMoveEventHandler(object preSelectEntity, Point modelPosition, Point2d viewPosition, View view);
    public delegate void SelectEventsSink_OnStopPreSelectEventHandler(Point modelPosition, Point2d viewPosition, View view);
    public delegate void SelectEventsSink_OnSelectEventHandler(ObjectsEnumerator justSelectedEntities, SelectionDeviceEnum selectionDevice, Point modelPosition, Point2d viewPosition, View view);

    /// <summary>
    /// The picks of a running interaction. The example host hands the user's picks in through Pick,
    /// which honours Enabled and the selection filters.
    /// </summary>
    public partial class SelectEvents
    {
        private readonly InteractionEvents interaction;
        private readonly List<SelectionFilterEnum> filters = new List<SelectionFilterEnum>();
        private readonly List<object> selected = new List<object>();

        internal SelectEvents(InteractionEvents interaction)
        {
            this.interaction = interaction;
        }

        public bool Enabled { get; set; } = true;
        /// <summary>Kept as set; the stand-in's picks are not restricted by it.</summary>
        public ComponentOccurrence RestrictSelectionToOccurrence { get; set; }
        public event SelectEventsSink_OnPreSelectEventHandler OnPreSelect;
#pragma warning disable CS0067 // the stand-in has no mouse hover; these are never raised
        public event SelectEventsSink_OnPreSelectMouseMoveEventHandler OnPreSelectMouseMove;
        public event SelectEventsSink_OnStopPreSelectEventHandler OnStopPreSelect;
        public event SelectEventsSink_OnSelectEventHandler OnUnSelect;
#pragma warning restore CS0067
        public event SelectEventsSink_OnSelectEventHandler OnSelect;

        public void AddSelectionFilter(SelectionFilterEnum filter)
        {
            if (!filters.Contains(filter))
                filters.Add(filter);
        }

        /// <summary>
        /// The entity is only stored in this list, and no highlight is shown. In the host, the
        /// entity joins the interaction's selection set.
        /// </summary>
        public void AddToSelectedEntities(object entity)
        {
            if (!selected.Exists(o => ReferenceEquals(o, entity)))
                selected.Add(entity);
        }

        public void ClearSelectionFilter()
        {
            filters.Clear();
        }

        public void ResetSelections()
        {
            selected.Clear();
        }

        /// <summary>
        /// Host action: the user picks an entity in the graphics window. False, and nothing raised,
        /// when the interaction is not running, selection is disabled, or the entity passes none of
        /// the filters (no filter lets anything through). Otherwise raises OnPreSelect; a handler
        /// that turns highlighting off refuses the pick (false); else raises OnSelect with the entity.
        /// </summary>
        public bool Pick(object entity, Point modelPosition = null)
        {
            if (entity == null || !Enabled || !interaction.IsRunning || !PassesFilters(entity))
                return false;

            View view = interaction.Application.ActiveView;
            bool doHighlight = true;
            // The morePreSelectEntities collection is created fresh and dropped after the call.
            // Entities a handler adds to it are neither highlighted nor selected, unlike in the
            // host. The view position is always null here, where the host passes the cursor's
            // position in the view.
            OnPreSelect?.Invoke(entity, out doHighlight, new ObjectCollection(), SelectionDeviceEnum.kGraphicsWindowSelection, modelPosition, null, view);
            if (!doHighlight)
                return false;

            OnSelect?.Invoke(new ObjectsEnumerator(new[] { entity }), SelectionDeviceEnum.kGraphicsWindowSelection, modelPosition, null, view);
            return true;
        }

        /// <summary>The filters in effect, for the example host's status line.</summary>
        public string DescribeFilters()
        {
            return filters.Count == 0 ? "(any)" : string.Join(", ", filters);
        }

        private bool PassesFilters(object entity)
        {
            if (filters.Count == 0)
                return true;
            foreach (SelectionFilterEnum filter in filters)
            {
                if (Passes(filter, entity))
                    return true;
            }
            return false;
        }

        /// <summary>What each filter lets through, read from its name.</summary>
        private static bool Passes(SelectionFilterEnum filter, object entity)
        {
            Face face = entity as Face;
            Edge edge = entity as Edge;
            switch (filter)
            {
                case SelectionFilterEnum.kPartFaceFilter:
                case SelectionFilterEnum.kAllGeometricFaceFilter:
                    return face != null;
                case SelectionFilterEnum.kPlanarFaceFilter:
                    return IsPlanar(face);
                case SelectionFilterEnum.kPlanarFaceAndCylindricalFaceFilter:
                    return IsPlanar(face) || (face != null && face.SurfaceType == SurfaceTypeEnum.kCylinderSurface);
                case SelectionFilterEnum.kTorusFaceFilter:
                    return face != null && face.SurfaceType == SurfaceTypeEnum.kTorusSurface;
                case SelectionFilterEnum.kSphereFaceFilter:
                    return face != null && face.SurfaceType == SurfaceTypeEnum.kSphereSurface;
                case SelectionFilterEnum.kAllTopologyFilter:
                    return face != null || edge != null || entity is Vertex;
                case SelectionFilterEnum.kPartVertexFilter:
                    return entity is Vertex;
                case SelectionFilterEnum.kLinearEdgeOnlyFilter:
                case SelectionFilterEnum.kLinearEdgeMidPointFilter:
                    return IsLinear(edge);
                case SelectionFilterEnum.kLinearEdgeFaceFilter:
                    return IsLinear(edge) || IsPlanar(face);
                case SelectionFilterEnum.kCurveSegmentFilter:
                    return edge != null || IsSketchCurve(entity);
                case SelectionFilterEnum.kSketchCurveFilter:
                    // Only sketch lines, circles and arcs count as sketch curves here. Other
                    // sketch curve kinds, such as splines or ellipses, fail this filter, while the
                    // host's sketch curve filter lets them through.
                    return IsSketchCurve(entity);
                case SelectionFilterEnum.kSketchVertexFilter:
                case SelectionFilterEnum.kSketchEndpointFilter:
                case SelectionFilterEnum.kSketchPointFilter:
                    return entity is SketchPoint || entity is SketchPoint3D;
                case SelectionFilterEnum.kWorkPointFilter:
                    return entity is WorkPoint;
                case SelectionFilterEnum.kAllLinearEntities:
                    return IsLinear(edge) || entity is WorkAxis || entity is SketchLine;
                case SelectionFilterEnum.kAllPlanarEntities:
                    return IsPlanar(face) || entity is WorkPlane;
                default:
                    return false;
            }
        }

        private static bool IsPlanar(Face face) => face != null && face.SurfaceType == SurfaceTypeEnum.kPlaneSurface;

        private static bool IsLinear(Edge edge) => edge != null && (edge.Geometry is LineSegment || edge.Geometry is Line);

        private static bool IsSketchCurve(object entity) => entity is SketchLine || entity is SketchCircle || entity is SketchArc;
    }

    public delegate void MouseEventsSink_OnMouseEventHandler(MouseButtonEnum button, ShiftStateEnum shiftKeys, Point modelPosition, Point2d viewPosition, View view);
    public delegate void MouseEventsSink_OnMouseLeaveEventHandler(MouseButtonEnum button, ShiftStateEnum shiftKeys, View view);

#pragma warning disable CS0067 // the stand-in has no mouse or triad input; these events are never raised
    public partial class MouseEvents
    {
        public event MouseEventsSink_OnMouseEventHandler OnMouseUp;
        public event MouseEventsSink_OnMouseEventHandler OnMouseDown;
        public event MouseEventsSink_OnMouseEventHandler OnMouseClick;
        public event MouseEventsSink_OnMouseEventHandler OnMouseDoubleClick;
        public event MouseEventsSink_OnMouseEventHandler OnMouseMove;
        public event MouseEventsSink_OnMouseLeaveEventHandler OnMouseLeave;
    }

    public delegate void TriadEventsSink_OnSegmentMoveEventHandler(TriadSegmentEnum selectedTriadSegment, ShiftStateEnum shiftKeys, Matrix coordinateSystem, NameValueMap context, out HandlingCodeEnum handlingCode);
    public delegate void TriadEventsSink_OnEndSequenceEventHandler(bool cancelled, Matrix coordinateSystem, NameValueMap context, out HandlingCodeEnum handlingCode);
    public delegate void TriadEventsSink_OnStartSequenceEventHandler(Matrix coordinateSystem, NameValueMap context, out HandlingCodeEnum handlingCode);
    public delegate void TriadEventsSink_OnMoveTriadOnlyToggleEventHandler(bool moveTriadOnly, EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode);
    public delegate void TriadEventsSink_OnSegmentSelectionChangeEventHandler(TriadSegmentEnum selectedTriadSegment, EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode);

    public partial class TriadEvents
    {
        public event TriadEventsSink_OnSegmentMoveEventHandler OnEndMove;
        public event TriadEventsSink_OnSegmentMoveEventHandler OnMove;
        public event TriadEventsSink_OnSegmentMoveEventHandler OnStartMove;
        public event TriadEventsSink_OnEndSequenceEventHandler OnEndSequence;
        public event TriadEventsSink_OnStartSequenceEventHandler OnStartSequence;
        public event TriadEventsSink_OnMoveTriadOnlyToggleEventHandler OnMoveTriadOnlyToggle;
        public event TriadEventsSink_OnSegmentSelectionChangeEventHandler OnSegmentSelectionChange;
    }
#pragma warning restore CS0067
}
