using System.Collections.Generic;

namespace UtilitiesPartModeler.Common
{
    public class CaBrowserSelectStatus
    {
        public CaBrowserSelectStatus()
        {
            // The list is created once and has a private setter, so callers add to it instead of
            // replacing it and it is never null.
            SelectedConnectors = new List<string>();
            TopNodeSelected = false; ;
            ConnectorsNodeSelected = false;
            ReferencePointsGroupNodeSelected = false;
            SelectedConnectorGroupNodeCount = 0;
            ExistUnsupportedNodes = false;
            LastSelectedBrowserNodeType = BrowserNodeType.eUnknownDefinitionNode;
        }

        public bool TopNodeSelected { get; set; }

        public bool ConnectorsNodeSelected { get; set; }

        public bool ReferencePointsGroupNodeSelected { get; set; }

        public int SelectedConnectorGroupNodeCount { get; set; }

        public bool ExistUnsupportedNodes { get; set; }

        public BrowserNodeType LastSelectedBrowserNodeType { get; set; }

        /// <summary>
        /// This is derived from the list and cannot be set directly; it changes only as
        /// SelectedConnectors changes.
        /// </summary>
        public int SelectedConnectorCount => SelectedConnectors.Count;

        public List<string> SelectedConnectors { get; private set; }

        //
        // Summary:
        //     Check to see if ONLY the top node is selected.
        public bool IsOnlyTopNodeSelected => TopNodeSelected && !ReferencePointsGroupNodeSelected && !ConnectorsNodeSelected && SelectedConnectorGroupNodeCount == 0 && SelectedConnectorCount == 0;

        //
        // Summary:
        //     Check to see if ONLY the First level node is selected.
        public bool IsOnlyConnectorsNodeSelected => ConnectorsNodeSelected && !TopNodeSelected && !ReferencePointsGroupNodeSelected && SelectedConnectorGroupNodeCount == 0 && SelectedConnectorCount == 0;

        //
        // Summary:
        //     Check to see if ONLY the ReferencePointsGroupNodeSelected node is selected.
        public bool IsReferencePointGroupNodeSelected => ReferencePointsGroupNodeSelected && SelectedConnectorGroupNodeCount == 0 && SelectedConnectorCount == 0;

        /// <summary>
        /// Check to see if there is ONLY one connectorgroup defintion selected.
        /// </summary>
        public bool IsOnlyOneConnectorGroupNodeSelected => !ConnectorsNodeSelected && !TopNodeSelected && !ReferencePointsGroupNodeSelected && SelectedConnectorGroupNodeCount == 1 && SelectedConnectorCount == 0;

        //
        // Summary:
        //     Check to see if there is ONLY one connector defintion selected.
        public bool IsOnlyConnectorDefinitionSelected => !ConnectorsNodeSelected && !TopNodeSelected && !ReferencePointsGroupNodeSelected && SelectedConnectorGroupNodeCount == 0 && SelectedConnectorCount > 0;

        //
        // Summary:
        //     Check to see if there is ONLY one point defintion selected.
        public bool IsOnlyReferencePointDefinitionSelected => !ConnectorsNodeSelected && !TopNodeSelected && !ConnectorsNodeSelected && ReferencePointsGroupNodeSelected && SelectedConnectorGroupNodeCount == 0 && SelectedConnectorCount > 0;
    }
}
