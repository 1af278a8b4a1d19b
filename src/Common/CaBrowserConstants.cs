/*
 * Holds the fixed text names and integer IDs used with a model browser: the internal names of the
 * assembly and part browser panes, the attribute names stored on browser nodes, the bitmap names
 * for node icons, and the numeric node and client resource IDs for groups and connectors. Every
 * member is a public static readonly field of a static class, so the class is never instantiated.
 * Being readonly rather than const, the values are read at run time instead of being copied into
 * calling code when it is compiled.
 */
using System;

namespace UtilitiesPartModeler.Common
{
    public static class CaBrowserConstants
    {
        /// <summary>
        /// Assembly Model Browser Pane Internal Name.
        /// </summary>
        public static readonly string ASSEMBLY_MODEL_BROWSERPANE_INTERNALNAME = "AmBrowserArrangement";

        /// <summary>
        /// Part Model Browser Pane Internal Name.
        /// </summary>
        public static readonly string PART_MODEL_BRPWSERPANE_INTERNALNAME = "PmDefault";

        /// <summary>
        /// Browser Node Attribute Name - ConnectorRefId 
        /// </summary>
        public static readonly string ATTRIBUTE_NAME_CONNECTOR_REFID = "ConnectorRefID";

        /// <summary>
        /// Browser Node Attribute Name - Type 
        /// </summary>
        public static readonly string ATTRIBUTE_NAME_BROWSERNODE_TYPE = "BrowserNodeType";

        /// <summary>
        /// Browser Node Attribute Name - Status 
        /// </summary>
        public static readonly string ATTRIBUTE_NAME_BROWSERNODE_STATUS = "BrowserNodeStatus";

        /// <summary>
        /// Browser Node BMP Names
        /// </summary>
        public static readonly string BMP_ABS_GROUPS = "BrowserAbs";
        /// <summary>
        /// The pipe, assembly and reference point groups each have four icon names: a collapsed
        /// folder, an expanded folder, a suppressed state and a healthy state.
        /// </summary>
        public static readonly string BMP_PIPE_FOLDER = "BrowserPipeFolderCollapes";
        public static readonly string BMP_PIPE_FOLDER_EXPAND = "BrowserPipeFolderExpand";
        public static readonly string BMP_PIPE_SUPPRESSED = "BrowserPipeSuppressed";
        public static readonly string BMP_PIPE_HEALTH = "BrowserPipeHealthy";
        public static readonly string BMP_ASSEMBLY_FOLDER = "BrowserAssemblyFolderCollapes";
        public static readonly string BMP_ASSEMBLY_FOLDER_EXPAND = "BrowserAssemblyFolderExpand";
        public static readonly string BMP_ASSEMBLY_SUPPRESSED = "BrowserAssemblySuppressed";
        public static readonly string BMP_ASSEMBLY_HEALTH = "BrowserAssemblyHealthy";
        public static readonly string BMP_REFERENCEPOINT_FOLDER = "BrowserReferencePointFolderCollapes";
        public static readonly string BMP_REFERENCEPOINT_FOLDER_EXPAND = "BrowserReferencePointFolderExpand";
        public static readonly string BMP_REFERENCEPOINT_SUPPRESSED = "BrowserReferencePointSuppressed";
        public static readonly string BMP_REFERENCEPOINT_HEALTH = "BrowserReferencePointHealthy";
        /// <summary>
        /// These icon names are for single document kinds and, unlike the group icon names above,
        /// do not begin with Browser.
        /// </summary>
        public static readonly string BMP_WELDMENT = "Weldment";
        public static readonly string BMP_ASSEMBLY = "Assembly";
        public static readonly string BMP_PART = "Part";
        public static readonly string BMP_SHEETMETAL = "Sheetmetal";

        /// <summary>
        /// Browser Node IDs for Absorbers/Pipe/Bridle/etc groups.
        /// </summary>
        public static readonly int ABS_GROUPS_NODE_ID = 1;
        /// <summary>
        /// These node IDs differ from the client resource IDs below for the same group (assembly is
        /// 3 here but 10 there), so the two sets cannot be swapped.
        /// </summary>
        public static readonly int ASSEMBLY_GROUP_NODE_ID = 3;
        public static readonly int PIPE_GROUP_NODE_ID = 5;
        public static readonly int REFERENCEPOINT_GROUP_NODE_ID = 30;

        public static readonly int TOP_NODE_CLIENT_RESOURCE_ID = 7;  //The the Top Node ID - Absorbers/Bridle/Pipe/etc
        public static readonly int ABS_GROUP_CLIENT_RESOURCE_ID = 8;
        public static readonly int ASSEMBLY_GROUP_CLIENT_RESOURCE_ID = 10;
        public static readonly int PIPE_GROUP_CLIENT_RESOURCE_ID = 12;
        public static readonly int REFERENCEPOINT_GROUP_CLIENT_RESOURCE_ID = 31;
        /// <summary>
        /// Every expand ID lies above 1000, clear of all other client resource IDs in this class,
        /// whose highest value is 31.
        /// </summary>
        public static readonly int ASSEMBLY_GROUP_EXPAND_CLIENT_RESOURCE_ID = 1010;
        public static readonly int PIPE_GROUP_EXPAND_CLIENT_RESOURCE_ID = 1012;
        public static readonly int REFERENCEPOINT_GROUP_EXPAND_CLIENT_RESOURCE_ID = 1014;
        /// <summary>
        /// These connector IDs share one numbering space with the group IDs above, and none of them
        /// repeats a group value.
        /// </summary>
        public static readonly int ASSEMBLY_CONNECTOR_CLIENT_RESOURCE_ID = 15;
        public static readonly int PIPE_CONNECTOR_CLIENT_RESOURCE_ID = 17;
        public static readonly int REFERENCEPOINT_CONNECTOR_CLIENT_RESOURCE_ID = 19;
        /// <summary>
        /// Each disabled connector ID is the matching connector ID plus 10: 15 becomes 25, 17
        /// becomes 27 and 19 becomes 29.
        /// </summary>
        public static readonly int DISABLE_ASSEMBLY_CONNECTOR_CLIENT_RESOURCE_ID = 25;
        public static readonly int DISABLE_PIPE_CONNECTOR_CLIENT_RESOURCE_ID = 27;
        public static readonly int DISABLE_REFERENCEPOINT_CONNECTOR_CLIENT_RESOURCE_ID = 29;
    }
}
