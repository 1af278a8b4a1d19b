/*
 * Builds the add-in's user interface inside the host modeling application. It registers a set of
 * button commands, creates a dedicated environment the first time one is not found, and places
 * buttons on ribbon tabs or on a classic command bar. One shared manager is reached through
 * Instance, and Initialize must run before CreateUIElements, because the latter reads the stored
 * application and looks buttons up in the dictionary Initialize fills. When the environment is
 * newly created, each control definition the host knows is checked by IsCaEnvironmentTool and
 * disabled unless it is on an allow-list of exact internal names or starts with an allowed prefix.
 * Both allow-lists are built lazily on the first check and then kept for every later check.
 */
using AdiCtInventorCommon.Globals;
using Inventor;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using UtilitiesPartModeler.Common;
using UtilitiesPartModeler.Properties;

namespace UtilitiesPartModeler
{
    /// <summary>
    /// Holds the registered button definitions and the lazily built allow-lists that decide which
    /// host commands stay enabled in the add-in environment. The constructor is private, so the
    /// only instance is the one Instance creates.
    /// </summary>
    class CaUIManager
    {
        /// <summary>
        /// Shared instance. It is null until Instance is first read, then reused for every later
        /// access.
        /// </summary>
        private static CaUIManager theManager;

        /// <summary>
        /// Exact internal names of host commands that stay enabled in the add-in environment. It is
        /// null until IsCaEnvironmentTool first runs and fills it.
        /// </summary>
        private HashSet<string> caEnvironmentTools;
        /// <summary>
        /// Internal-name prefixes that stay enabled: a command counts as allowed when its name
        /// starts with any of them. It is built in the same step as caEnvironmentTools and is null
        /// before that.
        /// </summary>
        private HashSet<string> caEnvironmentToolsPre;
        // KEY: command internal name, VALUE: commands registered by this add-in
        private Dictionary<string, ButtonDefinition> buttonDefinitions;
        /// <summary>
        /// Host application passed to Initialize. CreateUIElements and the layout helpers read it,
        /// so it stays null until Initialize has run.
        /// </summary>
        private Application application;

        /// <summary>
        /// Returns the single manager and creates it on the first read. Every caller therefore
        /// shares the same button dictionary and the same allow-lists.
        /// </summary>
        public static CaUIManager Instance
        {
            get
            {
                if (theManager != null)
                {
                    return theManager;
                }
                theManager = new CaUIManager();

                return theManager;
            }
        }

        /// <summary>
        /// Starts with an empty button dictionary, which Initialize uses as its "not yet
        /// registered" marker. No allow-list exists yet, so IsCaEnvironmentTool builds one on
        /// demand.
        /// </summary>
        private CaUIManager()
        {
            buttonDefinitions = new Dictionary<string, ButtonDefinition>();

            caEnvironmentTools = null;
        }

