/*
 * Starts editing a single reference point selected in the browser through the connector command.
 * If exactly one item is selected and the command handling selection is a CaConnectorCommand, it
 * fetches the matching connector from the current document by id, sets it as the handled connector
 * and executes that command's button.
 */
using Inventor;
using UtilitiesPartModeler.Common;
using UtilitiesPartModeler.Common.Error;
using UtilitiesPartModeler.Common.Log;
using UtilitiesPartModeler.Data;
namespace UtilitiesPartModeler.Processor.Command
{
    internal class CaEditReferencePointCommand : CaCommand
    {
        public CaEditReferencePointCommand(Inventor.Application application) :
            base(application, CaModelerConstants.ContextualEditReferencePointCommand)
        {
        }

        protected override void OnExecute(Inventor.NameValueMap context)
        {
            CaBrowserSelectStatus selectStatus = CaAddInModelerGlobals.CaEnvironment.GetBrowser(null).GetBrowserSelectStatus();
            // Zero or several selected items leave the command without effect.
            if (selectStatus.SelectedConnectorCount == 1)
            {
                // A handling command of another type gives null here, so nothing is edited.
                CaConnectorCommand connectorCommand = CaAddInModelerGlobals.CaEnvironment.GetCommandHandlingSelection() as CaConnectorCommand;
                if (connectorCommand != null)
                {
                    AdiCtInventorCommon.Data.CaConnector connector = CaDocumentManager.Instance.Current.ConnectorManager[selectStatus.SelectedConnectors[0]];
                    connectorCommand.SetHandlingConnector(connector);
                    connectorCommand.ButtonDefinition.Execute();
                }
            }
        }
    }
}
