/*
 * Connects a command to a button definition looked up by its internal name and reacts when that
 * button fires its OnExecute event. Each execution stops the command if it is already running and
 * then starts it again. Starting and stopping keep the running flag and the button's pressed state
 * in step, and subclasses override both steps. Dispose removes the handler.
 */
using Inventor;

namespace UtilitiesPartModeler.Processor.Command
{
    public abstract class CaCommand : System.IDisposable
    {
        #region Property Members

        protected CaCommand(Inventor.Application application, string internalName)
        {
            this.application = application;
            this.internalName = internalName;
            // When the UI manager has no definition for this name, buttonDefinition stays null and
            // no handler is attached, so the null checks in later methods cover that case.
            buttonDefinition = CaUIManager.Instance[internalName];
            if (buttonDefinition != null)
            {
                // Dispose removes the handler using the delegate kept in this field.
                onExecuteDelegate = new ButtonDefinitionSink_OnExecuteEventHandler(OnExecute);
                buttonDefinition.OnExecute += onExecuteDelegate;
            }
        }

        public ButtonDefinition ButtonDefinition
        {
            get { return buttonDefinition; }
        }

        public string CommandName
        {
            get { return internalName; }
        }
        #endregion

        #region Public Members

        public void Dispose()
        {
            // After the first call the fields are null, so calling Dispose a second time does
            // nothing.
            if (buttonDefinition != null)
            {
                buttonDefinition.OnExecute -= onExecuteDelegate;
                buttonDefinition = null;
                onExecuteDelegate = null;
            }
        }

        #endregion

        #region Protected Members

        /// <summary>
        /// Executing while already running restarts the command (stop, then start) instead of
        /// starting a second session alongside the first.
        /// </summary>
        protected virtual void OnExecute(NameValueMap context)
        {
            if (commandIsRunning)
            {
                StopCommand();
            }
            this.StartCommand();
        }

        protected virtual void StartCommand()
        {
            if (buttonDefinition != null)
            {
                buttonDefinition.Pressed = true;
            }
            commandIsRunning = true;
        }
        public virtual void StopCommand()
        {
            // The running flag is cleared before the button is touched, and any exception from
            // setting Pressed is swallowed, so stopping always completes.
            commandIsRunning = false;
            try
            {
                if (buttonDefinition != null)
                {
                    buttonDefinition.Pressed = false;
                }
            }
            catch (System.Exception)
            {
            }
        }

        #endregion

        #region Protected Memebers
        protected Inventor.Application application;
        protected string internalName;
        protected ButtonDefinition buttonDefinition;
        private ButtonDefinitionSink_OnExecuteEventHandler onExecuteDelegate;
        protected bool commandIsRunning = false;
        #endregion
    }
}
