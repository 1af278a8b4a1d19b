/*
 * Keeps one shared instance that tracks the add-in environment for the active Inventor document:
 * its command table, and a UI manager and model view for each document. InitializeEnv builds the
 * command table, which EnableCommands, CommandList and GetCommandHandlingSelection then read.
 * OnEnterEnvironment and SyncEnvironment create the per-document UI manager and model view in two
 * document-keyed dictionaries, and OnLeaveEnvironment or SyncEnvironment dispose and remove them.
 * Entering also saves the view's display mode and camera, and leaving puts them back. The
 * connector, browser and graphics methods look up the document's UI manager and forward to it,
 * returning or doing nothing when the document has none.
 */
using System;
using System.Collections.Generic;
using Inventor;
using AdiCtInventorCommon.Data;
using UtilitiesPartModeler.Common;
using UtilitiesPartModeler.Data;
using UtilitiesPartModeler.Processor;
using UtilitiesPartModeler.Processor.Command;
using UtilitiesPartModeler.UI;
using AdiCtStorageHelpers;

namespace UtilitiesPartModeler
{
    public class CaEnvironment
    {
        /// <summary>
        /// Stays null until the first read of Instance; instanceLock guards its creation.
        /// </summary>
        static CaEnvironment instance = null;
        static object instanceLock = new object();

        /// <summary>
        /// Holds one UI manager per document. An entry is added on a full enter or a sync into this
        /// environment, and removed on a full leave or any sync.
        /// </summary>
        private Dictionary<Inventor.Document, CaDocumentUIManager> docUIMgrDic;

        /// <summary>
        /// Holds one model view per document, added and removed at the same points as the UI
        /// manager entries.
        /// </summary>
        private Dictionary<Inventor.Document, CaModelView> modelViews;

        private bool isInEnvironment;
        /// <summary>
        /// Set from the active document on enter and on sync, and cleared at the end of
        /// OnLeaveEnvironment. OnRefreshDocumentUI falls back to it when given null.
        /// </summary>
        private Document currentDoc;
        /// <summary>
        /// Maps each command name to its command. It stays null until InitializeEnv runs, and
        /// DeInitializeEnv empties it without setting it back to null.
        /// </summary>
        private Dictionary<string, CaCommand> commands;

        /// <summary>
        /// Display mode saved on a full enter. It is written back on leave only when a camera
        /// snapshot exists.
        /// </summary>
        DisplayModeEnum m_saveDisplayModeEnum = DisplayModeEnum.kShadedWithHiddenEdgesRendering;
        /// <summary>
        /// A non-null eye marks that a camera snapshot is waiting to be restored. Leave clears it
        /// after restoring, so a second leave changes nothing.
        /// </summary>
        private Inventor.Point m_saveCameraEye = null;
        private Inventor.Point m_saveCameraTarget = null;
        private Inventor.UnitVector m_saveUpVector = null;
        private CaAutoCompleteManager m_AutoCompleteManager;

        /// <summary>
        /// Makes UpdateConnections run only on the first full enter over the singleton's lifetime,
        /// not on each later enter.
        /// </summary>
        bool m_firstCall = true;

        private CaEnvironment()
        {
            docUIMgrDic = new Dictionary<Inventor.Document, CaDocumentUIManager>();
            modelViews = new Dictionary<Inventor.Document, CaModelView>();
        }

        /// <summary>
        /// Copies the command names into a new list, so callers can't change the table. It needs
        /// InitializeEnv to have run first, because commands is null until then.
        /// </summary>
        public List<string> CommandList
        {
            get
            {
                List<string> commandnames = new List<string>();

                foreach (string cmdname in commands.Keys)
                {
                    commandnames.Add(cmdname);
                }

                return commandnames;
            }
        }

        public static CaEnvironment Instance
        {
            get
            {
                // Double-checked locking: the outer test skips the lock once the instance exists.
                // The inner test stops a second thread that passed the outer test from creating a
                // second instance.
                if (instance == null)
                {
                    lock (instanceLock)  // ThreadSafe
                    {
                        if (instance == null)  // Double-Check
                        {

                            instance = new CaEnvironment();
                        }
                    }
                }
                return instance;
            }
        }

