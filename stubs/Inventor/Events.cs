// Stand-in for the CAD host's API (namespace Inventor): the event sources the add-in listens to. The
// stand-in's own operations raise them (Raise* methods), as the host would.
namespace Inventor
{
    public delegate void ApplicationEventsSink_OnDocumentEventHandler(_Document documentObject, EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode);
    public delegate void ApplicationEventsSink_OnNamedDocumentEventHandler(_Document documentObject, string fullDocumentName, EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode);

    public partial class ApplicationEvents
    {
        public event ApplicationEventsSink_OnDocumentEventHandler OnActivateDocument;
        public event ApplicationEventsSink_OnNamedDocumentEventHandler OnCloseDocument;
        public event ApplicationEventsSink_OnDocumentEventHandler OnNewDocument;
        public event ApplicationEventsSink_OnNamedDocumentEventHandler OnOpenDocument;
        public event ApplicationEventsSink_OnDocumentEventHandler OnSaveDocument;

        static HandlingCodeEnum Raise(ApplicationEventsSink_OnDocumentEventHandler e, _Document d, EventTimingEnum t) =>
            (HandlingCodeEnum)AddInCall.Each(e, d, t, new NameValueMap(), HandlingCodeEnum.kEventNotHandled)[3];

        static HandlingCodeEnum Raise(ApplicationEventsSink_OnNamedDocumentEventHandler e, _Document d, EventTimingEnum t, string name = null) =>
            (HandlingCodeEnum)AddInCall.Each(e, d, name ?? ((Document)d).FullFileName, t, new NameValueMap(), HandlingCodeEnum.kEventNotHandled)[4];

        public HandlingCodeEnum RaiseActivateDocument(_Document d, EventTimingEnum t) => Raise(OnActivateDocument, d, t);
        public HandlingCodeEnum RaiseCloseDocument(_Document d, EventTimingEnum t) => Raise(OnCloseDocument, d, t);
        public HandlingCodeEnum RaiseNewDocument(_Document d, EventTimingEnum t) => Raise(OnNewDocument, d, t);
        /// <summary>As the host: in the before timing of a new or opened document there is no document object yet (null).</summary>
        public HandlingCodeEnum RaiseOpenDocument(_Document d, EventTimingEnum t, string fullFileName = null) => Raise(OnOpenDocument, d, t, fullFileName);
        public HandlingCodeEnum RaiseSaveDocument(_Document d, EventTimingEnum t) => Raise(OnSaveDocument, d, t);
    }

    public delegate void UserInterfaceEventsSink_OnEnvironmentChangeEventHandler(Environment environment, EnvironmentStateEnum environmentState, EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode);
    public delegate void UserInterfaceEventsSink_OnResetCommandBarsEventHandler(ObjectsEnumerator commandBars, NameValueMap context);
    public delegate void UserInterfaceEventsSink_OnResetEnvironmentsEventHandler(ObjectsEnumerator environments, NameValueMap context);
    public delegate void UserInterfaceEventsSink_OnResetRibbonInterfaceEventHandler(NameValueMap context);

    public partial class UserInterfaceEvents
    {
        public event UserInterfaceEventsSink_OnEnvironmentChangeEventHandler OnEnvironmentChange;
        public event UserInterfaceEventsSink_OnResetCommandBarsEventHandler OnResetCommandBars;
        public event UserInterfaceEventsSink_OnResetEnvironmentsEventHandler OnResetEnvironments;
        public event UserInterfaceEventsSink_OnResetRibbonInterfaceEventHandler OnResetRibbonInterface;

        public HandlingCodeEnum RaiseEnvironmentChange(Environment environment, EnvironmentStateEnum state, EventTimingEnum timing) =>
            (HandlingCodeEnum)AddInCall.Each(OnEnvironmentChange, environment, state, timing, new NameValueMap(), HandlingCodeEnum.kEventNotHandled)[4];
        public void RaiseResetCommandBars(ObjectsEnumerator commandBars) { AddInCall.Each(OnResetCommandBars, commandBars, new NameValueMap()); }
        public void RaiseResetEnvironments(ObjectsEnumerator environments) { AddInCall.Each(OnResetEnvironments, environments, new NameValueMap()); }
        public void RaiseResetRibbonInterface() { AddInCall.Each(OnResetRibbonInterface, new NameValueMap()); }
    }

    public delegate void UserInputEventsSink_OnContextMenuEventHandler(SelectionDeviceEnum selectionDevice, NameValueMap additionalInfo, CommandBar commandBar);

    public partial class UserInputEvents
    {
        public event UserInputEventsSink_OnContextMenuEventHandler OnContextMenu;
        public void RaiseContextMenu(SelectionDeviceEnum device, NameValueMap info, CommandBar menu) { AddInCall.Each(OnContextMenu, device, info, menu); }
    }

    public delegate void TransactionEventsSink_OnUndoRedoEventHandler(Transaction transactionObject, NameValueMap context, EventTimingEnum beforeOrAfter, out HandlingCodeEnum handlingCode);