        /// <summary>
        /// Registers every button command with the host's control definitions and stores each one
        /// under its internal name. Only the first call does this work: once the dictionary holds
        /// any entry, later calls return at once without touching the host or replacing the stored
        /// application. The layout helpers later index six of these keys directly, so each of those
        /// keys must be registered here before CreateUIElements runs.
        /// </summary>
        public void Initialize(Application app)
        {
            // A non-empty dictionary means the buttons were already registered, so the same
            // internal names are not added to the host a second time.
            if (buttonDefinitions.Count > 0) return;

            application = app;

            ControlDefinitions controlDefinitions = app.CommandManager.ControlDefinitions;

            // Edge length in pixels of each button's small image.
            int x = 16;
            // Edge length of the large image: 32 pixels for the ribbon style and 24 for any other
            // style. For example, in classic style each large image is built as a 24x24 icon.
            int y = (app.UserInterfaceManager.InterfaceStyle == InterfaceStyleEnum.kRibbonInterface) ? 32 : 24;

            // Standard Part button
            IPictureDisp standard16 = PictureDispConverter.ToIPictureDisp(new Icon(Resources.PipeConnector, new Size(x, x)));
            IPictureDisp large32 = PictureDispConverter.ToIPictureDisp(new Icon(Resources.PipeConnector, new Size(y, y)));
            // Arguments in order: display name, internal name (also used as the dictionary key),
            // command type, add-in client id, an empty description, tooltip, small image, large
            // image, and a display mode that shows the icon without text. Each resource icon above
            // is converted twice, once per size, into the picture type that this call accepts.
            ButtonDefinition connectorPipeCmdDef = controlDefinitions.AddButtonDefinition(
                Resources.IDS_RIBBON_Pipe_Connector,
                CaModelerConstants.ConnectorPipeCommand,
                CommandTypesEnum.kNonShapeEditCmdType,
                CaAddInGlobals.ClientID,
                string.Empty,
                Resources.IDS_RIBBON_Pipe_Connector_TOOLTIP,
                standard16,
                large32,
                ButtonDisplayEnum.kNoTextWithIcon);
            // Indexer assignment keeps the last definition if a key repeats, where Add would throw
            // instead.
            buttonDefinitions[CaModelerConstants.ConnectorPipeCommand] = connectorPipeCmdDef;
            
            // Standard Assembly button
            standard16 = PictureDispConverter.ToIPictureDisp(new Icon(Resources.AssemblyConnector, new Size(x, x)));
            large32 = PictureDispConverter.ToIPictureDisp(new Icon(Resources.AssemblyConnector, new Size(y, y)));
            // The same two locals are reused for each button's images. Each pair is rebuilt from a
            // new resource just before its own AddButtonDefinition call, so that pair is the one
            // passed in.
            ButtonDefinition connectorAssemblyCmdDef = controlDefinitions.AddButtonDefinition(
                Resources.IDS_RIBBON_Assembly_Connector,
                CaModelerConstants.ConnectorAssemblyCommand,
                CommandTypesEnum.kNonShapeEditCmdType,
                CaAddInGlobals.ClientID,
                string.Empty,
                Resources.IDS_RIBBON_Assembly_Connector_TOOLTIP,
                standard16,
                large32,
                ButtonDisplayEnum.kNoTextWithIcon);
            buttonDefinitions[CaModelerConstants.ConnectorAssemblyCommand] = connectorAssemblyCmdDef;

            // Standard Reference Point button
            standard16 = PictureDispConverter.ToIPictureDisp(new Icon(Resources.ReferencePoint, new Size(x, x)));
            large32 = PictureDispConverter.ToIPictureDisp(new Icon(Resources.ReferencePoint, new Size(y, y)));
            // The reference point button follows the same pattern and is placed on every ribbon
            // panel and on the classic bar.
            ButtonDefinition referencePointCmdDef = controlDefinitions.AddButtonDefinition(
                Resources.IDS_RIBBON_Reference_Point,
                CaModelerConstants.ReferencePointCommand,
                CommandTypesEnum.kNonShapeEditCmdType,
                CaAddInGlobals.ClientID,
                string.Empty,
                Resources.IDS_RIBBON_Reference_Point_TOOLTIP,
                standard16,
                large32,
                ButtonDisplayEnum.kNoTextWithIcon);
            buttonDefinitions[CaModelerConstants.ReferencePointCommand] = referencePointCmdDef;


            // Standard Export Template button
            standard16 = PictureDispConverter.ToIPictureDisp(new Icon(Resources.ExportTemplate, new Size(x, x)));
            large32 = PictureDispConverter.ToIPictureDisp(new Icon(Resources.ExportTemplate, new Size(y, y)));
            // The export template button is the last of the four common buttons that the layout
            // helpers add to every ribbon and to the classic bar.
            ButtonDefinition exportTemplateCmdDef = controlDefinitions.AddButtonDefinition(
                Resources.IDS_RIBBON_Export_Template, 
                CaModelerConstants.ExportTemplateCommand,
                CommandTypesEnum.kNonShapeEditCmdType,
                CaAddInGlobals.ClientID,
                string.Empty, 
                Resources.IDS_RIBBON_Export_Template_TOOLTIP, 
                standard16, 
                large32,
                ButtonDisplayEnum.kNoTextWithIcon);
            buttonDefinitions[CaModelerConstants.ExportTemplateCommand] = exportTemplateCmdDef;

            // Standard Assembly tool button
            standard16 = PictureDispConverter.ToIPictureDisp(new Icon(Resources.AssemblyTool, new Size(x, x)));
            large32 = PictureDispConverter.ToIPictureDisp(new Icon(Resources.AssemblyTool, new Size(y, y)));
            // The layout helpers place this button only on the assembly ribbon and on the classic
            // command bar.
            ButtonDefinition assemblyToolCmdDef = controlDefinitions.AddButtonDefinition(
                Resources.IDS_RIBBON_Assembly_Tool,
                CaModelerConstants.AssemblyToolCommand,
                CommandTypesEnum.kNonShapeEditCmdType,
                CaAddInGlobals.ClientID,
                string.Empty,
                Resources.IDS_RIBBON_Assembly_Tool_TOOLTIP,
                standard16,
                large32,
                ButtonDisplayEnum.kNoTextWithIcon);
            buttonDefinitions[CaModelerConstants.AssemblyToolCommand] = assemblyToolCmdDef;

            // Standard Cover/Grate tool button
           
            standard16 = PictureDispConverter.ToIPictureDisp(new Icon(Resources.CoverGrateTool, new Size(x, x)));
            large32 = PictureDispConverter.ToIPictureDisp(new Icon(Resources.CoverGrateTool, new Size(y, y)));
            // The layout helpers place this button on every ribbon except the assembly ribbon, and
            // also on the classic command bar.
            ButtonDefinition coverGrateToolCmdDef = controlDefinitions.AddButtonDefinition(
                Resources.IDS_RIBBON_Assign_CG,
                CaModelerConstants.CoverGrateToolCommand,
                CommandTypesEnum.kNonShapeEditCmdType,
                CaAddInGlobals.ClientID,
                string.Empty,
                Resources.IDS_RIBBON_Assign_CG_TOOLTIP,
                standard16,
                large32,
                ButtonDisplayEnum.kNoTextWithIcon);
            buttonDefinitions[CaModelerConstants.CoverGrateToolCommand] = coverGrateToolCmdDef;

            // The contextual commands from here on are registered and stored, but no ribbon panel
            // or command bar in this class shows them. Other code can reach them through the
            // indexer by internal name.
            standard16 = PictureDispConverter.ToIPictureDisp(new Icon(Resources.ContentBuilderPlugin, new Size(x, x)));
            large32 = PictureDispConverter.ToIPictureDisp(new Icon(Resources.ContentBuilderPlugin, new Size(y, y)));
            ButtonDefinition addConnectorCmdDef = controlDefinitions.AddButtonDefinition(
                Resources.IDS_CONTEXTUAL_Add_Connector,
                CaModelerConstants.ContextualAddConnectorCommand,
                CommandTypesEnum.kNonShapeEditCmdType,
                CaAddInGlobals.ClientID,
                string.Empty,
                Resources.IDS_CONTEXTUAL_Add_Connector_TOOLTIP,
                standard16,
                large32,
                ButtonDisplayEnum.kNoTextWithIcon);
            buttonDefinitions[CaModelerConstants.ContextualAddConnectorCommand] = addConnectorCmdDef;

            // The same edit icon resource is converted again later for the edit reference point
            // command.
            standard16 = PictureDispConverter.ToIPictureDisp(new Icon(Resources.EditConnector, new Size(x, x)));
            large32 = PictureDispConverter.ToIPictureDisp(new Icon(Resources.EditConnector, new Size(y, y)));
            ButtonDefinition editConnectorCmdDef = controlDefinitions.AddButtonDefinition(
                Resources.IDS_CONTEXTUAL_Edit_Connector,
                CaModelerConstants.ContextualEditConnectorCommand,
                CommandTypesEnum.kNonShapeEditCmdType,
                CaAddInGlobals.ClientID,
                string.Empty,
                Resources.IDS_CONTEXTUAL_Edit_Connector_TOOLTOP,
                standard16,
                large32,
                ButtonDisplayEnum.kNoTextWithIcon);
            buttonDefinitions[CaModelerConstants.ContextualEditConnectorCommand] = editConnectorCmdDef;

            // The delete icon is shared in the same way with the delete reference point command.
            standard16 = PictureDispConverter.ToIPictureDisp(new Icon(Resources.DeleteConnector, new Size(x, x)));
            large32 = PictureDispConverter.ToIPictureDisp(new Icon(Resources.DeleteConnector, new Size(y, y)));
            ButtonDefinition deleteConnectorCmdDef = controlDefinitions.AddButtonDefinition(
                Resources.IDS_CONTEXTUAL_Delete_Connector,
                CaModelerConstants.ContextualDeleteConnectorCommand,
                CommandTypesEnum.kNonShapeEditCmdType,
                CaAddInGlobals.ClientID,
                string.Empty,
                Resources.IDS_CONTEXTUAL_Delete_Connector_TOOLTIP,
                standard16,
                large32,
                ButtonDisplayEnum.kNoTextWithIcon);
            buttonDefinitions[CaModelerConstants.ContextualDeleteConnectorCommand] = deleteConnectorCmdDef;

            // Type.Missing is passed for both images, so this suppress command is registered
            // without icons. standard16 and large32 keep the previous button's images until the
            // next button overwrites them.
            ButtonDefinition suppressConnectorCmdDef = controlDefinitions.AddButtonDefinition(
                Resources.IDS_CONTEXTUAL_Supress_Connector,
                CaModelerConstants.ContextualSuppressConnectorCommand,
                CommandTypesEnum.kNonShapeEditCmdType,
                CaAddInGlobals.ClientID,
                string.Empty,
                Resources.IDS_CONTEXTUAL_Supress_Connector_TOOLTIP,
                Type.Missing,
                Type.Missing,
                ButtonDisplayEnum.kNoTextWithIcon);
            buttonDefinitions[CaModelerConstants.ContextualSuppressConnectorCommand] = suppressConnectorCmdDef;

            // Reuses the resource from the add-connector command and converts it again at both
            // sizes.
            standard16 = PictureDispConverter.ToIPictureDisp(new Icon(Resources.ContentBuilderPlugin, new Size(x, x)));
            large32 = PictureDispConverter.ToIPictureDisp(new Icon(Resources.ContentBuilderPlugin, new Size(y, y)));
            ButtonDefinition addReferencePointCmdDef = controlDefinitions.AddButtonDefinition(
                Resources.IDS_CONTEXTUAL_Add_Reference_Point,
                CaModelerConstants.ContextualAddReferencePointCommand,
                CommandTypesEnum.kNonShapeEditCmdType,
                CaAddInGlobals.ClientID,
                string.Empty,
                Resources.IDS_CONTEXTUAL_Add_Reference_Point_TOOLTIP,
                standard16,
                large32,
                ButtonDisplayEnum.kNoTextWithIcon);
            buttonDefinitions[CaModelerConstants.ContextualAddReferencePointCommand] = addReferencePointCmdDef;

            // Reuses the edit icon from the edit-connector command.
            standard16 = PictureDispConverter.ToIPictureDisp(new Icon(Resources.EditConnector, new Size(x, x)));
            large32 = PictureDispConverter.ToIPictureDisp(new Icon(Resources.EditConnector, new Size(y, y)));
            ButtonDefinition editReferencePointCmdDef = controlDefinitions.AddButtonDefinition(
                Resources.IDS_CONTEXTUAL_Edit_Reference_Point,
                CaModelerConstants.ContextualEditReferencePointCommand,
                CommandTypesEnum.kNonShapeEditCmdType,
                CaAddInGlobals.ClientID,
                string.Empty,
                Resources.IDS_CONTEXTUAL_Edit_Reference_Point_TOOLTIP,
                standard16,
                large32,
                ButtonDisplayEnum.kNoTextWithIcon);
            buttonDefinitions[CaModelerConstants.ContextualEditReferencePointCommand] = editReferencePointCmdDef;

            // Reuses the delete icon from the delete-connector command.
            standard16 = PictureDispConverter.ToIPictureDisp(new Icon(Resources.DeleteConnector, new Size(x, x)));
            large32 = PictureDispConverter.ToIPictureDisp(new Icon(Resources.DeleteConnector, new Size(y, y)));
            ButtonDefinition deleteReferencePointCmdDef = controlDefinitions.AddButtonDefinition(
                Resources.IDS_CONTEXTUAL_Delete_Reference_Point,
                CaModelerConstants.ContextualDeleteReferencePointCommand,
                CommandTypesEnum.kNonShapeEditCmdType,
                CaAddInGlobals.ClientID,
                string.Empty,
                Resources.IDS_CONTEXTUAL_Delete_Reference_Point_TOOLTIP,
                standard16,
                large32,
                ButtonDisplayEnum.kNoTextWithIcon);
            buttonDefinitions[CaModelerConstants.ContextualDeleteReferencePointCommand] = deleteReferencePointCmdDef;
            
            // Like the connector suppress command, this one has no images and only the tooltip and
            // display name identify it.
            ButtonDefinition suppressReferencePointCmdDef = controlDefinitions.AddButtonDefinition(
                Resources.IDS_CONTEXTUAL_Supress_Reference_Point,
                CaModelerConstants.ContextualSuppressReferencePointCommand,
                CommandTypesEnum.kNonShapeEditCmdType,
                CaAddInGlobals.ClientID,
                string.Empty,
                Resources.IDS_CONTEXTUAL_Supress_Reference_Point_TOOLTIP,
                Type.Missing,
                Type.Missing,
                ButtonDisplayEnum.kNoTextWithIcon);
            buttonDefinitions[CaModelerConstants.ContextualSuppressReferencePointCommand] = suppressReferencePointCmdDef;
        }

