/*
 * Runs an interactive session that either creates or edits a connector. StartCommand chooses edit
 * mode when SetHandlingConnector supplied a connector beforehand. In edit mode it hides the
 * connector's existing graphics and draws a preview in their place. The dialog then drives the
 * session: OnBeginSelection and OnEndSelection turn picking on and off. OnSelect gathers one pick,
 * or several for intersection shapes, and feeds them into the connector's position or direction
 * before redrawing the preview. OnApply and OnOK commit through ProcessConnection, and OnCancel
 * only stops. The fields connector, isEditing, graphicsConnector and connectorGraphicsToEdit are
 * shared across these calls, and StopCommand resets them.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using AdiCtInventorCommon.Data;
using AdiCtInventorCommon.Data.CaWorkpoint;
using AdiCtInventorCommon.Globals;
using Inventor;
using UtilitiesPartModeler.Common;
using UtilitiesPartModeler.Data;
using UtilitiesPartModeler.Graphics;
using UtilitiesPartModeler.Processor.Dialog;
using UtilitiesPartModeler.Processor.Request;
using UtilitiesPartModeler.Properties;

namespace UtilitiesPartModeler.Processor.Command
{
    public abstract class CaConnectorCommand : CaInteractiveCommand, IConnectorDialogEventsHandler
    {
        #region Constructors and Destructors

        public CaConnectorCommand(Inventor.Application application, string internalName)
            : base(application, internalName)
        {
        }

        #endregion

        #region Event Members
        public virtual event ConnectorCommand_OnIrregularFaceSelected? OnIrregularFaceSelected;

        #endregion
        #region Property Members

        /// <summary>
        /// Set by OnBeginSelection; decides whether the next completed pick in OnSelect replaces
        /// the direction entity or the position entity.
        /// </summary>
        public bool IsDirection { get; set; }

        #endregion

        #region Command Members



        /// <summary>
        /// Must be called before the command starts in order to edit; StopCommand resets connector
        /// to null, so the next run creates a new connector unless this is called again.
        /// </summary>
        public void SetHandlingConnector(CaConnector connector)
        {
            this.connector = connector;
        }

        #endregion

        #region Event Handlers

        protected override void StartCommand()
        {
            document = AdiCtInventorCommon.Globals.CaAddInGlobals.Application.ActiveDocument;
            graphicsConnector = null;
            // The mode is fixed once per session from whether a connector was supplied; it then
            // selects the edit or create request in ProcessConnection and controls whether OnApply
            // starts a new connector.
            isEditing = (connector != null);

            if (connector == null)
            {
                // Create new connector.
                connector = CreateDefaultConnector();
            }

            base.StartCommand();
            this.graphicsContext = new CaGraphicsContext(document, interactionEvents);

            if (isEditing)
            {
                // Gathering the existing graphics of the connector when in edit.
                LoadEditGraphics();
            }
        }

        public override void StopCommand()
        {
            // Brings back the original graphics hidden by LoadEditGraphics (or still hidden
            // because nothing was committed) inside a transaction, then removes the preview.
            if (isEditing && connectorGraphicsToEdit != null)
            {
                CaTransactionManager caTransactionManager =
                    CaAddInModelerGlobals.CaTransactionManager;
                caTransactionManager.BeginTransaction(null, null, CaTransactionType.CaTransactionNormal);

                connectorGraphicsToEdit.Visible = true;

                caTransactionManager.EndTransaction(true);

                connectorGraphicsToEdit = null;
            }

            if (graphicsConnector != null)
            {
                graphicsConnector.DestroyGraphics();
                graphicsConnector = null;
            }

            // Redraws the view after the preview graphics are destroyed.
            graphicsContext.Update();

            base.StopCommand();

            document = null;

            connector = null;

            // The dialog is disposed last, after the connector and document references are
            // dropped.
            if (connectorDialog != null)
            {
                connectorDialog.Dispose();
                connectorDialog = null;
            }
        }

        #region Selection

        public override void OnPreSelect(object preSelectEntity, out bool doHighlight,
            ObjectCollection morePreSelectEntities,
            SelectionDeviceEnum selectionDevice, Point modelPosition, Point2d viewPosition, Inventor.View view)
        {
            // Every preselected entity is highlighted; what can be picked at all is limited by the
            // filters set in OnBeginSelection.
            doHighlight = true;
        }

        /// <summary>
        /// Subclass hook: returning false ends OnSelect after the pick has been recorded but before
        /// the connector, preview or dialog change.
        /// </summary>
        protected virtual bool OnSelectValidate()
        {
            return true;
        }

        public override void OnSelect(ObjectsEnumerator justSelectedEntities,
            SelectionDeviceEnum selectionDevice, Point modelPosition,
            Point2d viewPosition, Inventor.View view)
        {
            if (justSelectedEntities.Count <= 0)
            {
                return;
            }

            // The enumerator is indexed from 1, so this is the first selected entity.
            selectedEntity = justSelectedEntities[1];

            // When some face types are selected, need more selections to ensure the point intersection by 3 planes, 2 lines, or 1 line and 1 plane.
            bool caseOfMultiSelectionComplete = (m_FaceShapeType == FaceShapeType.PtIntersectiom3Planes ||
                                                m_FaceShapeType == FaceShapeType.PtIntersection2Lines ||
                                                m_FaceShapeType == FaceShapeType.PtIntersectionPlaneLine);
            // For intersection shapes, picks build up in m_multiSelect over several OnSelect
            // calls; for example, with three planes the first and second picks return early, and
            // the third replaces selectedEntity with the whole collection.
            if (caseOfMultiSelectionComplete)
            {
                if (m_multiSelect == null)
                {
                    //create new ObjectCollection
                    m_multiSelect = CaAddInGlobals.Application.TransientObjects.CreateObjectCollection(null);
                }
                else
                {
                    //already contains base object
                    // De-select the last one if the currenly selected one belongs to the object collection
                    // This is the 2nd time we are to select the 2nd object of the collection so we de-select it
                    // so that it behaves more like 1st time selection.
                    foreach (object entity in m_multiSelect)
                    {
                        // Picking an entity that is already collected removes it and returns at
                        // once, so the loop never continues over the changed collection; this
                        // makes a repeated pick act as a deselect.
                        if (entity == selectedEntity)
                        {
                            m_multiSelect.RemoveByObject(selectedEntity);
                            return;
                        }
                    }
                }

                m_multiSelect.Add(selectedEntity);
                if (m_FaceShapeType == FaceShapeType.PtIntersectiom3Planes)
                {
                    if (m_multiSelect.Count < 3)
                    {
                        return;
                    }
                }
                else if (m_FaceShapeType == FaceShapeType.PtIntersection2Lines)
                {
                    if (m_multiSelect.Count < 2)
                    {
                        return;
                    }
                }
                else if (m_FaceShapeType == FaceShapeType.PtIntersectionPlaneLine)
                {
                    // For a plane and a line, the filter after the first pick allows only the
                    // other kind: a face, work plane or plane leads to linear entities, and
                    // anything else leads to planar entities.
                    if (m_multiSelect.Count < 2)
                    {
                        selectEvents.ClearSelectionFilter();
                        if (selectedEntity is Inventor.Face || selectedEntity is Inventor.WorkPlane || selectedEntity is Inventor.Plane)
                        {
                            selectEvents.AddSelectionFilter(SelectionFilterEnum.kAllLinearEntities);
                        }
                        else
                        {
                            // Selected the 1st line, so the next pick must be a plane.
                            selectEvents.AddSelectionFilter(SelectionFilterEnum.kAllPlanarEntities);
                        }
                        return;
                    }
                }

                // Complete selection, update the selected entity.
                selectedEntity = m_multiSelect;
            }

            if (!OnSelectValidate())
            {
                return;
            }

            // Get the currently editing connector and apply the selected entities onto the editing connector.
            CaConnector connector = connectorDialog.Connector;

            // Check whether it is the same connector being edited if the connector is set to be edited, i.e. not a new connector being created.
            connectorDialog.SetConnectorName(connector, isEditing, document);

            // Starts from the connector's current entities so that only the side chosen by
            // IsDirection changes and the other keeps its earlier selection.
            dynamic positionEntity = connector.DependentPositionEntity;
            dynamic directionEntity = connector.DependentDirectionEntity;
            if (IsDirection)
            {
                directionEntity = selectedEntity; // update the direction selected entities if the user has selected the direction.
            }
            else
            {
                positionEntity = selectedEntity; // update the position selected entities if the user has selected the position.
            }
            // Geometry is recomputed from both entities together, so a position pick can move a
            // preview whose direction was chosen earlier.
            connector.RefreshGeometry(positionEntity, directionEntity);
            connector.DisplayState = BrowserNodeDisplayStateEnum.kDefaultDisplayState;

            // Add the selection graphics to the screen.
            graphicsConnector = CaGraphicsFactory.CreateConnectorGraphics(graphicsContext,
                connector, graphicsConnector);

            // Add the entity to the selected entities.
            if (selectedEntity != null)
            {
                // In the multi-pick case each collected entity is added separately, so every plane
                // or line stays highlighted, not just the last pick.
                if (caseOfMultiSelectionComplete)
                {
                    // Add multiple object it mainly based on colleciton.
                    foreach (var entity in m_multiSelect)
                    {
                        selectEvents.AddToSelectedEntities(entity);
                    }
                }
                else
                {
                    selectEvents.AddToSelectedEntities(selectedEntity);
                }
            }

            // Disable Selection and Interaction
            DisableInteraction();

            // Updated the selection list boxes
            connectorDialog.OnConnectorUpdate();
        }

        public override void OnUnSelect(ObjectsEnumerator unSelectedEntities,
            SelectionDeviceEnum selectionDevice, Point modelPosition,
            Point2d viewPosition, Inventor.View view)
        {
            // Unselection goes through the same path as selection; with a multi-pick shape, an
            // entity that is already in the collection is removed by the deselect branch above.
            OnSelect(unSelectedEntities, selectionDevice, modelPosition, viewPosition, view);
        }

        #endregion
        #endregion

        #region Private Methods

        /// <summary>
        /// Finds the stored graphics node for this connector id in the active document. If one
        /// exists, it is hidden in a transaction and a preview is drawn in a new graphics context.
        /// If none exists, nothing is hidden and no preview appears until a pick is made.
        /// </summary>
        private void LoadEditGraphics()
        {
            connectorGraphicsToEdit = CaAddInModelerGlobals.CaEnvironment.GetGraphicsNode(
                AdiCtInventorCommon.Globals.CaAddInGlobals.Application.ActiveDocument,
                connector.ConnectorId);
            if (connectorGraphicsToEdit != null)
            {
                CaTransactionManager caTransactionManager =
                    CaAddInModelerGlobals.CaTransactionManager;
                caTransactionManager.BeginTransaction(null, null, CaTransactionType.CaTransactionNormal);

                connectorGraphicsToEdit.Visible = false;

                caTransactionManager.EndTransaction(true);

                // Replaces the context created in StartCommand, which runs just before this
                // method.
                this.graphicsContext = new CaGraphicsContext(document, interactionEvents);
                graphicsConnector = CaGraphicsFactory.CreateConnectorGraphics(graphicsContext,
                    connector, graphicsConnector);
                graphicsContext.Update();
            }
        }
        #endregion

        #region Selection Command  and OnApply Actions
        // When respective face shape types are selected, filters will be applied so that multiple selections can be done, 
        // multiselect = null means select single object, otherwise it will be either 2 or 3 (or more in future)
        public virtual void OnBeginSelection(IList<SelectionFilterEnum> filters, FaceShapeType fType = FaceShapeType.Undefined, bool isDirection = false)
        {
            IsDirection = isDirection;
            m_FaceShapeType = fType;
            // Each selection round starts with an empty multi-pick collection, and fType sets how
            // many picks OnSelect waits for.
            m_multiSelect = null;

            // Events are subscribed only on first use. The second check is needed because
            // subscribing may still leave selectEvents null; in that case filters are skipped but
            // interaction is still enabled.
            if (selectEvents == null)
            {
                // Subscribe the events based on the interactions needed.
                SubscribeToEvent(CaInventorInteraction.CaInteractionTypeEnum.kSelection);
            }

            if (selectEvents != null)
            {
                selectEvents.Enabled = true;
                // Always reset first.
                selectEvents.ClearSelectionFilter();
                // The given filters fully replace the previous ones because the list was just
                // cleared.
                foreach (SelectionFilterEnum filter in filters)
                {
                    selectEvents.AddSelectionFilter(filter);
                }

                // In an assembly with an active occurrence, picks are limited to that occurrence.
                if (document is Inventor.AssemblyDocument)
                {
                    Inventor.AssemblyComponentDefinition componentWkAssy = (document as Inventor.AssemblyDocument).ComponentDefinition;
                    if (componentWkAssy != null)
                    {
                        Inventor.ComponentOccurrence occurrence = componentWkAssy.ActiveOccurrence;
                        if (occurrence != null)
                        {
                            selectEvents.RestrictSelectionToOccurrence = occurrence;
                        }
                    }
                }

                // Clears picks left over from an earlier round.
                selectEvents.ResetSelections();
            }

            // Enable Interaction
            EnableInteraction();

            interactionEvents.StatusBarText = fType.AsSelectionText();
        }

        /// <summary>
        /// Disables and clears the selection events and then unsubscribes. The connector status
        /// text is restored only for workpoint connectors, and a null connector counts as a
        /// workpoint.
        /// </summary>
        public virtual void OnEndSelection()
        {
            if (selectEvents != null)
            {
                selectEvents.Enabled = false;
                selectEvents.ResetSelections();
            }

            // Unsubscribe the events.
            UnsubscribeFromEvents();
            var type = ConnectorType.Workpoint;
            if (connector != null)
            {
                type = connector.ConnectorType;
            }
            if (type == ConnectorType.Workpoint)
            {
                interactionEvents.StatusBarText = Resources.IDS_Interaction_Events_Connector_StatusBar_Text;
            }
        }
        /// <summary>
        /// Commits the connector. When creating, it then starts a new default connector in the
        /// dialog so that another one can be created without restarting. In edit mode the session
        /// keeps the same connector.
        /// </summary>
        public void OnApply(CaConnector connector)
        {
            ProcessConnection(connector);

            // Start another new create connector session.
            if(!isEditing)
            {
                this.connector = CreateDefaultConnector();
                connectorDialog.SetEditContext(this.connector, isEditing);
                // The previous preview was destroyed in ProcessConnection, so the next preview is
                // built without it.
                graphicsConnector = null;
                connectorDialog.OnConnectorUpdate();
            }
            
        }

        /// <summary>
        /// The material overloads exist for the dialog interface and do nothing in this command.
        /// </summary>
        public void OnApply(CaMaterial material)
        {

        }

        /// <summary>
        /// Same commit as OnApply, followed by ending the whole session.
        /// </summary>
        public void OnOK(CaConnector connector)
        {
            ProcessConnection(connector);

            StopCommand();
        }

        public void OnOK(CaMaterial material)
        {

        }
        public void OnCancel()
        {
            /* Cancelled */
            this.StopCommand();
        }

        /// <summary>
        /// Redraws the preview for the current connector without committing anything.
        /// </summary>
        public void OnUpdatePreview()
        {
            // Refresh connector graphics
            UpdateConnectorGraphics();
        }
        #endregion

        #region Connector Methods
        /// <summary>
        /// Commits one connector in this order: restore any hidden original graphics, remove the
        /// preview, update the work point and axis from the connector's entities, run the edit or
        /// create request with the connector as its context, then store it. The store is keyed by
        /// ConnectorId, so an existing entry with the same id is overwritten.
        /// </summary>
        private void ProcessConnection(CaConnector connector)
        {
            CaTransactionManager caTransactionManager =
                    CaAddInModelerGlobals.CaTransactionManager;

            if (isEditing && connectorGraphicsToEdit != null)
            {
                // Restore the visibility of the connector graphics being edited.
                caTransactionManager.BeginTransaction(null, null, CaTransactionType.CaTransactionNormal);

                connectorGraphicsToEdit.Visible = true;

                caTransactionManager.EndTransaction(true);

                connectorGraphicsToEdit = null;
            }

            if (graphicsConnector != null)
            {
                graphicsConnector.DestroyGraphics();
                graphicsConnector = null;
            }

            connector.UpdateWorkPointAxis(connector.ConnectorName, connector.DependentPositionEntity, connector.DependentDirectionEntity);

            CaRequest caRequest = null;
            if (isEditing)
            {
                caRequest = caTransactionManager.GetRequest(CaModelerConstants.ConnectorEditRequestID);
            }
            else
            {
                caRequest = caTransactionManager.GetRequest(CaModelerConstants.ConnectorCreateRequestID);
            }
            caRequest.RequestContext = connector;
            caRequest.Execute(document, false, false);

            // Store the Connector in the Document Manager.
            CaDocumentManager.Instance[document].ConnectorManager.Connectors[connector.ConnectorId] = connector;

            // A new graphics context is used after the commit, so a following preview does not
            // share the earlier context.
            graphicsContext = new CaGraphicsContext(document, interactionEvents);
        }

        private void UpdateConnectorGraphics()
        {
            // The current preview object is passed in, and the returned object replaces it.
            graphicsConnector = CaGraphicsFactory.CreateConnectorGraphics(graphicsContext,
                connector, graphicsConnector);
            graphicsContext.Update();
        }

        /// <summary>
        /// Subclasses supply the connector used in create mode, both at start and after each Apply.
        /// </summary>
        public abstract CaConnector CreateDefaultConnector();
        /// <summary>
        /// Set per selection round; the three intersection values switch OnSelect to multi-pick
        /// collection.
        /// </summary>
        private FaceShapeType m_FaceShapeType = FaceShapeType.Undefined;
        #endregion
        #region Protected Members
        private Document document;
        private CaGraphicsConnector graphicsConnector;
        protected object selectedEntity;
        protected CaGraphicsContext graphicsContext;
        private Inventor.GraphicsNode connectorGraphicsToEdit;
        protected CaConnectorDialog connectorDialog;
        protected CaConnector connector;
        /// <summary>
        /// Stays null outside multi-pick rounds; during one it holds the picks so far until the
        /// required count is reached.
        /// </summary>
        private ObjectCollection? m_multiSelect = null;
        protected bool isEditing;
        #endregion

    }
}
