// Stand-in for the CAD host's API (namespace Inventor): the event sources the add-in listens to. The
// stand-in's own operations raise them (Raise* methods), as the host would.
namespace Inventor
{
    public delegate void ApplicationEventsSink_OnDocumentEventHandler(_Document documentObject, EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode);
    public delegate void ApplicationEventsSink_OnNamedDocumentEventHandler(_Document documentObject, string fullDocumentName, EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode);

    public class ApplicationEvents
    {
        public event ApplicationEventsSink_OnDocumentEventHandler OnActivateDocument;
        public event ApplicationEventsSink_OnNamedDocumentEventHandler OnCloseDocument;
        public event ApplicationEventsSink_OnDocumentEventHandler OnNewDocument;
        public event ApplicationEventsSink_OnNamedDocumentEventHandler OnOpenDocument;
        public event ApplicationEventsSink_OnDocumentEventHandler OnSaveDocument;

        static HandlingCodeEnum Raise(ApplicationEventsSink_OnDocumentEventHandler e, _Document d, EventTimingEnum t)
        {
            HandlingCodeEnum code = HandlingCodeEnum.kEventNotHandled;
            e?.Invoke(d, t, new NameValueMap(), out code);
            return code;
        }

        static HandlingCodeEnum Raise(ApplicationEventsSink_OnNamedDocumentEventHandler e, _Document d, EventTimingEnum t)
        {
            HandlingCodeEnum code = HandlingCodeEnum.kEventNotHandled;
            e?.Invoke(d, ((Document)d).FullFileName, t, new NameValueMap(), out code);
            return code;
        }

        public void RaiseActivateDocument(_Document d, EventTimingEnum t) { Raise(OnActivateDocument, d, t); }
        public void RaiseCloseDocument(_Document d, EventTimingEnum t) { Raise(OnCloseDocument, d, t); }
        public void RaiseNewDocument(_Document d, EventTimingEnum t) { Raise(OnNewDocument, d, t); }
        public void RaiseOpenDocument(_Document d, EventTimingEnum t) { Raise(OnOpenDocument, d, t); }
        public void RaiseSaveDocument(_Document d, EventTimingEnum t) { Raise(OnSaveDocument, d, t); }
    }

    public delegate void UserInterfaceEventsSink_OnEnvironmentChangeEventHandler(Environment environment, EnvironmentStateEnum environmentState, EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode);
    public delegate void UserInterfaceEventsSink_OnResetCommandBarsEventHandler(ObjectsEnumerator commandBars, NameValueMap context);
    public delegate void UserInterfaceEventsSink_OnResetEnvironmentsEventHandler(ObjectsEnumerator environments, NameValueMap context);
    public delegate void UserInterfaceEventsSink_OnResetRibbonInterfaceEventHandler(NameValueMap context);

    public class UserInterfaceEvents
    {
        public event UserInterfaceEventsSink_OnEnvironmentChangeEventHandler OnEnvironmentChange;
        public event UserInterfaceEventsSink_OnResetCommandBarsEventHandler OnResetCommandBars;
        public event UserInterfaceEventsSink_OnResetEnvironmentsEventHandler OnResetEnvironments;
        public event UserInterfaceEventsSink_OnResetRibbonInterfaceEventHandler OnResetRibbonInterface;

        public void RaiseEnvironmentChange(Environment environment, EnvironmentStateEnum state, EventTimingEnum timing)
        {
            HandlingCodeEnum code;
            OnEnvironmentChange?.Invoke(environment, state, timing, new NameValueMap(), out code);
        }
        public void RaiseResetCommandBars(ObjectsEnumerator commandBars) { OnResetCommandBars?.Invoke(commandBars, new NameValueMap()); }
        public void RaiseResetEnvironments(ObjectsEnumerator environments) { OnResetEnvironments?.Invoke(environments, new NameValueMap()); }
        public void RaiseResetRibbonInterface() { OnResetRibbonInterface?.Invoke(new NameValueMap()); }
    }

    public delegate void UserInputEventsSink_OnContextMenuEventHandler(SelectionDeviceEnum selectionDevice, NameValueMap additionalInfo, CommandBar commandBar);

    public class UserInputEvents
    {
        public event UserInputEventsSink_OnContextMenuEventHandler OnContextMenu;
        public void RaiseContextMenu(SelectionDeviceEnum device, NameValueMap info, CommandBar menu) { OnContextMenu?.Invoke(device, info, menu); }
    }