        public void InitializeEnv()
        {
            // Each call builds a new table and replaces any table from an earlier call.
            commands = new Dictionary<string, CaCommand>();

            List<CaCommand> cmds = new List<CaCommand>();
            cmds.Add(new CaAssemblyToolCommand(AdiCtInventorCommon.Globals.CaAddInGlobals.Application));
            cmds.Add(new CaCoverGrateToolCommand(AdiCtInventorCommon.Globals.CaAddInGlobals.Application));
            cmds.Add(new CaAddConnectorCommand(AdiCtInventorCommon.Globals.CaAddInGlobals.Application));
            cmds.Add(new CaDeleteConnectorCommand(AdiCtInventorCommon.Globals.CaAddInGlobals.Application));
            cmds.Add(new CaEditConnectorCommand(AdiCtInventorCommon.Globals.CaAddInGlobals.Application));
            cmds.Add(new CaSuppressConnectorCommand(AdiCtInventorCommon.Globals.CaAddInGlobals.Application));
            cmds.Add(new CaPipeConnectorCommand(AdiCtInventorCommon.Globals.CaAddInGlobals.Application));
            cmds.Add(new CaAssemblyConnectorCommand(AdiCtInventorCommon.Globals.CaAddInGlobals.Application));

            cmds.Add(new CaReferencePointCommand(AdiCtInventorCommon.Globals.CaAddInGlobals.Application));
            cmds.Add(new CaExportTemplateCommand(AdiCtInventorCommon.Globals.CaAddInGlobals.Application));
            cmds.Add(new CaAddReferencePointCommand(AdiCtInventorCommon.Globals.CaAddInGlobals.Application));
            cmds.Add(new CaDeleteReferencePointCommand(AdiCtInventorCommon.Globals.CaAddInGlobals.Application));
            cmds.Add(new CaEditReferencePointCommand(AdiCtInventorCommon.Globals.CaAddInGlobals.Application));
            cmds.Add(new CaSuppressReferencePointCommand(AdiCtInventorCommon.Globals.CaAddInGlobals.Application));

            // When two commands share a CommandName, the first one added is kept and the later
            // ones are skipped, so Add never throws on a duplicate key.
            foreach (CaCommand cmd in cmds)
            {
                if (!commands.ContainsKey(cmd.CommandName))
                {
                    commands.Add(cmd.CommandName, cmd);
                }
            }
        }

        public void DeInitializeEnv()
        {
            // Does nothing if InitializeEnv never ran.
            commands?.Clear();
        }     

        public bool IsInEnvironment
        {
            get { return isInEnvironment; }
        }

        /// <summary>
        /// Sets the button of every registered command to the same enabled state.
        /// </summary>
        private void EnableCommands(bool bEnabled)
        {            
            foreach (CaCommand cmd in commands.Values)
            {
                cmd.ButtonDefinition.Enabled = bEnabled;
            }
        }