        /// <summary>
        /// Looks up a registered button by internal name. An unknown key, or any key read before
        /// Initialize has run, yields null instead of the KeyNotFoundException a plain dictionary
        /// read would throw. A null key still throws from ContainsKey.
        /// </summary>
        public ButtonDefinition this[string key]
        {
            get
            {
                if (this.buttonDefinitions.ContainsKey(key))
                {
                    return this.buttonDefinitions[key];
                }
                return null;
            }
        }

        /// <summary>
        /// Finds or creates the add-in environment, then builds the interface for the current
        /// style. Initialize must run first: application is dereferenced at once, and the layout
        /// helpers read buttonDefinitions by key without checking.
        /// </summary>
        public void CreateUIElements()
        {
            UserInterfaceManager uiManager = application.UserInterfaceManager;
            Inventor.Environments environmentsCollection = uiManager.Environments;

            // Stays null unless an environment with the add-in's internal name already exists.
            Inventor.Environment caEnvironment = null;
            // Names are compared ordinally, so case matters: a name that differs only in letter
            // case is not treated as the same environment.
            foreach (Inventor.Environment env in environmentsCollection)
                if (string.Equals(env.InternalName, CaModelerConstants.EnvironmentName, StringComparison.Ordinal))
                {
                    caEnvironment = env;
                    break;
                }

            // Only a newly created environment gets its disabled command list filled. An
            // environment found by the search above keeps whatever list it already has, so changes
            // to the allow-list do not reach an existing environment through this method.
            if (caEnvironment == null)
            {
                int x = 16;
                // Icon sizes follow the same rule as in Initialize: 16 for small, and 32 or 24 for
                // large depending on the interface style.
                int y = (application.UserInterfaceManager.InterfaceStyle == InterfaceStyleEnum.kRibbonInterface) ? 32 : 24;
                IPictureDisp standard16 = PictureDispConverter.ToIPictureDisp(new Icon(Resources.ContentBuilderPlugin, new Size(x, x)));
                IPictureDisp large32 = PictureDispConverter.ToIPictureDisp(new Icon(Resources.ContentBuilderPlugin, new Size(y, y)));

                // The third argument wraps the client id in braces. The doubled braces in the
                // format string print literal braces, so an id X becomes {X}.
                caEnvironment = environmentsCollection.Add(
                    Resources.Infrastructure_Part_Shape_Modeler_Button,
                    CaModelerConstants.EnvironmentName,
                    string.Format("{{{0}}}", CaAddInGlobals.ClientID),
                    standard16,
                    large32);

                // The new environment's disabled list is filled below, after the environment
                // exists.
                DisabledCommandList disabledCommandList = caEnvironment.DisabledCommandList;

                ControlDefinitions cmdDefs = application.CommandManager.ControlDefinitions;

                // Walks the control definitions the host knows at this moment, including the
                // buttons Initialize registered. Any definition whose internal name fails the
                // allow-list check is disabled in the new environment, and commands defined after
                // this loop are not visited.
                foreach (ControlDefinition cmdDef in cmdDefs)
                {
                    // The first call here also builds both allow-list sets. Each later call only
                    // looks names up.
                    if (!IsCaEnvironmentTool(cmdDef.InternalName))
                        disabledCommandList.Add(cmdDef);
                }
            }

            // In ribbon style, the same tab and panel are built on both the part ribbon and the
            // assembly ribbon. The two calls differ only in which leading button each ribbon gets.
            if (uiManager.InterfaceStyle == InterfaceStyleEnum.kRibbonInterface)
                CreateOrUpdateRibbonInterface(caEnvironment, CaBrowserConstants.BMP_PART);

            if (uiManager.InterfaceStyle == InterfaceStyleEnum.kRibbonInterface)
                CreateOrUpdateRibbonInterface(caEnvironment, CaBrowserConstants.BMP_ASSEMBLY);

            // Classic style uses a single command bar instead of ribbons. A style that matches
            // neither test leaves the environment with no add-in controls.
            if (uiManager.InterfaceStyle == InterfaceStyleEnum.kClassicInterface)
                CreateClassicInterface(caEnvironment);
        }

