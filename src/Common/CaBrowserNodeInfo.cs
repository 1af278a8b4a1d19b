namespace UtilitiesPartModeler.Common
{
    /// <summary>
    /// Browser node information that is typically associated with each node in the browser.
    /// </summary>
    public class BrowserNodeInfo
    {
        private string refId;
        private BrowserNodeType nodeType;
        private BrowserNodeStatus nodeStatus;
        private string displayName;
        private string tooltip;
        private string stateTooltip;

        /// <summary>
        /// RefId is left null while the string fields start empty, which IsEmpty treats the same
        /// way.
        /// </summary>
        public BrowserNodeInfo()
        {
            nodeType = BrowserNodeType.eUnknownDefinitionNode;
            nodeStatus = BrowserNodeStatus.eEnableStatus;
            displayName = string.Empty;
            tooltip = string.Empty;
            stateTooltip = string.Empty;
        }

        // the unique reference ID to a connector or connector set
        public string RefId
        {
            get => refId;
            set => refId = value;
        }

        // The display name of the node
        public string DisplayName
        {
            get => displayName;
            set => displayName = value;
        }

        // The tootips of the node
        public string Tooltip
        {
            get => tooltip;
            set => tooltip = value;
        }

        // The statup tootips of the node
        public string StateTooltip
        {
            get => stateTooltip;
            set => stateTooltip = value;
        }

        // Type of the node that determines the node icon of UI
        public BrowserNodeType NodeType
        {
            get => nodeType;
            set => nodeType = value;
        }

        // status of the node that determines the node icon of UI
        public BrowserNodeStatus NodeStatus
        {
            get => nodeStatus;
            set => nodeStatus = value;
        }

        // Check if it is an empty InsertData
        public bool IsEmpty()
        {
            // Group and top nodes are never empty, even with no RefId or display name, because
            // they stand for structure and not for a data item.
            if (nodeType == BrowserNodeType.eTopDefinitionNode || nodeType == BrowserNodeType.eConnectorGroupsNode ||
                nodeType == BrowserNodeType.ePipeGroupNode || nodeType == BrowserNodeType.eAssemblyGroupNode ||
                nodeType == BrowserNodeType.eReferencePointGroupNode)
            {
                return false;
            }

            // Any other node counts as empty if its RefId or display name is missing or its type
            // is still unknown.
            if (string.IsNullOrEmpty(refId) || nodeType == BrowserNodeType.eUnknownDefinitionNode || string.IsNullOrEmpty(displayName))
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Browser node information that is typically associated with each node in the browser.
    /// </summary>
    public class BrowserNodeResInfo
    {
        private string displayName;
        private string resBmpID;
        private int clientResID;
        private int nodeDefID;
        private string expandResBmpID;
        private int expandClientResID;

        public BrowserNodeResInfo()
        {
            displayName = null;
            resBmpID = string.Empty;
            clientResID = 0;
            nodeDefID = 0;
            expandResBmpID = string.Empty;
            // ExpandClientResID defaults to -1 while ClientResID defaults to 0; IsEmpty does not
            // check the expand fields, so an expand icon is optional.
            expandClientResID = -1;
        }

        // The display name of the node
        public string DisplayName
        {
            get => displayName;
            set => displayName = value;
        }

        public string ResBmpID
        {
            get => resBmpID;
            set => resBmpID = value;
        }

        public int ClientResID
        {
            get => clientResID;
            set => clientResID = value;
        }

        public int NodeDefID
        {
            get => nodeDefID;
            set => nodeDefID = value;
        }
        
        public string ExpandResBmpID
        {
            get => expandResBmpID;
            set => expandResBmpID = value;
        }

        public int ExpandClientResID
        {
            get => expandClientResID;
            set => expandClientResID = value;
        }

        // Check if it is an empty InsertData
        public bool IsEmpty()
        {
            // IDs of zero or below count as unset, so the defaults set in the constructor always
            // make a new instance empty.
            if (string.IsNullOrEmpty(displayName) || string.IsNullOrEmpty(resBmpID) || clientResID <= 0 || nodeDefID <= 0)
            {
                return true;
            }

            return false;
        }
    }
}
