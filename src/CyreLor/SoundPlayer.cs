namespace CyreLor
{
  /// <summary>
  /// Plays the UI's sounds by index (-1 is no sound). This host has no audio, so a play is only
  /// remembered as the last sound played.
  /// </summary>
  public class SoundPlayer
  {
    public static readonly SoundPlayer Shared = new SoundPlayer();

    public int LastPlayed { get; private set; } = -1;

    public void Play(int sound)
    {
      if (sound >= 0) LastPlayed = sound;
    }
  }
}
