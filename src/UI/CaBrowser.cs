/*
 * Builds and maintains a custom transient tree pane in an Inventor document, and reacts to browser
 * and document events for it. The pane lists connector and reference-point nodes next to filtered
 * copies of the model browser's native nodes. EnableBrowserPane drives the lifecycle: a full
 * enable deletes any pane with the same internal name, rebuilds the top node, group nodes and
 * native copies, then shows the pane and subscribes events, while disabling hides it and
 * unsubscribes. Connector nodes are added, updated and deleted through the public methods, each
 * tagged with attributes for reference ID, node type and status that later lookups read back, and
 * an optional IBrowserNodeChangeEventsHandler hears of each change. Node definitions and icon
 * resources are reused when they already exist and created only when missing, and label edits on
 * connector nodes become rename requests through the transaction manager.
 */
namespace UtilitiesPartModeler.UI
{
    using System;
    using System.Drawing;
    using System.Collections.Generic;
    using AdiCtStorageHelpers;
    using Inventor;
    using System.Windows.Forms;
    using AdiCtInventorCommon.Globals;
    using UtilitiesPartModeler.Common;
    using AdiCtInventorCommon.Data;
    using UtilitiesPartModeler.Data;
    using UtilitiesPartModeler.Processor.Request;
    using UtilitiesPartModeler.Processor;

    public partial class CaBrowser : IDisposable, ICaBrowser
    {
        #region Constructors and Destructors

        /// <summary>
        /// Only caches the document and its two event sources; nothing is subscribed until
        /// StartEvents runs, and the same cached objects are used later to unsubscribe.
        /// </summary>
        public CaBrowser(Document document)
        {
            this.document = document;

            // Keeping these references lets the stop methods detach handlers from the very objects
            // they were attached to.
            this.documentEvents = this.document.DocumentEvents;
            this.browserEvents = this.document.BrowserPanes.BrowserPanesEvents;
        }

        #endregion 

        #region Properties

        /// <summary>
        /// True from the kBefore phase of a connector label edit until its kAfter or kAbort phase,
        /// as set in OnBrowserNodeLabelEdit.
        /// </summary>
        public bool IsNodeLabelInEdit
        {
            get 
			{
				return this.isNodeLabelInEdit;
			}
        }

        #endregion

        #region Methods 

        /// <summary>
        /// Unsubscribes through EndEvents, which returns early for event groups that were never
        /// registered, then drops the pane reference without deleting the pane from the document.
        /// </summary>
        public void Dispose()
        {
            this.EndEvents();

            this.browserPane = null;
        }

        /// <summary>
        /// The two flags give four cases. (true, false) rebuilds the pane from scratch, shows it
        /// and starts events. (true, true) reshows the stored pane and restarts events without
        /// rebuilding. (false, false) hides the pane and stops events. (false, true) stops events
        /// but leaves the pane visible.
        /// </summary>
        public void EnableBrowserPane(bool enable, bool fromSuspendResume)
        {
            bool reset = !enable && !fromSuspendResume;
            bool create = !fromSuspendResume && enable;

            if (create)
            {
                // GetCaBrowserPane(true) deletes any pane already carrying the internal name
                // before building a new one, so repeated full enables don't stack panes.
                this.browserPane = this.GetCaBrowserPane(create);
            }

            if (enable)
            {
                // ShowBrowserPane does nothing for a null pane, which is the case on a resume when
                // no earlier full enable stored one; events are still started.
                this.ShowBrowserPane(this.browserPane);
                this.StartEvents();
            }
            else
            {
                if (this.browserPane != null && reset)
                {
                    this.HideBrowserPane(this.browserPane);
                }

                this.EndEvents();
            }
        }

        /// <summary>
        /// Success needs a non-empty info, a resolvable parent group, a node definition and written
        /// attributes; any failure returns false. Example: for an ePipeDefinitionNode with no
        /// parent given, GetParentGroupNode resolves the pipe group under the connector groups
        /// node, creating either if absent.
        /// </summary>
        public bool AddConnectorNode(BrowserNodeInfo nodeInfo, BrowserNode parentNode = null)
        {
            bool ret = false;

            if (nodeInfo.IsEmpty() || this.document == null)
            {
                return ret;
            }

            if (parentNode == null)
            {
                parentNode = this.GetParentGroupNode(nodeInfo.NodeType);
            }

            if (parentNode == null)
            {
                return ret;
            }

            // Connector definitions get their definition ID from CaUtils.GetBrowserNodeRefID
            // inside GetNodeResInfo, so this normally creates a definition instead of reusing a
            // group one.
            BrowserNodeDefinition nodeDef = this.CreateNodeDefinition(this.document, ref nodeInfo) as BrowserNodeDefinition;

            if (nodeDef == null)
            {
                return ret;
            }

            BrowserNode browserNode = this.CreateNode(parentNode, nodeDef);

            // Binding writes the reference ID, type and status attributes that GetNodeId,
            // GetNodeType and GetNodeStatus read back; the handler is told only after they are in
            // place.
            if (this.BindNodeToNodeInfo(browserNode, nodeInfo))
            {
                if (this.nodeChangeEventsHandler != null)
                {
                    this.nodeChangeEventsHandler.OnAddingConnectorNode(nodeInfo.RefId, browserNode);
                }

                ret = true;
            }
            else
            {
                // On bind failure the new node and its definition are removed so no untagged node
                // is left in the tree.
                if (browserNode != null)
                {
                    browserNode.Delete();
                }

                if (nodeDef as ClientBrowserNodeDefinitionObject != null)
                {
                    (nodeDef as ClientBrowserNodeDefinitionObject).Delete();
                }
            }

            return ret;
        }


        /// <summary>
        /// Only properties whose value differs are written. Example: if the label already equals
        /// DisplayName and the stored status equals NodeStatus, only the state tooltip check below
        /// can still change anything.
        /// </summary>
        public bool UpdateConnectorNode(BrowserNodeInfo nodeInfo, BrowserNode node)
        {
            if (nodeInfo.IsEmpty() || this.document == null || node == null)
            {
                return false;
            }

            BrowserNodeDefinition nodeDef = node.BrowserNodeDefinition;
            ClientBrowserNodeDefinition clintNodeDef = nodeDef as ClientBrowserNodeDefinition;

            if (clintNodeDef == null)
            {
                return false;
            }

            if (!string.Equals(clintNodeDef.Label, nodeInfo.DisplayName))
            {
                clintNodeDef.SetLabel(nodeInfo.DisplayName);
            }

            if (!string.Equals(clintNodeDef.ToolTipText, nodeInfo.Tooltip))
            {
                clintNodeDef.ToolTipText = nodeInfo.Tooltip;
            }

            // The current status is read from the node's stored status attribute, not from the
            // definition's display state.
            BrowserNodeStatus nodeStatus = this.GetNodeStatus(node);
            if (nodeStatus != nodeInfo.NodeStatus)
            {
                // A status outside the three cases leaves the display state unchanged, but the new
                // status is still saved below.
                switch (nodeInfo.NodeStatus)
                {
                    case BrowserNodeStatus.eEnableStatus:
                        {
                            clintNodeDef.DisplayState = BrowserNodeDisplayStateEnum.kDefaultDisplayState;
                        }

                        break;

                    case BrowserNodeStatus.eDisableStatus:
                        {
                            clintNodeDef.DisplayState = BrowserNodeDisplayStateEnum.kDisabledState;
                        }

                        break;

                    case BrowserNodeStatus.eSickStatus:
                        {
                            clintNodeDef.DisplayState = BrowserNodeDisplayStateEnum.kMissingReferenceState;
                        }

                        break;
                }

                // Saving keeps the attribute in step with the display state so the next update
                // compares against it.
                this.SaveNodeStatus(node, nodeInfo.NodeStatus);
            }

            // The state icon tooltip is only touched for sick nodes with non-empty text; for other
            // statuses an earlier tooltip stays as it was.
            if (nodeInfo.NodeStatus == BrowserNodeStatus.eSickStatus && !string.IsNullOrEmpty(nodeInfo.StateTooltip))
            {
                if (!string.Equals(clintNodeDef.StateIconToolTipText, nodeInfo.StateTooltip))
                {
                    clintNodeDef.StateIconToolTipText = nodeInfo.StateTooltip;
                }
            }

            return true;
        }

