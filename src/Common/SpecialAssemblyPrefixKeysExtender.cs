/*
 * Turns each derived-mode value of SpecialAssemblyPrefixKeys into a one-character marker, such as
 * "-" for DerivedSubtractAll and "+" for DerivedIncludeAll.
 */
namespace UtilitiesPartModeler.Common
{
    internal static class SpecialAssemblyPrefixKeysExtender
    {
        /// <summary>
        /// Calculates the prefix keys.
        /// </summary>
        /// <param name="fType">The SpecialAssemblyPrefixKeys.</param>
        /// <returns>This text gets prefixed to the storage keys.</returns>
        public static string AsPrefix(this SpecialAssemblyPrefixKeys fType)
        {
            switch (fType)
            {
                case SpecialAssemblyPrefixKeys.DerivedSubtractAll:
                    return "-";
                case SpecialAssemblyPrefixKeys.DerivedExcludeAll:
                    return "!";
                case SpecialAssemblyPrefixKeys.DerivedIntersect:
                    return "^";
                case SpecialAssemblyPrefixKeys.DerivedBoundingBox:
                    return "#";
                case SpecialAssemblyPrefixKeys.DerivedIndividualDefined:
                    return "~";
                case SpecialAssemblyPrefixKeys.DerivedIncludeAll:
                    return "+";
                // Any other value yields an empty string, so a key built by concatenation stays
                // unchanged, e.g. "" plus "Part1" gives "Part1".
                default:
                    return string.Empty;
            }
        }
    }
}
