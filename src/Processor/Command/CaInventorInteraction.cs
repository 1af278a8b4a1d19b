/*
 * Wraps one host interaction for a single interactive command and forwards each host event to the
 * matching handler on that command. StartInteraction must run first: it creates and starts the
 * InteractionEvents that SubscribeToEvent later draws its select, mouse and triad event objects
 * from. Each of those objects gets the command's handlers on the first request for it. The objects
 * are kept in fields so the same handlers can be detached later. UnsubscribeFromEvents detaches
 * the select, mouse and triad handlers, and StopInteraction detaches the help, activate and
 * terminate handlers and then stops the interaction.
 */
using Inventor;

namespace UtilitiesPartModeler.Processor.Command
{
    /// <summary>
    /// Runs the host's interaction for an interactive command: creates and starts its
    /// InteractionEvents and routes the select, mouse and triad events to the command.
    /// </summary>
    public class CaInventorInteraction
    {
        /// <summary>
        /// Chooses which event group SubscribeToEvent hooks up and hands back.
        /// </summary>
        public enum CaInteractionTypeEnum
        {
            kSelection,
            kMouse,
            kTriad
        }

        /// <summary>
        /// Owner of every handler attached here. The same instance is used to detach them, so each
        /// removal matches the delegate that was added.
        /// </summary>
        private readonly CaInteractiveCommand command;
        /// <summary>
        /// Null before StartInteraction and after StopInteraction. SubscribeToEvent reads it
        /// without a check, so it has to be called between those two calls.
        /// </summary>
        private InteractionEvents interactionEvents;
        /// <summary>
        /// Each of these three is null until its group is first subscribed, and null again after
        /// UnsubscribeFromEvents. A non-null value means the command's handlers are attached to it.
        /// </summary>
        private SelectEvents selectEvents;
        private MouseEvents mouseEvents;
        private TriadEvents triadEvents;

        public CaInventorInteraction(CaInteractiveCommand command)
        {
            this.command = command;
        }

        /// <summary>
        /// The out parameter returns the same started object that is kept in the field. The caller
        /// can use the host's interaction directly while this class still owns the handlers it
        /// attached.
        /// </summary>
        public void StartInteraction(Inventor.Application application, string buttonName, out InteractionEvents interactionEvents)
        {
            this.interactionEvents = application.CommandManager.CreateInteractionEvents();
            this.interactionEvents.OnHelp += command.OnHelp;
            this.interactionEvents.OnActivate += command.OnActivate;
            this.interactionEvents.OnTerminate += command.OnTerminate;
            this.interactionEvents.Start();
            interactionEvents = this.interactionEvents;
        }

        /// <summary>
        /// Lets the user pick again; the interaction and its preview graphics stay as they are.
        /// </summary>
        public void EnableInteraction()
        {
            if (selectEvents != null)
                selectEvents.Enabled = true;
        }

        /// <summary>
        /// Stops taking picks until EnableInteraction; the preview graphics stay shown.
        /// </summary>
        public void DisableInteraction()
        {
            if (selectEvents != null)
                selectEvents.Enabled = false;
        }

