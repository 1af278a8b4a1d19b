// Stand-in for the CAD host's API (namespace Inventor): a running command's interaction (select, mouse and
// triad events). The host's user picks are handed in through SelectEvents.Pick.
using System.Collections.Generic;

namespace Inventor
{
    public delegate void InteractionEventsSink_OnHelpEventHandler(EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode);
    public delegate void InteractionEventsSink_OnActivateEventHandler(NameValueMap context, out HandlingCodeEnum handlingCode);
    public delegate void InteractionEventsSink_OnTerminateEventHandler(bool cancelled, NameValueMap context, out HandlingCodeEnum handlingCode);

    public class InteractionEvents : InteractionEventsObject
    {
        public string StatusBarText { get; set; }
        public SelectEvents SelectEvents { get; } = new SelectEvents();
        public MouseEvents MouseEvents { get; } = new MouseEvents();
        public TriadEvents TriadEvents { get; } = new TriadEvents();
        public event InteractionEventsSink_OnHelpEventHandler OnHelp;
        public event InteractionEventsSink_OnActivateEventHandler OnActivate;
        public event InteractionEventsSink_OnTerminateEventHandler OnTerminate;
        public void Start() => throw new System.NotImplementedException();
        public void Stop() => throw new System.NotImplementedException();
    }

    public delegate void SelectEventsSink_OnPreSelectEventHandler(object preSelectEntity, out bool doHighlight, ObjectCollection morePreSelectEntities, SelectionDeviceEnum selectionDevice, Point modelPosition, Point2d viewPosition, View view);
    public delegate void SelectEventsSink_OnPreSelectMouseMoveEventHandler(object preSelectEntity, Point modelPosition, Point2d viewPosition, View view);
    public delegate void SelectEventsSink_OnStopPreSelectEventHandler(Point modelPosition, Point2d viewPosition, View view);
    public delegate void SelectEventsSink_OnSelectEventHandler(ObjectsEnumerator justSelectedEntities, SelectionDeviceEnum selectionDevice, Point modelPosition, Point2d viewPosition, View view);

    public class SelectEvents
    {
        public bool Enabled { get; set; } = true;
        public ComponentOccurrence RestrictSelectionToOccurrence { get; set; }
        public event SelectEventsSink_OnPreSelectEventHandler OnPreSelect;
        public event SelectEventsSink_OnPreSelectMouseMoveEventHandler OnPreSelectMouseMove;
        public event SelectEventsSink_OnStopPreSelectEventHandler OnStopPreSelect;
        public event SelectEventsSink_OnSelectEventHandler OnSelect;
        public event SelectEventsSink_OnSelectEventHandler OnUnSelect;
        public void AddSelectionFilter(SelectionFilterEnum filter) => throw new System.NotImplementedException();
        public void AddToSelectedEntities(object entity) => throw new System.NotImplementedException();
        public void ClearSelectionFilter() => throw new System.NotImplementedException();
        public void ResetSelections() => throw new System.NotImplementedException();
    }

    public delegate void MouseEventsSink_OnMouseEventHandler(MouseButtonEnum button, ShiftStateEnum shiftKeys, Point modelPosition, Point2d viewPosition, View view);
    public delegate void MouseEventsSink_OnMouseLeaveEventHandler(MouseButtonEnum button, ShiftStateEnum shiftKeys, View view);

    public class MouseEvents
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

    public class TriadEvents
    {
        public event TriadEventsSink_OnSegmentMoveEventHandler OnEndMove;
        public event TriadEventsSink_OnSegmentMoveEventHandler OnMove;
        public event TriadEventsSink_OnSegmentMoveEventHandler OnStartMove;
        public event TriadEventsSink_OnEndSequenceEventHandler OnEndSequence;
        public event TriadEventsSink_OnStartSequenceEventHandler OnStartSequence;
        public event TriadEventsSink_OnMoveTriadOnlyToggleEventHandler OnMoveTriadOnlyToggle;
        public event TriadEventsSink_OnSegmentSelectionChangeEventHandler OnSegmentSelectionChange;
    }
}
