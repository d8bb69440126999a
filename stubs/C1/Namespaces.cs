// Stand-in for ComponentOne namespaces that 010 only names in using lines (C1.C1Report,
// C1.Win.C1Report, C1.C1Pdf, C1.C1Preview.DataEngine): each holds one empty internal type so the
// namespace exists.
namespace C1.C1Report { internal static class NamespaceMarker { } }
namespace C1.Win.C1Report { internal static class NamespaceMarker { } }
namespace C1.C1Pdf { internal static class NamespaceMarker { } }
namespace C1.C1Preview.DataEngine { internal static class NamespaceMarker { } }
