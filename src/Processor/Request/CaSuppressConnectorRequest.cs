/*
 * Toggles suppression for each connector ID listed in the request context. An active connector
 * becomes suppressed, and a connector in any other state returns to active. The environment is
 * told about each connector that changed.
 */
using System.Collections.Generic;

using Inventor;

using AdiCtInventorCommon.Common;
using AdiCtInventorCommon.Data;
using UtilitiesPartModeler.Common;
using UtilitiesPartModeler.Data;

namespace UtilitiesPartModeler.Processor.Request
{
    class CaSuppressConnectorRequest : CaRequest
    {
        public override string GetInternalName()
        {
            return CaModelerConstants.ConnectorSuppressRequestID;
        }

        public override string GetCommandName()
        {
            return Properties.Resources.SuppressConnectorRequestDisplay;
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
                // Unknown IDs are skipped without a notification.
                if(cm[connectorId] != null)
                {
                    if (cm[connectorId].DisplayState == BrowserNodeDisplayStateEnum.kActiveState)
                    {
                        // An active connector with a dependent position entity becomes fully
                        // suppressed, and one without becomes lightly suppressed; for example, an
                        // active A with such an entity goes to all-suppressed, while a lightly
                        // suppressed B goes back to active.
                        if (cm[connectorId].DependentPositionEntity != null)
                            cm[connectorId].DisplayState = BrowserNodeDisplayStateEnum.kAllSuppressedState;
                        else
                            cm[connectorId].DisplayState = BrowserNodeDisplayStateEnum.kLightSuppressedState;
                    }
                    else
                        cm[connectorId].DisplayState = BrowserNodeDisplayStateEnum.kActiveState;

                    // Each changed connector is reported with its own edit notification.
                    CaAddInModelerGlobals.CaEnvironment.OnEditingConnector(document, cm[connectorId]);
                }                
            }

            return true;
        }
    }
}
