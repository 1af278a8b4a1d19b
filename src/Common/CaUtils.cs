using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Inventor;
using AdiCtInventorCommon.Globals;
using Autodesk.Infrastructure.ContentTools.Storage;
using Color = System.Drawing.Color;

namespace UtilitiesPartModeler.Common
{
    /// <summary>
    /// Helpers shared by the environment, the browser and the commands.
    /// </summary>
    public static class CaUtils
    {
        // Attribute set that holds the add-in's values on a browser node definition.
        private const string BrowserNodeAttributeSet = "ContentBuilderBrowserNode";

        private static int browserNodeRefID = 0;

        /// <summary>
        /// The type's Guid attribute in braces, upper case: the add-in's client id.
        /// </summary>
        public static string GetGuidId(Type type)
        {
            System.Runtime.InteropServices.GuidAttribute attribute = (System.Runtime.InteropServices.GuidAttribute)System.Attribute.GetCustomAttribute(type, typeof(System.Runtime.InteropServices.GuidAttribute));
            return "{" + attribute.Value.ToUpperInvariant() + "}";
        }

        /// <summary>
        /// A new id for a browser node definition, counting down from the top of the range so it
        /// never meets the fixed group ids.
        /// </summary>
        public static int GetBrowserNodeRefID()
        {
            return int.MaxValue - (++browserNodeRefID);
        }

        public static bool SaveAttribute(BrowserNode node, string name, bool create, string value)
        {
            AttributeSets sets = GetAttributeSets(node);
            if (sets == null)
                return false;

            if (!sets.get_NameIsUsed(BrowserNodeAttributeSet))
            {
                if (!create)
                    return false;
                sets.Add(BrowserNodeAttributeSet);
            }

            AttributeSet set = sets.get_Item(BrowserNodeAttributeSet);
            if (set.get_NameIsUsed(name))
                set.get_Item(name).Delete();
            set.Add(name, ValueTypeEnum.kStringType, value);
            return true;
        }

        public static bool LoadAttribute(object node, string name, bool create, ref string value)
        {
            AttributeSets sets = GetAttributeSets(node);
            if (sets == null || !sets.get_NameIsUsed(BrowserNodeAttributeSet))
                return false;

            AttributeSet set = sets.get_Item(BrowserNodeAttributeSet);
            if (!set.get_NameIsUsed(name))
                return false;

            value = set.get_Item(name).Value as string;
            return value != null;
        }

        private static AttributeSets GetAttributeSets(object node)
        {
            BrowserNode browserNode = node as BrowserNode;
            BrowserNodeDefinition definition = browserNode != null ? browserNode.BrowserNodeDefinition : node as BrowserNodeDefinition;
            return definition != null ? definition.AttributeSets : null;
        }

        /// <summary>
        /// Sets the active view to the one the add-in works in: shaded with edges, seen isometrically from
        /// the front-right-top with Z up, the model fitted.
        /// </summary>
        public static void AdjustCamera()
        {
            View view = CaAddInGlobals.Application.ActiveView;
            if (view == null)
                return;
            view.DisplayMode = DisplayModeEnum.kShadedWithEdgesDisplayMode;
            TransientGeometry geometry = CaAddInGlobals.Application.TransientGeometry;
            Camera camera = view.Camera;
            Inventor.Point target = camera.Target;
            camera.Eye = geometry.CreatePoint(target.X + 1, target.Y - 1, target.Z + 1);
            camera.UpVector = geometry.CreateUnitVector(0, 0, 1);
            camera.Fit();
            camera.Apply();
        }

        public static double DegreeToRadian(double angle)
        {
            return angle.asRadiants();
        }

        public static double RadianToDegree(double angle)
        {
            return angle.asDegrees();
        }

        public static string StringFromInventorUnit(UnitsTypeEnum unit)
        {
            return unit == UnitsTypeEnum.kInchLengthUnits ? "in" : "mm";
        }

        public static UnitsTypeEnum InventorUnitFromString(string unitTypeName)
        {
            switch (unitTypeName)
            {
                case "mm": return UnitsTypeEnum.kMillimeterLengthUnits;
                case "in": return UnitsTypeEnum.kInchLengthUnits;
                case "deg": return UnitsTypeEnum.kDegreeAngleUnits;
                case "boolean": return UnitsTypeEnum.kBooleanUnits;
                case "text": return UnitsTypeEnum.kTextUnits;
                case "ul": return UnitsTypeEnum.kUnitlessUnits;
                default: throw new ArgumentException(unitTypeName);
            }
        }

        public static char[] GetSpecialAssemblyPrefixKeys
        {
            get
            {
                return Enum.GetValues(typeof(SpecialAssemblyPrefixKeys)).Cast<SpecialAssemblyPrefixKeys>()
                    .Select(k => k.AsPrefix()[0]).ToArray();
            }
        }

        /// <summary>
        /// The special-assembly prefix an occurrence name starts with, or an empty string.
        /// </summary>
        public static string GetSpecialAssemblyPrefix(string name)
        {
            if (string.IsNullOrEmpty(name) || !GetSpecialAssemblyPrefixKeys.Contains(name[0]))
                return string.Empty;
            return name[0].ToString();
        }

        /// <summary>
        /// An image of the model seen through the camera: rendered at renderWidth x renderHeight into
        /// tempFilePath, then scaled to width x height. The image is a JPEG, so Save(path) writes a JPEG.
        /// </summary>
        public static Image CreateHelpImage(Camera camera, int width, int height, int renderWidth, int renderHeight, Color background, string tempFilePath)
        {
            try
            {
                camera.SaveAsBitmap(tempFilePath, renderWidth, renderHeight, background);
                using (Image rendered = Image.FromFile(tempFilePath))
                using (Bitmap scaled = new Bitmap(rendered, width, height))
                {
                    // The stream stays open for the image's life, as an image read from a stream needs.
                    MemoryStream jpeg = new MemoryStream();
                    scaled.Save(jpeg, System.Drawing.Imaging.ImageFormat.Jpeg);
                    jpeg.Position = 0;
                    return Image.FromStream(jpeg);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The parameter list written beside a generated template: one entry describing the model.
        /// </summary>
        public static ParameterList GetParameters(bool isAssembly)
        {
            return new ParameterList { new ParameterDescription() };
        }
    }
}