        /// <summary>
        /// A null node counts as already deleted and returns true.
        /// </summary>
        public bool DeleteConnectorNode(BrowserNode node)
        {
			if (node == null)
			{
				return true;
			}

            // The ID is read and the handler notified before the node is deleted, while its
            // attributes are still readable.
            string connectorID = this.GetNodeId(node);

			if (this.nodeChangeEventsHandler != null)
            {
                this.nodeChangeEventsHandler.OnDeletingConnectorNode(connectorID, node);
            }

			ClientBrowserNodeDefinitionObject nodeDef = node.BrowserNodeDefinition as ClientBrowserNodeDefinitionObject;
            // The node is removed first, then its definition.
            node.Delete();
            nodeDef.Delete();

            return true;
        }

        /// <summary>
        /// Write-only; assigning null stops all notifications from add, delete and refresh.
        /// </summary>
        public IBrowserNodeChangeEventsHandler NodeChangeEventsHandler
        {
            set
            {
                if (this.nodeChangeEventsHandler != value)
                {
                    this.nodeChangeEventsHandler = value;
                }
            }
        }

        /// <summary>
        /// Visits the pipe, assembly and reference-point groups in that order and reports each
        /// child with its stored reference ID. GetGroupNode creates a missing group as a side
        /// effect, so after this call all three groups exist.
        /// </summary>
        public void RefreshConnectorNodes()
        {
            int[] groupNodeIds =
            {
                CaBrowserConstants.PIPE_GROUP_NODE_ID,
                CaBrowserConstants.ASSEMBLY_GROUP_NODE_ID,
                CaBrowserConstants.REFERENCEPOINT_GROUP_NODE_ID
            };

            for (int i = 0; i < groupNodeIds.Length; i++)
            {
                BrowserNode groupNode = this.GetGroupNode(groupNodeIds[i]);

                if (groupNode == null)
                {
                    continue;
                }

                BrowserNodesEnumerator connectorNodes = groupNode.BrowserNodes;
                foreach (BrowserNode node in connectorNodes)
                {
                    var connectorID = this.GetNodeId(node);

                    if (this.nodeChangeEventsHandler != null)
                    {
                        this.nodeChangeEventsHandler.OnUpdatingConnectorNode(connectorID, node);
                    }
                }
            }
        }

        /// <summary>
        /// Adds buttons according to the browser selection; the first matching branch wins, so the
        /// order of the else-if chain decides the menu when several flags hold.
        /// </summary>
        public void OnContextMenu(SelectionDeviceEnum SelectionDevice, NameValueMap AdditionalInfo, CommandBar CommandBar)
        {
            CaBrowserSelectStatus selectStatus = this.GetBrowserSelectStatus();

            // Unclear node.
            if (selectStatus.ExistUnsupportedNodes)
            {
                // A single selected object that isn't a client browser node definition means no
                // buttons are added at all.
                return;
            }

            if (selectStatus.IsOnlyTopNodeSelected)
            {
                // Every button is added with position argument 1, so each call places its button
                // ahead of those added earlier.
                CommandBar.Controls.AddButton(CaUIManager.Instance[CaModelerConstants.AssemblyToolCommand], 1);
                CommandBar.Controls.AddButton(CaUIManager.Instance[CaModelerConstants.CoverGrateToolCommand], 1);
                CommandBar.Controls.AddButton(CaUIManager.Instance[CaModelerConstants.ExportTemplateCommand], 1);
            }
            else if (selectStatus.IsOnlyOneConnectorGroupNodeSelected)
            {
                CommandBar.Controls.AddButton(CaUIManager.Instance[CaModelerConstants.ContextualAddConnectorCommand], 1);
            }
            else if (selectStatus.IsReferencePointGroupNodeSelected)
            {
                CommandBar.Controls.AddButton(CaUIManager.Instance[CaModelerConstants.ContextualAddReferencePointCommand], 1);
            }
            else if (selectStatus.IsOnlyConnectorDefinitionSelected)
            {
                CommandBar.Controls.AddButton(CaUIManager.Instance[CaModelerConstants.ContextualDeleteConnectorCommand], 1);
                CommandBar.Controls.AddButton(CaUIManager.Instance[CaModelerConstants.ContextualSuppressConnectorCommand], 1);

                // Edit is offered only for a single selected connector, looked up by its reference
                // ID in the current document's connector manager, and not when that connector's
                // display state is disabled.
                if (selectStatus.SelectedConnectorCount == 1)
                {
                    CaConnector connector = CaDocumentManager.Instance.Current.ConnectorManager.Connectors[selectStatus.SelectedConnectors[0]];

                    if (connector.DisplayState != BrowserNodeDisplayStateEnum.kDisabledState)
                    {
                        CommandBar.Controls.AddButton(CaUIManager.Instance[CaModelerConstants.ContextualEditConnectorCommand], 1);
                    }
                }
            }
            else if (selectStatus.IsOnlyReferencePointDefinitionSelected)
            {
                CommandBar.Controls.AddButton(CaUIManager.Instance[CaModelerConstants.ContextualDeleteReferencePointCommand], 1);
                CommandBar.Controls.AddButton(CaUIManager.Instance[CaModelerConstants.ContextualSuppressReferencePointCommand], 1);

                // Same rule as for connectors: edit needs exactly one selected item whose display
                // state isn't disabled.
                if (selectStatus.SelectedConnectorCount == 1)
                {
                    CaConnector connector = CaDocumentManager.Instance.Current.ConnectorManager.Connectors[selectStatus.SelectedConnectors[0]];

                    if (connector.DisplayState != BrowserNodeDisplayStateEnum.kDisabledState)
                    {
                        CommandBar.Controls.AddButton(CaUIManager.Instance[CaModelerConstants.ContextualEditReferencePointCommand], 1);
                    }
                }
            }
        }

        /// <summary>
        /// Returns kEventNotHandled in every case, so activation keeps the host's default behaviour
        /// for all nodes.
        /// </summary>
        private void OnBrowserNodeActivate(object browserNodeDefinition, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            ClientBrowserNodeDefinition nodeDef = browserNodeDefinition as ClientBrowserNodeDefinition;

            if (nodeDef != null)
            {
                BrowserNodeType type = this.GetNodeType(nodeDef);

                if (this.IsNativeConnectorDefinitionNode(type))
                {
                    CaEnvironment env = CaAddInModelerGlobals.CaEnvironment;
                }
            }

            handlingCode = HandlingCodeEnum.kEventNotHandled;
        }

        /// <summary>
        /// Reports the event as handled in every case. For a node with a reference ID, the
        /// collection holds the graphics node the environment returns for that ID; nodes without an
        /// ID hand back a null collection.
        /// </summary>
        private void OnBrowserNodeGetDisplayObjects(object browserNodeDefinition, out ObjectCollection objects, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            objects = null;
            handlingCode = HandlingCodeEnum.kEventHandled;
            ClientBrowserNodeDefinition nodeDef = browserNodeDefinition as ClientBrowserNodeDefinition;

            if (nodeDef != null)
            {
                var nodeId = this.GetNodeId(nodeDef);
                if (!string.IsNullOrEmpty(nodeId))
                {
                    GraphicsNode graphicsNode = CaAddInModelerGlobals.CaEnvironment.GetGraphicsNode(this.document, nodeId);

                    objects = CaAddInGlobals.Application.TransientObjects.CreateObjectCollection();
                    objects.Add(graphicsNode);
                }
            }
        }

