using System.Windows.Forms;
using Inventor;

using AdiCtInventorCommon.Data;
using UtilitiesPartModeler.Common;
using UtilitiesPartModeler.Data;
using AdiCtInventorCommon.Globals;
using UtilitiesPartModeler.Processor.Dialog;

namespace UtilitiesPartModeler.Processor.Command
{
    /// <summary>
    /// Class CaAssemblyConnectorCommand adds an assembly connector
    /// </summary>
    internal class CaAssemblyConnectorCommand : CaConnectorCommand
    {
        #region ***** Constructors *****

        /// <summary>
        /// Initializes a new instance of the <see cref="CaAssemblyConnectorCommand"/> class.
        /// </summary>
        /// <param name="application">Application application</param>
        public CaAssemblyConnectorCommand(Inventor.Application application) : 
            base(application, CaModelerConstants.ConnectorAssemblyCommand)
        {
        }

        protected CaAssemblyConnectorCommand(Inventor.Application application, string internalName) :
            base(application, internalName)
        {
        }

        #endregion

        #region ***** Methods *****

        /// <summary>
        /// Method CreateDefaultConnector
        /// </summary>
        /// <returns>The new connector</returns>
        public override CaConnector CreateDefaultConnector()
        {
            // Takes the next free id from the current document's connector manager, so each
            // default connector gets its own id.
            CaConnector connector = new CaConeConnector(CaDocumentManager.Instance.Current.ConnectorManager.GetNextConnectorId(), ConnectorType.AssemblyPlacement);
            // Starts the display name as the id; the user can rename it later in the dialog.
            connector.ConnectorName = connector.ConnectorId;
            // Binds the connector to the document active now; switching documents afterwards does
            // not move it.
            connector.Document = CaAddInGlobals.Application.ActiveDocument;

            return connector;
        }

        #endregion

        #region ***** Command method overrides *****

        /// <summary>
        /// Method OnExecute [Over] executes the action when Command is fired.
        /// </summary>
        /// <param name="context">Context object</param>
        protected override void OnExecute(NameValueMap context)
        {
            // Checks if the command is already running
            if (commandIsRunning && connectorDialog != null)
            {
                // Reuses the open dialog instead of creating a second one, which would lose the
                // edit state in progress.
                connectorDialog.Show();
                connectorDialog.Focus();
                return;
            }

            // Runs before the dialog is built, because it sets the connector and isEditing that
            // SetEditContext reads.
            base.OnExecute(context);

            connectorDialog = new CaAssemblyConnectorDialog(this);
            connectorDialog.SetEditContext(connector, isEditing);
            connectorDialog.Activate();
            // Modeless dialog kept on top so it stays visible while the user works in the model.
            connectorDialog.TopMost = true;
            connectorDialog.ShowInTaskbar = false;
            connectorDialog.Show();
        }

        #endregion
    }
}
