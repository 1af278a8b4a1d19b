// Namespaces the command and dialog files import; nothing in them is used yet.
namespace UtilitiesPartModeler.Common.Log { }
namespace UtilitiesPartModeler.Common.Error { }
namespace UtilitiesPartModeler.Configuration { internal static class NamespaceMarker { } }
