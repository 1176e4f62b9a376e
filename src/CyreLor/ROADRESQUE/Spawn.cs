using UnityEngine;

namespace CyreLor.ROADRESQUE
{
    /// <summary>
    /// A place units come from; Team tells whose: 0 the player's, 1 traffic.
    /// </summary>
    public class Spawn : MonoBehaviourBase
    {
        [SerializeField]
        private int team;

        public int Team => team;
    }
}
