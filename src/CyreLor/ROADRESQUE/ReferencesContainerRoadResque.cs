/*
 * Maps the Actions, Scenes and FarmRescue reference types to three serialized reference assets and
 * hands every other type to the base container. Because of the as casts, asking for a T that an
 * asset is not gives null.
 */
using CyreLor.ROADRESQUE;
using UnityEngine;

namespace CyreLor.ROADRESQUE
{
  public class ReferencesContainerRoadResque : ReferencesContainerBase
  {
    [SerializeField] private ReferenceLevels levels;
    [SerializeField] private ReferenceFarmResque farm;
    [SerializeField] private ReferenceActionsADS advertisements;

    public override T GetRefs<T>(ReferenceType type)
    {
      if (ReferenceType.Actions == type)
      {
        return advertisements as T;
      }
      else if (ReferenceType.Scenes == type)
      {
        return levels as T;
      }
      else if (ReferenceType.FarmRescue == type)
      {
        return farm as T;
      }
      
      return base.GetRefs<T>(type);
    }
  }
}