        /// <summary>
        /// Label edits on anything other than a connector or reference-point definition node are
        /// cancelled, so group, top and copied native nodes can't be renamed here.
        /// </summary>
        private void OnBrowserNodeLabelEdit(object browserNodeDefinition, string newLabel, EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            ClientBrowserNodeDefinition nodeDef = browserNodeDefinition as ClientBrowserNodeDefinition;

            if (nodeDef != null)
            {
                BrowserNodeType type = this.GetNodeType(nodeDef);

                if (!this.IsNativeConnectorDefinitionNode(type))
                {
                    handlingCode = HandlingCodeEnum.kEventCanceled;
                    return;
                }

                CaTransactionManager trans = CaAddInModelerGlobals.CaTransactionManager;

                switch (beforeOrAfter)
                {
                    case EventTimingEnum.kBefore:
                        // Set before the transaction starts so IsNodeLabelInEdit reports the edit
                        // for its whole duration.
                        this.isNodeLabelInEdit = true;
                        this.oldName = nodeDef.Label;
                        // A transaction is opened when editing starts and the old label is
                        // recorded for comparison in the kAfter phase.
                        trans.BeginTransaction(null, Properties.Resources.CaBrowser_NodelLabel, CaTransactionType.CaTransactionNormal);
                        break;

                    case EventTimingEnum.kAfter:
                        this.isNodeLabelInEdit = false;
                        // The transaction begun at kBefore is aborted first, so the rename is
                        // applied only through the rename request below.
                        trans.AbortTransaction();

                        string newName = newLabel.Trim();

                        // Blank labels and case-only changes are ignored. Example: old name
                        // "Pipe1" and new label " pipe1 " trims to "pipe1", which equals the old
                        // name ignoring case, so no request runs.
                        if (string.IsNullOrEmpty(newName) || string.Equals(this.oldName, newName, StringComparison.OrdinalIgnoreCase))
                        {
                            break;
                        }

                        // The context carries the connector's reference ID plus the old and new
                        // names; a false result from Execute shows a message box.
                        CaRenameContext renameContext = new CaRenameContext(this.GetNodeId(nodeDef), this.oldName, newName);
                        CaRequest renameRequest = trans.GetRequest(CaModelerConstants.ConnectorRenameRequestID);
                        renameRequest.RequestContext = renameContext;

                        if (!renameRequest.Execute(this.document, false, false))
                        {
                            MessageBox.Show(Properties.Resources.CaBrowser_Cant_Rename_Connector);
                        }

                        break;

                    // Cancelling the edit closes the transaction opened at kBefore and forgets the
                    // recorded name.
                    case EventTimingEnum.kAbort:
                        this.isNodeLabelInEdit = false;
                        trans.AbortTransaction();
                        this.oldName = null;
                        break;

                    default:
                        break;
                }
            }

            handlingCode = HandlingCodeEnum.kEventNotHandled;
        }

        /// <summary>
        /// Marks the before phase as handled and lets every other phase through unhandled.
        /// </summary>
        private void OnHelp(EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            if (beforeOrAfter == EventTimingEnum.kBefore)
            {
                handlingCode = HandlingCodeEnum.kEventHandled;
                return;
            }

            handlingCode = HandlingCodeEnum.kEventNotHandled;
        }

        /// <summary>
        /// When the newest selected object is a connector's graphics node, it is swapped for that
        /// connector's browser node. Example: with three objects selected only item 3 is inspected;
        /// if it maps to a connector ID that has a browser node, item 3 is removed and that node is
        /// scrolled into view and selected.
        /// </summary>
        private void OnChangeSelectSet(EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventNotHandled;

            SelectSet selectSet = this.GetSelectSet();
            int selectSetCount = selectSet.Count;

            if (selectSetCount < 1)
            {
                return;
            }

            // SelectSet is indexed from 1, so Count addresses the last item.
            GraphicsNode graphicsNode = selectSet[selectSetCount] as GraphicsNode;

            if (graphicsNode == null)
            {
                return;
            }

            CaEnvironment env = CaAddInModelerGlobals.CaEnvironment;
            // Graphics nodes that don't belong to a connector give an empty ID and leave the
            // selection untouched.
            string connectorID = env.GetGraphicsNodeId(this.document, graphicsNode);

            if (string.IsNullOrEmpty(connectorID))
            {
                return;
            }

            BrowserNode node = env.GetBrowserNode(this.document, connectorID);

            if (node == null)
            {
                return;
            }

            // The graphics item is dropped from the selection before the browser node is selected.
            selectSet.Remove(selectSetCount);

            node.EnsureVisible();
            node.DoSelect();

            handlingCode = HandlingCodeEnum.kEventNotHandled;
        }

        private void OnChange(CommandTypesEnum reasonsForChange, EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventNotHandled;
        }

        public void SuspendOnChangeEvents(bool enable)
        {
            isSuspendOnChange = enable;
        }

        /// <summary>
        /// Does nothing for a null or already hidden pane.
        /// </summary>
        private void HideBrowserPane(BrowserPane browserPane)
        {
            if (browserPane != null && browserPane.Visible)
            {
                browserPane.Visible = false;

                // When the active document is another document, the active panes of the documents
                // referenced by this one are refreshed.
                Document document = CaAddInGlobals.Application.ActiveDocument;

                if (document == null)
                {
                    return;
                }

                if (document != this.document)
                {
                    this.RefreshParentDocBrowsers(this.document);
                }

                // The top node of the active document's active pane ends expanded after passing
                // through a collapsed state; this acts on whichever document is active, not
                // necessarily this pane.
                document.BrowserPanes.ActivePane.TopNode.Expanded = false;
                document.BrowserPanes.ActivePane.TopNode.Expanded = true;
            }
        }

        /// <summary>
        /// When this document is active the pane is activated directly; otherwise the referenced
        /// documents' panes are refreshed and the pane isn't activated.
        /// </summary>
        private void ShowBrowserPane(BrowserPane browserPane)
        {
            if (browserPane != null)
            {
                Document document = CaAddInGlobals.Application.ActiveDocument;

                if (document == null)
                {
                    return;
                }

                if (document != this.document)
                {
                    this.RefreshParentDocBrowsers(this.document);
                }
                else
                {
                    browserPane.Activate();
                }

                document.BrowserPanes.ActivePane.TopNode.Expanded = false;
                document.BrowserPanes.ActivePane.TopNode.Expanded = true;
            }
        }

        /// <summary>
        /// Child definitions are removed first, with bDeleteSelf false sparing the top node's
        /// definition, then the pane is deleted, then the top definition reached through the top
        /// node fetched earlier.
        /// </summary>
        private void DeleteBrowserPane(BrowserPane browserPane)
        {
            if (browserPane != null)
            {
                BrowserNode browserNode = browserPane.TopNode;
                if (browserNode != null)
                {
                    this.DeleteBrowserNode(browserNode, false);
                    browserPane.Delete();

                    ClientBrowserNodeDefinitionObject nodeDef = browserNode.BrowserNodeDefinition as ClientBrowserNodeDefinition;
                    nodeDef.Delete();
                }
            }
        }

        /// <summary>
        /// Depth-first: children are processed before the node's own definition is deleted.
        /// Recursion stops at nodes whose definition isn't a client definition, so copied native
        /// nodes and everything below them are left alone.
        /// </summary>
        private void DeleteBrowserNode(BrowserNode browserNode, bool bDeleteSelf = true)
        {
            if (browserNode != null)
            {
                ClientBrowserNodeDefinition browserDef = browserNode.BrowserNodeDefinition as ClientBrowserNodeDefinition;

                if (browserDef != null)
                {
                    BrowserNodesEnumerator browserNodes = browserNode.BrowserNodes;
                    foreach (BrowserNode node in browserNodes)
                    {
                        this.DeleteBrowserNode(node);
                    }

                    if (bDeleteSelf)
                    {
                        browserDef.Delete();
                    }
                }
            }
        }

        /// <summary>
        /// Walks the documents referenced by doc, refreshing each one's active pane and then
        /// recursing into its own references.
        /// </summary>
        private void RefreshParentDocBrowsers(Document doc)
        {
            if (doc != null)
            {
                DocumentsEnumerator parentDocs = doc.ReferencedDocuments;

                foreach (Document parentDoc in parentDocs)
                {
                    if (parentDoc != null)
                    {
                        parentDoc.BrowserPanes.ActivePane.Refresh();

                        this.RefreshParentDocBrowsers(parentDoc);
                    }
                }
            }
        }

