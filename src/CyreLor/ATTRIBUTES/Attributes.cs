using System;

namespace CyreLor
{
  /// <summary>The mixer groups that a sound field picks its sounds from.</summary>
  public enum SoundMixer { UI, Effect, Music }

  /// <summary>Marks an int field as a sound index of the mixer groups (the editor offers a pick list).</summary>
  [AttributeUsage(AttributeTargets.Field)]
  public class SoundMixerSelectorAttribute : Attribute
  {
    public SoundMixer[] Mixers { get; }

    public SoundMixerSelectorAttribute(params SoundMixer[] mixers)
    {
      Mixers = mixers;
    }
  }
}

namespace CyreLor.ATTRIBUTES
{
  /// <summary>Marks a string field as the id of a reference of the type (the editor offers a pick list).</summary>
  [AttributeUsage(AttributeTargets.Field)]
  public class ReferenceSelectorAttribute : Attribute
  {
    public ReferenceType Type { get; }

    public ReferenceSelectorAttribute(ReferenceType type)
    {
      Type = type;
    }
  }
}