        /// <summary>
        /// When bFromSuspendResume is true, only the active document and the command buttons are
        /// updated. The existing UI manager, model view, camera snapshot and autocomplete manager
        /// are kept as they are.
        /// </summary>
        public void OnEnterEnvironment(bool bFromSuspendResume)
        {
            isInEnvironment = true;

            currentDoc = AdiCtInventorCommon.Globals.CaAddInGlobals.Application.ActiveDocument;
            AdiCtInventorCommon.Globals.CaAddInGlobals.ActiveDocument = AdiCtInventorCommon.Globals.CaAddInGlobals.Application.ActiveDocument;

            EnableCommands(true);

            if (!bFromSuspendResume)
            {
                CaDocument data = CaDocumentManager.Instance[currentDoc];
                // The UI manager below is started at one past the highest existing connector
                // graphics id. For example, when the highest id is 7 it starts at 8.
                CaConnectorManager connectorMgr = data.ConnectorManager;
                
                // Create UI Manager. 
                CaDocumentUIManager uiMgr = new CaDocumentUIManager(currentDoc, connectorMgr.GetMaxConnectorGraphicsId() + 1);

                // A full enter uses InitializeUI, while SyncEnvironment uses RefreshUICache on a
                // manager built the same way.
                uiMgr.InitializeUI(connectorMgr);

                docUIMgrDic[currentDoc] = uiMgr;

                CaModelView modelView = new CaModelView(currentDoc);
                modelViews[currentDoc] = modelView;

                // Shows this add-in's browser pane and hides all others.
                this.OnResetBrowser(true);

                // Save init camera setting
                View currentView = AdiCtInventorCommon.Globals.CaAddInGlobals.Application.ActiveView;
                // The display mode and camera are saved before AdjustCamera changes the view, so
                // OnLeaveEnvironment can return to the user's original view.
                m_saveDisplayModeEnum = currentView.DisplayMode;

                Camera cam = currentView.Camera;
                m_saveCameraEye = cam.Eye;
                m_saveCameraTarget = cam.Target;
                m_saveUpVector = cam.UpVector;

                UtilitiesPartModeler.Common.CaUtils.AdjustCamera();

                // A new autocomplete manager is made on each full enter and disposed on a full
                // leave.
                m_AutoCompleteManager = new CaAutoCompleteManager();

                if (m_firstCall)
                {
                    UpdateConnections(currentDoc);
                    
                    m_firstCall = false;
                }

            }
        }


        public CaAutoCompleteManager AutoCompleteMngr
        {
            get { return m_AutoCompleteManager; }
            set { m_AutoCompleteManager = value; }
        }

        /// <summary>
        /// A suspend leave only disables the commands and drops the document's data. A full leave
        /// also disposes the UI manager and model view, resets the browser, restores the camera and
        /// disposes the autocomplete manager.
        /// </summary>
        public void OnLeaveEnvironment(bool bFromSuspendResume)
        {
            // deactivate our environment
            EnableCommands(false);

            if (!bFromSuspendResume)
            {
                // A document may have no UI manager here, for example after a sync out of this
                // environment removed it.
                if (docUIMgrDic.ContainsKey(currentDoc))
                {
                    // Cleanup graphics/browser nodes for the ui
                    CaDocumentUIManager uiMgr = docUIMgrDic[currentDoc];
                    // DeInitializeUI runs before Dispose to remove the browser and graphics nodes.
                    // SyncEnvironment only calls Dispose.
                    uiMgr.DeInitializeUI();
                    uiMgr.Dispose();

                    docUIMgrDic.Remove(currentDoc);
                }

                if (modelViews.ContainsKey(currentDoc))
                {
                    CaModelView modelview = modelViews[currentDoc];
                    modelview.Dispose();

                    modelViews.Remove(currentDoc);
                }

                // Shows the other panes again, hides this add-in's pane and activates "PmDefault"
                // if it is found.
                this.OnResetBrowser(false);

                // Restore init camera setting
                if (m_saveCameraEye != null)
                {
                    // The saved display mode and camera values are applied to the current view,
                    // and each saved field is cleared once it is used.
                    View currentView = AdiCtInventorCommon.Globals.CaAddInGlobals.Application.ActiveView;

                    currentView.DisplayMode = m_saveDisplayModeEnum;

                    Camera cam = currentView.Camera;
                    cam.Eye = m_saveCameraEye;
                    m_saveCameraEye = null;
                    cam.Target = m_saveCameraTarget;
                    m_saveCameraTarget = null;
                    cam.UpVector = m_saveUpVector;
                    m_saveUpVector = null;
                    // Fit is called after the saved eye, target and up vector are set, and Apply
                    // then pushes the camera to the view.
                    cam.Fit();
                    cam.Apply();
                }

                // Relies on a full enter having created the manager beforehand.
                m_AutoCompleteManager.Dispose();
            }

            // Runs on both the suspend and the full path, so the document's entry in the document
            // manager is dropped either way.
            CaDocumentManager.Instance.RemoveDocument(currentDoc, false);

            isInEnvironment = false;
            currentDoc = null;
        }

