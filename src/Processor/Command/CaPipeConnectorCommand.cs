using Inventor;

using AdiCtInventorCommon.Data;
using UtilitiesPartModeler.Common;
using UtilitiesPartModeler.Data;
using AdiCtInventorCommon.Globals;
using UtilitiesPartModeler.Processor.Dialog;

namespace UtilitiesPartModeler.Processor.Command
{
    /// <summary>
    /// Adds a pipe connector through the same dialog as the assembly connector.
    /// </summary>
    internal class CaPipeConnectorCommand : CaConnectorCommand
    {
        public CaPipeConnectorCommand(Inventor.Application application) :
            base(application, CaModelerConstants.ConnectorPipeCommand)
        {
        }

        public override CaConnector CreateDefaultConnector()
        {
            CaConnector connector = new CaCircularConnector(CaDocumentManager.Instance.Current.ConnectorManager.GetNextConnectorId(), ConnectorType.CAPipeConnectorType);
            connector.ConnectorName = connector.ConnectorId;
            connector.Document = CaAddInGlobals.Application.ActiveDocument;

            return connector;
        }

        protected override void OnExecute(NameValueMap context)
        {
            if (commandIsRunning && connectorDialog != null)
            {
                connectorDialog.Show();
                connectorDialog.Focus();
                return;
            }

            base.OnExecute(context);

            connectorDialog = new CaAssemblyConnectorDialog(this);
            connectorDialog.SetEditContext(connector, isEditing);
            connectorDialog.Activate();
            connectorDialog.TopMost = true;
            connectorDialog.ShowInTaskbar = false;
            connectorDialog.Show();
        }
    }
}
