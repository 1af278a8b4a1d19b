using UtilitiesPartModeler.Properties;

namespace UtilitiesPartModeler.Common
{
    /// <summary>
    /// These are public static fields, not const, so any code can reassign them at runtime.
    /// </summary>
    public static class CaModelerConstants
    {
        // UI Constants
        public static string RibbonTabName = "ContentBuilderTab";
        /// <summary>
        /// These names identify UI objects registered with Inventor, so renaming one makes it a
        /// different object there and drops anything keyed to the old name.
        /// </summary>
        public static string RibbonPanelName = "ContentBuilderPanel";
        public static string EnvironmentName = "ContentBuilderEnv";
        public static string CommandBarName = "ContentBuilderCmdBar";
        public static string BrowserPaneName = "ContentBuilderPane";

        // Internal command names

        public static string ConnectorCreateRequestID = "ConnectorCreate";
        public static string ConnectorEditRequestID = "ConnectorEdit";
        public static string ConnectorDeleteRequestID = "ConnectorDelete";
        public static string ConnectorSuppressRequestID = "ConnectorSuppress";
        public static string ConnectorRenameRequestID = "ConnectorRename";

        public static string ReferencePointCreateRequestID = "ReferencePointCreate";
        public static string ReferencePointEditRequestID = "ReferencePointEdit";
        public static string ReferencePointDeleteRequestID = "ReferencePointDelete";
        public static string ReferencePointSuppressRequestID = "ReferencePointSuppress";
        public static string ReferencePointRenameRequestID = "ReferencePointRename";

        /// <summary>
        /// Add a connector command name.
        /// </summary>
        public static string ContextualAddConnectorCommand = "ContentBuilderAddConnectorCmd";
        /// <summary>
        /// Edit a connector command name.
        /// </summary>
        public static string ContextualEditConnectorCommand = "ContentBuilderEditConnectorCmd";
        /// <summary>
        /// Delete a connector command name.
        /// </summary>
        public static string ContextualDeleteConnectorCommand = "ContentBuilderDeleteConnectorCmd";
        /// <summary>
        /// Suppress a connector command name.
        /// </summary>
        public static string ContextualSuppressConnectorCommand = "ContentBuilderSuppressConnectorCmd";

        /// <summary>
        /// Add a reference point command name.
        /// </summary>
        public static string ContextualAddReferencePointCommand = "ContentBuilderAddReferencePointCmd";
        /// <summary>
        /// Edit a reference point command name.
        /// </summary>
        public static string ContextualEditReferencePointCommand = "ContentBuilderEditReferencePointCmd";
        /// <summary>
        /// Delete a reference point command name.
        /// </summary>
        public static string ContextualDeleteReferencePointCommand = "ContentBuilderDeleteReferencePointCmd";
        /// <summary>
        /// Suppress a reference point command name.
        /// </summary>
        public static string ContextualSuppressReferencePointCommand = "ContentBuilderSuppressReferencePointCmd";

        public static string ConnectorPipeCommand = "ContentBuilderConnectorPipeCommand";
        public static string ConnectorAssemblyCommand = "ContentBuilderConnectorAssemblyCommand";
        public static string ReferencePointCommand = "ContentBuilderReferencePointCommand";
        public static string ExportTemplateCommand = "ContentBuilderExportTemplateCommand";

        public static string AssemblyToolCommand = "ContentBuilderAssemblyToolCommand";

        public static string CoverGrateToolCommand = "ContentBuilderCoverGrateToolCommand";

        // Dialog types

        /// <summary>
        /// Eine Filter-Konstante für den Durchsuchen Dialog
        /// </summary>
        public static string selectIamDefFileDialogFilter = string.Format("{0} (*.{1})|*.{1}|{2} (*.{3})|*.{3}", Resources.ID_IamDef_Description, "IamDef", Resources.ID_IamDefDone_Description, "IamDef_Done");
    }
}
