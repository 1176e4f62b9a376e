using System;

namespace CyreLor.DRSHOT
{
    /// <summary>
    /// A weapon of DrShot, as its data refers to it: an id, a name and an icon.
    /// </summary>
    [Serializable]
    public class ReferenceWeaponDrShot : ReferenceIcon
    {
    }
}
