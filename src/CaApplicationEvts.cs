using System;
using Inventor;
using GlobalConstants;
using UtilitiesPartModeler.Data;

namespace UtilitiesPartModeler
{
    /// <summary>
    /// Holds the functions and event handler functions relative to connecting to and managing Inventor application events
    /// </summary>
    public partial class CaApplicationEvts : System.IDisposable
    {
        #region Member variables
        /// <summary>
        /// Used by the activation handler to compare the incoming document with the active one.
        /// </summary>
        private Inventor.Application application;
        private Inventor.ApplicationEvents applicationEvts;
        #endregion

        public CaApplicationEvts(Inventor.Application application)
        {
            this.application = application;
            applicationEvts = application.ApplicationEvents;
            applicationEvts.OnActivateDocument += ApplicationEvts_OnActivateDocument;
            applicationEvts.OnCloseDocument += ApplicationEvts_OnCloseDocument;
            applicationEvts.OnNewDocument += ApplicationEvts_OnNewDocument;
            applicationEvts.OnOpenDocument += ApplicationEvts_OnOpenDocument;
            applicationEvts.OnSaveDocument += ApplicationEvts_OnSaveDocument;
        }

        public void Dispose()
        {
            if (applicationEvts == null)
                return;
            applicationEvts.OnActivateDocument -= ApplicationEvts_OnActivateDocument;
            applicationEvts.OnCloseDocument -= ApplicationEvts_OnCloseDocument;
            applicationEvts.OnNewDocument -= ApplicationEvts_OnNewDocument;
            applicationEvts.OnOpenDocument -= ApplicationEvts_OnOpenDocument;
            applicationEvts.OnSaveDocument -= ApplicationEvts_OnSaveDocument;
            applicationEvts = null;
        }
        #region Event handlers and responder methods
        /// <summary>
        /// Manages what the add in does after the active document usurps top position in the Inventor UI
        /// </summary>
        /// <param name="documentObject">Inventor document object to activate</param>
        /// <param name="beforeOrAfter">Flag to indicate whether the document is activating or runs after the activation</param>
        /// <param name="context">Represents an extensible list of name/value pairs</param>
        /// <param name="handlingCode">Returns information on whether or not the Inventor application responder methods need to execute</param>
        private void ApplicationEvts_OnActivateDocument(_Document documentObject, EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            // Default handling
            handlingCode = HandlingCodeEnum.kEventNotHandled;

            // Return the handling code indicating the Inventor internal code should run. If return the kEventHandled the Inventor internal code will not execute.
            // If you post a form or a document browser it should be modeless. Also it should be Inventor main window as the owner and make sure not to explicitly TopMost them
            // in case we need to activate Inventor.
            if (beforeOrAfter == EventTimingEnum.kBefore && documentObject.Equals(application.ActiveDocument))
            {
                // Runs only before activation and only when the incoming document is already the
                // active one; the document type is read here but not used further.
                Document document = (Document)documentObject;
                DocumentTypeEnum docTypeCurrent = document.DocumentType;
            }
        }
        /// <summary>
        /// Manages leftover data from the close of a document
        /// </summary>
        /// <param name="documentObject">Inventor document object to close</param>
        /// <param name="fullDocumentName">Inventor file path of document</param>
        /// <param name="beforeOrAfter">Flag to indicate whether the document is closing or after the close is completed</param>
        /// <param name="context">Represents an extensible list of name/value pairs</param>
        /// <param name="handlingCode">Returns information on whether or not the Inventor application responder methods need to execute</param>
        private void ApplicationEvts_OnCloseDocument(_Document documentObject, string fullDocumentName, EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            // Only part documents are kept in the register; assemblies, drawings and other types
            // pass through untouched.
            if (documentObject is PartDocument)
            {
                // Removal happens before the close, while the document object is still valid to
                // read; the after event is ignored, so each close removes at most once.
                if (beforeOrAfter == EventTimingEnum.kBefore)
                {
                    // The second argument is passed as false on every close handled here.
                    CaDocumentManager.Instance.RemoveDocument(documentObject, false);
                }
            }
            // Default handling
            handlingCode = HandlingCodeEnum.kEventNotHandled;
        }

        /// <summary>
        /// Manages setup for a new Part Document
        /// </summary>
        /// <param name="documentObject">Inventor document object opened</param>
        /// <param name="beforeOrAfter">Flag to indicate whether the document is opening or after the opening</param>
        /// <param name="context">Represents an extensible list of name/value pairs</param>
        /// <param name="handlingCode">Returns information on whether or not the Inventor application responder methods need to execute</param>
        private void ApplicationEvts_OnNewDocument(_Document documentObject, EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            // New documents other than parts never enter the register.
            if (documentObject is PartDocument)
            {
                // Adding only in the after timing keeps a new part from being registered twice,
                // since the handler sees both timings; the before timing carries no document.
                if (beforeOrAfter == EventTimingEnum.kAfter)
                {
                    // New and opened parts both go through the same add call, so the register
                    // treats them alike.
                    CaDocumentManager.Instance.AddDocument(documentObject);
                }
            }
            // Default handling
            handlingCode = HandlingCodeEnum.kEventNotHandled;
        }
        /// <summary>
        /// Manages setup for an existing Model Part document
        /// </summary>
        /// <param name="documentObject">Inventor document object being opened</param>
        /// <param name="fullDocumentName">Inventor file path of document</param>
        /// <param name="beforeOrAfter">Flag to indicate whether the document is opening or after the opening</param>
        /// <param name="context">Represents an extensible list of name/value pairs</param>
        /// <param name="handlingCode">Returns information on whether or not the Inventor application responder methods need to execute</param>
        private void ApplicationEvts_OnOpenDocument(_Document documentObject, string fullDocumentName, EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            // Opened documents other than parts are not registered.
            if (documentObject is PartDocument)
            {
                if (beforeOrAfter == EventTimingEnum.kAfter)
                {
                    // Registered only in the after timing, so each open adds the part once.
                    CaDocumentManager.Instance.AddDocument(documentObject);
                }
            }

            // Default handling
            handlingCode = HandlingCodeEnum.kEventNotHandled;
        }
        /// <summary>
        /// Manages relevant changes during the saving of documents
        /// </summary>
        /// <param name="documentObject">Inventor document object being saved</param>
        /// <param name="beforeOrAfter">Flag to indicate whether the document is saving or after the saving</param>
        /// <param name="context">Represents an extensible list of name/value pairs</param>
        /// <param name="handlingCode">Returns information on whether or not the Inventor application responder methods need to execute</param>
        private void ApplicationEvts_OnSaveDocument(_Document documentObject, EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode)
        {

            // Saves of documents other than parts leave the register unchanged.
            if (documentObject is PartDocument)
            {

                // The register entry is refreshed before Inventor writes the file, so any change
                // made to it is in place before the save.
                if (beforeOrAfter == EventTimingEnum.kBefore)
                {
                    // Handling code is still left as not handled, so Inventor always carries on
                    // with its own save.
                    CaDocumentManager.Instance.UpdateDocument(documentObject);
                }
            }
            // Default handling
            handlingCode = HandlingCodeEnum.kEventNotHandled;
        }
        #endregion
    }
}
