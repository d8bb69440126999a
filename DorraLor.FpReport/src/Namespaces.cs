// Namespaces that 010's files name only in using lines (product libraries and folders the tree does
// not hold); each is declared empty so the using lines resolve. ConfigWrite is imported with
// `using static` and has no members in use.
namespace FppCoreLib { internal static class NamespaceMarker { } }
namespace FppCoreLib.EntityClasses { internal static class NamespaceMarker { } }
namespace FppCore { internal static class NamespaceMarker { } }
namespace FppUserManager { internal static class NamespaceMarker { } }
namespace FppGenericObjects { internal static class NamespaceMarker { } }
namespace ESUtilities { internal static class NamespaceMarker { } }
namespace DorraLor.FPPlus { internal static class NamespaceMarker { } }
namespace DorraLor.FpDAL.LocalDB { internal static class NamespaceMarker { } }
namespace DorraLor.Fpdal { internal static class NamespaceMarker { } }
namespace DorraLor.FpPro.Dal { internal static class NamespaceMarker { } }
namespace DorraLor.FpPro.Dal_m.Measures { internal static class NamespaceMarker { } }
namespace DorraLor.Utilities { internal static class NamespaceMarker { } }
namespace DorraLor.FpReport.Interfaces { internal static class NamespaceMarker { } }
namespace DorraLor.FpReport.Persistence { internal static class NamespaceMarker { } }
namespace DorraLor.FpReport.Dal { internal static class NamespaceMarker { } }
namespace DorraLor.FpReport.OrderDataSources { internal static class NamespaceMarker { } }
namespace DorraLor.FpReport.DataSources.FppVersioning { internal static class NamespaceMarker { } }
namespace DorraLor.FpReport.Wpf.Common { internal static class NamespaceMarker { } }
namespace DorraLor.FpReport.Wpf.LibConverter { internal static class NamespaceMarker { } }
namespace DorraLor.FpReport.Wpf.WinForm { internal static class NamespaceMarker { } }
namespace DorraLor.FpReport.Wpf.sole { internal static class NamespaceMarker { } }
namespace DorraLor.FpReport.Wpf.CC.FppPreview { internal static class NamespaceMarker { } }
namespace DorraLor.FpReport.Wpf.CC.FppReport { internal static class NamespaceMarker { } }
namespace DorraLor.FpReport.Config { internal static class ConfigWrite { } }
