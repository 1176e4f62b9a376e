// Stand-in for the Unity engine's UnityEngine.SceneManagement and UnityEngine.Analytics
// namespaces (not the real engine): only usings name them. There are no scene files; the host
// builds in code what a scene would hold. See README. Each namespace holds one internal marker
// type, as a namespace is seen from another assembly only through a type in it.
namespace UnityEngine.SceneManagement { internal static class Namespace { } }
namespace UnityEngine.Analytics { internal static class Namespace { } }
