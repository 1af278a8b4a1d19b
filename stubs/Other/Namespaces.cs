// Replacements for the maker's other libraries the add-in imports: AdiCtStorageHelpers,
// Autodesk.Infrastructure.ContentTools.Storage, Autodesk.iLogic.Interfaces and Autodesk.ICPSharedContent.Constants.
using System;
using System.IO;

namespace AdiCtStorageHelpers { internal static class NamespaceMarker { } }
namespace Autodesk.Infrastructure.ContentTools.Storage { internal static class NamespaceMarker { } }

namespace Autodesk.iLogic.Interfaces
{
    public interface iLogicRule
    {
        bool AutomaticOnParamChange { get; set; }
        bool SilentOperation { get; set; }
    }

    public interface IiLogicAutomation
    {
        iLogicRule AddRule(Inventor.Document document, string ruleName, string ruleText);
    }
}

namespace Autodesk.ICPSharedContent.Constants
{
    public static class ProductConstants
    {
        public static string KameleonImagePath { get { throw new NotImplementedException(); } }
        public static string InventorTextureSurfacePath { get { throw new NotImplementedException(); } }
    }
}