        /// <summary>
        /// Adds the add-in tab and one panel to the named ribbon and fills the panel with buttons.
        /// The assembly ribbon starts with the assembly tool, and any other ribbon starts with the
        /// cover/grate tool, each followed by a separator. The pipe connector, assembly connector,
        /// reference point and export template buttons then follow in that order.
        /// </summary>
        private void CreateOrUpdateRibbonInterface(Inventor.Environment env, string baseRibbonName)
        {
            // The ribbon is chosen by name, so the constant passed in decides which built-in
            // ribbon receives the tab.
            Ribbon baseRibbon = application.UserInterfaceManager.Ribbons[baseRibbonName];

            // Add the add-in tab into the base ribbon
            RibbonTab caRibbonTab = baseRibbon.RibbonTabs.Add(
                Resources.Infrastructure_Part_Shape_Modeler,
                CaModelerConstants.RibbonTabName,
                CaAddInGlobals.ClientID, string.Empty, false, true);

            // The panel's display text is the same resource string as the tab's.
            RibbonPanel caRibbonPanel = caRibbonTab.RibbonPanels.Add(Resources.Infrastructure_Part_Shape_Modeler, CaModelerConstants.RibbonPanelName, CaAddInGlobals.ClientID, "", false);
            // This test and the one below are complementary, so each ribbon gets exactly one of
            // the two leading buttons and one separator.
            if (baseRibbonName == CaBrowserConstants.BMP_ASSEMBLY)
            {
                caRibbonPanel.CommandControls.AddButton(buttonDefinitions[CaModelerConstants.AssemblyToolCommand], true, true, "", false);
                caRibbonPanel.CommandControls.AddSeparator();
            }

            if (baseRibbonName != CaBrowserConstants.BMP_ASSEMBLY)
            {
                caRibbonPanel.CommandControls.AddButton(buttonDefinitions[CaModelerConstants.CoverGrateToolCommand], true, true, "", false);
                caRibbonPanel.CommandControls.AddSeparator();
            }
            // Common buttons for every ribbon, added after the leading button so they appear after
            // the separator. Each lookup indexes the dictionary directly, so a key that Initialize
            // did not register throws here.
            caRibbonPanel.CommandControls.AddButton(buttonDefinitions[CaModelerConstants.ConnectorPipeCommand], true, true, "", false);
            caRibbonPanel.CommandControls.AddButton(buttonDefinitions[CaModelerConstants.ConnectorAssemblyCommand], true, true, "", false);
            caRibbonPanel.CommandControls.AddButton(buttonDefinitions[CaModelerConstants.ReferencePointCommand], true, true, "", false);
            caRibbonPanel.CommandControls.AddButton(buttonDefinitions[CaModelerConstants.ExportTemplateCommand], true, true, "", false);
            // Hook the visible ribbon tabs of our environment
            if (env != null)
            {
                // Makes the add-in tab visible in the environment and sets it as the default tab.
                // Both ribbon calls pass the same environment, so the second call writes the same
                // values again.
                env.AdditionalVisibleRibbonTabs = new string[] { CaModelerConstants.RibbonTabName };
                env.DefaultRibbonTab = CaModelerConstants.RibbonTabName; // Let the "Shape Modeler" tab be default
            }
        }

