using UnityEngine;

namespace CyreLor.ROADRESQUE
{
    /// <summary>
    /// The scene's main camera rig (StaticType.MainCamera).
    /// </summary>
    public interface IMainCamera
    {
        ICameraEffecter Effecter { get; }
        Camera Camera { get; }
        Transform Transform { get; }
        Vector3 PointFromCamera { get; }
    }

    /// <summary>
    /// Effects a camera rig may carry; nothing calls one yet, so it has no members.
    /// </summary>
    public interface ICameraEffecter
    {
    }
}