        /// <summary>
        /// When bReset is true, the pane whose internal name matches BrowserPaneName is made
        /// visible and every other pane is hidden. When it is false, the reverse happens and the
        /// "PmDefault" pane is also remembered so it can be activated afterwards.
        /// </summary>
        private void OnResetBrowser(bool bReset)
        {
            BrowserPane pmBrowserPane = null;
            if (currentDoc!=null)
            {
                BrowserPanes pmBrowserPanes = currentDoc.BrowserPanes;
                foreach (BrowserPane browserPane in pmBrowserPanes)
                {
                    if (string.Equals(browserPane.InternalName, CaModelerConstants.BrowserPaneName, StringComparison.Ordinal))
                    {
                        // Visible is set only when it differs from the wanted state, so panes that
                        // are already right are left alone.
                        if (browserPane.Visible != bReset)
                        {
                            browserPane.Visible = bReset;
                        }
                    }
                    else
                    {
                        // every other pane gets the opposite visibility of ours
                        if(browserPane.Visible == bReset)
                        {
                            browserPane.Visible = !bReset;
                        }

                        if (!bReset && string.Equals(browserPane.InternalName, "PmDefault", StringComparison.Ordinal))
                        {
                            pmBrowserPane = browserPane;
                        }
                    }
                }
            }

            // A pane is activated only when leaving and "PmDefault" exists. With no current
            // document, nothing happens.
            if (pmBrowserPane!=null)
            {
                pmBrowserPane.Activate();
            }
        }

        /// <summary>
        /// Rebuilds the active document's state from scratch. It drops the document data, disposes
        /// any UI manager and model view, and then recreates them only if bIsOurEnvironment is
        /// true. It does not touch the camera snapshot or the autocomplete manager.
        /// </summary>
        public void SyncEnvironment(bool bIsOurEnvironment)
        {
            currentDoc = AdiCtInventorCommon.Globals.CaAddInGlobals.Application.ActiveDocument;

            // The document data is removed before the connector manager is read again below.
            CaDocumentManager.Instance.RemoveDocument(currentDoc, false);

            // invalidate ui manager
            if (docUIMgrDic.ContainsKey(currentDoc))
            {
                CaDocumentUIManager uiMgr = docUIMgrDic[currentDoc];
                uiMgr.Dispose();

                docUIMgrDic.Remove(currentDoc);
            }

            if (modelViews.ContainsKey(currentDoc))
            {
                CaModelView modelview = modelViews[currentDoc];
                modelview.Dispose();

                modelViews.Remove(currentDoc);
            }

            // Records the state the caller passes in, rather than keeping the earlier flag.
            isInEnvironment = bIsOurEnvironment;

            if (isInEnvironment)
            {
                CaDocument data = CaDocumentManager.Instance[currentDoc];
                CaConnectorManager connectorMgr = data.ConnectorManager;
                
                // Create UI Manager. 
                CaDocumentUIManager uiMgr = new CaDocumentUIManager(currentDoc, connectorMgr.GetMaxConnectorGraphicsId() + 1);

                // character of this method is to change ui cache only
                uiMgr.RefreshUICache(connectorMgr);

                docUIMgrDic[currentDoc] = uiMgr;

                CaModelView modelView = new CaModelView(currentDoc);
                modelViews[currentDoc] = modelView;

                this.EnableCommands(true);
                this.OnResetBrowser(true);
            }
            else
            {
                this.EnableCommands(false);
                this.OnResetBrowser(false);
            }
        }

        /// <summary>
        /// Returns null when no manager is registered for the document. The public forwarders below
        /// treat null as "do nothing".
        /// </summary>
        private CaDocumentUIManager GetDocUIMgr(Document document)
        {
            if (docUIMgrDic.ContainsKey(document))
            {
                CaDocumentUIManager uiMgr = docUIMgrDic[document];

                return uiMgr;
            }

            return null;
        }