        /// <summary>
        /// Builds one regular command bar with the add-in buttons and, when an environment is
        /// given, attaches it as that environment's default bar.
        /// </summary>
        private void CreateClassicInterface(Inventor.Environment env)
        {
            CommandBars commandBars = application.UserInterfaceManager.CommandBars;

            // The bar is registered under a fixed internal name and the add-in client id.
            CommandBar caCommandBar = commandBars.Add(
                Resources.Infrastructure_Part_Shape_Modeler,
                CaModelerConstants.CommandBarName,
                CommandBarTypeEnum.kRegularCommandBar,
                CaAddInGlobals.ClientID);
            // Unlike the ribbon layout, the classic bar carries both the assembly tool and the
            // cover/grate tool, followed by the same four common buttons, with no separators.
            caCommandBar.Controls.AddButton(buttonDefinitions[CaModelerConstants.AssemblyToolCommand]);
            caCommandBar.Controls.AddButton(buttonDefinitions[CaModelerConstants.CoverGrateToolCommand]);
            caCommandBar.Controls.AddButton(buttonDefinitions[CaModelerConstants.ConnectorPipeCommand]);
            caCommandBar.Controls.AddButton(buttonDefinitions[CaModelerConstants.ConnectorAssemblyCommand]);
            caCommandBar.Controls.AddButton(buttonDefinitions[CaModelerConstants.ReferencePointCommand]);
            caCommandBar.Controls.AddButton(buttonDefinitions[CaModelerConstants.ExportTemplateCommand]);

            // Hook the visible command bars of our environment
            if (env != null)
            {
                // Adds the bar to the environment's panel bar list and makes it the bar shown by
                // default.
                env.PanelBar.CommandBarList.Add(caCommandBar);
                env.PanelBar.DefaultCommandBar = caCommandBar;
            }
        }

