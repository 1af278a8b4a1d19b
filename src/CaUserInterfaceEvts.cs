/*
 * Keeps the modeler environment wired into Inventor's user interface. When a part, assembly or
 * sheet-metal environment becomes active, the handler adds the modeler environment as a parallel
 * environment; when the modeler environment itself changes state, it calls the environment's enter
 * or leave hooks; when any other environment activates, it removes the modeler environment from
 * the parallel list. The reset handlers rebuild the command bar, the panel bar, the context menu
 * and the part and assembly ribbon tabs. The constructor subscribes all four events and Dispose
 * unsubscribes them. The client id read at construction is used when creating ribbon tabs and
 * panels, so it must be set before this object is built.
 */
using System;
using Inventor;
using UtilitiesPartModeler.Common;

namespace UtilitiesPartModeler
{
    /// <summary>
    /// Represents User Interface Events
    /// </summary>
    public partial class CaUserInterfaceEvts:IDisposable
    {
        // Inventor application object.
        private Inventor.Application application;

        // Client id of the add-in.
        private string clientID;

        // User interface events.
        private UserInterfaceEvents userInterfaceEvts;

        public CaUserInterfaceEvts(Inventor.Application application)
        {
            this.application = application;
            // The id is copied once here, so a ClientID assigned after construction is not used by
            // the ribbon handler.
            clientID = AdiCtInventorCommon.Globals.CaAddInGlobals.ClientID;
            userInterfaceEvts = application.UserInterfaceManager.UserInterfaceEvents;
            // All four handlers are attached together, and Dispose detaches the same four from the
            // stored events object.
            userInterfaceEvts.OnEnvironmentChange += UserInterfaceEvts_OnEnvironmentChange;
            userInterfaceEvts.OnResetCommandBars += UserInterfaceEvts_OnResetCommandBars;
            userInterfaceEvts.OnResetEnvironments += UserInterfaceEvts_OnResetEnvironments;
            userInterfaceEvts.OnResetRibbonInterface += UserInterfaceEvts_OnResetRibbonInterface;
        }

        public void Dispose()
        {
            // A null field means Dispose already ran, so a repeated call does nothing.
            if (userInterfaceEvts == null)
                return;
            userInterfaceEvts.OnEnvironmentChange -= UserInterfaceEvts_OnEnvironmentChange;
            userInterfaceEvts.OnResetCommandBars -= UserInterfaceEvts_OnResetCommandBars;
            userInterfaceEvts.OnResetEnvironments -= UserInterfaceEvts_OnResetEnvironments;
            userInterfaceEvts.OnResetRibbonInterface -= UserInterfaceEvts_OnResetRibbonInterface;
            userInterfaceEvts = null;
        }