        // Pass null to the document as the assembly document.
        public void OnRefreshDocumentUI(Document document)
        {
            // Null falls back to currentDoc, unlike GetBrowser, which falls back to the
            // application's active document.
            Document refreshDoc = document;
            if (refreshDoc == null)
            {
                refreshDoc = currentDoc;
            }

            CaDocumentUIManager uiMgr = GetDocUIMgr(refreshDoc);

            if (uiMgr == null)
            {
                return;
            }

            // Updates the UI from the document's current connector manager.
            uiMgr.Update(CaDocumentManager.Instance[refreshDoc].ConnectorManager);
        }

        /// <summary>
        /// Returns the command for the browser selection, or null. For example, when exactly one
        /// pipe definition is the only thing selected, the last node type is ePipeDefinitionNode
        /// and the pipe connector command is returned.
        /// </summary>
        public CaCommand GetCommandHandlingSelection()
        {
            CaCommand commandInQuestion = null;

            // get the browser's selection
            CaBrowserSelectStatus browserSelectStatus = GetBrowser().GetBrowserSelectStatus();

            if ( (browserSelectStatus.IsOnlyConnectorDefinitionSelected && browserSelectStatus.SelectedConnectorCount == 1) ||
                 browserSelectStatus.IsOnlyOneConnectorGroupNodeSelected ||
                 (browserSelectStatus.IsOnlyReferencePointDefinitionSelected && browserSelectStatus.SelectedConnectorCount == 1) ||
                 browserSelectStatus.ReferencePointsGroupNodeSelected )
            {
                // Once one of the single-item or group-node cases above holds, the last selected
                // node type picks the command.
                switch (browserSelectStatus.LastSelectedBrowserNodeType)
                {
                    case BrowserNodeType.ePipeGroupNode:
                    case BrowserNodeType.ePipeDefinitionNode:
                        commandInQuestion = commands[CaModelerConstants.ConnectorPipeCommand];
                        break;
                    case BrowserNodeType.eAssemblyGroupNode:
                    case BrowserNodeType.eAssemblyDefinitionNode:
                        commandInQuestion = commands[CaModelerConstants.ConnectorAssemblyCommand];
                        break;
                    case BrowserNodeType.eReferencePointGroupNode:
                    case BrowserNodeType.eReferencePointDefinitionNode:
                        commandInQuestion = commands[CaModelerConstants.ReferencePointCommand];
                        break;
                    // For any other node type, commandInQuestion stays null.
                    default:
                        //noop
                        break;
                }

            }

            return commandInQuestion;
        }

        // Pass null to the document as the assembly document.
        public CaBrowser GetBrowser(Document document=null)
        {
            // A null document means the application's active document is used at the time of the
            // call.
            Document browserDoc = document;
            if (browserDoc == null)
            {
                browserDoc = AdiCtInventorCommon.Globals.CaAddInGlobals.Application.ActiveDocument;
            }

            CaDocumentUIManager uiMgr = GetDocUIMgr(browserDoc);

            if (uiMgr == null)
            {
                return null;
            }
            return uiMgr.Browser;
        }

        // Get browser node from document and id.
        public BrowserNode GetBrowserNode(Document document, string strId)
        {
            // Returns null when the document has no UI manager. Otherwise the id lookup is left to
            // that manager.
            CaDocumentUIManager uiMgr = GetDocUIMgr(document);

            if (uiMgr == null)
            {
                return null;
            }

            return uiMgr.GetBrowserNode(strId);
        }

        // Get graphics node from document and id.
        public GraphicsNode GetGraphicsNode(Document document, string strId)
        {
            // Returns null when the document has no UI manager.
            CaDocumentUIManager uiMgr = GetDocUIMgr(document);

            if (uiMgr == null)
            {
                return null;
            }

            return uiMgr.GetGraphicsNode(strId);
        }

