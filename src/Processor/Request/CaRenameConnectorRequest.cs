/*
 * Renames a connector. The context carries the connector's ID together with its old and new names.
 * The commit refuses a new name that the document's connector manager already reports as existing.
 * Otherwise it renames the connector and notifies the environment as it would for an edit.
 */
using Inventor;

using AdiCtInventorCommon.Common;
using AdiCtInventorCommon.Data;
using UtilitiesPartModeler.Common;
using UtilitiesPartModeler.Data;

namespace UtilitiesPartModeler.Processor.Request
{
    public class CaRenameContext
    {
        /// <summary>
        /// Set only here; the commit reads the ID and the new name, and leaves OldName unused.
        /// </summary>
        public CaRenameContext(string connectorId, string oldName, string newName)
        {
            ConnectorId = connectorId;
            OldName = oldName;
            NewName = newName;
        }

        public string ConnectorId { get; private set; }
        public string OldName { get; private set; }
        public string NewName { get; private set; }
    }

    class CaRenameConnectorRequest : CaRequest
    {
        public override string GetInternalName()
        {
            return CaModelerConstants.ConnectorRenameRequestID;
        }

        public override string GetCommandName()
        {
            return Properties.Resources.RenameConnectorRequestDisplay;
        }

        protected override bool OnCommit(Document document, bool secondCall = false)
        {

            CaRenameContext context = RequestContext as CaRenameContext;
            string connectorId = context.ConnectorId;
            string newName = context.NewName;
            CaConnectorManager cm = CaDocumentManager.Instance[document].ConnectorManager;

            // A name clash fails the commit before anything changes.
            if (cm.IsConnectorExist(newName))
                return false;

            CaConnector connector = cm[connectorId];
            connector.OnRenamingConnector(newName);

            // A rename reuses the edit notification, so the environment handles it as an edited
            // connector.
            CaAddInModelerGlobals.CaEnvironment.OnEditingConnector(document, connector);
            return true;
        }
    }
}
