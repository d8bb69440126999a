// Namespaces that other parts name in a using directive but that hold no types of their own. A
// namespace exists in a referenced assembly only through a type, hence one empty internal class each.
namespace DorraLor.Core.Strings { internal static class NamespaceMarker { } }
namespace DorraLor.Core.Extensions { internal static class NamespaceMarker { } }
namespace DorraLor.Core.DataAccess { internal static class NamespaceMarker { } }
namespace DorraLor.Core.Configuration { internal static class NamespaceMarker { } }
namespace DorraLor.Core.Mscc { internal static class NamespaceMarker { } }
namespace DorraLor.Core.Notification { internal static class NamespaceMarker { } }
namespace DorraLor.Core.Common { internal static class NamespaceMarker { } }
namespace DorraLor.Core.Multilinguismo { internal static class NamespaceMarker { } }
namespace DorraLor.Core.FPPro.Interop { internal static class NamespaceMarker { } }
namespace DorraLor.Core.FPPro.FPParams { internal static class NamespaceMarker { } }
namespace DorraLor.Core.FPPro.FPDal { internal static class NamespaceMarker { } }
namespace DorraLor.Core.FPPro.FPProFileAccess { internal static class NamespaceMarker { } }
namespace DorraLor.Core.FPPro.FPAlert { internal static class NamespaceMarker { } }
