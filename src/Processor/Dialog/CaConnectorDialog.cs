namespace UtilitiesPartModeler.Processor.Dialog
{
    using System;
    using AdiCtInventorCommon.Data;
    using Inventor;
    using UtilitiesPartModeler.Common;
    using UtilitiesPartModeler.Data;
    using UtilitiesPartModeler.Processor.Command;
    using UtilitiesPartModeler.Properties;

    /// <summary>
    /// Base class for connector dialog.
    /// </summary>
    public class CaConnectorDialog : CaForm
    {
        /// <summary>
        /// Connector dialog events handler.
        /// </summary>
        protected IConnectorDialogEventsHandler handler;

        /// <summary>
        /// Is editing connector in connector dialog.
        /// </summary>
        protected bool isEditingConnector;

        /// <summary>
        /// Connector in edit/add context.
        /// </summary>
        protected CaConnector connector;

        /// <summary>
        /// Gets connector in edit/add context.
        /// </summary>
        public CaConnector Connector
        {
            get { return connector; }
        }

        /// <summary>
        /// Initializes a new instance of the CaConnectorDialog class.
        /// </summary>
        public CaConnectorDialog()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the CaConnectorDialog class.
        /// </summary>
        /// <param name="handler">Connector dialog events handler.</param>
        public CaConnectorDialog(IConnectorDialogEventsHandler handler)
            : this()
        {
            this.handler = handler;
        }

        /// <summary>
        /// Sets edit context for connector in this connector dialog.
        /// </summary>
        /// <param name="connector">Connector to be edit.</param>
        /// <param name="isEditing">Is editing connector in context.</param>
        public virtual void SetEditContext(CaConnector connector, bool isEditing)
        {
            // Stored before the title is built so that subclasses overriding this method can use
            // the context fields after calling the base.
            this.connector = connector;
            this.isEditingConnector = isEditing;
            // Any connector type not listed below keeps the "unknown" caption, so the title is
            // always formatted with some text.
            string connectorType = Resources.Type_ConnectorTypeUnknown;
            switch (connector.ConnectorType)
            {
                case ConnectorType.CAAssemblyConnectorType:
                    connectorType = Resources.Type_AssemblyConnector;
                    break;
                case ConnectorType.CAPipeConnectorType:
                    connectorType = Resources.Type_PipeConnector;
                    break;
                case ConnectorType.CAReferencePoint:
                    connectorType = Resources.Type_ReferencePoint;
                    break;
                default:
                    connectorType = Resources.Type_ConnectorTypeUnknown;
                    break;
            }

            // Set title for the dialog.
            if (isEditingConnector)
            {
                this.Text = string.Format(Resources.Title_EditConnector, connectorType);
            }
            else
            {
                this.Text = string.Format(Resources.Title_AddConnector, connectorType);
            }
        }

        /// <summary>
        /// Sets new name for connector during creating context.
        /// </summary>
        /// <param name="connector">Connector in creation state.</param>
        /// <param name="isEditing">Is connector in edit/add context.</param>
        /// <param name="document">Document to create connector.</param>
        /// <returns>Connector name.</returns>
        public virtual string SetConnectorName(CaConnector connector, bool isEditing, Document document)
        {
            var retText = connector.ConnectorName;
            // Only a new connector gets a generated name; when editing, its current name is
            // returned unchanged and nothing is written back.
            if (!isEditing)
            {
                int baseNameIdx = connector.Index;
                // The name is "<ConnectorType>_<n>", starting at the connector's own Index; the
                // post-increment means the next attempt already uses Index + 1.
                retText = string.Format("{0}_{1}", connector.ConnectorType.ToString(), baseNameIdx++);
                var connectorManager = CaDocumentManager.Instance[document].ConnectorManager;
                // Probes upward one index at a time until the document's connector manager reports
                // no connector with that name, so the result is unique within that document. For
                // example, with Index 2 and names "_2" and "_3" taken, the suggestion uses 4.
                while (connectorManager.IsConnectorExist(retText))
                {
                    retText = string.Format("{0}_{1}", connector.ConnectorType.ToString(), baseNameIdx++);
                }

                // Set suggested connector name.
                connector.ConnectorName = retText;
            }

            return retText;
        }

        /// <summary>
        /// On connector data in context updated event.
        /// </summary>
        public virtual void OnConnectorUpdate()
        {
        }

        /// <summary>
        /// On connector geometry data in context updated event.
        /// </summary>
        public void OnConnectorGeometryUpdate()
        {
            // A dialog built with the parameterless constructor has no handler, and geometry
            // changes then trigger no preview refresh.
            if (this.handler != null)
            {
                this.handler.OnUpdatePreview();
            }
        }

        /// <summary>
        /// On connector property data in context updated event.
        /// </summary>
        public void OnConnectorPropertyUpdate()
        {
        }
    }
}
