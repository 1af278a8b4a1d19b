/*
 * Keeps an Inventor browser pane in step with a set of connectors and caches which browser node
 * belongs to which connector id. The constructor registers the operator as the browser's
 * node-change handler. The dictionary changes only through the three OnXxxConnectorNode handler
 * methods and through the Clear in RebuildCache. Lookups rebuild the cache lazily when it is
 * marked stale, which happens at construction, in InitializeBrowser and in RefreshBrowser.
 * UpdateBrowser reconciles the whole tree against a connector manager, while the
 * OnAdding/OnEditing/OnDeletingConnector methods apply single changes.
 */
using System;
using System.Collections.Generic;
using Inventor;
using UtilitiesPartModeler.Common;
using UtilitiesPartModeler.Properties;
using AdiCtInventorCommon.Data;

namespace UtilitiesPartModeler.UI
{
    public class CaBrowserOperator : IBrowserNodeChangeEventsHandler, IDisposable
    {
        private CaBrowser caBrowser;
        /// <summary>
        /// True means the id-to-node dictionary can't be trusted, and the next lookup must clear
        /// and refill it.
        /// </summary>
        private bool isCacheOutOfDate;
        private Inventor.Document document;
        /// <summary>
        /// Maps a connector id to its browser node. Keys are unique, because Dictionary.Add throws
        /// on a duplicate.
        /// </summary>
        private Dictionary<string, BrowserNode> idToBrowserNodeDic;

        public CaBrowserOperator(Document doc)
        {
            caBrowser = new CaBrowser(doc);
            caBrowser.NodeChangeEventsHandler = this;

            idToBrowserNodeDic = new Dictionary<string, BrowserNode>();
            isCacheOutOfDate = true;
            document = doc;
        }

        public void Dispose()
        {
            caBrowser.Dispose();
        }

        public CaBrowser Browser { get { return caBrowser; } }

        public void InitializeBrowser()
        {
            // Turns the pane on and marks the cache stale, so the first lookup afterwards rebuilds
            // the mapping.
            caBrowser.EnableBrowserPane(true, false);
            isCacheOutOfDate = true;
        }

        public void DeinitializeBrower()
        {
            caBrowser.EnableBrowserPane(false, false);
        }

        public void RefreshBrowser()
        {
            caBrowser.EnableBrowserPane(true, true);
            isCacheOutOfDate = true;
        }

        public BrowserNode GetBrowserNode(string strId)
        {
            return FindConnectorNodeById(strId);
        }

        /// <summary>
        /// Rebuilds the cache if it is stale, deletes nodes whose id the manager no longer
        /// resolves, then adds or updates a node for every connector the manager holds.
        /// </summary>
        public void UpdateBrowser(CaConnectorManager connectorMgr)
        {
            RebuildCache();

            // Purge obsolete connectors
            IList<BrowserNode> deleteNodeList = new List<BrowserNode>();

            foreach (KeyValuePair<string, BrowserNode> pair in idToBrowserNodeDic)
            {
                string strId = pair.Key;

                // A null lookup means the connector no longer exists, so its node is obsolete.
                if (connectorMgr[strId] == null)
                {
                    deleteNodeList.Add(pair.Value);
                }
            }

            foreach (BrowserNode deleteNode in deleteNodeList)
            {
                caBrowser.DeleteConnectorNode(deleteNode);
            }

            // Update current connectors
            foreach (KeyValuePair<string, CaConnector> pair in connectorMgr.Connectors)
            {
                BrowserNodeInfo info = new BrowserNodeInfo();
                GetBrowserNodeInfo(pair.Value, ref info);

                // An empty or null description keeps whatever tooltip GetBrowserNodeInfo left.
                if (!string.IsNullOrEmpty(pair.Value.ConnectorDescription))
                {
                    info.Tooltip = pair.Value.ConnectorDescription;
                }

                string strId = pair.Value.ConnectorId;
                BrowserNode node = FindConnectorNodeById(strId);

                if (node == null)
                {
                    caBrowser.AddConnectorNode(info, null);
                }
                else
                {
                    caBrowser.UpdateConnectorNode(info, node);
                }
            }
        }

