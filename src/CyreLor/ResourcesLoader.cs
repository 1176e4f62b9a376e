using UnityEngine;

namespace CyreLor
{
  /// <summary>The framework's one way to load assets: from Resources, by path.</summary>
  public static class ResourcesLoader
  {
    public static T Load<T>(string path) where T : Object => Resources.Load<T>(path);
  }
}
