/*
 * Deletes the connectors whose IDs are listed in the request context from the document's connector
 * manager. Each connector is told first so it can react before it is removed. Afterwards the
 * environment receives the whole ID list at once.
 */
using System.Collections.Generic;

using Inventor;

using AdiCtInventorCommon.Common;
using AdiCtInventorCommon.Data;
using UtilitiesPartModeler.Common;
using UtilitiesPartModeler.Data;

namespace UtilitiesPartModeler.Processor.Request
{
    class CaDeleteConnectorRequest : CaRequest
    {
        #region Functions
        public override string GetInternalName()
        {
            return CaModelerConstants.ConnectorDeleteRequestID;
        }

        public override string GetCommandName()
        {
            return Properties.Resources.DeleteConnectorRequestDisplay;
        }

        protected override bool OnCommit(Document document, bool secondCall = false)
        {
            List<string> connectorIds = RequestContext as List<string>;
            // A context that is not a list of strings fails the commit and changes nothing.
            if (connectorIds == null)
                return false;

            CaConnectorManager cm = CaDocumentManager.Instance[document].ConnectorManager;
            foreach (string connectorId in connectorIds)
            {
                CaConnector connector = cm[connectorId];
                // IDs that are not found are skipped, but the environment still receives the full
                // original list.
                if (connector != null)
                {
                    connector.OnDeletingConnector();
                    cm.Connectors.Remove(connectorId);
                }
            }

            CaAddInModelerGlobals.CaEnvironment.OnDeleteConnectors(document, connectorIds);

            // On the first call the commit runs once more with secondCall set, which repeats the
            // removal loop and the environment notification; the flag stops the recursion after
            // that single repeat.
            if(!secondCall)
            {
                OnCommit(document, true);
            }

            return true;
        }
        #endregion
    }
}
