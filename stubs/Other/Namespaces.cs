// Replacements for the maker's other libraries the add-in imports: AdiCtStorageHelpers (imported, nothing used),
// Autodesk.iLogic.Interfaces (the rule add-in's interfaces) and Autodesk.ICPSharedContent.Constants.
using System;
using System.IO;

namespace AdiCtStorageHelpers { internal static class NamespaceMarker { } }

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
    /// <summary>The product's folders on this machine, set here and nowhere else.</summary>
    public static class ProductConstants
    {
        /// <summary>
        /// The cover and grate images ("Cover|Grate/Default/O|S|R/..."): the blank placeholders shipped with the add-in
        /// (src/Resources/KameleonImages), copied into the folder "KameleonImages" beside the add-in and this assembly.
        /// </summary>
        public static string KameleonImagePath =>
            Path.Combine(Path.GetDirectoryName(typeof(ProductConstants).Assembly.Location), "KameleonImages");

        /// <summary>The host's folder of surface textures: "ContentBuilderTextures" in the temp folder, made when first asked for.</summary>
        public static string InventorTextureSurfacePath =>
            Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ContentBuilderTextures")).FullName;
    }
}