        // Get graphics node id from document and graphics node.
        public string GetGraphicsNodeId(Document document, GraphicsNode graphicsNode)
        {
            // Returns null when the document has no UI manager.
            CaDocumentUIManager uiMgr = GetDocUIMgr(document);

            if (uiMgr == null)
            {
                return null;
            }

            return uiMgr.GetGraphicsNodeId(graphicsNode);
        }

        /// <summary>
        /// Brackets the document refresh in one normal transaction opened by BeginTransaction and
        /// closed by EndTransaction(true).
        /// </summary>
        public void UpdateConnections(Document document)
        {
            // start a transaction (because we were asked)
            var transManager = CaAddInModelerGlobals.CaTransactionManager;
            transManager.BeginTransaction(document, null, CaTransactionType.CaTransactionNormal);

            // ensure the connectors are updated
            var docInScope = document;

            // The document's entry is removed first, so the indexer on the next line is reached
            // after the old entry is gone.
            CaDocumentManager.Instance.RemoveDocument(docInScope, false);
            var connectorManager = CaDocumentManager.Instance[docInScope].ConnectorManager;
            // If document is null, OnRefreshDocumentUI refreshes currentDoc instead.
            this.OnRefreshDocumentUI(document);

            transManager.EndTransaction(true);
        }

        // Only new connectors will be handled here.
        public void OnAddingConnectors(Document document, IList<AdiCtInventorCommon.Data.CaConnector> connectors)
        {
            // Connectors for a document with no UI manager are ignored.
            CaDocumentUIManager uiMgr = GetDocUIMgr(document);

            if (uiMgr == null)
            {
                return;
            }
                        
            // Each connector is passed to the UI manager in list order.
            foreach (AdiCtInventorCommon.Data.CaConnector connector in connectors)
            {
                uiMgr.OnAddingConnector(connector);
            }            
        }

        // Deletion of Connectors.
        public void OnDeleteConnectors(Document document, IList<string> connectors)
        {
            // Deletions for a document with no UI manager are ignored.
            CaDocumentUIManager uiMgr = GetDocUIMgr(document);

            if (uiMgr == null)
            {
                return;
            }
                                  
            // Each connector is passed by its key string, not by the connector object.
            foreach (string connectorKey in connectors)
            {
                uiMgr.OnDeletingConnector(connectorKey);
            }            
        }

        // Only toggle and meshdata change need to be handled here
        public void OnEditingConnector(Document document, AdiCtInventorCommon.Data.CaConnector connector)
        {
            // A null connector is ignored before any lookup.
            if (connector == null)
            {
                return;
            }

            CaDocumentUIManager uiMgr = GetDocUIMgr(document);

            if (uiMgr == null)
            {
                return;
            }

            // Only the UI manager's view of the connector changes here.
            uiMgr.OnEditingConnector(connector);
        }

        // Toggles the visibility of a connector.
        public void OnToggleConnector(Document document, AdiCtInventorCommon.Data.CaConnector connector, bool visible)
        {
            // Sets Visible straight on the connector's graphics node. Nothing happens when the
            // document has no UI manager or the node can't be found.
            if (docUIMgrDic.ContainsKey(document))
            {
                GraphicsNode node = docUIMgrDic[document].GetGraphicsNode(connector.ConnectorId);

                if (node != null)
                {
                    node.Visible = visible;
                }
            }
        }

        // Toggles the visibility of all connectors.
        public void OnToggleConnector(Document document, bool visible)
        {
            // Goes through every connector in the document's connector manager and gives each
            // graphics node it finds the same visibility.
            if (docUIMgrDic.ContainsKey(document))
            {
                CaDocumentUIManager uiMgr = docUIMgrDic[document];

                // The connector list comes from the document manager, not from the UI manager.
                CaConnectorManager connectorMgr = CaDocumentManager.Instance[document].ConnectorManager;

                foreach (AdiCtInventorCommon.Data.CaConnector connector in connectorMgr.Connectors.Values)
                {
                    GraphicsNode node = uiMgr.GetGraphicsNode(connector.ConnectorId);
                    if (node != null)
                    {
                        node.Visible = visible;
                    }
                }
            }
        }
    }
}