        /// <summary>
        ///  OnEnvironmentChange event handler, called when the user enters or leaves an environment. 
        /// </summary>
        /// <param name="environment">[in]Environment the user is currently active in</param>
        /// <param name="environmentState">[in]Environment state</param>
        /// <param name="beforeOrAfter">[in]Whether this event is fired before or after an event has occurred.</param>
        /// <param name="context">[in]Name-value pairs which provide context as to what event has occurred.</param>
        /// <param name="handlingCode">[out]If this is a before event, indicates whether subsequent event handlers should be fired.</param>
        private void UserInterfaceEvts_OnEnvironmentChange(Inventor.Environment environment, EnvironmentStateEnum environmentState, EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            // The default is not handled; only the branch for the modeler's own environment
            // changes it.
            handlingCode = HandlingCodeEnum.kEventNotHandled;
            // The modeler environment is looked up on every event and compared by internal name in
            // each branch below.
            Inventor.Environment ourEnv = application.UserInterfaceManager.Environments[CaModelerConstants.EnvironmentName];

            // Don't do anything if the environment is Inventor's part, assembly, or sheetmetal environment.
            // We just need to allow Inventor to do what is required for those environments.  You may allow
            // Inventor to run for event handling command environments as well.
            if (string.Equals(environment.InternalName, "PMxPartEnvironment", StringComparison.Ordinal) ||
                string.Equals(environment.InternalName, "AMxAssemblyEnvironment", StringComparison.Ordinal) ||
                string.Equals(environment.InternalName, "MBxSheetMetalEnvironment", StringComparison.Ordinal))
            {
                // Only after-events of activate or resume change the parallel list. A
                // before-event, or a suspend or terminate of these environments, falls through and
                // leaves handlingCode as not handled.
                if ((environmentState == EnvironmentStateEnum.kActivateEnvironmentState ||
                    environmentState == EnvironmentStateEnum.kResumeEnvironmentState) &&
                    beforeOrAfter == EventTimingEnum.kAfter)
                {
                    // Add the environment as a parallel environment if it's not already there.
                    EnvironmentList parEnvs = application.UserInterfaceManager.ParallelEnvironments;

                    bool inList = false;
                    // EnvironmentList is indexed from 1, so the loop runs from 1 to Count
                    // inclusive.
                    for (int i = 1; i <= parEnvs.Count; ++i)
                    {
                        if (string.Equals(parEnvs[i].InternalName, ourEnv.InternalName, StringComparison.Ordinal))
                        {
                            inList = true;
                            break;
                        }
                    }

                    // The presence check keeps the environment from being added twice when a part
                    // environment is resumed repeatedly.
                    if (!inList)
                    {
                        parEnvs.Add(ourEnv);
                    }
                    return;
                }
            }
            else
            {
                // Events for the modeler environment itself end in this branch for every state and
                // timing, whether or not the hooks run.
                if (string.Equals(environment.InternalName, ourEnv.InternalName, StringComparison.Ordinal))
                {
                    // Some environments can be entered in a special mode, such as during a transaction or
                    // redo event.  You need to handle the event differently in these cases.  Add your specific
                    // checks in the appropriate places to handle these situations accordingly.

                    // Disregard undo or redo.
                    bool undoRedoContext = IsUndoOrRedoContext(context);
                    // The enter and leave hooks are skipped when IsUndoOrRedoContext returns true,
                    // which covers undo, redo, drag and preview contexts as well.
                    if (!undoRedoContext == true)
                    {
                        // Is the environment in parallel?
                        bool isParallel = (EnvironmentStateEnum.kResumeEnvironmentState == environmentState ||
                                           EnvironmentStateEnum.kTerminateEnvironmentState == environmentState) ? true : false;

                        // isParallel is true for resume and terminate and false for activate and
                        // suspend. For example, an after-event of activate calls
                        // OnEnterEnvironment(false), while an after-event of resume calls
                        // OnEnterEnvironment(true).
                        if (environmentState == EnvironmentStateEnum.kActivateEnvironmentState ||
                            environmentState == EnvironmentStateEnum.kResumeEnvironmentState)
                        {
                            // Before-events are ignored, so the hooks run only once the state
                            // change has taken place.
                            if (beforeOrAfter == EventTimingEnum.kAfter)
                            {
                                // OnEnter our environment.
                                CaAddInModelerGlobals.CaEnvironment.OnEnterEnvironment(isParallel);
                            }
                        }
                        // Leaving mirrors entering: an after-event of suspend calls
                        // OnLeaveEnvironment(false), and an after-event of terminate calls
                        // OnLeaveEnvironment(true).
                        if (environmentState == EnvironmentStateEnum.kSuspendEnvironmentState ||
                            environmentState == EnvironmentStateEnum.kTerminateEnvironmentState)
                        {
                            if (beforeOrAfter == EventTimingEnum.kAfter)
                            {
                                // OnLeave our environment.
                                CaAddInModelerGlobals.CaEnvironment.OnLeaveEnvironment(isParallel);
                            }
                        }
                    }
                    // Stop Inventor command/tool manager processing.
                    handlingCode = HandlingCodeEnum.kEventHandled;
                    // The event is reported as handled for every state and timing of the modeler
                    // environment, including before-events and undo or redo contexts where no hook
                    // was called.
                    return;
                }
                else
                {
                    // You can be active in another environment while running your special environment in
                    // parallel.

                    if (environmentState == EnvironmentStateEnum.kActivateEnvironmentState ||
                        environmentState == EnvironmentStateEnum.kResumeEnvironmentState)
                    {
                        // Only after-events of activate or resume in another environment remove
                        // the entry; suspend and terminate leave the parallel list as it is.
                        if (beforeOrAfter == EventTimingEnum.kAfter)
                        {
                            // Remove the environment from the parallel environments if it's there.
                            Inventor.EnvironmentList parEnvs = application.UserInterfaceManager.ParallelEnvironments;

                            // inx keeps its starting value of 1 unless a match is found, and it is
                            // used only when inList is true.
                            bool inList = false; int inx = 1;
                            for (int i = 1; i <= parEnvs.Count; ++i)
                            {
                                if (string.Equals(parEnvs[i].InternalName, ourEnv.InternalName, StringComparison.Ordinal))
                                {
                                    inList = true; inx = i;
                                    break;
                                }
                            }

                            if (inList)
                            {
                                // Remove takes the 1-based position found above, and only the
                                // first matching entry is removed.
                                parEnvs.Remove(inx);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// OnResetCommandBars event handler
        /// </summary>
        /// <param name="commandBars">[in] commandBars for ObjectsEnumerator </param>
        /// <param name="context">[in] context NameValueMap</param>
        private void UserInterfaceEvts_OnResetCommandBars(Inventor.ObjectsEnumerator commandBars, Inventor.NameValueMap context)
        {
            // add our commands to our command bar:

            // get all command bars in this environment
            foreach (Inventor.CommandBar cmdBar in commandBars)
            {
                // "our" command bar name
                if (string.Equals(cmdBar.InternalName, CaModelerConstants.CommandBarName, StringComparison.Ordinal))
                {
                    // add tool
                    cmdBar.Controls.AddButton(
                        application.CommandManager.ControlDefinitions[CaModelerConstants.AssemblyToolCommand] as ButtonDefinition);
                    // The buttons are appended in a fixed order after the assembly tool, giving
                    // six buttons on the bar.
                    cmdBar.Controls.AddButton(
                        application.CommandManager.ControlDefinitions[CaModelerConstants.CoverGrateToolCommand] as ButtonDefinition);
                    cmdBar.Controls.AddButton(
                        application.CommandManager.ControlDefinitions[CaModelerConstants.ConnectorPipeCommand] as ButtonDefinition);
                    cmdBar.Controls.AddButton(
                        application.CommandManager.ControlDefinitions[CaModelerConstants.ConnectorAssemblyCommand] as ButtonDefinition);
                    cmdBar.Controls.AddButton(
                        application.CommandManager.ControlDefinitions[CaModelerConstants.ReferencePointCommand] as ButtonDefinition);
                    cmdBar.Controls.AddButton(
                        application.CommandManager.ControlDefinitions[CaModelerConstants.ExportTemplateCommand] as ButtonDefinition);                    
                    // The loop stops at the first bar whose internal name matches, so only that
                    // bar receives the buttons on each reset.
                    break;
                }
            }
        }

        /// <summary>
        /// OnResetEnvironments event handler, called when doing a device reset, after OnResetCommandBars 
        /// event and before OnResetRibbonInterface event
        /// </summary>
        /// <param name="environments">The ObjectsEnumerator object</param>
        /// <param name="context">NameValueMap object</param>
        private void UserInterfaceEvts_OnResetEnvironments(ObjectsEnumerator environments, NameValueMap context)
        {
            // Attach the Panel Bar to the environment.
            CommandBars commandBars = application.UserInterfaceManager.CommandBars;

            // The loop scans every command bar known to the user interface manager, not the passed
            // enumerator; the environments parameter supplies the environments to match.
            foreach (CommandBar cmdBar in commandBars)
            {
                if (string.Equals(cmdBar.InternalName, CaModelerConstants.CommandBarName, StringComparison.Ordinal))
                {
                    // The bar is attached only to an environment in the reset list whose internal
                    // name matches the modeler environment.
                    foreach (Inventor.Environment env in environments)
                    {
                        // Add the command bar to the panel bar.
                        if (string.Equals(env.InternalName, CaModelerConstants.EnvironmentName, StringComparison.Ordinal))
                        {
                            // The bar is added to the panel bar's list and then made the default,
                            // so it shows when the environment opens.
                            env.PanelBar.CommandBarList.Add(cmdBar);
                            env.PanelBar.DefaultCommandBar = cmdBar;
                            // The default toolbar is Inventor's part standard bar, looked up by
                            // its internal name.
                            env.DefaultToolBar = application.UserInterfaceManager.CommandBars["PMxPartStandardCmdBar"];

                            // Add the cmdBar to context menu list
                            env.ContextMenuList.Add(cmdBar);

                            // Returning after the first match attaches the bar once per reset and
                            // ends both loops.
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// OnResetRibbonInterface event handler.
        /// </summary>
        /// <param name="context">The NameValueMap object</param>
        private void UserInterfaceEvts_OnResetRibbonInterface(Inventor.NameValueMap context)
        {
            // The ribbon builder runs once per base ribbon, part first and then assembly, so each
            // ribbon gets its own tab and panel with the same internal names.
            UserInterfaceEvts_OnResetRibbonInterface(context, CaBrowserConstants.BMP_PART);
            UserInterfaceEvts_OnResetRibbonInterface(context, CaBrowserConstants.BMP_ASSEMBLY);
        }

        /// <summary>
        /// OnResetRibbonInterface event handler.
        /// </summary>
        /// <param name="context">The NameValueMap object</param>
        private void UserInterfaceEvts_OnResetRibbonInterface(Inventor.NameValueMap context, string baseRibbonName)
        {
            UserInterfaceManager userInterfaceMgr = application.UserInterfaceManager;
            Inventor.Environment env = userInterfaceMgr.Environments[CaModelerConstants.EnvironmentName];
            // The base ribbon name selects which ribbon receives the tab.
            Inventor.Ribbon featureCreationRibbon = userInterfaceMgr.Ribbons[baseRibbonName];
            // The tab and the panel share one display string from the resources and are tagged
            // with the stored client id; the tab is given no target tab name.
            RibbonTab featureCreationTab = featureCreationRibbon.RibbonTabs.Add(Properties.Resources.Infrastructure_Part_Shape_Modeler, CaModelerConstants.RibbonTabName, this.clientID, String.Empty, false, true);
            RibbonPanel featureCreationPanel = featureCreationTab.RibbonPanels.Add(Properties.Resources.Infrastructure_Part_Shape_Modeler, CaModelerConstants.RibbonPanelName, this.clientID, "", false);

            // The two checks split the first button by ribbon: the assembly ribbon gets the
            // assembly tool and every other ribbon gets the cover grate tool, each followed by a
            // separator. For BMP_PART the panel reads cover grate, separator, connector pipe,
            // connector assembly, reference point, export template.
            if (baseRibbonName == CaBrowserConstants.BMP_ASSEMBLY)
            {
                featureCreationPanel.CommandControls.AddButton(
                application.CommandManager.ControlDefinitions[CaModelerConstants.AssemblyToolCommand] as ButtonDefinition, true, true, "", false);
                featureCreationPanel.CommandControls.AddSeparator(String.Empty, false);
            }
            if (baseRibbonName != CaBrowserConstants.BMP_ASSEMBLY)
            {
                featureCreationPanel.CommandControls.AddButton(
                    application.CommandManager.ControlDefinitions[CaModelerConstants.CoverGrateToolCommand] as ButtonDefinition, true, true, "", false);
                featureCreationPanel.CommandControls.AddSeparator(String.Empty, false);
            }

            // The four buttons that follow are added to every panel, whichever ribbon it belongs
            // to.
            featureCreationPanel.CommandControls.AddButton(
                application.CommandManager.ControlDefinitions[CaModelerConstants.ConnectorPipeCommand] as ButtonDefinition, true, true, "", false);

            featureCreationPanel.CommandControls.AddButton(
                application.CommandManager.ControlDefinitions[CaModelerConstants.ConnectorAssemblyCommand] as ButtonDefinition, true, true, "", false);

            featureCreationPanel.CommandControls.AddButton(
                application.CommandManager.ControlDefinitions[CaModelerConstants.ReferencePointCommand] as ButtonDefinition, true, true, "", false);

            featureCreationPanel.CommandControls.AddButton(
                application.CommandManager.ControlDefinitions[CaModelerConstants.ExportTemplateCommand] as ButtonDefinition, true, true, "", false);            
            // The array is replaced rather than extended; both calls assign the same single tab
            // name, so the second call leaves the same value.
            env.AdditionalVisibleRibbonTabs = new[] { CaModelerConstants.RibbonTabName };
            // Making the tab the default opens it first when the modeler environment is entered.
            env.DefaultRibbonTab = CaModelerConstants.RibbonTabName;
        }

        /// <summary>
        /// Scans the event context for undo, redo, drag or preview markers and returns true at the
        /// first one that is set; a null or empty context returns false.
        /// </summary>
        private bool IsUndoOrRedoContext(NameValueMap context)
        {
            bool undoRedoContext = false;

            if (context != null)
            {
                // NameValueMap is indexed from 1, so names are read from 1 to Count inclusive,
                // while values below are read back by name.
                for (int inx = 1; inx <= context.Count; ++inx)
                {
                    string name = context.get_Name(inx);

                    if (name.Equals(Properties.Resources.IDS_Inventor_NameValueMap_Content_Undo, StringComparison.Ordinal))
                    {
                        object value = context.get_Value(Properties.Resources.IDS_Inventor_NameValueMap_Content_Undo);
                        // A value that is not a bool is ignored, leaving the flag false for this
                        // entry.
                        if (value is bool)
                        {
                            undoRedoContext = (bool)value;
                        }
                    }
                    else if (name.Equals(Properties.Resources.IDS_Inventor_NameValueMap_Content_Redo, StringComparison.Ordinal))
                    {
                        object value = context.get_Value(Properties.Resources.IDS_Inventor_NameValueMap_Content_Redo);
                        if (value is bool)
                        {
                            undoRedoContext = (bool)value;
                        }
                    }
                    else if (name.Equals(Properties.Resources.IDS_Inventor_NameValueMap_Content_ReasonForEvent, StringComparison.Ordinal))
                    {
                        object value = context.get_Value(Properties.Resources.IDS_Inventor_NameValueMap_Content_ReasonForEvent);
                        if (value is String)
                        {
                            string sValue = value as string;
                            // The reason string is compared against the same resource strings used
                            // as the undo and redo entry names, so a reason of either one counts
                            // as undo or redo.
                            undoRedoContext = (sValue.Equals(Properties.Resources.IDS_Inventor_NameValueMap_Content_Undo, StringComparison.Ordinal) ||
                                               sValue.Equals(Properties.Resources.IDS_Inventor_NameValueMap_Content_Redo, StringComparison.Ordinal));
                        }
                    }
                    else if (name.Equals(Properties.Resources.IDS_Inventor_NameValueMap_Content_Drag, StringComparison.Ordinal))
                    {
                        object value = context.get_Value(Properties.Resources.IDS_Inventor_NameValueMap_Content_Drag);
                        if (value is bool)
                        {
                            undoRedoContext = (bool)value;
                        }
                    }
                    else if (name.Equals(Properties.Resources.IDS_Inventor_NameValueMap_Content_Preview, StringComparison.Ordinal))
                    {
                        object value = context.get_Value(Properties.Resources.IDS_Inventor_NameValueMap_Content_Preview);
                        if (value is bool)
                        {
                            undoRedoContext = (bool)value;
                        }
                    }

                    // Returning at the first true value means a later entry cannot reset the
                    // result to false.
                    if (undoRedoContext)
                        return undoRedoContext;
                }
            }
            // Reached only when no entry set the flag, so the result here is always false.
            return undoRedoContext;
        }


    }
}
