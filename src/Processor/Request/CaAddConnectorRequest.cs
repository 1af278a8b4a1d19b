/*
 * Commits a new connector when its change processor executes. The connector comes from the request
 * context and is added to the document's connector manager, after which the document is updated.
 * If the update throws, the connector is taken back out and the commit reports failure. Otherwise
 * the environment is told about the one added connector.
 */
using System;
using System.Collections.Generic;

using Inventor;

using AdiCtInventorCommon.Common;
using AdiCtInventorCommon.Data;
using UtilitiesPartModeler.Common;
using UtilitiesPartModeler.Data;

namespace UtilitiesPartModeler.Processor.Request
{
    public class CaAddConnectorRequest : CaRequest
    {
        public CaAddConnectorRequest()
        {
        }

        public override string GetInternalName()
        {
            return CaModelerConstants.ConnectorCreateRequestID;
        }

        public override string GetCommandName()
        {
            return Properties.Resources.AddConnectorRequestDisplay;
        }

        protected override bool OnCommit(Document document, bool secondCall = false)
        {
            bool succeeded = true;

            // A context of any other type changes nothing and still returns true.
            if (RequestContext is CaConnector)
            {
                CaConnector connector = RequestContext as CaConnector;
                CaConnectorManager cm = CaDocumentManager.Instance[document].ConnectorManager;
                cm.Connectors.Add(connector.ConnectorId, connector);
                try
                {
                    CaDocumentManager.Instance.UpdateDocument(document);
                }
                catch (Exception)
                {
                    succeeded = false;
                }

                if (!succeeded)
                {
                    // Removed again so the manager does not keep a connector whose document update
                    // failed.
                    cm.Connectors.Remove(connector.ConnectorId);
                    connector = null;
                }
                else
                {

                    CaEnvironment caEnvironment = CaAddInModelerGlobals.CaEnvironment;
                    // Wrapped in a one-element list because the environment's add notification
                    // takes a list.
                    IList<CaConnector> connectors = new List<CaConnector>(1);
                    connectors.Add(connector);
                    caEnvironment.OnAddingConnectors(document, connectors);
                }
            }

            return succeeded;
        }
    }
}
