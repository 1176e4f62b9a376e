// Stand-in for the Unity engine's UnityEngine.SceneManagement and UnityEngine.Analytics
// namespaces (not the real engine): only usings name them. There are no scene files; the host
// builds in code what a scene would hold. See README.
namespace UnityEngine.SceneManagement
{
  public struct Scene { public string name { get; internal set; } }

  public static class SceneManager
  {
    public static Scene GetActiveScene() => new Scene { name = "Main" };
  }
}

namespace UnityEngine.Analytics
{
  public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled }
}
