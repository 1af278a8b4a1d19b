/*
 * Deletes the connectors selected in the browser. On execute it stops any running command and
 * reads the selected connector names from the browser's select status. When there is at least one,
 * it passes that list as context to the transaction manager's connector delete request and runs it
 * on the active document.
 */
using System.Collections.Generic;
using Inventor;
using UtilitiesPartModeler.Common;
using UtilitiesPartModeler.Processor.Request;

namespace UtilitiesPartModeler.Processor.Command
{
    public class CaDeleteConnectorCommand : CaCommand
    {
        private List<string> deletedConnectors;

        public CaDeleteConnectorCommand(Inventor.Application application) :
            base(application, CaModelerConstants.ContextualDeleteConnectorCommand)
        {

        }

        protected override void OnExecute(Inventor.NameValueMap context)
        {
            application.CommandManager.StopActiveCommand();
            CaEnvironment environment = CaAddInModelerGlobals.CaEnvironment;
            CaBrowserSelectStatus selectStatus = environment.GetBrowser(null).GetBrowserSelectStatus();

            this.deletedConnectors = selectStatus.SelectedConnectors;

            // With an empty selection, no request is fetched or run.
            if (this.deletedConnectors.Count > 0)
            {
                CaRequest request = CaAddInModelerGlobals.CaTransactionManager.
                                          GetRequest(CaModelerConstants.ConnectorDeleteRequestID);

                request.RequestContext = this.deletedConnectors;

                request.Execute(application.ActiveDocument, false, false);
            }
        }
    }
}
