/*
 * Groups a browser operator and a graphics manager for one Inventor document. Every lifecycle step
 * and connector change is forwarded to both, browser first. Dispose releases both.
 */
using Inventor;
using AdiCtInventorCommon.Data;
using UtilitiesPartModeler.Graphics;
using UtilitiesPartModeler.UI;

namespace UtilitiesPartModeler.UI
{
    public class CaDocumentUIManager : System.IDisposable
    {
        private Inventor.Document document;
        private CaBrowserOperator browserOp;
        private CaGraphicsManager graphicsMgr;

        public CaDocumentUIManager(Inventor.Document document, int nextNodeId)
        {
            this.document = document;

            browserOp = new CaBrowserOperator(document);
            // nextNodeId is passed only to the graphics manager.
            graphicsMgr = new CaGraphicsManager(document, nextNodeId);
        }

        public void Dispose()
        {
            browserOp.Dispose();
            graphicsMgr.Dispose();
        }

        /// <summary>
        /// InitializeBrowser marks the browser cache stale, so the UpdateBrowser that follows
        /// rebuilds the mapping before it reconciles the nodes against connMgr.
        /// </summary>
        public void InitializeUI(CaConnectorManager connMgr)
        { 
            browserOp.InitializeBrowser();
            browserOp.UpdateBrowser(connMgr);

            graphicsMgr.InitializeGraphics(connMgr);
        }

        public void DeInitializeUI()
        {
            browserOp.DeinitializeBrower();
            graphicsMgr.ClearGraphics();
        }

        /// <summary>
        /// Marks the browser cache stale without reconciling nodes. The browser mapping rebuilds
        /// only on its next lookup or update.
        /// </summary>
        public void RefreshUICache(CaConnectorManager connMgr)
        {
            browserOp.RefreshBrowser();

            graphicsMgr.RefreshGraphicsCache(connMgr);
        }

        /// <summary>
        /// Reconciles both the browser tree and the graphics against the current connector set.
        /// </summary>
        public void Update(CaConnectorManager connMgr)
        {
            browserOp.UpdateBrowser(connMgr);

            graphicsMgr.UpdateGraphics(connMgr);
        }

        public void OnAddingConnector(CaConnector connector)
        {
            browserOp.OnAddingConnector(connector);
            graphicsMgr.OnAddingConnector(connector);
        }

        public void OnEditingConnector(CaConnector connector)
        {
            browserOp.OnEditingConnector(connector);
            graphicsMgr.OnEditingConnector(connector);
        }

        public void OnDeletingConnector(string connectorId)
        {
            browserOp.OnDeletingConnector(connectorId);
            graphicsMgr.OnDeletingConnector(connectorId);
        }

        public CaBrowser Browser
        { 
            get { return browserOp.Browser; }
        }

        public BrowserNode GetBrowserNode(string Id)
        {
            return browserOp.GetBrowserNode(Id);
        }

        public GraphicsNode GetGraphicsNode(string strId)
        {
            return graphicsMgr.GetGraphicsNode(strId);
        }

        /// <summary>
        /// Does the reverse lookup of GetGraphicsNode, from a graphics node back to its string id.
        /// </summary>
        public string GetGraphicsNodeId(Inventor.GraphicsNode graphicsNode)
        {
            return graphicsMgr.GetGraphicsNodeId(graphicsNode);
        }
    }
}