        /// <summary>
        /// Finds the pane by exact internal name. With bCreate false it returns the existing pane
        /// or null; with bCreate true any existing pane is deleted and a new one built, so the
        /// result is a new pane or null.
        /// </summary>
        private BrowserPane GetCaBrowserPane(bool bCreate = true)
        {
            BrowserPane returnBrowserPane = null;

            foreach (BrowserPane browserPane in this.document.BrowserPanes)
			{
				if (string.Equals(browserPane.InternalName, CaModelerConstants.BrowserPaneName, StringComparison.Ordinal))
				{
					returnBrowserPane = browserPane;
					break;
				}
			}

            if (bCreate)
            {
                if (returnBrowserPane != null)
                {
                    this.DeleteBrowserPane(returnBrowserPane);
                    returnBrowserPane = null;
                }

                returnBrowserPane = this.CreateCaBrowserPane(this.document, CaModelerConstants.BrowserPaneName);
            }

            return returnBrowserPane;
        }

        /// <summary>
        /// Builds the tree in a fixed order: top definition, pane, type tag on the top node, group
        /// nodes, then the copied native nodes after the groups.
        /// </summary>
        private BrowserPane CreateCaBrowserPane(Document doc, string strInternalID)
        {
            if (doc == null)
            {
                return null;
            }

            BrowserNodeInfo nodeInfo = new BrowserNodeInfo();
            nodeInfo.NodeType = BrowserNodeType.eTopDefinitionNode;

            // The top definition is built for this.document even though the pane is added to doc;
            // CreateCaBrowserPane's only caller passes the same document.
            BrowserNodeDefinition topNodeDef = this.CreateNodeDefinition(this.document, ref nodeInfo) as BrowserNodeDefinition;

            if (topNodeDef == null)
            {
                return null;
            }

            // The title comes from resources, while strInternalID is the key GetCaBrowserPane
            // matches on.
            BrowserPane retBrowserPane = doc.BrowserPanes.AddTransientTreeBrowserPane(Properties.Resources.Infrastructure_Part_Shape_Modeler, strInternalID, topNodeDef);
            BrowserNode retParantNode = retBrowserPane.TopNode;

            // Tagging the top node lets GetBrowserSelectStatus recognise it as eTopDefinitionNode.
            this.SaveNodeType(retParantNode, nodeInfo.NodeType);

            this.AddConnectorGroups(doc, retParantNode);

            this.AddNativeObjectNodes(doc, retParantNode);

            return retBrowserPane;
        }

