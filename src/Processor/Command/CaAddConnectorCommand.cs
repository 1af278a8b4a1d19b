using Inventor;

using UtilitiesPartModeler.Common;

namespace UtilitiesPartModeler.Processor.Command
{
    /// <summary>
    /// Class CaAddConnectorCommand adds a connector
    /// </summary>
    public class CaAddConnectorCommand : CaCommand
    {
        #region ***** Fields *****

        /// <summary>
        /// object selectedEntity
        /// </summary>
        protected object selectedEntity;

        #endregion

        #region ***** Constructors *****

        /// <summary>
        /// Initializes a new instance of the <see cref="CaAddConnectorCommand"/> class
        /// </summary>
        /// <param name="application">Application application</param>
        public CaAddConnectorCommand(Inventor.Application application) : 
            base(application, CaModelerConstants.ContextualAddConnectorCommand)
        {
        }

        #endregion

        #region ***** Command method overrides *****

        /// <summary>
        /// Method OnExecute [Over] executes the action when Command is fired.
        /// </summary>
        /// <param name="context">Context object</param>
        protected override void OnExecute(NameValueMap context)
        {
            // Reads the browser selection fresh on each run, so the check reflects the current
            // state rather than the state when the command was created.
            var selectStatus = CaAddInModelerGlobals.CaEnvironment.GetBrowser().GetBrowserSelectStatus();
            // Checks if one connector is selected
            if (selectStatus.SelectedConnectorGroupNodeCount == 1)
            {
                // Only forwards when exactly one connector group node is selected; zero or several
                // selected nodes do nothing.
                var crossCommand = CaAddInModelerGlobals.CaEnvironment.GetCommandHandlingSelection();

                // When no command currently handles the selection, the action is a silent no-op.
                if (crossCommand != null)
                {
                    // Runs the handling command through its button definition, so it starts as
                    // though the user had clicked it.
                    crossCommand.ButtonDefinition.Execute();
                }
            }
        }

        #endregion
    }
}
