/*
 * Searches the add-ins loaded in the application for one with a fixed class id and returns its
 * automation object, or null if no such add-in is present.
 */
using Inventor;

namespace UtilitiesPartModeler.Processor.Command
{
    public static class GetiLogicAddin
    {
        public static dynamic? GetiLogicAutomation(Inventor.Application app)
        {
            ApplicationAddIns applicationAddIns = app.ApplicationAddIns;
            ApplicationAddIn? addIn = null;
            foreach (ApplicationAddIn item in applicationAddIns)
            {
                // The class id is compared without regard to case, and the first match ends the
                // search.
                if (string.Equals(item.ClassIdString, "{3bdd8d79-2179-4b11-8a5a-257b1c0263ac}", System.StringComparison.OrdinalIgnoreCase))
                {
                    addIn = item;
                    break;
                }
            }
            if (addIn == null)
            {
                return null;
            }
            return addIn.Automation;
        }
    }
}
