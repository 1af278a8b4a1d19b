/*
 * Forwards right-click context-menu requests from the browser pane to the add-in's browser, but
 * only while the modeler environment, a part document and the modeler's browser pane are all
 * active. The constructor attaches the handler and Dispose detaches it, returning early on a
 * second call.
 */
using System;
using Inventor;
using UtilitiesPartModeler.Common;

namespace UtilitiesPartModeler
{
    /// <summary>
    /// Represents user input events.
    /// </summary>
    public partial class CaUserInputEvts : IDisposable
    {
        // Inventor application object.
        private Inventor.Application application;

        // User input events.
        private UserInputEvents userInputEvts;

        public CaUserInputEvts(Inventor.Application application)
        {
            this.application = application;
            // The events object is kept in a field so that Dispose can detach the same handler
            // from the same source.
            userInputEvts = application.CommandManager.UserInputEvents;
            userInputEvts.OnContextMenu += UserInputEvents_OnContextMenu;
        }

        public void Dispose()
        {
            if (userInputEvts == null)
                return;
            userInputEvts.OnContextMenu -= UserInputEvents_OnContextMenu;
            userInputEvts = null;
        }

        /// <summary>
        /// InputEvent handler for OnContextMenu
        /// </summary>
        /// <param name="SelectionDevice"></param>
        /// <param name="AdditionalInfo"></param>
        /// <param name="CommandBar"></param>
        private void UserInputEvents_OnContextMenu(SelectionDeviceEnum SelectionDevice, NameValueMap AdditionalInfo, CommandBar CommandBar)
        {

            // Each guard returns without touching the menu, so all three checks must pass before
            // anything is forwarded.
            if (application.UserInterfaceManager.ActiveEnvironment.InternalName != CaModelerConstants.EnvironmentName)
            {
                return;
            }

            PartDocument partDoc = application.ActiveDocument as PartDocument;

            if (partDoc == null)
            {
                return;
            }

            if (partDoc.BrowserPanes.ActivePane.InternalName != CaModelerConstants.BrowserPaneName)
            {
                return;
            }

            // The EnumCaSelectionDevice value is cast to SelectionDeviceEnum so it can be compared
            // with the device Inventor reports.
            if (SelectionDevice == (SelectionDeviceEnum)EnumCaSelectionDevice.kCABrowserPaneSelection)
            {
                //get browser present in env
                ICaBrowser caBrowser = CaAddInModelerGlobals.CaEnvironment.GetBrowser(null);
                // The browser gets the original device, info map and command bar, so its items go
                // into the menu Inventor is building.
                caBrowser.OnContextMenu(SelectionDevice, AdditionalInfo, CommandBar);
            }
        }       
    }
}
