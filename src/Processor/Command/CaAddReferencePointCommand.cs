using Inventor;

using UtilitiesPartModeler.Common;

namespace UtilitiesPartModeler.Processor.Command
{
    /// <summary>
    /// Class CaAddReferencePointCommand adds a reference point
    /// </summary>
    public class CaAddReferencePointCommand : CaCommand
    {
        #region ***** Fields *****

        /// <summary>
        /// object selectedEntity
        /// </summary>
        protected object selectedEntity;

        #endregion

        #region ***** Constructors *****

        /// <summary>
        /// Initializes a new instance of the <see cref="CaAddReferencePointCommand"/> class
        /// </summary>
        /// <param name="application">Application application</param>
        public CaAddReferencePointCommand(Inventor.Application application) : 
            base(application, CaModelerConstants.ContextualAddReferencePointCommand)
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
            // Unlike the connector command, this forwards without checking the browser selection,
            // so any selection reaches the handling command.
            var crossCommand = CaAddInModelerGlobals.CaEnvironment.GetCommandHandlingSelection();

            // If no command handles the selection, nothing happens and no error is raised.
            if (crossCommand != null)
            {
                crossCommand.ButtonDefinition.Execute();
            }
        }

        #endregion
    }
}
