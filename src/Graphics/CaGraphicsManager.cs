#region Namespaces

using System;
using System.Collections.Generic;
using AdiCtInventorCommon.Common;
using AdiCtInventorCommon.Data;
using UtilitiesPartModeler.Data;
using Inventor;

#endregion

namespace UtilitiesPartModeler.Graphics
{
    /// <summary>
    /// Manager of the client graphics for a single document.
    /// This manager maintains the mapping between connector
    /// definitions and graphics primitives.
    /// </summary>
    internal class CaGraphicsManager : IDisposable
    {
        #region Variables

        // need this for the refresh graphics method 
        private Document document;
        /// <summary>
        /// The context owns node id allocation, seeded with the id passed in, so ids do not collide
        /// with existing nodes.
        /// </summary>
        private CaGraphicsContext context;

        // A cache of all connector graphics objects.
        // Keyed by their Connector ID not the graphics node ID
        private Dictionary<string, CaGraphicsConnector> connectorGraphics;

        // A reverse map from the graphics nodes of the cached connector graphics
        // to their connector IDs.
        private Dictionary<GraphicsNode, string> graphicsNodes;

        #endregion

        /// <summary>
        /// Default constructor.
        /// </summary>
        public CaGraphicsManager(Document doc, int nextNodeId)
        {
            document = doc;

            context = new CaGraphicsContext(document, nextNodeId);

            connectorGraphics = new Dictionary<string, CaGraphicsConnector>();

            graphicsNodes = new Dictionary<GraphicsNode, string>();

            // The cache is filled with unbound graphics objects, one per stored definition, before
            // any graphics are initialized.
            CacheLoad();
        }

        /// <summary>
        /// Clean up all resources.
        /// </summary>
        public void Dispose()
        {
            document = null;
            context = null;

            connectorGraphics.Clear();
            graphicsNodes.Clear();
        }

        /// <summary>
        /// Clears all graphics.
        /// </summary>
        public void ClearGraphics()
        {
            foreach (string key in connectorGraphics.Keys)
            {
                connectorGraphics[key].DestroyGraphics();
            }

            // Clearing the cache after destroying nodes keeps the maps from pointing at deleted
            // nodes.
            ClearCache();

            // Saving right after clearing writes the empty state back into the document.
            CacheSave();

            context.Update();
        }

        /// <summary>
        /// Refreshes the cached connector graphics from the current connector definitions,
        /// binding each one to the graphics node stored with its definition.
        /// </summary>
        public void RefreshGraphicsCache(CaConnectorManager connMgr)
        {
            foreach (string key in connMgr.Connectors.Keys)
            {
                CaConnector conn = connMgr.Connectors[key];
                string id = conn.ConnectorId;

                // Every connector here must already be in the cache, since no null check guards
                // this lookup.
                CaGraphicsConnector connector = FindConnectorGraphics(id);
                // The node id from the definition is bound before refreshing, so the refresh works
                // on the stored node and none is created.
                connector.GraphicsNodeId = conn.GraphicsNodeId;
                connector = CaGraphicsFactory.RefreshConnectorGraphics(conn, connector);
                OnAddingConnectorGraphics(connector);
            }

            context.Update();
        }

        /// <summary>
        /// Look for the graphics node in this context that represents
        /// the cstrID.
        /// </summary>
        /// <param name="cstrId">Connector definition id to find.</param>
        /// <returns>null if not found or error or the corresponding graphics node.</returns>
        public GraphicsNode GetGraphicsNode(string cstrId)
        {
            var graphics = FindConnectorGraphics(cstrId);

            if (null == graphics)
                return null;

            return graphics.GraphicsNode;
        }

        /// <summary>
        /// Given a graphics node, find the connector id associated with
        /// that graphics node.
        /// </summary>
        /// <param name="piGraphicsNode">graphics node to find</param>
        /// <returns>empty if not found, the connector definition id otherwise.</returns>
        public string GetGraphicsNodeId(GraphicsNode piGraphicsNode)
        {
            if (graphicsNodes.ContainsKey(piGraphicsNode))
                return graphicsNodes[piGraphicsNode];

            return String.Empty;
        }

        /// <summary>
        /// Turn all the definition nodes on or off.
        /// </summary>
        /// <param name="bShow">true to turn on and false to turn off.</param>
        public void ShowGraphics(bool bShow)
        {
            foreach (string key in connectorGraphics.Keys)
            {
                connectorGraphics[key].Visible = bShow;
            }
        }

        /// <summary>
        /// Locate all connector definitions in the connector manager.
        /// Create graphics for each of those connector definitions and cache the results.
        /// </summary>
        public void InitializeGraphics(CaConnectorManager connMgr)
        {
            foreach (string key in connMgr.Connectors.Keys)
            {
                CaConnector conn = connMgr.Connectors[key];

                string id = conn.ConnectorId;

                var connector = FindConnectorGraphics(id);

                // Immediately replace the graphics for this connector; any
                // visibility properties set before will be preserved on a valid
                // graphics node update.
                // Begin by creating the model state
                connector = CaGraphicsFactory.CreateConnectorGraphics(context, conn, connector);

                OnAddingConnectorGraphics(connector);
            }

            context.Update();
        }

