/*
 * Listens for surface-body changes on a part or assembly document and, after each change
 * completes, refreshes that document in CaDocumentManager, refreshes every connector's geometry
 * and then the document UI. The constructor subscribes and Dispose unsubscribes. Documents that
 * are neither parts nor assemblies get no subscription, so the handler never runs for them.
 */
using System;
using AdiCtInventorCommon.Data;
using Inventor;
using UtilitiesPartModeler.Data;

namespace UtilitiesPartModeler
{
    internal class CaModelView : IDisposable
    {
        private bool isAssembly;
        private Document document;
        private PartEvents partEvents;
        private AssemblyEvents assemblyEvents;

        public CaModelView(Document document)
        {
            this.document = document;
            isAssembly = document is AssemblyDocument;
            if (isAssembly)
            {
                assemblyEvents = ((AssemblyDocument)document).AssemblyEvents;
                assemblyEvents.OnSurfaceBodyChanged += OnSurfaceBodyChange;
            }
            else if (document is PartDocument)
            {
                partEvents = ((PartDocument)document).PartEvents;
                partEvents.OnSurfaceBodyChanged += OnSurfaceBodyChange;
            }
        }

        public void Dispose()
        {
            // Each event field is set only when the constructor subscribed to it, and both are
            // cleared below, so Dispose works for any document type and a second call does
            // nothing.
            if (partEvents != null)
                partEvents.OnSurfaceBodyChanged -= OnSurfaceBodyChange;
            if (assemblyEvents != null)
                assemblyEvents.OnSurfaceBodyChanged -= OnSurfaceBodyChange;
            partEvents = null;
            assemblyEvents = null;
        }

        private void OnSurfaceBodyChange(NameValueMap context, EventTimingEnum beforeOrAfter, out HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventNotHandled;

            // During assembly generation, changes are ignored before the timing is even checked.
            if (AdiCtInventorCommon.Globals.CaAddInGlobals.IsAssemblyGeneration)
                {
                    return;
                }

            // Only respond after the change is complete
            if (beforeOrAfter == EventTimingEnum.kAfter)
            {
                CaDocumentManager.Instance.RefreshDocument(document);
                foreach (CaConnector connector in CaDocumentManager.Instance[document].ConnectorManager.Connectors.Values)
                {
                    connector.RefreshGeometry(null, null);
                }
                // The UI refresh runs last, after all connector geometry is refreshed.
                CaAddInModelerGlobals.CaEnvironment.OnRefreshDocumentUI(document);
            }
        }
    }
}