    public delegate void TransactionEventsSink_OnUndoRedoEventHandler(Transaction transactionObject, NameValueMap context, EventTimingEnum beforeOrAfter, out HandlingCodeEnum handlingCode);

    public class TransactionEvents
    {
        public event TransactionEventsSink_OnUndoRedoEventHandler OnUndo;
        public event TransactionEventsSink_OnUndoRedoEventHandler OnRedo;
        internal void RaiseUndo(Transaction t, EventTimingEnum timing) { HandlingCodeEnum c; OnUndo?.Invoke(t, new NameValueMap(), timing, out c); }
        internal void RaiseRedo(Transaction t, EventTimingEnum timing) { HandlingCodeEnum c; OnRedo?.Invoke(t, new NameValueMap(), timing, out c); }
    }

    public delegate void ModelingEventsSink_OnSurfaceBodyChangedEventHandler(NameValueMap context, EventTimingEnum beforeOrAfter, out HandlingCodeEnum handlingCode);

    public class PartEvents
    {
        public event ModelingEventsSink_OnSurfaceBodyChangedEventHandler OnSurfaceBodyChanged;
        internal void Raise(EventTimingEnum timing) { HandlingCodeEnum c; OnSurfaceBodyChanged?.Invoke(new NameValueMap(), timing, out c); }
    }

    public class AssemblyEvents
    {
        public event ModelingEventsSink_OnSurfaceBodyChangedEventHandler OnSurfaceBodyChanged;
        internal void Raise(EventTimingEnum timing) { HandlingCodeEnum c; OnSurfaceBodyChanged?.Invoke(new NameValueMap(), timing, out c); }
    }

    public delegate void DocumentEventsSink_OnChangeSelectSetEventHandler(EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode);
    public delegate void DocumentEventsSink_OnChangeEventHandler(CommandTypesEnum reasonsForChange, EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode);

    public class DocumentEvents
    {
        public event DocumentEventsSink_OnChangeSelectSetEventHandler OnChangeSelectSet;
        public event DocumentEventsSink_OnChangeEventHandler OnChange;
        internal void RaiseChangeSelectSet(EventTimingEnum timing) { HandlingCodeEnum c; OnChangeSelectSet?.Invoke(timing, new NameValueMap(), out c); }
        internal void RaiseChange(EventTimingEnum timing) { HandlingCodeEnum c; OnChange?.Invoke(CommandTypesEnum.kNonShapeEditCmdType, timing, new NameValueMap(), out c); }
    }

    public delegate void BrowserPanesSink_OnBrowserNodeActivateEventHandler(object browserNodeDefinition, NameValueMap context, out HandlingCodeEnum handlingCode);
    public delegate void BrowserPanesSink_OnBrowserNodeGetDisplayObjectsEventHandler(object browserNodeDefinition, out ObjectCollection objects, NameValueMap context, out HandlingCodeEnum handlingCode);
    public delegate void BrowserPanesSink_OnBrowserNodeLabelEditEventHandler(object browserNodeDefinition, string newLabel, EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode);
    public delegate void BrowserPanesSink_OnHelpEventHandler(EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode);

    public class BrowserPanesEvents
    {
        public event BrowserPanesSink_OnBrowserNodeActivateEventHandler OnBrowserNodeActivate;
        public event BrowserPanesSink_OnBrowserNodeGetDisplayObjectsEventHandler OnBrowserNodeGetDisplayObjects;
        public event BrowserPanesSink_OnBrowserNodeLabelEditEventHandler OnBrowserNodeLabelEdit;
        public event BrowserPanesSink_OnHelpEventHandler OnHelp;

        internal void RaiseActivate(object def) { HandlingCodeEnum c; OnBrowserNodeActivate?.Invoke(def, new NameValueMap(), out c); }
        internal ObjectCollection RaiseGetDisplayObjects(object def)
        {
            ObjectCollection objects = null; HandlingCodeEnum c;
            OnBrowserNodeGetDisplayObjects?.Invoke(def, out objects, new NameValueMap(), out c);
            return objects;
        }
        /// <summary>Gives false when a handler cancels the edit.</summary>
        internal bool RaiseLabelEdit(object def, string label, EventTimingEnum timing)
        {
            HandlingCodeEnum c = HandlingCodeEnum.kEventNotHandled;
            OnBrowserNodeLabelEdit?.Invoke(def, label, timing, new NameValueMap(), out c);
            return c != HandlingCodeEnum.kEventCanceled;
        }
        internal void RaiseHelp() { HandlingCodeEnum c; OnHelp?.Invoke(EventTimingEnum.kBefore, new NameValueMap(), out c); }
    }
}
