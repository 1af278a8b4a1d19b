// Namespaces the command and dialog files import; no line uses anything in them.
namespace UtilitiesPartModeler.Common.Log { }
namespace UtilitiesPartModeler.Common.Error { }
namespace UtilitiesPartModeler.Configuration { }
