using System.Collections.Generic;
using UtilitiesPartModeler.Common;
using UtilitiesPartModeler.Processor.Request;

namespace UtilitiesPartModeler.Processor.Command
{
    public class CaSuppressReferencePointCommand : CaCommand
    {
        private List<string> operatedReferencePoint;

        public CaSuppressReferencePointCommand(Inventor.Application application)
            : base(application, CaModelerConstants.ContextualSuppressReferencePointCommand)
        {

        }

        /// <summary>
        /// Same flow as the connector suppress command: the selection goes to the connector suppress
        /// request, which suppresses any connector.
        /// </summary>
        protected override void OnExecute(Inventor.NameValueMap context)
        {
            // cancel active command before running
            application.CommandManager.StopActiveCommand();

            // interact with browse to get user selections
            CaEnvironment environment = CaAddInModelerGlobals.CaEnvironment;

            CaBrowserSelectStatus browserContext = environment.GetBrowser().GetBrowserSelectStatus();
            // Reference points are read from the browser's SelectedConnectors list, the same list
            // the connector command uses.
            operatedReferencePoint = browserContext.SelectedConnectors;

            // make request to suppress the selected reference points
            if (operatedReferencePoint.Count > 0)
            {
                // Get the request object
                CaRequest request = CaAddInModelerGlobals.CaTransactionManager.GetRequest(CaModelerConstants.ConnectorSuppressRequestID);
                request.RequestContext = operatedReferencePoint;
                request.Execute(application.ActiveDocument, false);
            }

        }
    }
}
