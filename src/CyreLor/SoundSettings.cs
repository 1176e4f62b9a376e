using UnityEngine;

namespace CyreLor
{
  /// <summary>The sound settings of an object; the windows only look one up.</summary>
  public interface ISoundSettings
  {
  }

  /// <summary>Plain sound settings on an object.</summary>
  public class SoundSettingsSimple : MonoBehaviour, ISoundSettings
  {
  }
}