        /// <summary>
        /// Hooks a group up only on the first request for it, and later requests just return the
        /// stored object, so the command never receives an event twice. An enum value outside the
        /// three cases leaves eventInterface as the caller passed it.
        /// </summary>
        public void SubscribeToEvent(CaInteractionTypeEnum interactionType, ref object eventInterface)
        {
            switch (interactionType)
            {
                case CaInteractionTypeEnum.kSelection:
                    if (selectEvents == null)
                    {
                        selectEvents = interactionEvents.SelectEvents;
                        selectEvents.OnPreSelect += command.OnPreSelect;
                        selectEvents.OnPreSelectMouseMove += command.OnPreSelectMouseMove;
                        selectEvents.OnStopPreSelect += command.OnStopPreSelect;
                        selectEvents.OnSelect += command.OnSelect;
                        selectEvents.OnUnSelect += command.OnUnSelect;
                    }
                    eventInterface = selectEvents;
                    break;
                case CaInteractionTypeEnum.kMouse:
                    if (mouseEvents == null)
                    {
                        mouseEvents = interactionEvents.MouseEvents;
                        mouseEvents.OnMouseUp += command.OnMouseUp;
                        mouseEvents.OnMouseDown += command.OnMouseDown;
                        mouseEvents.OnMouseClick += command.OnMouseClick;
                        mouseEvents.OnMouseDoubleClick += command.OnMouseDoubleClick;
                        mouseEvents.OnMouseMove += command.OnMouseMove;
                        mouseEvents.OnMouseLeave += command.OnMouseLeave;
                    }
                    eventInterface = mouseEvents;
                    break;
                case CaInteractionTypeEnum.kTriad:
                    if (triadEvents == null)
                    {
                        triadEvents = interactionEvents.TriadEvents;
                        triadEvents.OnEndMove += command.OnEndMove;
                        triadEvents.OnMove += command.OnMove;
                        triadEvents.OnStartMove += command.OnStartMove;
                        triadEvents.OnEndSequence += command.OnEndSequence;
                        triadEvents.OnStartSequence += command.OnStartSequence;
                        triadEvents.OnMoveTriadOnlyToggle += command.OnMoveTriadOnlyToggle;
                        triadEvents.OnSegmentSelectionChange += command.OnSegmentSelectionChange;
                    }
                    eventInterface = triadEvents;
                    break;
            }
        }

        /// <summary>
        /// Detaches and forgets every group that was subscribed, and skips groups that never were.
        /// Because the fields go back to null, a later SubscribeToEvent fetches the group again and
        /// attaches the handlers again.
        /// </summary>
        public void UnsubscribeFromEvents()
        {
            if (selectEvents != null)
            {
                selectEvents.OnPreSelect -= command.OnPreSelect;
                selectEvents.OnPreSelectMouseMove -= command.OnPreSelectMouseMove;
                selectEvents.OnStopPreSelect -= command.OnStopPreSelect;
                selectEvents.OnSelect -= command.OnSelect;
                selectEvents.OnUnSelect -= command.OnUnSelect;
                selectEvents = null;
            }
            if (mouseEvents != null)
            {
                mouseEvents.OnMouseUp -= command.OnMouseUp;
                mouseEvents.OnMouseDown -= command.OnMouseDown;
                mouseEvents.OnMouseClick -= command.OnMouseClick;
                mouseEvents.OnMouseDoubleClick -= command.OnMouseDoubleClick;
                mouseEvents.OnMouseMove -= command.OnMouseMove;
                mouseEvents.OnMouseLeave -= command.OnMouseLeave;
                mouseEvents = null;
            }
            if (triadEvents != null)
            {
                triadEvents.OnEndMove -= command.OnEndMove;
                triadEvents.OnMove -= command.OnMove;
                triadEvents.OnStartMove -= command.OnStartMove;
                triadEvents.OnEndSequence -= command.OnEndSequence;
                triadEvents.OnStartSequence -= command.OnStartSequence;
                triadEvents.OnMoveTriadOnlyToggle -= command.OnMoveTriadOnlyToggle;
                triadEvents.OnSegmentSelectionChange -= command.OnSegmentSelectionChange;
                triadEvents = null;
            }
        }

        /// <summary>
        /// Leaves the select, mouse and triad fields untouched, so UnsubscribeFromEvents has to run
        /// first if those handlers are to be removed. A second call returns at once because the
        /// field has been cleared.
        /// </summary>
        public void StopInteraction()
        {
            if (interactionEvents == null)
                return;
            interactionEvents.OnHelp -= command.OnHelp;
            interactionEvents.OnActivate -= command.OnActivate;
            interactionEvents.OnTerminate -= command.OnTerminate;
            interactionEvents.Stop();
            interactionEvents = null;
        }
    }
}
