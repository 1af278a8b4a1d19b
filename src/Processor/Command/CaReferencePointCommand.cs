/*
 * Starts the reference-point command. Its default connector is a point connector that takes the
 * next id from the current document's connector manager, uses that id as its name and belongs to
 * the active document. Running the command again while its dialog is open brings that dialog
 * forward instead of opening another.
 */
using AdiCtInventorCommon.Data;
using AdiCtInventorCommon.Globals;
using UtilitiesPartModeler.Common;
using UtilitiesPartModeler.Data;
using UtilitiesPartModeler.Graphics;
using UtilitiesPartModeler.Processor.Request;
using UtilitiesPartModeler.Processor.Dialog;

namespace UtilitiesPartModeler.Processor.Command
{
    internal class CaReferencePointCommand : CaConnectorCommand
    {
        public CaReferencePointCommand(Inventor.Application application)
            : base(application, CaModelerConstants.ReferencePointCommand)
        {
        }

        public override CaConnector CreateDefaultConnector()
        {
            var connector = new CaPointConnector(CaDocumentManager.Instance.Current.ConnectorManager.GetNextConnectorId(), ConnectorType.Point);
            connector.ConnectorName = connector.ConnectorId;
            connector.Document = CaAddInGlobals.Application.ActiveDocument;
            return connector;
        }

        protected override void OnExecute(Inventor.NameValueMap context)
        {
            // Returns before base.OnExecute, so no second dialog or connector setup happens while
            // one is running.
            if (commandIsRunning && connectorDialog != null)
            {
                connectorDialog.Show();
                connectorDialog.Focus();
                return;
            }
            base.OnExecute(context);

            // The dialog is built after base.OnExecute because it is given connector and isEditing
            // as they stand after that call.
            connectorDialog = new CaReferencePointDialog(this);
            connectorDialog.SetEditContext(connector, isEditing);
            connectorDialog.Activate();
            // The dialog is kept above other windows and out of the taskbar.
            connectorDialog.TopMost = true;
            connectorDialog.ShowInTaskbar = false;
            connectorDialog.Show();
        }

    }

}
