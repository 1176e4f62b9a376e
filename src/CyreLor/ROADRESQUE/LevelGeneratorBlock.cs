/*
 * A serialized group of block prefabs. LevelResque indexes it by Size and picks one of the Items
 * at random.
 */
using System;
using UnityEngine;

namespace CyreLor.ROADRESQUE {
    [Serializable]
    public class LevelGeneratorBlock {
        [SerializeField]
        private string name = "";
        [SerializeField]
        private int size = 5;
        [SerializeField]
        private GameObject[] items;

        public int Size => size;
        public GameObject[] Items => items;
    }
}
