// Stands in for java.util.function and java.util.concurrent: the SDK (021) only imports the namespaces.
namespace java.util.function { internal static class NamespaceMarker { } }
namespace java.util.concurrent { internal static class NamespaceMarker { } }
