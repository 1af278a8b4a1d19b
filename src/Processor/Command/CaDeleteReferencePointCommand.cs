/*
 * On execute this command stops any running command and then reads the browser's selected
 * connector ids. It passes that list as the request context of the connector delete request, which
 * it runs on the active document. Reference points are therefore removed through the same request
 * that removes connectors.
 */
using System.Collections.Generic;
using Inventor;
using UtilitiesPartModeler.Common;
using UtilitiesPartModeler.Processor.Request;

namespace UtilitiesPartModeler.Processor.Command
{
    /// <summary>
    /// Deletes the reference points selected in the browser through the connector delete request,
    /// which deletes any connector.
    /// </summary>
    public class CaDeleteReferencePointCommand : CaCommand
    {

        /// <summary>
        /// Holds the selection list most recently passed to the delete request.
        /// </summary>
        List<string> deletedReferencePoint;

        public CaDeleteReferencePointCommand(Inventor.Application application) :
            base(application, CaModelerConstants.ContextualDeleteReferencePointCommand)
        {

        }

        protected override void OnExecute(Inventor.NameValueMap context)
        {
            application.CommandManager.StopActiveCommand();
            CaEnvironment environment = CaAddInModelerGlobals.CaEnvironment;
            CaBrowserSelectStatus selectStatus = environment.GetBrowser(null).GetBrowserSelectStatus();

            this.deletedReferencePoint = selectStatus.SelectedConnectors;

            // When nothing is selected, no request is fetched or executed.
            if (this.deletedReferencePoint.Count > 0)
            {
                CaRequest request = CaAddInModelerGlobals.CaTransactionManager.
                                          GetRequest(CaModelerConstants.ConnectorDeleteRequestID);

                request.RequestContext = this.deletedReferencePoint;

                request.Execute(application.ActiveDocument, false, false);
            }
        }
    }
}
