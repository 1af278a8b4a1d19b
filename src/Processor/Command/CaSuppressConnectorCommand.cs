/*
 * Suppresses the connectors selected in the browser. It stops any active command, reads the
 * selected connector names from the browser's selection status, and passes that list as context to
 * the connector-suppress request. That request is then executed against the active document.
 */
using System.Collections.Generic;
using UtilitiesPartModeler.Common;
using UtilitiesPartModeler.Processor.Request;

namespace UtilitiesPartModeler.Processor.Command
{
    public class CaSuppressConnectorCommand : CaCommand
    {
        private List<string> operatedConnectors;
        public CaSuppressConnectorCommand(Inventor.Application application)
            : base(application, CaModelerConstants.ContextualSuppressConnectorCommand)
        {

        }

        protected override void OnExecute(Inventor.NameValueMap context)
        {
            // cancel active command before running
            application.CommandManager.StopActiveCommand();

            // interact with browse to get user selections
            CaEnvironment environment = CaAddInModelerGlobals.CaEnvironment;

            CaBrowserSelectStatus browserContext = environment.GetBrowser().GetBrowserSelectStatus();
            // The selection list is kept in a field and becomes the request context.
            operatedConnectors = browserContext.SelectedConnectors;

            // make request to suppress the selected connectors
            if (operatedConnectors.Count > 0)
            {
                // Get the request object
                CaRequest request = CaAddInModelerGlobals.CaTransactionManager.GetRequest(CaModelerConstants.ConnectorSuppressRequestID);
                // An empty selection skips this step, so no request is fetched or run.
                request.RequestContext = operatedConnectors;
                request.Execute(application.ActiveDocument, false);
            }

        }
    }
}