        public void OnAddingConnector(CaConnector connector)
        {
            if (connector == null) return;

            BrowserNodeInfo info = new BrowserNodeInfo();
            GetBrowserNodeInfo(connector, ref info);

            if (!string.IsNullOrEmpty(connector.ConnectorDescription))
            {
                info.Tooltip = connector.ConnectorDescription;
            }

            string strId = connector.ConnectorId;
            BrowserNode node = FindConnectorNodeById(strId);
            // Adds only when no node exists for the id. A connector that already has a node is
            // left as it is.
            if (node == null)
            {
                caBrowser.AddConnectorNode(info, null);
            }
        }

        public void OnEditingConnector(CaConnector connector)
        {
            if (connector == null) return;

            BrowserNodeInfo info = new BrowserNodeInfo();
            GetBrowserNodeInfo(connector, ref info);

            if (!string.IsNullOrEmpty(connector.ConnectorDescription))
            {
                info.Tooltip = connector.ConnectorDescription;
            }

            string strId = connector.ConnectorId;
            BrowserNode node = FindConnectorNodeById(strId);
            // Updates only an existing node. An unknown id does nothing.
            if (node != null)
            {
                caBrowser.UpdateConnectorNode(info, node);
            }
        }

        public void OnDeletingConnector(string connectorId)
        {
            if (string.IsNullOrEmpty(connectorId)) return;

            BrowserNode node = FindConnectorNodeById(connectorId);

            caBrowser.DeleteConnectorNode(node);
        }

        public void OnAddingConnectorNode(string strNodeDefId, BrowserNode node)
        {
            idToBrowserNodeDic.Add(strNodeDefId, node);
        }

        /// <summary>
        /// Removes before re-adding so that Dictionary.Add does not throw on the existing key. The
        /// entry ends up pointing at the given node.
        /// </summary>
        public void OnUpdatingConnectorNode(string strNodeDefId, BrowserNode node)
        {
            OnDeletingConnectorNode(strNodeDefId, node);
            OnAddingConnectorNode(strNodeDefId, node);
        }

        public void OnDeletingConnectorNode(string strNodeDefId, BrowserNode node)
        {
            idToBrowserNodeDic.Remove(strNodeDefId);
        }

        private void RebuildCache()
        {
            // A fresh cache is kept as it is, so repeated lookups don't refresh the browser.
            if (!isCacheOutOfDate) return;

            idToBrowserNodeDic.Clear();

            caBrowser.RefreshConnectorNodes();

            isCacheOutOfDate = false;
        }

        /// <summary>
        /// Returns the cached node for the id, or null if there is none. It rebuilds the cache
        /// first when it is stale.
        /// </summary>
        private BrowserNode FindConnectorNodeById(string strId)
        {
            RebuildCache();

            if (idToBrowserNodeDic.ContainsKey(strId))
            {
                return idToBrowserNodeDic[strId];
            }

            return null;
        }

        /// <summary>
        /// Fills the display name, reference id, status and node type from the connector. A null
        /// connector leaves the info untouched.
        /// </summary>
        private void GetBrowserNodeInfo(CaConnector connector, ref BrowserNodeInfo info)
        {
            if (connector == null) return;

            info.DisplayName = connector.ConnectorName;
            info.RefId = connector.ConnectorId;

            eDisplayState state = (eDisplayState)connector.DisplayState;
            // The disabled state takes priority. A connector that is both disabled and sick gets
            // eDisableStatus and no sick tooltip. Any other state shows as sick or enabled,
            // depending on IsSick.
            switch (state)
            {
                case eDisplayState.eDisableState:
                    info.NodeStatus = BrowserNodeStatus.eDisableStatus;
                    break;
                default:
                    if (connector.IsSick)
                    {
                        info.NodeStatus = BrowserNodeStatus.eSickStatus;
                        info.StateTooltip = Resources.SICK_CONNECOTR_TOOLTIP;
                    }
                    else
                    {
                        info.NodeStatus = BrowserNodeStatus.eEnableStatus;
                    }
                    break;
            }

            // A connector type outside these three cases leaves NodeType at whatever the new
            // BrowserNodeInfo held.
            switch (connector.ConnectorType)
            {
                case ConnectorType.ePipeConnector:
                    info.NodeType = BrowserNodeType.ePipeDefinitionNode;
                    break;
                case ConnectorType.eAssemblyConnector:
                    info.NodeType = BrowserNodeType.eAssemblyDefinitionNode;
                    break;
                case ConnectorType.eZeroPoint:
                    info.NodeType = BrowserNodeType.eReferencePointDefinitionNode;
                    break;
            }
        }
    }
}