    public partial class TransactionEvents
    {
        public event TransactionEventsSink_OnUndoRedoEventHandler OnUndo;
        public event TransactionEventsSink_OnUndoRedoEventHandler OnRedo;
        internal void RaiseUndo(Transaction t, EventTimingEnum timing) { AddInCall.Each(OnUndo, t, new NameValueMap(), timing, HandlingCodeEnum.kEventNotHandled); }
        internal void RaiseRedo(Transaction t, EventTimingEnum timing) { AddInCall.Each(OnRedo, t, new NameValueMap(), timing, HandlingCodeEnum.kEventNotHandled); }
    }

    public delegate void ModelingEventsSink_OnSurfaceBodyChangedEventHandler(NameValueMap context, EventTimingEnum beforeOrAfter, out HandlingCodeEnum handlingCode);

    public partial class PartEvents
    {
        public event ModelingEventsSink_OnSurfaceBodyChangedEventHandler OnSurfaceBodyChanged;
        internal void Raise(EventTimingEnum timing) { AddInCall.Each(OnSurfaceBodyChanged, new NameValueMap(), timing, HandlingCodeEnum.kEventNotHandled); }
    }

#pragma warning disable CS0067 // the stand-in has no host action that changes an assembly's bodies; never raised
    public partial class AssemblyEvents
    {
        public event ModelingEventsSink_OnSurfaceBodyChangedEventHandler OnSurfaceBodyChanged;
    }
#pragma warning restore CS0067

    public delegate void DocumentEventsSink_OnChangeSelectSetEventHandler(EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode);
    public delegate void DocumentEventsSink_OnChangeEventHandler(CommandTypesEnum reasonsForChange, EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode);

    public partial class DocumentEvents
    {
        public event DocumentEventsSink_OnChangeSelectSetEventHandler OnChangeSelectSet;
#pragma warning disable CS0067 // the stand-in has no host action that raises it; never raised
        public event DocumentEventsSink_OnChangeEventHandler OnChange;
#pragma warning restore CS0067
        internal void RaiseChangeSelectSet(EventTimingEnum timing) { AddInCall.Each(OnChangeSelectSet, timing, new NameValueMap(), HandlingCodeEnum.kEventNotHandled); }
    }

    public delegate void BrowserPanesSink_OnBrowserNodeActivateEventHandler(object browserNodeDefinition, NameValueMap context, out HandlingCodeEnum handlingCode);
    public delegate void BrowserPanesSink_OnBrowserNodeGetDisplayObjectsEventHandler(object browserNodeDefinition, out ObjectCollection objects, NameValueMap context, out HandlingCodeEnum handlingCode);
    public delegate void BrowserPanesSink_OnBrowserNodeLabelEditEventHandler(object browserNodeDefinition, string newLabel, EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode);
    public delegate void BrowserPanesSink_OnHelpEventHandler(EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode);

    public partial class BrowserPanesEvents
    {
#pragma warning disable CS0067 // the stand-in has no host action for a node's activation (double click) or help; never raised
        public event BrowserPanesSink_OnBrowserNodeActivateEventHandler OnBrowserNodeActivate;
        public event BrowserPanesSink_OnHelpEventHandler OnHelp;
#pragma warning restore CS0067
        public event BrowserPanesSink_OnBrowserNodeGetDisplayObjectsEventHandler OnBrowserNodeGetDisplayObjects;
        public event BrowserPanesSink_OnBrowserNodeLabelEditEventHandler OnBrowserNodeLabelEdit;

        internal ObjectCollection RaiseGetDisplayObjects(object def)
        {
            return (ObjectCollection)AddInCall.Each(OnBrowserNodeGetDisplayObjects, def, null, new NameValueMap(), HandlingCodeEnum.kEventNotHandled)[1];
        }
        /// <summary>Gives false when a handler cancels the edit.</summary>
        internal bool RaiseLabelEdit(object def, string label, EventTimingEnum timing)
        {
            object c = AddInCall.Each(OnBrowserNodeLabelEdit, def, label, timing, new NameValueMap(), HandlingCodeEnum.kEventNotHandled)[4];
            return (HandlingCodeEnum)c != HandlingCodeEnum.kEventCanceled;
        }
    }

    /// <summary>
    /// Calls an add-in's event handlers as the host does: each in turn, and a handler that throws is
    /// reported on the error output while the host goes on. Gives back the arguments, with what the
    /// handlers set in their out and ref parameters.
    /// </summary>
    internal static class AddInCall
    {
        public static object[] Each(System.Delegate handlers, params object[] args)
        {
            if (handlers == null)
                return args;
            foreach (System.Delegate handler in handlers.GetInvocationList())
            {
                try
                {
                    handler.DynamicInvoke(args);
                }
                catch (System.Reflection.TargetInvocationException e)
                {
                    System.Console.Error.WriteLine("[host] add-in handler {0}.{1} failed: {2}", handler.Method.DeclaringType.Name, handler.Method.Name, e.InnerException);
                }
            }
            return args;
        }
    }
}
