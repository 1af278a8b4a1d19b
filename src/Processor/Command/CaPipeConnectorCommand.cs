/*
 * Overrides only the default connector that the inherited assembly-connector command starts from,
 * so a new pipe connector is circular and pipe-typed.
 */
using Inventor;

using AdiCtInventorCommon.Data;
using UtilitiesPartModeler.Common;
using UtilitiesPartModeler.Data;
using AdiCtInventorCommon.Globals;

namespace UtilitiesPartModeler.Processor.Command
{
    /// <summary>
    /// Adds a pipe connector through the same dialog as the assembly connector.
    /// </summary>
    internal class CaPipeConnectorCommand : CaAssemblyConnectorCommand
    {
        public CaPipeConnectorCommand(Inventor.Application application) :
            base(application, CaModelerConstants.ConnectorPipeCommand)
        {
        }

        public override CaConnector CreateDefaultConnector()
        {
            // The id comes from the current document's connector manager and also serves as the
            // initial name. The connector is tied to the active document.
            CaConnector connector = new CaCircularConnector(CaDocumentManager.Instance.Current.ConnectorManager.GetNextConnectorId(), ConnectorType.CAPipeConnectorType);
            connector.ConnectorName = connector.ConnectorId;
            connector.Document = CaAddInGlobals.Application.ActiveDocument;

            return connector;
        }
    }
}
