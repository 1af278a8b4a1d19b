using Inventor;
using System;
using System.Runtime.InteropServices;
using AdiCtInventorCommon.Globals;
using UtilitiesPartModeler.Common;

namespace UtilitiesPartModeler
{
    /// <summary>
    /// Inventor locates the add-in through this GUID, and it is also the source of the client ID
    /// used on the ribbon.
    /// </summary>
    [GuidAttribute("D0D5EC39-7AEE-42DA-AF1E-C66D38D24A4D")]
    [ProgIdAttribute("UtilitiesPartModeler.StandardAddInServer")]
    public class StandardAddInServer : Inventor.ApplicationAddInServer
    {
        #region Class Data Members
        // Inventor application object.
        private Inventor.Application application = null;

        // User Interface Events.
        private CaUserInterfaceEvts userInterfaceEvts;

        // InputEvents
        private CaUserInputEvts userInputEvts;

        private CaApplicationEvts applicationEvts;
        private CaTransactionEvts transactionEvts;

        #endregion

        #region ApplicationAddInServer Members

        public void Activate(Inventor.ApplicationAddInSite addInSiteObject, bool firstTime)
        {
            try
            {
                // The challenge is answered before any initialization; if this throws, the catch
                // below skips the rest of the setup.
                string licenseChallenge = addInSiteObject.LicenseChallenge();
                licenseChallenge += "<LICENSE_RESPONSE>"; 
                addInSiteObject.LicenseResponse(licenseChallenge);

                // Initialize AddIn members.
                CaAddInGlobals.Application = addInSiteObject.Application;
                // Later code reads these globals, so they must be set before the UI manager and
                // the event sinks are created.
                CaAddInGlobals.IsRealInventorServer = false;

                application = CaAddInGlobals.Application;

                CaAddInGlobals.ClientID = CaUtils.GetGuidId(typeof(StandardAddInServer));

                // Initialize the UIManager with application object.
                CaUIManager.Instance.Initialize(application);

                // Initialize Environment.
                CaAddInModelerGlobals.CaEnvironment.InitializeEnv();

                // Sink User Interface Events.
                userInterfaceEvts = new CaUserInterfaceEvts(application);

                userInputEvts = new CaUserInputEvts(application);

                // Sink Application Events.
                applicationEvts = new CaApplicationEvts(application);
              
                transactionEvts = new CaTransactionEvts(application);

                // UI elements are created only on the first load; afterwards Inventor keeps them
                // and the reset events rebuild the ribbon and bars.
                if (firstTime == true)
                {
                    // Create the UI elements.
                    CaUIManager.Instance.CreateUIElements();
                }

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Event sinks are released before the environment and transaction manager, so no handler
        /// runs against torn-down state.
        /// </summary>
        public void Deactivate()
        {
            // Terminate events; a sink is missing when Activate failed before creating it.
            userInterfaceEvts?.Dispose();
            userInputEvts?.Dispose();
            applicationEvts?.Dispose();          
            transactionEvts?.Dispose();
            CaAddInModelerGlobals.CaEnvironment.DeInitializeEnv();
            CaAddInModelerGlobals.CaTransactionManager.Dispose();

            // Release objects.
            if (application != null && System.Runtime.InteropServices.Marshal.IsComObject(application))
                System.Runtime.InteropServices.Marshal.ReleaseComObject(application);
            application = null;

            // The collection queues the finalizers of the released wrappers, which are then awaited
            // so that the COM objects they hold are released before unload.
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
       
        public object Automation
        {
            // This property is provided to allow the AddIn to expose an API 
            // of its own to other programs. Typically, this  would be done by
            // implementing the AddIn's API interface in a class and returning 
            // that class object through this property.

            get
            {
                // Returning null means the add-in exposes no automation API.
                return null;
            }
        }
        
        public void ExecuteCommand(int commandID)
        {
            // Note:this method is now obsolete, you should use the 
            // ControlDefinition functionality for implementing commands.
            switch (commandID)
            {
                default:
                    break;
            }
        }
        #endregion
    }
}
