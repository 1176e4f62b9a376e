// Stand-in for the NTC.Global tools package (System and Pool namespaces): only usings name them
// and nothing of them is called. A namespace is seen from another assembly only through a type in
// it, so each holds one internal marker type and nothing else.
namespace NTC.Global.System { internal static class Namespace { } }
namespace NTC.Global.Pool { internal static class Namespace { } }