        /// <summary>
        /// Reuses a definition registered under this add-in's GUID and NodeDefID, creating one only
        /// when none exists; group nodes have fixed IDs, so their definitions are shared. Returns
        /// null when the info or its resource data is empty or no icon resource can be obtained.
        /// </summary>
        private ClientBrowserNodeDefinition CreateNodeDefinition(Document doc, ref BrowserNodeInfo nodeInfo)
        {
            if (doc == null || nodeInfo.IsEmpty())
            {
                return null;
            }

            BrowserNodeResInfo nodeResInfo = this.GetNodeResInfo(doc, nodeInfo);

            if (nodeResInfo.IsEmpty())
            {
                return null;
            }

            ClientNodeResource nodeResource = null;
            ClientNodeResource expandNodeResource = null;

            if (!this.GetClientNodeRes(doc, nodeResInfo, ref nodeResource, ref expandNodeResource) || nodeResource == null)
            {
                return null;
            }

            ClientBrowserNodeDefinition retNodeDef = doc.BrowserPanes.GetClientBrowserNodeDefinition(CaUtils.GetGuidId(typeof(StandardAddInServer)), nodeResInfo.NodeDefID);

            if (retNodeDef == null)
            {
                retNodeDef = doc.BrowserPanes.CreateBrowserNodeDefinition(nodeResInfo.DisplayName, nodeResInfo.NodeDefID, nodeResource, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
            }

            // Icons, display state and tooltips are applied whether the definition was found or
            // created; an enabled status leaves the display state untouched.
            if (retNodeDef != null)
            {
                if (expandNodeResource != null)
                {
                    retNodeDef.ExpandedIcon = expandNodeResource;
                }

                if (nodeInfo.NodeStatus == BrowserNodeStatus.eDisableStatus)
                {
                    retNodeDef.DisplayState = BrowserNodeDisplayStateEnum.kDisabledState;
                }
                else if (nodeInfo.NodeStatus == BrowserNodeStatus.eSickStatus)
                {
                    retNodeDef.DisplayState = BrowserNodeDisplayStateEnum.kMissingReferenceState;

                    if (!string.IsNullOrEmpty(nodeInfo.StateTooltip))
                    {
                        retNodeDef.StateIconToolTipText = nodeInfo.StateTooltip;
                    }
                }

                if (!string.IsNullOrEmpty(nodeInfo.Tooltip))
                {
                    retNodeDef.ToolTipText = nodeInfo.Tooltip;
                }
            }

            return retNodeDef;
        }

		/// <summary>
		/// Maps a node type to its bitmap name, client resource ID, definition ID and display name.
		/// Group types use fixed IDs and names and add expand icons; definition types pick a
		/// suppressed icon when disabled and a normal one otherwise, keeping the caller's display
		/// name. Unlisted types leave only DisplayName set.
		/// </summary>
		private BrowserNodeResInfo GetNodeResInfo(Document doc, BrowserNodeInfo nodeInfo)
        {
        	BrowserNodeResInfo nodeResInfo = new BrowserNodeResInfo();

			if (nodeInfo.IsEmpty())
			{
				return nodeResInfo;
			}

			nodeResInfo.DisplayName = nodeInfo.DisplayName;

			switch (nodeInfo.NodeType)
			{
				case BrowserNodeType.eTopDefinitionNode:
					nodeResInfo.ResBmpID = this.GetTopNodeDefResourceID(doc);
					// The top node shows the document's display name, whatever the info's
					// DisplayName holds.
					nodeResInfo.DisplayName = doc.DisplayName;
					nodeResInfo.ClientResID = CaBrowserConstants.TOP_NODE_CLIENT_RESOURCE_ID;
					nodeResInfo.NodeDefID = CaUtils.GetBrowserNodeRefID();
					break;

				case BrowserNodeType.eConnectorGroupsNode:
					nodeResInfo.ResBmpID = CaBrowserConstants.BMP_ABS_GROUPS;
					nodeResInfo.DisplayName = Properties.Resources.BROWSER_GROUPS_DISPLAYNAME;
					nodeResInfo.ClientResID = CaBrowserConstants.ABS_GROUP_CLIENT_RESOURCE_ID;
					nodeResInfo.NodeDefID = CaBrowserConstants.ABS_GROUPS_NODE_ID;
					break;

				case BrowserNodeType.ePipeGroupNode:
					nodeResInfo.ResBmpID = CaBrowserConstants.BMP_PIPE_FOLDER;
					nodeResInfo.DisplayName = Properties.Resources.BROWSER_PIPE_DISPLAYNAME;
					nodeResInfo.ClientResID = CaBrowserConstants.PIPE_GROUP_CLIENT_RESOURCE_ID;
					nodeResInfo.NodeDefID = CaBrowserConstants.PIPE_GROUP_NODE_ID;
					nodeResInfo.ExpandResBmpID = CaBrowserConstants.BMP_PIPE_FOLDER_EXPAND;
					nodeResInfo.ExpandClientResID = CaBrowserConstants.PIPE_GROUP_EXPAND_CLIENT_RESOURCE_ID;
					break;

				case BrowserNodeType.ePipeDefinitionNode:
					if (nodeInfo.NodeStatus == BrowserNodeStatus.eDisableStatus)
					{
						nodeResInfo.ClientResID = CaBrowserConstants.DISABLE_PIPE_CONNECTOR_CLIENT_RESOURCE_ID;
						nodeResInfo.ResBmpID = CaBrowserConstants.BMP_PIPE_SUPPRESSED;
					}
					else
					{
						nodeResInfo.ResBmpID = CaBrowserConstants.BMP_PIPE_HEALTH;
						nodeResInfo.ClientResID = CaBrowserConstants.PIPE_CONNECTOR_CLIENT_RESOURCE_ID;
					}

					nodeResInfo.NodeDefID = CaUtils.GetBrowserNodeRefID();
					break;

				case BrowserNodeType.eAssemblyGroupNode:
					nodeResInfo.ResBmpID = CaBrowserConstants.BMP_ASSEMBLY_FOLDER;
					nodeResInfo.DisplayName = Properties.Resources.BROWSER_ASSEMBLY_DISPLAYNAME;
					nodeResInfo.ClientResID = CaBrowserConstants.ASSEMBLY_GROUP_CLIENT_RESOURCE_ID;
					nodeResInfo.NodeDefID = CaBrowserConstants.ASSEMBLY_GROUP_NODE_ID;
					nodeResInfo.ExpandResBmpID = CaBrowserConstants.BMP_ASSEMBLY_FOLDER_EXPAND;
					nodeResInfo.ExpandClientResID = CaBrowserConstants.ASSEMBLY_GROUP_EXPAND_CLIENT_RESOURCE_ID;
					break;

				case BrowserNodeType.eAssemblyDefinitionNode:
					if (nodeInfo.NodeStatus == BrowserNodeStatus.eDisableStatus)
					{
						nodeResInfo.ClientResID = CaBrowserConstants.DISABLE_ASSEMBLY_CONNECTOR_CLIENT_RESOURCE_ID;
						nodeResInfo.ResBmpID = CaBrowserConstants.BMP_ASSEMBLY_SUPPRESSED;
					}
					else
					{
						nodeResInfo.ResBmpID = CaBrowserConstants.BMP_ASSEMBLY_HEALTH;
						nodeResInfo.ClientResID = CaBrowserConstants.ASSEMBLY_CONNECTOR_CLIENT_RESOURCE_ID;
					}

					nodeResInfo.NodeDefID = CaUtils.GetBrowserNodeRefID();
					break;

                case BrowserNodeType.eReferencePointGroupNode:
                    nodeResInfo.ResBmpID = CaBrowserConstants.BMP_REFERENCEPOINT_FOLDER;
                    nodeResInfo.DisplayName = Properties.Resources.BROWSER_REFERENCEPOINT_DISPLAYNAME;
                    nodeResInfo.ClientResID = CaBrowserConstants.REFERENCEPOINT_GROUP_CLIENT_RESOURCE_ID;
                    nodeResInfo.NodeDefID = CaBrowserConstants.REFERENCEPOINT_GROUP_NODE_ID;
                    nodeResInfo.ExpandResBmpID = CaBrowserConstants.BMP_REFERENCEPOINT_FOLDER_EXPAND;
                    nodeResInfo.ExpandClientResID = CaBrowserConstants.REFERENCEPOINT_GROUP_EXPAND_CLIENT_RESOURCE_ID;
                    break;

                case BrowserNodeType.eReferencePointDefinitionNode:
                    if (nodeInfo.NodeStatus == BrowserNodeStatus.eDisableStatus)
                    {
                        nodeResInfo.ClientResID = CaBrowserConstants.DISABLE_REFERENCEPOINT_CONNECTOR_CLIENT_RESOURCE_ID;
                        nodeResInfo.ResBmpID = CaBrowserConstants.BMP_REFERENCEPOINT_SUPPRESSED;
                    }
                    else
                    {
                        nodeResInfo.ResBmpID = CaBrowserConstants.BMP_REFERENCEPOINT_HEALTH;
                        nodeResInfo.ClientResID = CaBrowserConstants.REFERENCEPOINT_CONNECTOR_CLIENT_RESOURCE_ID;
                    }

                    nodeResInfo.NodeDefID = CaUtils.GetBrowserNodeRefID();
                    break;

				default:
					break;
			}

			return nodeResInfo;
		}

        /// <summary>
        /// Scans the document's client resources, indexed from 1, for entries with this add-in's
        /// client ID, picking the normal and expand icons by resource ID. Only missing icons are
        /// built from the named bitmap in the resources and registered. Example: if the pipe group
        /// icon exists but its expand icon doesn't, only the expand bitmap is loaded and added.
        /// </summary>
        private bool GetClientNodeRes(Document doc, BrowserNodeResInfo nodeResInfo, ref ClientNodeResource nodeResource, ref ClientNodeResource expandNodeResource)
        {
            if (doc == null || nodeResInfo.IsEmpty())
            {
                return false;
            }

            ClientNodeResources clientNodeResources = doc.BrowserPanes.ClientNodeResources;

            nodeResource = null;
            expandNodeResource = null;

            for (int i = 1; i <= clientNodeResources.Count; i++)
			{
				if (clientNodeResources[i].ClientId == CaAddInGlobals.ClientID)
				{
					if (clientNodeResources[i].Id == nodeResInfo.ClientResID)
					{
						nodeResource = clientNodeResources[i];
					}

					if (!string.IsNullOrEmpty(nodeResInfo.ExpandResBmpID))
					{
						if (clientNodeResources[i].Id == nodeResInfo.ExpandClientResID)
						{
							expandNodeResource = clientNodeResources[i];
						}
					}
				}
			}

			if (nodeResource == null)
			{
                // The bitmap is found by the resource name in ResBmpID and converted to the
                // picture type the resource collection takes.
                Bitmap bitmap = (Bitmap)Properties.Resources.ResourceManager.GetObject(nodeResInfo.ResBmpID);
                stdole.IPictureDisp pic = PictureDispConverter.ToIPictureDisp(bitmap);
                nodeResource = clientNodeResources.Add(CaAddInGlobals.ClientID, nodeResInfo.ClientResID, pic);
			}

            // An expand icon is created only when the resource info names one and carries a
            // non-negative expand resource ID.
            if (!string.IsNullOrEmpty(nodeResInfo.ExpandResBmpID) && nodeResInfo.ExpandClientResID > -1 && expandNodeResource == null)
            {
                Bitmap expandBitmap = (Bitmap)Properties.Resources.ResourceManager.GetObject(nodeResInfo.ExpandResBmpID);
                stdole.IPictureDisp expandPic = PictureDispConverter.ToIPictureDisp(expandBitmap);
                expandNodeResource = clientNodeResources.Add(CaAddInGlobals.ClientID, nodeResInfo.ExpandClientResID, expandPic);
            }

			return true;
		}

        /// <summary>
        /// Chooses the top node icon from the component definition type of a part or assembly
        /// document; sheet metal and weldment definitions get their own icons.
        /// </summary>
        private string GetTopNodeDefResourceID(Document doc)
        {
            if (doc == null)
            {
                return null;
            }

            string strResourceID = string.Empty;
            ComponentDefinition docDef = null;

            if (doc is PartDocument)
            {
                docDef = (doc as PartDocument).ComponentDefinition as ComponentDefinition;
            }
            else if (doc is AssemblyDocument)
            {
                docDef = (doc as AssemblyDocument).ComponentDefinition as ComponentDefinition;
            }

            switch (docDef.Type)
            {
                case ObjectTypeEnum.kPartComponentDefinitionObject:
                    {
                        strResourceID = CaBrowserConstants.BMP_PART;
                        break;
                    }

                case ObjectTypeEnum.kAssemblyComponentDefinitionObject:
                    {
                        strResourceID = CaBrowserConstants.BMP_ASSEMBLY;
                        break;
                    }

                case ObjectTypeEnum.kSheetMetalComponentDefinitionObject:
                    {
                        strResourceID = CaBrowserConstants.BMP_SHEETMETAL;
                        break;
                    }

                case ObjectTypeEnum.kWeldmentComponentDefinitionObject:
                    {
                        strResourceID = CaBrowserConstants.BMP_WELDMENT;
                        break;
                    }

                default:
                    break;
            }

            return strResourceID;
        }

        /// <summary>
        /// Chooses the model pane internal name by document type: assembly and part documents each
        /// have their own constant.
        /// </summary>
        private BrowserPane GetModelPane(Document doc)
        {
            if (doc == null)
            {
                return null;
            }

            DocumentTypeEnum docType = doc.DocumentType;
            string nodeName = string.Empty;

			if (docType == DocumentTypeEnum.kAssemblyDocumentObject)
			{
				nodeName = CaBrowserConstants.ASSEMBLY_MODEL_BROWSERPANE_INTERNALNAME;
			}
			else if (docType == DocumentTypeEnum.kPartDocumentObject)
			{
				nodeName = CaBrowserConstants.PART_MODEL_BRPWSERPANE_INTERNALNAME;
			}

            BrowserPane modelBrowserPane = doc.BrowserPanes[nodeName];

			return modelBrowserPane;
        }

        /// <summary>
        /// Produces top → connector groups → pipe group and assembly group, plus top →
        /// reference-point group. The pipe and assembly groups are added only when the connector
        /// groups node was created.
        /// </summary>
        private void AddConnectorGroups(Document doc, BrowserNode parentNode)
        {
            BrowserNode connectorGroupsNode = null;
            this.AddConnectorGroupNode(BrowserNodeType.eConnectorGroupsNode, doc, parentNode, ref connectorGroupsNode);

            BrowserNode referencePointGroupNode = null;
            this.AddConnectorGroupNode(BrowserNodeType.eReferencePointGroupNode, doc, parentNode, ref referencePointGroupNode);

            if (connectorGroupsNode != null)
            {
                BrowserNode pipeGroupNode = null;
                this.AddConnectorGroupNode(BrowserNodeType.ePipeGroupNode, doc, connectorGroupsNode, ref pipeGroupNode);

                BrowserNode assemblyGroupNode = null;
                this.AddConnectorGroupNode(BrowserNodeType.eAssemblyGroupNode, doc, connectorGroupsNode, ref assemblyGroupNode);
            }
        }

        /// <summary>
        /// The definition comes from CreateNodeDefinition, so an existing group definition is
        /// reused, and the new node is tagged with its type for later classification.
        /// </summary>
        private void AddConnectorGroupNode(BrowserNodeType type, Document doc, BrowserNode parentNode, ref BrowserNode browserNode)
        {
            BrowserNodeInfo node = new BrowserNodeInfo();
            node.NodeType = type;
            BrowserNodeDefinition nodeDef = this.CreateNodeDefinition(doc, ref node) as BrowserNodeDefinition;

            browserNode = parentNode.AddChild(nodeDef);
            this.SaveNodeType(browserNode, type);
        }

		/// <summary>
		/// Copies the model pane's top-level children under parentNode; without a model pane
		/// nothing is copied.
		/// </summary>
		private void AddNativeObjectNodes(Document doc, BrowserNode parentNode)
		{
			BrowserPane modelPane = this.GetModelPane(doc);
			BrowserNode modelNode = null;
			
			if (modelPane != null)
			{
				modelNode = modelPane.TopNode;
			}

			this.CopyNativeObjectNode(modelNode, parentNode);
		}

		/// <summary>
		/// Only the direct children of the old parent are added, each with the same native
		/// definition; the visibility pass then walks each copy's own children.
		/// </summary>
		private void CopyNativeObjectNode(BrowserNode oldParentNode, BrowserNode newParentNode)
		{
            if (oldParentNode == null || newParentNode == null)
            {
                return;
            }

            BrowserNodesEnumerator childBrowserNodes = oldParentNode.BrowserNodes;
            foreach (BrowserNode childBrowserNode in childBrowserNodes)
            {
                if (childBrowserNode != null)
                {
                    BrowserNodeDefinition childNodeDef = childBrowserNode.BrowserNodeDefinition;
                    BrowserNode newChildBrowserNode = this.CreateNode(newParentNode, childNodeDef);

                    if (newChildBrowserNode != null)
                    {
                        this.SetNativeNodesVisibility(newChildBrowserNode);
                    }
                }
            }
		}

		/// <summary>
		/// Nodes judged remaining keep their visibility, and when bRequireRecursion is set their
		/// children are filtered the same way. Other nodes are shown only if they list iPart or
		/// iAssembly table rows.
		/// </summary>
		private void SetNativeNodesVisibility(BrowserNode browserNode)
		{
			bool bRequireRecursion = false;

			if (!this.IsRemainingNode(browserNode, ref bRequireRecursion))
			{
				browserNode.Visible = this.IsiComponentTableNode(browserNode);
			}
			else
			{
				if (bRequireRecursion)
				{
					BrowserNodesEnumerator childBrowserNodes = browserNode.BrowserNodes;

					if (childBrowserNodes != null)
					{
						foreach (BrowserNode childBrowserNode in childBrowserNodes)
						{
							SetNativeNodesVisibility(childBrowserNode);
						}
					}
				}
			}
		}

        /// <summary>
        /// Outcomes: a work feature, representations manager or user coordinate system is kept with
        /// children untouched; a pattern, pattern element, folder, occurrence or sheet-metal
        /// definition is kept with children filtered; any other native object is not kept. A node
        /// with no native object, or an assembly or weldment definition, is kept only when its
        /// first child is a work feature, and only the definition case filters its children.
        /// </summary>
        private bool IsRemainingNode(BrowserNode browserNode, ref bool bRequireRecursion)
        {
            if (browserNode == null)
            {
                return false;
            }

            object nativeObject = browserNode.NativeObject;

            if (nativeObject != null)
            {
                if (this.IsWorkFeatures(nativeObject))
                {
                    return true;
                }
                else if (this.IsKeptWholeObject(nativeObject))
                {
                    return true;
                }
                else
                {
                    // Set before the checks below, so pattern, folder, occurrence and sheet-metal
                    // nodes also have their children filtered. Work features, representations and
                    // user coordinate systems are kept whole.
                    bRequireRecursion = true;

                    if (this.IsFilteredContainerObject(nativeObject))
                    {
                        return true;
                    }
                    else if ((nativeObject as AssemblyComponentDefinition) != null || (nativeObject as WeldmentComponentDefinition) != null)
                    {
                        // Clearing the object routes assembly and weldment definitions into the
                        // first-child check below.
                        nativeObject = null;
                    }
                }
            }

            if (nativeObject == null)
            {
                BrowserNodesEnumerator childBrowserNodes = browserNode.BrowserNodes;

                if (childBrowserNodes != null && childBrowserNodes.Count > 0)
                {
                    // Child collections are indexed from 1, so this is the first child.
                    BrowserNode childBrowserNode = childBrowserNodes[1];

                    if (childBrowserNode != null)
                    {
                        nativeObject = childBrowserNode.NativeObject;

                        if (nativeObject != null)
                        {
                            if (this.IsWorkFeatures(nativeObject))
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            // Clearing the flag on the false path stops a value set above from reaching the
            // caller.
            bRequireRecursion = false;
            return false;
        }

        /// <summary>
        /// Accepts work axes, planes and points and their proxy forms.
        /// </summary>
        private bool IsWorkFeatures(object nativeObject)
        {
            if ((nativeObject as WorkAxis) != null)
            {
                return true;
            }
            else if ((nativeObject as WorkPlane) != null)
            {
                return true;
            }
            else if ((nativeObject as WorkPoint) != null)
            {
                return true;
            }
            else if ((nativeObject as WorkAxisProxy) != null)
            {
                return true;
            }
            else if ((nativeObject as WorkPlaneProxy) != null)
            {
                return true;
            }
            else if ((nativeObject as WorkPointProxy) != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Representations managers and user coordinate systems are kept without filtering their
        /// children.
        /// </summary>
        private bool IsKeptWholeObject(object nativeObject)
        {
            if ((nativeObject as RepresentationsManager) != null)
            {
                return true;
            }
            else if ((nativeObject as UserCoordinateSystem) != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// These containers are kept, and IsRemainingNode asks for their children to be filtered.
        /// </summary>
        private bool IsFilteredContainerObject(object nativeObject)
        {
            if ((nativeObject as FeatureBasedOccurrencePattern) != null)
            {
                return true;
            }
            else if ((nativeObject as RectangularOccurrencePattern) != null)
            {
                return true;
            }
            else if ((nativeObject as CircularOccurrencePattern) != null)
            {
                return true;
            }
            else if ((nativeObject as OccurrencePatternElement) != null)
            {
                return true;
            }
            else if ((nativeObject as BrowserFolder) != null)
            {
                return true;
            }
            else if ((nativeObject as ComponentOccurrence) != null)
            {
                return true;
            }
            else if ((nativeObject as ComponentOccurrenceProxy) != null)
            {
                return true;
            }
            else if ((nativeObject as SheetMetalComponentDefinition) != null)
            {
                return true;
            }

            return false;
        }

		/// <summary>
		/// True only when at least one child has a native object and every child that has one is an
		/// iPart or iAssembly table row. A null child makes it false, children without a native
		/// object are skipped, and a childless node gives false. Example: [row, row] gives true;
		/// [row, work plane] gives false.
		/// </summary>
		private bool IsiComponentTableNode(BrowserNode browserNode)
		{
			if (browserNode == null)
			{
				return false;
			}

			BrowserNodesEnumerator browserNodes = browserNode.BrowserNodes;
			bool bRet = false;

			foreach (BrowserNode node in browserNodes)
			{
				if (node == null)
				{
					return false;
				}

				object nativeObj = node.NativeObject;

				if (nativeObj != null)
				{
					if (!(nativeObj is iPartTableRow) && !(nativeObj is iAssemblyTableRow))
					{
						return false;
					}
					else
					{
						bRet = true;
					}
				}
			}

			return bRet;
		}

		/// <summary>
		/// Appends the child at the end of parentNode's children; returns null if either argument
		/// is null.
		/// </summary>
		private BrowserNode CreateNode(BrowserNode parentNode, BrowserNodeDefinition newNodeDef)
        {
            if (parentNode == null || newNodeDef == null)
            {
                return null;
            }

            BrowserNode newNode = parentNode.AddChild(newNodeDef);

            return newNode;
        }

        /// <summary>
        /// All three arguments are required; the new node goes before insertBeforeNode.
        /// </summary>
        private BrowserNode InsertNode(BrowserNode parentNode, BrowserNodeDefinition newNodeDef, BrowserNode insertBeforeNode)
        {
            if (parentNode == null || newNodeDef == null || insertBeforeNode == null)
            {
                return null;
            }

            BrowserNode newNode = parentNode.InsertChild(newNodeDef, insertBeforeNode, true);

            return newNode;
        }

        /// <summary>
        /// Resolves a group node by ID and creates whatever is missing. Reference-point groups are
        /// searched directly under the top node, others under the connector groups node, which is
        /// created if absent. A child matches when its client definition Id equals nodeID, since
        /// GetNodeResInfo uses the same constants as definition IDs.
        /// </summary>
        private BrowserNode GetGroupNode(int nodeID)
        {
            if (this.browserPane == null)
            {
                // The pane is only looked up, not created, so a pane with the internal name must
                // already be in the document.
                this.browserPane = this.GetCaBrowserPane(false);
            }

            BrowserNodeInfo groupNodeInfo = new BrowserNodeInfo();
            BrowserNode groupNode = this.browserPane.TopNode.BrowserNodes[CaBrowserConstants.ABS_GROUPS_NODE_ID];

            if (nodeID == CaBrowserConstants.REFERENCEPOINT_GROUP_NODE_ID)
            {
                groupNode = this.browserPane.TopNode;
            }

            if (groupNode == null)
            {
                groupNodeInfo.NodeType = BrowserNodeType.eConnectorGroupsNode;
                BrowserNodeDefinition groupNodeDef = this.CreateNodeDefinition(this.document, ref groupNodeInfo) as BrowserNodeDefinition;
                groupNode = this.browserPane.TopNode.AddChild(groupNodeDef);
            }

            BrowserNode groupChildNode = null;

            BrowserNodesEnumerator childNodes = groupNode.BrowserNodes;

            foreach (BrowserNode node in childNodes)
            {
                if ((node.BrowserNodeDefinition as ClientBrowserNodeDefinition).Id == nodeID)
                {
                    groupChildNode = node;
                    break;
                }
            }

            if (groupChildNode == null)
            {
                // groupNodeInfo is reused; its NodeType is overwritten here for the child group.
                groupNodeInfo.NodeType = this.GetGroupNodeTypeByID(nodeID);
                BrowserNodeDefinition groupChildNodeDef = this.CreateNodeDefinition(this.document, ref groupNodeInfo) as BrowserNodeDefinition;
                groupChildNode = groupNode.AddChild(groupChildNodeDef);
            }

            return groupChildNode;
        }

        /// <summary>
        /// Unknown IDs give eUnknownDefinitionNode, for which GetNodeResInfo sets no resources.
        /// </summary>
        private BrowserNodeType GetGroupNodeTypeByID(int nodeID)
        {
            BrowserNodeType type = BrowserNodeType.eUnknownDefinitionNode;

            if (nodeID == CaBrowserConstants.PIPE_GROUP_NODE_ID)
            {
                type = BrowserNodeType.ePipeGroupNode;
            }
            else if (nodeID == CaBrowserConstants.ASSEMBLY_GROUP_NODE_ID)
            {
                type = BrowserNodeType.eAssemblyGroupNode;
            }
            else if (nodeID == CaBrowserConstants.REFERENCEPOINT_GROUP_NODE_ID)
            {
                type = BrowserNodeType.eReferencePointGroupNode;
            }

            return type;
        }

        private BrowserNode GetParentGroupNode(BrowserNodeType nodeType)
        {
            return this.GetGroupNode(this.GetParentNodeID(nodeType));
        }

        /// <summary>
        /// Maps a definition type to the ID of the group that holds it; any other type gives 0.
        /// </summary>
        private int GetParentNodeID(BrowserNodeType nodeType)
        {
            int parentID = 0;

            switch (nodeType)
            {
                case BrowserNodeType.ePipeDefinitionNode:
                    parentID = CaBrowserConstants.PIPE_GROUP_NODE_ID;
                    break;

                case BrowserNodeType.eAssemblyDefinitionNode:
                    parentID = CaBrowserConstants.ASSEMBLY_GROUP_NODE_ID;
                    break;

                case BrowserNodeType.eReferencePointDefinitionNode:
                    parentID = CaBrowserConstants.REFERENCEPOINT_GROUP_NODE_ID;
                    break;

                default:
                    break;
            }

            return parentID;
        }

        /// <summary>
        /// Same mapping as GetParentNodeID, but to group node types; any other type gives
        /// eUnknownDefinitionNode.
        /// </summary>
        private BrowserNodeType GetParentNodeType(BrowserNodeType nodeType)
        {
            BrowserNodeType parentNodeType = BrowserNodeType.eUnknownDefinitionNode;

            switch (nodeType)
            {
                case BrowserNodeType.ePipeDefinitionNode:
                    parentNodeType = BrowserNodeType.ePipeGroupNode;
                    break;

                case BrowserNodeType.eAssemblyDefinitionNode:
                    parentNodeType = BrowserNodeType.eAssemblyGroupNode;
                    break;

                case BrowserNodeType.eReferencePointDefinitionNode:
                    parentNodeType = BrowserNodeType.eReferencePointGroupNode;
                    break;

                default:
                    break;
            }

            return parentNodeType;
        }

        /// <summary>
        /// The reference ID is written first; if that fails, type and status aren't written and
        /// false is returned, which makes AddConnectorNode delete the node.
        /// </summary>
        private bool BindNodeToNodeInfo(BrowserNode node, BrowserNodeInfo nodeInfo)
        {
            if (node == null || nodeInfo.IsEmpty())
            {
                return false;
            }

            if (!CaUtils.SaveAttribute(node, CaBrowserConstants.ATTRIBUTE_NAME_CONNECTOR_REFID, true, nodeInfo.RefId))
            {
                return false;
            }

            this.SaveNodeType(node, nodeInfo.NodeType);
            this.SaveNodeStatus(node, nodeInfo.NodeStatus);

            return true;
        }

        /// <summary>
        /// Returns the stored reference ID, or an empty string when the attribute can't be loaded.
        /// </summary>
        private string GetNodeId(BrowserNode browserNode)
        {
            string nodeId = string.Empty;

            if (CaUtils.LoadAttribute(browserNode, CaBrowserConstants.ATTRIBUTE_NAME_CONNECTOR_REFID, true, ref nodeId))
            {
                return nodeId;
            }

            return string.Empty;
        }

        /// <summary>
        /// Same lookup as the node overload, read from the node definition, which is what event
        /// handlers and the select set provide.
        /// </summary>
        private string GetNodeId(ClientBrowserNodeDefinition nodeDef)
        {
            string nodeId = string.Empty;

            if (CaUtils.LoadAttribute(nodeDef, CaBrowserConstants.ATTRIBUTE_NAME_CONNECTOR_REFID, true, ref nodeId))
            {
                return nodeId;
            }

            return string.Empty;
        }

        private BrowserNodeType GetNodeType(BrowserNode browserNode)
        {
            return this.GetNodeType(browserNode.BrowserNodeDefinition as ClientBrowserNodeDefinition);
        }

        /// <summary>
        /// A missing attribute gives eUnknownDefinitionNode. When the attribute exists, the
        /// TryParse output is returned as is, including TryParse's default value when parsing
        /// fails.
        /// </summary>
        private BrowserNodeType GetNodeType(ClientBrowserNodeDefinition nodeDef)
        {
            BrowserNodeType type = BrowserNodeType.eUnknownDefinitionNode;
            string strVaule = string.Empty;

            if (CaUtils.LoadAttribute(nodeDef, CaBrowserConstants.ATTRIBUTE_NAME_BROWSERNODE_TYPE, true, ref strVaule))
            {
                Enum.TryParse(strVaule, out type);
            }

            return type;
        }

        /// <summary>
        /// Stores the enum member name, for example "ePipeGroupNode", which Enum.TryParse reads
        /// back in GetNodeType.
        /// </summary>
        private void SaveNodeType(BrowserNode browserNode, BrowserNodeType type)
        {
            if (browserNode != null)
            {
                string strValue = string.Format("{0}", type);
                CaUtils.SaveAttribute(browserNode, CaBrowserConstants.ATTRIBUTE_NAME_BROWSERNODE_TYPE, true, strValue);
            }
        }

        /// <summary>
        /// Unlike GetNodeType, the result changes only when loading and parsing both succeed;
        /// otherwise it stays eUnknownStatus.
        /// </summary>
        private BrowserNodeStatus GetNodeStatus(BrowserNode browserNode)
        {
            BrowserNodeStatus status = BrowserNodeStatus.eUnknownStatus;
            string strVaule = string.Empty;

            BrowserNodeStatus statusValue;

            if (CaUtils.LoadAttribute(browserNode, CaBrowserConstants.ATTRIBUTE_NAME_BROWSERNODE_STATUS, true, ref strVaule) && Enum.TryParse(strVaule, out statusValue))
            {
                status = statusValue;
            }

            return status;
        }

        private void SaveNodeStatus(BrowserNode browserNode, BrowserNodeStatus status)
        {
            if (browserNode != null)
            {
                string strValue = string.Format("{0}", status);
                CaUtils.SaveAttribute(browserNode, CaBrowserConstants.ATTRIBUTE_NAME_BROWSERNODE_STATUS, true, strValue);
            }
        }

        /// <summary>
        /// The flag makes subscribing idempotent, so repeated enables don't attach handlers twice;
        /// StopDocumentEvents clears it.
        /// </summary>
        private void StartDocumentEvents()
        {
            if (documentEventsRegistered)
                return;
            documentEvents.OnChangeSelectSet += OnChangeSelectSet;
            documentEvents.OnChange += OnChange;
            documentEventsRegistered = true;
        }

        private void StopDocumentEvents()
        {
            if (!documentEventsRegistered)
                return;
            documentEvents.OnChangeSelectSet -= OnChangeSelectSet;
            documentEvents.OnChange -= OnChange;
            documentEventsRegistered = false;
        }

        /// <summary>
        /// Same guard as the document events, applied to the four browser pane events.
        /// </summary>
        private void StartBrowserPaneEvents()
        {
            if (browserPaneEventsRegistered)
                return;
            browserEvents.OnBrowserNodeActivate += OnBrowserNodeActivate;
            browserEvents.OnBrowserNodeGetDisplayObjects += OnBrowserNodeGetDisplayObjects;
            browserEvents.OnBrowserNodeLabelEdit += OnBrowserNodeLabelEdit;
            browserEvents.OnHelp += OnHelp;
            browserPaneEventsRegistered = true;
        }

        private void StopBrowserPaneEvents()
        {
            if (!browserPaneEventsRegistered)
                return;
            browserEvents.OnBrowserNodeActivate -= OnBrowserNodeActivate;
            browserEvents.OnBrowserNodeGetDisplayObjects -= OnBrowserNodeGetDisplayObjects;
            browserEvents.OnBrowserNodeLabelEdit -= OnBrowserNodeLabelEdit;
            browserEvents.OnHelp -= OnHelp;
            browserPaneEventsRegistered = false;
        }

        private void StartEvents()
        {
            this.StartDocumentEvents();
            this.StartBrowserPaneEvents();
        }

        /// <summary>
        /// Either group may already be unsubscribed; its stop method then returns early.
        /// </summary>
        private void EndEvents()
        {
            this.StopDocumentEvents();
            this.StopBrowserPaneEvents();
        }

        /// <summary>
        /// Only the three leaf group types count; the connector groups node and the top node are
        /// excluded.
        /// </summary>
        private bool IsConnectorGroupNode(BrowserNodeType type)
        {
            return type == BrowserNodeType.ePipeGroupNode || type == BrowserNodeType.eAssemblyGroupNode ||
                type == BrowserNodeType.eReferencePointGroupNode;
        }

        private bool IsNativeConnectorDefinitionNode(BrowserNodeType type)
        {
            return type == BrowserNodeType.ePipeDefinitionNode || type == BrowserNodeType.eAssemblyDefinitionNode ||
                type == BrowserNodeType.eReferencePointDefinitionNode;
        }

        private bool IsConnectorDefinitionNode(BrowserNodeType type)
        {
            return this.IsNativeConnectorDefinitionNode(type);   
        }

        private SelectSet GetSelectSet()
        {
            return this.document.SelectSet;
        }

        /// <summary>
        /// Classifies each selected object. Non-client objects flag unsupported nodes; client
        /// definitions are classified by stored type, and the last one's type is kept. Connector
        /// and reference-point definitions add their reference IDs, and reference-point definitions
        /// also set the reference-point group flag.
        /// </summary>
        public CaBrowserSelectStatus GetBrowserSelectStatus()
        {
            CaBrowserSelectStatus selectStatus = new CaBrowserSelectStatus();

            SelectSet selectSet = this.GetSelectSet();

            if (selectSet != null)
            {
                foreach (object obj in selectSet)
                {
                    ClientBrowserNodeDefinition nodeDef = obj as ClientBrowserNodeDefinition;

                    if (nodeDef == null)
                    {
                        selectStatus.ExistUnsupportedNodes = true;
                    }
                    else
                    {
                        BrowserNodeType type = this.GetNodeType(nodeDef);

                        selectStatus.LastSelectedBrowserNodeType = type;

                        if (type == BrowserNodeType.eTopDefinitionNode)
                        {
                            selectStatus.TopNodeSelected = true;
                        }
                        else if (type == BrowserNodeType.eConnectorGroupsNode)
                        {
                            selectStatus.ConnectorsNodeSelected = true;
                        }
                        else if (type == BrowserNodeType.eReferencePointGroupNode)
                        {
                            selectStatus.ReferencePointsGroupNodeSelected = true;
                        }
                        else if (this.IsConnectorGroupNode(type))
                        {
                            selectStatus.SelectedConnectorGroupNodeCount += 1;
                        }
                        else if (IsConnectorDefinitionNode(type))
                        {
                            selectStatus.SelectedConnectors.Add(this.GetNodeId(nodeDef));
                            if (type == BrowserNodeType.eReferencePointDefinitionNode)
                            {
                                selectStatus.ReferencePointsGroupNodeSelected = true;
                            }
                        }
                    }
                }
            }

            return selectStatus;
        }

        #endregion

        #region Fields 

        /// <summary>
        /// The document whose browser panes, select set and events this instance works with.
        /// </summary>
        private Inventor.Document document;

        private Inventor.DocumentEvents documentEvents;

        private Inventor.BrowserPanesEvents browserEvents;

        /// <summary>
        /// Optional; while null, no change notifications are sent.
        /// </summary>
        private IBrowserNodeChangeEventsHandler nodeChangeEventsHandler;

        private bool isNodeLabelInEdit;

        private bool isSuspendOnChange;

        /// <summary>
        /// Label recorded at kBefore for comparison at kAfter; cleared on abort.
        /// </summary>
        private string oldName;

        /// <summary>
        /// Set by a full enable or lazily by GetGroupNode; Dispose only drops the reference.
        /// </summary>
        private Inventor.BrowserPane browserPane;

        /// <summary>
        /// True while the four browser pane handlers are attached.
        /// </summary>
        private bool browserPaneEventsRegistered;

		/// <summary>
		/// True while the select-set and change handlers are attached.
		/// </summary>
		private bool documentEventsRegistered;

        #endregion
    }
}
