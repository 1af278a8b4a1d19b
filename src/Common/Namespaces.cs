// Namespaces the command and dialog files import; nothing in them is used yet.
namespace UtilitiesPartModeler.Common.Log { internal static class NamespaceMarker { } }
namespace UtilitiesPartModeler.Common.Error { internal static class NamespaceMarker { } }
namespace UtilitiesPartModeler.Configuration { internal static class NamespaceMarker { } }
