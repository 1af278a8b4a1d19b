/*
 * Commits a connector edit by passing the connector held in the request context to the
 * environment's edit notification. It returns false when the context is not a connector or when
 * the notification throws, so the change processor sees a failure rather than an exception.
 */
using Inventor;

using AdiCtInventorCommon.Common;
using AdiCtInventorCommon.Data;
using UtilitiesPartModeler.Common;
using UtilitiesPartModeler.Data;

namespace UtilitiesPartModeler.Processor.Request
{
    class CaEditConnectorRequest : CaRequest
    {
        public override string GetInternalName()
        {
            return CaModelerConstants.ConnectorEditRequestID;
        }

        public override string GetCommandName()
        {
            return Properties.Resources.EditConnectorRequestDisplay;
        }

        protected override bool OnCommit(Document document, bool secondCall = false)
        {
            CaConnector connector = RequestContext as CaConnector;
            if (connector == null)
                return false;
            try
            {
                CaAddInModelerGlobals.CaEnvironment.OnEditingConnector(document, connector);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