        /// <summary>
        /// This method is called during the initial build of the model or
        /// in the case that the undo and redo commands are detected. The client
        /// graphics object manager updates the graphics primitives associated
        /// with each definition based on the current state of the CaConnectorManager
        /// (the target object).
        /// </summary>
        public void UpdateGraphics(CaConnectorManager connMgr)
        {
            // first remove the old stuff
            foreach (string key in new List<string>(connectorGraphics.Keys))
            {
                // The keys are enumerated from a copy, so removing entries from the dictionary
                // does not end the loop.
                if (connMgr[key] == null) // It is not in the conn mgr, so it needs to be destroyed here
                {
                    connectorGraphics[key].DestroyGraphics(); // destroy the graphics
                    connectorGraphics.Remove(key); // take it out of the cache, so it does not get processed below
                }
            }

            // now add the new stuff
            foreach (string key in connMgr.Connectors.Keys)
            {
                CaConnector conn = connMgr.Connectors[key];

                string id = conn.ConnectorId;

                var connector = FindConnectorGraphics(id);
                // Visibility is read before the rebuild, because rebuilding sets it from the
                // definition's display state; a connector not cached yet (one a redo brings
                // back) keeps that state.
                bool bVisible = null != connector ? connector.Visible : conn.DisplayState != DisplayState.Hidden;

                // Immediately replace the graphics for this connector, then
                // restore its previous visibility.
                connector = CaGraphicsFactory.CreateConnectorGraphics(context, conn, connector);
                connector.Visible = bVisible;

                OnAddingConnectorGraphics(connector);
            }

            context.Update();
        }

        /// <summary>
        /// Add a new definition to the client graphics cache and build a new graphics node for it.
        /// </summary>
        public void OnAddingConnector(CaConnector connector)
        {
            if (null == connector)
                return;

            string id = connector.ConnectorId;

            var newConnector = FindConnectorGraphics(id);

            newConnector = CaGraphicsFactory.CreateConnectorGraphics(context, connector, newConnector);

            if (null == newConnector)
                return;

            // The definition records its node id so the document can rebind to the same node on
            // reload.
            connector.GraphicsNodeId = newConnector.GraphicsNodeId;

            OnAddingConnectorGraphics(newConnector);

            // Saving before the update keeps the stored node id in step with the graphics just
            // built.
            CacheSave();

            context.Update();
        }

        /// <summary>
        /// Edit an existing definition by building a new graphics node for it.
        /// </summary>
        public void OnEditingConnector(CaConnector connector)
        {
            if (null == connector)
                return;

            string id = connector.ConnectorId;

            var newConnector = FindConnectorGraphics(id);

            newConnector = CaGraphicsFactory.CreateConnectorGraphics(context, connector, newConnector);

            if (null == newConnector)
                return;

            // The node id is stored again in case the edit created a new node.
            connector.GraphicsNodeId = newConnector.GraphicsNodeId;

            OnAddingConnectorGraphics(newConnector);

            CacheSave();

            context.Update();
        }

        /// <summary>
        /// Delete the graphics cached for a given connector and purge it from the cache.
        /// </summary>
        public void OnDeletingConnector(string connectorId)
        {
            // Deletion
            var connector = FindConnectorGraphics(connectorId);

            // An unknown id means nothing to delete, and the document is left unsaved.
            if (connector == null)
                return;

            // destroy all the primitives and node data
            connector.DestroyGraphics();

            // remove from list of available connector graphics objects
            connectorGraphics.Remove(connectorId);

            CacheSave();

            context.Update();
        }

        /// <summary>
        /// Save the connector data back into the document. 
        /// </summary>
        private void CacheSave()
        {
            CaDocumentManager.Instance.UpdateDocument(document);
        }

        /// <summary>
        /// Refresh the document data and rebuild the cache with a graphics
        /// object for each connector definition.
        /// </summary>
        private void CacheLoad()
        {
            // The document data is reloaded first so the cache reflects the connectors currently
            // stored in it.
            CaDocumentManager.Instance.RefreshDocument(document);

            ClearCache();

            // Find all connector definitions
            CaSerializableDictionary<string, CaConnector> conns = CaDocumentManager.Instance[document].ConnectorManager
                                                                                    .Connectors;

            foreach (string key in conns.Keys)
            {
                // Only graphics objects of the right shape are made here; no nodes exist until
                // initialization.
                CaGraphicsConnector graphics = CaGraphicsConnector.GetConnectorGraphics(conns[key].ConnectorGraphicsType,
                                                                                        context);

                connectorGraphics[key] = graphics;
            }
        }

        /// <summary>
        /// Clears all cached graphics information.
        /// </summary>
        private void ClearCache()
        {
            connectorGraphics.Clear();
            graphicsNodes.Clear();
        }

        /// <summary>
        /// Look up the cached graphics for a connector id.
        /// </summary>
        private CaGraphicsConnector FindConnectorGraphics(string id)
        {
            if (connectorGraphics.ContainsKey(id))
                return connectorGraphics[id];

            return null;
        }

        /// <summary>
        /// when a connector gets added or edited the cache must be "replaced" in place
        /// </summary>
        /// <param name="graphics"></param>
        private void OnAddingConnectorGraphics(CaGraphicsConnector graphics)
        {
            if (null == graphics)
                return;

            string id = graphics.ID;
            connectorGraphics[id] = graphics;

            // Stale node entries build up as nodes are replaced; once they exceed twice the
            // connector count, for example 21 entries for 10 connectors, the map is rebuilt from
            // the cache.
            if (graphicsNodes.Count > 2*connectorGraphics.Count)
            {
                ReBuildGraphicsNodeMap();
            }
            else
            {
                var node = graphics.GraphicsNode;

                // The node may still be null if creation failed; a null dictionary key throws
                // here.
                graphicsNodes[node] = id;
            }
        }

        private void ReBuildGraphicsNodeMap()
        {
            // The rebuild keeps only the current node of each cached connector, dropping entries
            // for replaced or deleted nodes.
            graphicsNodes.Clear();
            foreach (string key in connectorGraphics.Keys)
            {
                var graphics = connectorGraphics[key];
                graphicsNodes[graphics.GraphicsNode] = key;
            }
        }
    }
}
