using AdiCtInventorCommon.Data;
using Inventor;
using System;
using static UtilitiesPartModeler.Processor.Command.CaInventorInteraction;

namespace UtilitiesPartModeler.Processor.Command
{
    /// <summary>
    /// Classe de base pour les commandes Inventor pouvant répondre aux actions de l'utilisateur
    /// après leur démarrage.
    /// </summary>
    public abstract class CaInteractiveCommand : CaCommand, IInteractiveCommand
    {
        /// <summary>
        /// Gère la cessation de la boucle de traitement du message qui reçoit toutes les interactions utilisateur.
        /// Cette classe intercepte les messages de son démarrage à ce que cette boucle prenne fin
        /// provoquant appel à la méthode OnTerminate. A ce moment-là toutes les interfaces et objets de cette
        /// classe sont remis à null.
        /// </summary>
        protected CaInventorInteraction interaction;

        /// <summary>
        /// Gère le traitement des méthode de l'interface InteractionEvents.
        /// </summary>
        protected InteractionEvents interactionEvents;

        /// <summary>
        /// Gère le traitement des méthodes de l'interface SelectEvents..
        /// </summary>
        protected SelectEvents selectEvents;

        /// <summary>
        /// Gère le traitement des méthodes de l'interface MouseEvents.
        /// </summary>
        protected MouseEvents mouseEvents;

        /// <summary>
        /// Gère le traitement des méthodes de l'interface TriadEvents.
        /// </summary>
        protected TriadEvents triadEvents;

        /// <summary>
        /// Construit une instance de cette classe de base dont les dérivées peuvent répondre aux actions de l'utilisateur
        /// après leur démarrage.
        /// </summary>
        /// <param name="application">Inventor hôte de cette commande.</param>
        /// <param name="internalName">Nom interne de la commande sensible à la casse affichée dans la boite de dialogue
        ///                            d'Inventor lors de l'exportation des commandes.</param>
        public CaInteractiveCommand(Inventor.Application application, string internalName)
           : base(application, internalName)
        {
            // All references start null. Only StartInteraction and SubscribeToEvent set them, and
            // the stop methods reset them.
            interaction = null;
            interactionEvents = null;
            selectEvents = null;
            mouseEvents = null;
            triadEvents = null;
        }


        /// <summary>
        /// Démarre la commande en surveillant les actions de l'utilisateur.
        /// </summary>
        protected override void StartCommand()
        {
            // Autorise d'interception des actions de l'utilisateur.
            StartInteraction();
            // The interaction is set up before the base start. If StartInteraction fails, its
            // exception is swallowed and base.StartCommand still runs, possibly with interaction
            // left null.
            base.StartCommand();
        }

