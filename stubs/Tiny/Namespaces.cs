// Stand-in for the studio libraries' namespaces, which the game only imports. A namespace reaches
// another assembly only through a type in it, so each holds one empty internal class.
namespace Tiny { internal static class NamespaceMarker { } }
namespace DaldaTo { internal static class NamespaceMarker { } }
namespace Galtanor.events { internal static class NamespaceMarker { } }