        /// <summary>
        /// Decides whether a host command stays enabled in the add-in environment. The first call
        /// fills both sets. Each call then tries an exact lookup and, if that fails, checks whether
        /// the name starts with any stored prefix. For example, AppFileOpenCmd matches exactly, a
        /// name beginning with OpenDocWindow matches by prefix, and a name in neither set returns
        /// false, which makes CreateUIElements disable that command.
        /// </summary>
        private bool IsCaEnvironmentTool(string cmdInteralName)
        {
            // Both sets are created only in this branch, so caEnvironmentToolsPre is null until
            // the first call. The prefix loop below depends on this branch having run once, which
            // the null test on caEnvironmentTools guarantees.
            if (caEnvironmentTools == null)
            {
                // The command list is from Autodesk as they may not know the internal names. 
                // Generate the list with the Activate Command Utility add-in. 
                // Use the AA_ActivateCommandUtility.bas macro to display name/internal name 
                // list to the Immediate pane. Then Edit/Find for the names to narrow the list.
                caEnvironmentTools = new HashSet<string>();

                // Holds entries that are matched by prefix rather than by whole name.
                caEnvironmentToolsPre = new HashSet<string>();

                // Updated on 2018-02-01 for Inventor 2018

                // Autodesk Inventor Retained
                caEnvironmentTools.Add("AppFileNewCmd");
                // Entries are internal names and are matched with case sensitivity. A name that is
                // misspelled, or that the host does not use, simply never matches, and the command
                // with the real name is disabled.
                caEnvironmentTools.Add("AppFileOpenCmd");
                caEnvironmentTools.Add("AppFileCloseCmd");
                caEnvironmentTools.Add("AppFileSaveCmd");

                caEnvironmentTools.Add("AppFileSaveAsCmd");
                caEnvironmentTools.Add("AppFileSaveCopyAsCmd");
                caEnvironmentTools.Add("AppSaveAllCmd");
                caEnvironmentTools.Add("AppCloseAllCmd");

                caEnvironmentTools.Add("AppFilePublishCmd");

                caEnvironmentTools.Add("AppFileExportCADFormatCmd");
                caEnvironmentTools.Add("AppExportDwgCmd");

                caEnvironmentTools.Add("AppProjectsCmd");

                caEnvironmentTools.Add("AppGettingStartedCmd");

                caEnvironmentTools.Add("AppFilePrintSetupCmd");
                caEnvironmentTools.Add("AppFilePrintPreviewCmd");
                caEnvironmentTools.Add("AppFilePrintCmd");

                caEnvironmentTools.Add("AppFileSendTo3DPrintServiceCmd");
                caEnvironmentTools.Add("AppFile3DPrintPreviewCmd");
                caEnvironmentTools.Add("AppSendEmailCmd");

                caEnvironmentTools.Add("AppiPropertiesWrapperCmd");

                caEnvironmentTools.Add("AppDesignAssistantCmd");

                
                caEnvironmentTools.Add("PartiFeatureChangeIconCmd");

                caEnvironmentTools.Add("AppExitCmd");

                caEnvironmentTools.Add("PartiPropertiesCmd");

                caEnvironmentTools.Add("AssemblyiPropertiesCmd");

                // This entry goes into the prefix set, so every command whose name begins with
                // this text is kept, not just one exact name.
                caEnvironmentToolsPre.Add("FWxRecentFileCmd");
                
                // Edit Menu
                caEnvironmentTools.Add("AppUndoCmd");
                caEnvironmentTools.Add("AppRedoCmd");


                caEnvironmentTools.Add("AppCutCmd");
                caEnvironmentTools.Add("AppCopyCmd");
                caEnvironmentTools.Add("AppPasteCmd");
                caEnvironmentTools.Add("UnknownFWxEditClearCmd");

                caEnvironmentTools.Add("AppSelectAllCmd");

                // View Menu
                caEnvironmentTools.Add("AppPreviousViewCmd");
                caEnvironmentTools.Add("AppNextViewCmd");
                caEnvironmentTools.Add("AppRotateViewCmd");
                caEnvironmentTools.Add("AppPanViewCmd");
                caEnvironmentTools.Add("AppZoomCmd");
                caEnvironmentTools.Add("AppZoomWindowCmd");
                caEnvironmentTools.Add("AppZoomSelectCmd");
                caEnvironmentTools.Add("AppLookAtCmd");
                caEnvironmentTools.Add("AppZoomAllCmd");
                caEnvironmentTools.Add("AppIsometricViewCmd");

                
                caEnvironmentTools.Add("AssemblyDegreesOfFreedomCmd");



                caEnvironmentTools.Add("AppCenterOfGravityCmd");

                caEnvironmentTools.Add("AppiMateGlyphVisibilityCmd");
                caEnvironmentTools.Add("AppAllWorkfeaturesCmd");

                caEnvironmentTools.Add("AppOriginPlanesVisibilityCmd");
                caEnvironmentTools.Add("AppOriginAxesVisibilityCmd");
                caEnvironmentTools.Add("AppOriginPointsVisibilityCmd");
                caEnvironmentTools.Add("AppUserWorkPlanesVisibilityCmd");
                caEnvironmentTools.Add("AppUserWorkAxesVisibilityCmd");
                caEnvironmentTools.Add("AppUserWorkPointsVisibilityCmd");
                caEnvironmentTools.Add("AppSketchesVisibilityCmd");
                caEnvironmentTools.Add("App3DSketchesVisibilityCmd");

                caEnvironmentTools.Add("WeldmentGlobalVisibilityCmd");
                caEnvironmentTools.Add("WeldmentSymbolsCmd");

                
                caEnvironmentTools.Add("FWxToolbarVisibility1");
                
                caEnvironmentTools.Add("FWxToolbarVisibility2");
               
                caEnvironmentTools.Add("FWxToolbarVisibility3");
                
                // Window - dynamic list (i.e open documents)
                caEnvironmentTools.Add("AppHorizontalWindowsCmd");
                caEnvironmentTools.Add("AppVerticalWindowsCmd");

                
                // Check Geometry
                caEnvironmentTools.Add("AppAnalyzeFacesCmd");

                
                caEnvironmentTools.Add("AppVisualStyleSplit");
                caEnvironmentTools.Add("AppRealisticShadingDisplayCmd");
                caEnvironmentTools.Add("AppShadedDisplayPopUpCmd");
                caEnvironmentTools.Add("AppShadedWithEdgesDisplayCmd");
                caEnvironmentTools.Add("AppHiddenEdgeDisplayCmd");
                caEnvironmentTools.Add("AppWireframeDisplayCmd");
                caEnvironmentTools.Add("AppWireframeWithHiddenEdgesDisplayCmd");
                caEnvironmentTools.Add("AppWireframeNoHiddenEdgesDisplayCmd");
                caEnvironmentTools.Add("AppMonochromeDisplayCmd");
                caEnvironmentTools.Add("AppWatercolorDisplayCmd");
                caEnvironmentTools.Add("AppIllustrationDisplayCmd");
                caEnvironmentTools.Add("INV_View_NoGroundShadow_Cmd");
                caEnvironmentTools.Add("AppAllShadowCmd");
                caEnvironmentTools.Add("AppGroundShadowCmd");
                caEnvironmentTools.Add("AppObjectShadowCmd");
                caEnvironmentTools.Add("AppAmbientShadowCmd");
                caEnvironmentTools.Add("EditLightingStylesCmd");
                caEnvironmentTools.Add("INV_View_NoGroundReflections_Cmd");
                caEnvironmentTools.Add("AppGroundReflectionsToggleCmd");
                caEnvironmentTools.Add("AppGroundPlaneSettingCmd");
                caEnvironmentTools.Add("AppLightingStyleCmd");

                
                caEnvironmentTools.Add("AppCameraSplit");
                caEnvironmentTools.Add("AppOrthographicCameraCmd");
                caEnvironmentTools.Add("AppPerspectiveCameraCmd");


                
                caEnvironmentTools.Add("INV_View_GroundPlaneOff_Cmd");
                caEnvironmentTools.Add("AppGroundPlaneToggleCmd");
                // This name was already added a few entries above. HashSet.Add ignores a value it
                // already holds, so repeating an entry has no effect and throws nothing.
                caEnvironmentTools.Add("AppGroundPlaneSettingCmd");

                
                caEnvironmentTools.Add("SketchSliceGraphicsCmd");

                caEnvironmentTools.Add("AssemblySectionViewSplit");
                caEnvironmentTools.Add("AssemblyQuarterSectionViewCmd");
                caEnvironmentTools.Add("AssemblyHalfSectionViewCmd");
                caEnvironmentTools.Add("AssemblyThreeQuarterSectionViewCmd");
                caEnvironmentTools.Add("AssemblyEndSectionViewCmd");

                caEnvironmentTools.Add("AppRenderStyleComboCmd");
                caEnvironmentTools.Add("AppUseRapidRTToggleCmd");

                caEnvironmentTools.Add("EditColorPropertiesCmd");

                
                caEnvironmentTools.Add("EditMassPropertiesCmd");



                caEnvironmentTools.Add("EditMaterialStylesCmd");


                caEnvironmentTools.Add("PartTriadOKCmd");

                caEnvironmentTools.Add("PartTriadCancelCmd");

                caEnvironmentTools.Add("qtrSection");
                caEnvironmentTools.Add("flipSectionDir");
                caEnvironmentTools.Add("threeQtrSection");
                caEnvironmentTools.Add("sectionPlane1");
                caEnvironmentTools.Add("sectionPlane2");
                caEnvironmentTools.Add("sectionScrollStepSize");
                caEnvironmentTools.Add("sectionDone");
                caEnvironmentTools.Add("sectionContinue");

                caEnvironmentTools.Add("AppViewCubeCmd");
                caEnvironmentTools.Add("AppNavigationBarCmd");
                caEnvironmentTools.Add("AppBrowserVisibilityCmd");
                caEnvironmentTools.Add("AppViewStatusBarCmd");
                caEnvironmentTools.Add("AppViewDoctabCmd");
                caEnvironmentTools.Add("AppViewMarkingMenuCmd");
                // This entry is matched as one whole string, braces and dots included, like every
                // other exact entry.
                caEnvironmentTools.Add("{3bdd8d79-2179-4b11-8a5a-257b1c0263ac}.ilogic.treeeditor");

                caEnvironmentTools.Add("MaterialCmd");
                
                caEnvironmentTools.Add("AppearanceCmd");
                caEnvironmentTools.Add("ClearOverridesCmd");
                caEnvironmentTools.Add("AdjustAppearanceCmd");

                

                caEnvironmentTools.Add("AppMaterialStyleComboCmd");

                

                caEnvironmentTools.Add("AppInsertImageWrapperCmd");

                

                caEnvironmentTools.Add("AppDefaultStandardsCmd");
                caEnvironmentTools.Add("EditStylesCmd");
                caEnvironmentTools.Add("UpdateStylesCmd");
                caEnvironmentTools.Add("SaveStylesCmd");

                caEnvironmentTools.Add("PurgeStylesCmd");


                
                caEnvironmentTools.Add("AppMeasureDistanceCmd");
                caEnvironmentTools.Add("AppMeasureAngleCmd");
                caEnvironmentTools.Add("AppMeasureLoopCmd");
                caEnvironmentTools.Add("AppMeasureAreaCmd");
                caEnvironmentTools.Add("AppUpdateMassPropertiesCmd");

                caEnvironmentTools.Add("AppRebuildAllWrapperCmd");
                caEnvironmentTools.Add("AppAddInManagerCmd");
                caEnvironmentTools.Add("AppDocumentSettingsCmd");
                caEnvironmentTools.Add("AppApplicationOptionsCmd");
                caEnvironmentTools.Add("AppCustomizeCmd");
                caEnvironmentTools.Add("AppMacrosCmd");
                caEnvironmentTools.Add("AppVBAEditorCmd");

                caEnvironmentTools.Add("AppCollaborationDirectoryCmd");
                caEnvironmentTools.Add("AppCollaborationWhiteboardCmd");
                caEnvironmentTools.Add("AppCollaborationHangUpCmd");
                caEnvironmentTools.Add("AppCollaborationAddParticipantCmd");

                caEnvironmentTools.Add("AppCollaborationParticipantsCmd");
                caEnvironmentTools.Add("AppCollaborationRemoveParticipantCmd");
                caEnvironmentTools.Add("AppCollaborationAddParticipantCmd");
                caEnvironmentTools.Add("AppCollaborationChatCmd");

                
                caEnvironmentTools.Add("AppTeamWebCmd");
                
                caEnvironmentTools.Add("AppAccessStreamlineCmd");

                caEnvironmentTools.Add("AppParametersCmd");
                caEnvironmentTools.Add("PartUpdateCmd");
                caEnvironmentTools.Add("AppUpdateCmd");
                caEnvironmentTools.Add("AppLocalUpdateCmd");
                caEnvironmentTools.Add("AppGlobalUpdateWrapperCmd");

                caEnvironmentTools.Add("AppFreeRotateViewCmd");
                caEnvironmentTools.Add("AppConstrainedRotateViewCmd");

                caEnvironmentTools.Add("AppViewCubeHomeCmd");
                caEnvironmentTools.Add("AppViewCubeOrthographicCmd");
                caEnvironmentTools.Add("AppViewCubePerspectiveCmd");
                caEnvironmentTools.Add("AppViewCubePerspectiveOrthoCmd");
                caEnvironmentTools.Add("AppViewCubeViewLockCurrentSelectionCmd");
                caEnvironmentTools.Add("AppViewCubeViewHomeCmd");
                caEnvironmentTools.Add("AppViewCubeViewHomeFixedCmd");
                caEnvironmentTools.Add("AppViewCubeViewHomeFloatingCmd");
                caEnvironmentTools.Add("AppViewCubeViewFrontCmd");
                caEnvironmentTools.Add("AppViewCubeViewTopCmd");
                caEnvironmentTools.Add("AppViewCubeViewResetToFrontCmd");
                caEnvironmentTools.Add("AppViewCubeViewResetToTopCmd");
                caEnvironmentTools.Add("AppViewCubePropertiesCmd");

                


                caEnvironmentTools.Add("AppSteeringWheelCmd");
                caEnvironmentTools.Add("AppSteeringWheelMiniObjectCmd");
                caEnvironmentTools.Add("AppSteeringWheelMiniBuildingCmd");
                caEnvironmentTools.Add("AppSteeringWheelMiniNavCmd");
                caEnvironmentTools.Add("AppSteeringWheelFullNavCmd");
                caEnvironmentTools.Add("AppSteeringWheelBasicObjectCmd");
                caEnvironmentTools.Add("AppSteeringWheelBasicBuildingCmd");
                caEnvironmentTools.Add("AppSteeringWheelHomeCmd");
                caEnvironmentTools.Add("AppSteeringWheelFitWindowCmd");
                caEnvironmentTools.Add("AppSteeringWheelOrgCenterCmd");
                caEnvironmentTools.Add("AppSteeringWheelOptionsCmd");
                caEnvironmentTools.Add("AppSteeringWheelCloseCmd");
                
                caEnvironmentTools.Add("FWxSubtypeCmd1");

                // Two more prefix entries sit among the exact ones here. Position in the code does
                // not matter because each set is unordered.
                caEnvironmentToolsPre.Add("FWxParallelEnvCmd");
                caEnvironmentTools.Add("AppNewWindowCmd");
                caEnvironmentTools.Add("AppCascadeWindowsCmd");
                caEnvironmentTools.Add("AppArrangeAllWindowsCmd");
                caEnvironmentToolsPre.Add("OpenDocWindow");
                caEnvironmentTools.Add("FWxInventorHomeCmd");
                caEnvironmentTools.Add("AppAccessStreamlineCmd");
                caEnvironmentTools.Add("AppTeamWebCmd");
                caEnvironmentTools.Add("AppMenuHelpTopicsCmd");
                caEnvironmentTools.Add("AppWhatsNewCmd");
                caEnvironmentTools.Add("AppTutorialsCmd");
                caEnvironmentTools.Add("AppHelpForAutoCADUsersCmd");
                caEnvironmentTools.Add("AppSubscriptionELearningCatalogCmd");
                caEnvironmentTools.Add("AppSubscriptionCreateSupportCmd");
                caEnvironmentTools.Add("AppSubscriptionViewSupportCmd");
                caEnvironmentTools.Add("AppSubscriptionEditProfileCmd");
                caEnvironmentTools.Add("AppProgrammingHelpCmd");
                
                caEnvironmentTools.Add("AppAutodeskOnlineCmd");
                caEnvironmentTools.Add("AppGraphicsDriversHelpCmd");

                caEnvironmentTools.Add("AppAboutInventorCmd");
                
                caEnvironmentTools.Add("PartNewSketchCmd");
                caEnvironmentTools.Add("SketchEditSketchCtxCmd");
                caEnvironmentTools.Add("AppSketch2DWrapperCmd");


                // Several names from here on repeat earlier entries. As with every HashSet.Add, a
                // repeat leaves the set unchanged.
                caEnvironmentTools.Add("AppOrthographicCameraCmd");
                caEnvironmentTools.Add("AppPerspectiveCameraCmd");
                caEnvironmentTools.Add("AppComponentOpacityOnCmd");
                caEnvironmentTools.Add("AppComponentOpacityOffCmd");
                caEnvironmentTools.Add("AppShadedDisplayPopUpCmd");
                caEnvironmentTools.Add("AppHiddenEdgeDisplayCmd");
                caEnvironmentTools.Add("AppWireframeDisplayCmd");
                caEnvironmentTools.Add("AppNoGroundShadowCmd");
                caEnvironmentTools.Add("AppGroundShadowCmd");
                caEnvironmentTools.Add("AppXRayGroundShadowCmd");

                
                // The following tools will appear the first time the user entered the environment. Make sure then get added here.

                SoftwareVersion s = application.SoftwareVersion;
                bool isOlderThanVR2018 = false;
                if (isOlderThanVR2018)
                {
                    caEnvironmentTools.Add("NewFileTemplate1");
                    caEnvironmentTools.Add("NewFileTemplate3");
                }
                else
                {
                    caEnvironmentTools.Add("NewFileTemplate1");
                    caEnvironmentTools.Add("NewFileTemplate2");
                    caEnvironmentTools.Add("NewFileTemplate5");
                    caEnvironmentTools.Add("NewFileTemplate4");
                }

                
                caEnvironmentTools.Add("AppDynamicDropDownCmd");

                // Unique Commands added to fix unique command crash problem

                caEnvironmentTools.Add("AppReturnBaseEnv");

                caEnvironmentTools.Add("UnknownUCxFinishActiveCommand");
                caEnvironmentTools.Add("AppCommonViewCtxCmd");

                caEnvironmentTools.Add("AppBrowserExpandChildrenCmd");
                caEnvironmentTools.Add("AppBrowserCollapseChildrenCmd");
                caEnvironmentTools.Add("AppBrowserExpandAllCmd");
                caEnvironmentTools.Add("AppBrowserCollapseAllCmd");

                caEnvironmentTools.Add("AppHowToCmd");

                caEnvironmentTools.Add("DimensionDisplayValue");
                caEnvironmentTools.Add("DimensionDisplayName");
                caEnvironmentTools.Add("DimensionDisplayTolerance");
                caEnvironmentTools.Add("DimensionDisplayEqn");
                caEnvironmentTools.Add("DimensionDisplayPrecise");

                // Assembly commands are in the same set as the part commands, so one allow-list
                // serves the environment whichever ribbon it is reached from.
                caEnvironmentTools.Add("AssemblyFinishEditCmd");
                caEnvironmentTools.Add("AssemblyNewLODRepCommand");
                caEnvironmentTools.Add("ActivateLODRepCtxCmd");
                caEnvironmentTools.Add("AssemblyCopyLODRepCommand");
                caEnvironmentTools.Add("AssemblyCopyLODRepToViewRepCommand");
                
                caEnvironmentTools.Add("AssemblyNewSubstituteDeriveRepCommand");
                caEnvironmentTools.Add("AssemblyNewSubstituteSelectRepCommand");
                caEnvironmentTools.Add("AppDeleteCmd");
                caEnvironmentTools.Add("AssemblyActivateDesignViewCmd");
                caEnvironmentTools.Add("AssemblyCopyDesignViewCmd");
                caEnvironmentTools.Add("AssemblyCopyDVToLODRepCommand");
                caEnvironmentTools.Add("AssemblyLockDesignViewCmd");
                caEnvironmentTools.Add("AssemblyAllVisibleDesignViewCmd");
                caEnvironmentTools.Add("AssemblyAllInvisibleDesignViewCmd");
                caEnvironmentTools.Add("AssemblyRemoveColorsDesignViewCmd");
                caEnvironmentTools.Add("AssemblyCreateDesignViewCmd");
                caEnvironmentTools.Add("AssemblyDesignViewsCmd");

                
                caEnvironmentTools.Add("AssemblyCompSuppressionCtxCmd");
                caEnvironmentTools.Add("AppSelectOtherCmd");
                caEnvironmentTools.Add("EditUCSCtxCmd");
                caEnvironmentTools.Add("PartVisibilityCtxCmd");
                caEnvironmentTools.Add("AssemblyVisibilityCtxCmd");
                caEnvironmentTools.Add("PartComputeiPartRowCtxCmd");
                caEnvironmentTools.Add("DeselToggleTreeListCtxCmd");
                caEnvironmentTools.Add("AssemblyOpenComponentCmd");
                caEnvironmentTools.Add("AppCustomizeUserCommandsCmd");
                caEnvironmentTools.Add("AppRibbonCustomizeCmd");

                caEnvironmentTools.Add("UnknownUCxDeleteParamCmd");
                caEnvironmentTools.Add("UnknownUCxMakeMultiValueCmd");
                caEnvironmentTools.Add("UnknownUCxEditMultiValueCmd");

                caEnvironmentTools.Add("AssemblyComponentSelectionPriorityCmd");
                caEnvironmentTools.Add("AppComponentPriorityWrapperCmd");

                // Every name in the shared command list from CaAddInModelerGlobals.CaEnvironment
                // is merged into the exact set. This runs only while the sets are built, so names
                // added to that list afterwards are not picked up.
                List<string> toolsFromAddIn = CaAddInModelerGlobals.CaEnvironment.CommandList;
                foreach (string aCmd in toolsFromAddIn)
                {
                    caEnvironmentTools.Add(aCmd);
                }
                
                // Entries added after the merge go into the same exact set; their order relative
                // to the merged names does not matter.
                caEnvironmentTools.Add("PartUCSCmd");

                if (isOlderThanVR2018)
                {
                    caEnvironmentTools.Add("AssemblyNewSubstituteShrinkwrapRepCommand");
                }

                caEnvironmentTools.Add("AppCGUCS_CreateCmd");
                caEnvironmentTools.Add("AppCGUCS_RestartCmd");
                caEnvironmentTools.Add("AppCGUCS_DoneCmd");
                caEnvironmentTools.Add("AppCGUCS_BackCmd");
                caEnvironmentTools.Add("PartShowDimensionsCtxCmd");
                caEnvironmentTools.Add("AssemblyShowAssemblyFeatureDimsCtxCmd");
                caEnvironmentTools.Add("SuiteApps.Workflows");
                caEnvironmentTools.Add("SuiteApps.Workflows.WorkflowMgr");
            }
            // The exact lookup runs first. HashSet<string> created without a comparer compares
            // ordinally and with case sensitivity, so AppUndoCmd matches but appundocmd does not.
            var result = (caEnvironmentTools.Contains(cmdInteralName));

            // Prefix matching runs only when the exact lookup fails, and it stops at the first
            // prefix that fits.
            if (!result)
            {
                    foreach (string aPre in caEnvironmentToolsPre)
                    {
                        // StartsWith(string) without a comparison argument uses the current
                        // culture. Example: with the prefix FWxRecentFileCmd, a name
                        // FWxRecentFileCmd1 returns true here.
                        result = cmdInteralName.StartsWith(aPre);
                        if (result)
                        {
                            break;
                        }
                    }
            }
            // True when either check matched. False tells CreateUIElements to put the command on
            // the new environment's disabled list.
            return result;
        }
    }
}