        /// <summary>
        /// Termine la commande en cessant d'attendre les actions de l'utilisateur.
        /// </summary>
        public override void StopCommand()
        {
            // Any exception from the three stop steps is caught and ignored, so StopCommand never
            // throws to its caller, even when the command was never started.
            try
            {
                // Unsubscribing must come before StopInteraction, because UnsubscribeFromEvents
                // goes through interaction and StopInteraction sets it to null.
                UnsubscribeFromEvents();
                StopInteraction();
                // The base stop runs last and only if both earlier steps succeed. An exception in
                // either of them skips it.
                base.StopCommand();
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Autorise l'interception des actions de l'utilisateur.
        /// </summary>
        public virtual void EnableInteraction()
        {
            // Precondition: StartInteraction must have created interaction. Otherwise this throws
            // a NullReferenceException.
            interaction.EnableInteraction();
        }


        /// <summary>
        /// Interdit l'interception des actions de l'utilisateur.
        /// </summary>
        public virtual void DisableInteraction()
        {
            // Same precondition as EnableInteraction: interaction must be set.
            interaction.DisableInteraction();
        }


        /// <summary>
        /// Démarre le traitement des actions de l'utilisateur.
        /// </summary>
        protected void StartInteraction()
        {
            // Exceptions are swallowed here. After a failure, interaction may be null, or set
            // while interactionEvents is null, and every later use of interaction assumes it is
            // set.
            try
            {
                // A new CaInventorInteraction is made on every start. It receives this command so
                // it can call back the handlers defined below.
                interaction = new CaInventorInteraction(this);
                // buttonDefinition comes from the base class, and its internal name identifies
                // this interaction to Inventor.
                string buttonName = buttonDefinition.InternalName;
                // interactionEvents is only assigned through this out parameter. If
                // StartInteraction throws, it keeps its earlier value.
                interaction.StartInteraction(application, buttonName, out interactionEvents);
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Termine le traitement des actions de l'utilisateur.
        /// </summary>
        protected void StopInteraction()
        {
            // Permet l'arrêt de l'interception des actions de l'utilisateur.
            interaction?.StopInteraction();
            // Clearing both references lets a later start build fresh objects rather than reuse
            // ones tied to the stopped interaction.
            interaction = null;
            interactionEvents = null;
        }


        /// <summary>
        /// Abonne cette commande à un événement qu'elle doit surveiller.
        /// </summary>
        /// <param name="interactionType">Type d'évenement auquel abonner cette commande.</param>
        protected void SubscribeToEvent(CaInventorInteraction.CaInteractionTypeEnum interactionType)
        {
            // Passed by reference starting at null. It stays null when the interaction returns no
            // interface for this type.
            object eventInterface = null;
            interaction.SubscribeToEvent(interactionType, ref eventInterface);

            // A null result leaves every existing event field unchanged.
            if (eventInterface != null)
            {
                // The three checks are independent, not exclusive. An object implementing several
                // of these interfaces fills several fields, and subscribing twice to the same type
                // overwrites the earlier reference.
                if (eventInterface is SelectEvents)
                {
                    selectEvents = (SelectEvents)eventInterface;
                }
                if (eventInterface is MouseEvents)
                {
                    mouseEvents = (MouseEvents)eventInterface;
                }
                if (eventInterface is TriadEvents)
                {
                    triadEvents = (TriadEvents)eventInterface;
                }
            }
        }


        /// <summary>
        /// Se désabonne de tous les événements auquel cette commande se surveille.
        /// </summary>
        protected void UnsubscribeFromEvents()
        {
            // Does nothing with interaction when it is not set. The three fields are then cleared
            // whether or not they were ever subscribed.
            interaction?.UnsubscribeFromEvents();
            selectEvents = null;
            mouseEvents = null;
            triadEvents = null;
        }


        /// <summary>
        /// Intercepte l'entrée du mode d'aide d'Inventor. 
        /// </summary>
        /// <param name="beforeOrAfter">Avant ou après l'entrée du mode d'aide.</param>
        /// <param name="context">Contexte.</param>
        /// <param name="handlingCode">Code d'interception.</param>
        public virtual void OnHelp(EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            // Returning kEventNotHandled leaves the help request to Inventor's default processing.
            // An override sets another code to take it over.
            handlingCode = HandlingCodeEnum.kEventNotHandled;
        }


        /// <summary>
        /// Intercepte le début de la présélection d'un objet sous le curseur de la souris.
        /// </summary>
        /// <param name="preSelectEntity">Entité présélectionnée.</param>
        /// <param name="doHighlight">Indique si l'entité à été mis en exergue.</param>
        /// <param name="morePreSelectEntities">Collection des entités sélectionnées qui sont sous le curseur
        ///                                     de la souris avec la principale.</param>
        /// <param name="selectionDevice">Périphérique à l'origine de la présélection.</param>
        /// <param name="modelPosition">Position de la souris dans le référentiel du modèle.</param>
        /// <param name="viewPosition">Position de la souris dans la fenêtre.</param>
        /// <param name="view">Vue en cours.</param>
        public virtual void OnPreSelect(Object preSelectEntity, out bool doHighlight, ObjectCollection morePreSelectEntities, SelectionDeviceEnum selectionDevice, Point modelPosition, Point2d viewPosition, View view)
        {
            doHighlight = true; // Permet à Inventor de gérer la mis en exergue des candidats à la sélection.
        }


        /// <summary>
        /// Intercepte le mouvement du curseur de la souris présentant une ou des entitées potentielles.
        /// </summary>
        /// <param name="preSelectEntity">Entité présélectionnée.</param>
        /// <param name="modelPosition">Position du curseur de la souris dans le référentiel du modèle.</param>
        /// <param name="viewPosition">Position du curseur de la souris dans la fenêtre.</param>
        /// <param name="view">Vue en cours.</param>
        public void OnPreSelectMouseMove(Object preSelectEntity, Point modelPosition, Point2d viewPosition, View view)
        {
        }


        /// <summary>
        /// Intercepte la fin de la présélection l'objet sous le curseur de la souris.
        /// </summary>
        /// <param name="modelPosition">Position du curseur de la souris dans le référentiel du modèle.</param>
        /// <param name="viewPosition">Position du curseur de la souris dans la fenêtre en cours.</param>
        /// <param name="view">Vue en cours.</param>
        public void OnStopPreSelect(Inventor.Point modelPosition, Inventor.Point2d viewPosition, Inventor.View view)
        {
        }


        /// <summary>
        /// Intercépte la sélection d'un objet.
        /// </summary>
        /// <param name="justSelectedEntities">Collection des entitées sélectionnées.</param>
        /// <param name="selectionDevice">Périphérique à l'origine de la sélection.</param>
        /// <param name="modelPosition">Position du curseur de la souris dans le référentiel du modèle.</param>
        /// <param name="viewPosition">Position du curseur de la souris dans la fenêtre en cours.</param>
        /// <param name="view">Vue en cours.</param>
        public virtual void OnSelect(ObjectsEnumerator justSelectedEntities, SelectionDeviceEnum selectionDevice, Point modelPosition, Point2d viewPosition, View view)
        {
        }


        /// <summary>
        /// Intercépte la désélection d'un objet précédemment sélectionné.
        /// </summary>
        /// <param name="unSelectedEntities">Collection des entitées désélectionnées.</param>
        /// <param name="selectionDevice">Périphérique à l'origine de la sélection.</param>
        /// <param name="modelPosition">Position du curseur de la souris dans le référentiel du modèle.</param>
        /// <param name="viewPosition">Position du curseur de la souris dans la fenêtre en cours.</param>
        /// <param name="view">Vue en cours.</param>
        public virtual void OnUnSelect(ObjectsEnumerator unSelectedEntities, SelectionDeviceEnum selectionDevice, Point modelPosition, Point2d viewPosition, View view)
        {
        }

        /// <summary>
        /// Permet de définir le nom du connecteur.
        /// La méthode est redéfinie dans les classes dérivées.
        /// </summary>
        /// <param name="connector">Connecteur à nommer.</param>
        /// <returns>Nom du connecteur.</returns>
        public virtual string SetConnectorName(CaConnector connector = null)
        {
            // The base returns null, meaning no connector name. Derived classes return the actual
            // name.
            return null;
        }

        /// <summary>
        /// Intercépte le relâchement d'un bouton de la souris.
        /// </summary>
        /// <param name="button">Bouton de la souris pressé.</param>
        /// <param name="shiftKeys">Indique si une des touches <Shift>,<Ctrl> ou <Alt> est pressée.</param>
        /// <param name="modelPosition">Position du curseur de la souris dans le référentiel du modèle.</param>
        /// <param name="viewPosition">Position du curseur de la souris dans la fenêtre en cours.</param>
        /// <param name="view">Vue en cours.</param>
        public virtual void OnMouseUp(MouseButtonEnum button, ShiftStateEnum shiftKeys, Point modelPosition, Point2d viewPosition, View view)
        {
        }


        /// <summary>
        /// Intercépte l'enfoncement d'un bouton de la souris.
        /// </summary>
        /// <param name="button">Bouton de la souris pressé.</param>
        /// <param name="shiftKeys">Indique si une des touches <Shift>,<Ctrl> ou <Alt> est pressée.</param>
        /// <param name="modelPosition">Position du curseur de la souris dans le référentiel du modèle.</param>
        /// <param name="viewPosition">Position du curseur de la souris dans la fenêtre en cours.</param>
        /// <param name="view">Vue en cours.</param>
        public virtual void OnMouseDown(MouseButtonEnum button, ShiftStateEnum shiftKeys, Point modelPosition, Point2d viewPosition, View view)
        {
        }


        /// <summary>
        /// Intercépte le clic de la souris dans une vue Inventor.
        /// </summary>
        /// <param name="button">Bouton de la souris pressé.</param>
        /// <param name="shiftKeys">Indique si une des touches <Shift>,<Ctrl> ou <Alt> est pressée.</param>
        /// <param name="modelPosition">Position du curseur de la souris dans le référentiel du modèle.</param>
        /// <param name="viewPosition">Position du curseur de la souris dans la fenêtre en cours.</param>
        /// <param name="view">Vue en cours.</param>
        public virtual void OnMouseClick(MouseButtonEnum button, ShiftStateEnum shiftKeys, Point modelPosition, Point2d viewPosition, View view)
        {
        }


        /// <summary>
        /// Intercépte le double-click de la souris.
        /// </summary>
        /// <param name="button">Bouton de la souris pressé.</param>
        /// <param name="shiftKeys">Indique si une des touches <Shift>,<Ctrl> ou <Alt> est pressée.</param>
        /// <param name="modelPosition">Position du curseur de la souris dans le référentiel du modèle.</param>
        /// <param name="viewPosition">Position du curseur de la souris dans la fenêtre en cours.</param>
        /// <param name="view">Vue en cours.</param>
        public virtual void OnMouseDoubleClick(MouseButtonEnum button, ShiftStateEnum shiftKeys, Point modelPosition, Point2d viewPosition, View view)
        {
        }


        /// <summary>
        /// Intercépte tous les mouvements de la souris dans les vues prévues.
        /// </summary>
        /// <param name="button">Bouton de la souris pressé.</param>
        /// <param name="shiftKeys">Indique si une des touches <Shift>,<Ctrl> ou <Alt> est pressée.</param>
        /// <param name="modelPosition">Position du curseur de la souris dans le référentiel du modèle.</param>
        /// <param name="viewPosition">Position du curseur de la souris dans la fenêtre en cours.</param>
        /// <param name="view">Vue en cours.</param>
        public virtual void OnMouseMove(MouseButtonEnum button, ShiftStateEnum shiftKeys, Point modelPosition, Point2d viewPosition, View view)
        {
        }


        /// <summary>
        /// Intercépte la sortie de la souris d'une vue Inventor.
        /// </summary>
        /// <param name="button">Bouton de la souris pressé.</param>
        /// <param name="shiftKeys">Indique si une des touches <Shift>,<Ctrl> ou <Alt> est pressée.</param>
        /// <param name="view">Vue en cours.</param>
        public virtual void OnMouseLeave(MouseButtonEnum button, ShiftStateEnum shiftKeys, View view)
        {
        }


        /// <summary>
        /// Intercépte l'activation ou la désactivation de cette extention.
        /// </summary>
        /// <param name="context">Données liées à l'activation/désactivation de l'extention.</param>
        /// <param name="handlingCode">Code interprété par Inventor à la sortie de cette méthode.</param>
        public virtual void OnActivate(NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            // Not handled by default, so Inventor keeps its usual activation behaviour unless a
            // derived class overrides this.
            handlingCode = HandlingCodeEnum.kEventNotHandled;
        }


        /// <summary>
        /// Intercépte la fin des déplacements du triade malgré que 
        /// ces déplacements puissent autre circonstance n'avoir duré qu'un instant.
        /// </summary>
        /// <param name="selectedTriadSegment">Triade ayant été déplacé.</param>
        /// <param name="shiftKeys">Indique si une des touches <Shift>,<Ctrl> ou <Alt> est pressée.</param>
        /// <param name="coordinateSystem">Coordonées du triade déplacé.</param>
        /// <param name="context">Contexte.</param>
        /// <param name="handlingCode">Code interprété par Inventor à la sortie de cette méthode.</param>
        public virtual void OnEndMove(TriadSegmentEnum selectedTriadSegment, ShiftStateEnum shiftKeys, Matrix coordinateSystem, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            // Default lets Inventor finish the manipulator move itself.
            handlingCode = HandlingCodeEnum.kEventNotHandled;
        }


        /// <summary>
        /// Intercépte le déplacement des triades en cours de modélisation.
        /// </summary>
        /// <param name="selectedTriadSegment">Triade ayant été déplacé.</param>
        /// <param name="shiftKeys">Indique si une des touches <Shift>,<Ctrl> ou <Alt> est pressée.</param>
        /// <param name="coordinateSystem">Coordonées du triade déplacé.</param>
        /// <param name="context">Contexte.</param>
        /// <param name="handlingCode">Code interprété par Inventor à la sortie de cette méthode.</param>
        public virtual void OnMove(TriadSegmentEnum selectedTriadSegment, ShiftStateEnum shiftKeys, Matrix coordinateSystem, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            // Called repeatedly while the manipulator moves. The default leaves each step to
            // Inventor.
            handlingCode = HandlingCodeEnum.kEventNotHandled;
        }


        /// <summary>
        /// Intercépte la fin de la présentation à l'utilisateur des triades pour la modélisation.
        /// Aussi la fin des déplacements en cours de modélisation s'il y en eut.
        /// </summary>
        /// <param name="cancelled">Indique si la commande est annulée ou pas.</param>
        /// <param name="coordinateSystem">Coordonées du triade déplacé.</param>
        /// <param name="context">Contexte.</param>
        /// <param name="handlingCode">Code interprété par Inventor à la sortie de cette méthode.</param>
        public virtual void OnEndSequence(bool cancelled, Matrix coordinateSystem, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            // Default leaves the end of the manipulator sequence, cancelled or not, to Inventor.
            handlingCode = HandlingCodeEnum.kEventNotHandled;
        }


        /// <summary>
        /// Intercépte le début de la présentation à l'utilisateur des triades pour la modélisation.
        /// </summary>
        /// <param name="coordinateSystem">Coordonées du triade.</param>
        /// <param name="context">Contexte.</param>
        /// <param name="handlingCode">Code interprété par Inventor à la sortie de cette méthode.</param>
        public virtual void OnStartSequence(Matrix coordinateSystem, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            // Default lets Inventor begin the manipulator sequence normally.
            handlingCode = HandlingCodeEnum.kEventNotHandled;
        }


        /// <summary>
        /// Intercépte les changements de l'état du MoveTriadOnly.
        /// </summary>
        /// <param name="moveTriadOnly">Indique si la totalité de la géométrie ou juste le triade va se déplacer.</param>
        /// <param name="beforeOrAfter">Indique si ce changement est avant ou après son application.</param>
        /// <param name="context">Contexte.</param>
        /// <param name="handlingCode">Code interprété par Inventor à la sortie de cette méthode.</param>
        public virtual void OnMoveTriadOnlyToggle(bool moveTriadOnly, EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            // Called before and after the toggle. Not handling it lets the change go through
            // unchanged.
            handlingCode = HandlingCodeEnum.kEventNotHandled;
        }


        /// <summary>
        /// Intercépte le début du déplacement d'un triade pour la modélisation.
        /// </summary>
        /// <param name="selectedTriadSegment">Triade sélectionné pour modélisation.</param>
        /// <param name="shiftKeys">Indique si une des touches <Shift>,<Ctrl> ou <Alt> est pressé au moment de ce déplacement.</param>
        /// <param name="coordinateSystem">Coordonée du triade déplacé.</param>
        /// <param name="context">Contexte.</param>
        /// <param name="handlingCode">Code interprété par Inventor à la sortie de cette méthode.</param>
        public virtual void OnStartMove(TriadSegmentEnum selectedTriadSegment, ShiftStateEnum shiftKeys, Matrix coordinateSystem, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            // Default lets the manipulator move start without intervention.
            handlingCode = HandlingCodeEnum.kEventNotHandled;
        }


        /// <summary>
        /// Intercépte la fin de cette commande interactive.
        /// </summary>
        /// <param name="cancelled">Indique si la commande est annulée ou pas.</param>
        /// <param name="context">Contexte.</param>
        /// <param name="handlingCode">Code interprété par Inventor à la sortie de cette méthode.</param>
        public virtual void OnTerminate(bool cancelled, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            // Default leaves termination to Inventor. Derived classes that hold resources can
            // override this to release them.
            handlingCode = HandlingCodeEnum.kEventNotHandled;
        }


        /// <summary>
        /// Intercépte la sélection d'un triade pour la modélisation.
        /// </summary>
        /// <param name="selectedTriadSegment">Triade sélectionné pour modélisation.</param>
        /// <param name="beforeOrAfter">Indique si ce changement est avant ou après son application.</param>
        /// <param name="context">Contexte.</param>
        /// <param name="handlingCode">Code interprété par Inventor à la sortie de cette méthode.</param>
        public virtual void OnSegmentSelectionChange(TriadSegmentEnum selectedTriadSegment, EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            // Called before and after the segment change. The default lets Inventor apply the new
            // selection.
            handlingCode = HandlingCodeEnum.kEventNotHandled;
        }
    }
}
