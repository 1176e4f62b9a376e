/*
 * Builds and tracks a road level. Generate places randomly chosen block prefabs end to end, each
 * one at the previous block's "end_point", and records them per stage in instantiated under
 * "neutral" or "road". SetAnimals places one animal unit on the last neutral block of each stage
 * after stage 0, and GetAnimal hands these out in stage order. GetBlock, GetNeutralCount and
 * GetLastBlock give UnitResque the "target_point" transforms it moves to. Init finds the spawns,
 * StartSpawn starts those of team 1, and ResetSpawns resets them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CyreLor.ROADRESQUE
{    public class LevelResque : MonoBehaviourBase
    {
        [SerializeField]
        private SpawnResque[] spawns;
        [SerializeField]
        private SpawnResque playerSpawn;
        [SerializeField]
        private ReferenceRewardUniversal reward;
        [SerializeField]
        private Transform root;
        [SerializeField]
        private Clamper timer = new Clamper(0, 0.1f, 0.1f);
        [SerializeField]
        private GameObject[] props;
        [SerializeField]
        private bool started = false;
        [SerializeField]
        private int blocksCount = 5;
        [SerializeField]
        private LevelGeneratorBlock[] blocks;

        /// <summary>
        /// One dictionary per stage, indexed by stage number. Each maps "neutral" or "road" to the
        /// objects created for that stage, in creation order.
        /// </summary>
        private List<Dictionary<string, List<GameObject>>> instantiated = new List<Dictionary<string, List<GameObject>>>();
        private List<UnitResque> units = new List<UnitResque>();

        private ReferenceRewardUniversal rewardNearMiss;

        private Dictionary<int,LevelGeneratorBlock> blocksDictionary;

        /// <summary>
        /// Built on first use from blocks, with Size as the key. A later block with the same size
        /// replaces an earlier one. Generate needs the keys 0 (road) and 1 (neutral).
        /// </summary>
        private Dictionary<int, LevelGeneratorBlock> BlocksDictionary {
            get {
                if(blocksDictionary == null) {
                    blocksDictionary = new Dictionary<int, LevelGeneratorBlock>();
                    foreach(var b in blocks) {
                        blocksDictionary[b.Size] = b;
                    }
                }
                return blocksDictionary;
            }
        }


        /// <summary>
        /// Cloned and cached on the first read, so a reward set later by StartGame does not change
        /// it.
        /// </summary>
        public ReferenceRewardUniversal RewardNearMiss {
            get {
                if(rewardNearMiss == null) {
                    rewardNearMiss = reward.Clone();
                    rewardNearMiss.Amount = Math.Round(RewardNearMiss.Amount * 0.1);
                }
                return rewardNearMiss;
            }
        }
        public GameObject Passenger { get; set; }
        /// <summary>Where the road that Generate built ends; it starts at the origin.</summary>
        public Vector3 EndPosition { get; private set; }
        public SpawnResque PlayerSpawn => playerSpawn;

        private void Start()
        {
            Init();

            StartSpawn();
        }

        /// <summary>
        /// Stage i gets startCount + i neutral blocks followed by one road block. With blocksCount
        /// 5 and startCount 5, stage 0 has 5 neutral blocks and stage 4 has 9, making 35 neutral
        /// and 5 road blocks in all. Every stage must be created in order, because Create only adds
        /// a dictionary for the next stage number.
        /// </summary>
        public void Generate(int startCount = 5) {
            Vector3 endPosition = Vector3.zero;
            for(int i = 0; i < blocksCount; i++) {
                for(int j = 0; j < startCount + i; j++) {
                    endPosition = Create(i, 1, endPosition, i != 0 && j == startCount + i - 1);
                }
                endPosition = Create(i, 0, endPosition);
            }
            EndPosition = endPosition;
            return;
        }

        /// <summary>
        /// First destroys the units from the previous call that GetAnimal has not handed out. The
        /// loop starts at 1, so stage 0 gets no animal. Each animal's Index is 5 + i, for example 6
        /// on stage 1.
        /// </summary>
        public void SetAnimals(string prefab,List<GameObject> animals) {
            foreach (var animal in units) {
                Destroy(animal.gameObject);
            }
            units.Clear();

            for (int i = 1;i < instantiated.Count;i++) {
                var block = instantiated[i];
                if (block.ContainsKey("neutral")) {
                    var neutral = block["neutral"];
                    var lastNeutral = neutral[neutral.Count - 1];
                    var instance = Instantiate(ResourcesLoader.Load<UnitResque>(prefab));
                    // The neutral block prefab must contain a child named "target_point". The
                    // animal is placed and faced by it and keeps it as its Target.
                    var target = lastNeutral.transform.Find("target_point");
                    instance.SetModel(Instantiate(animals.RandomElement()));
                    instance.transform.position = target.position;
                    instance.transform.rotation = target.rotation;
                    instance.CurrentStage = i;
                    instance.Index = 5 + i;
                    instance.CurrentIndex = instance.Index;
                    instance.Target = target;
                    instance.Level = this;
                    units.Add(instance);
                }
            }
        }

        /// <summary>
        /// Takes units from the front of the list, which is in stage order. It returns null once
        /// the list is empty. A unit taken here is no longer destroyed by the next SetAnimals call.
        /// </summary>
        public UnitResque GetAnimal() {
            if(units.Count == 0)return null;
            var result = units[0];
            units.RemoveAt(0);
            return result;
        }

        public void SetCurrentUnits(List<UnitResque> currentUnits) {
            return;
        }

        /// <summary>
        /// These two methods have no range or key checks, unlike GetBlock. The stage must exist and
        /// have a neutral list, and GetLastBlock also needs that list to be non-empty.
        /// </summary>
        public int GetNeutralCount(int block) {
            return instantiated[block]["neutral"].Count;
        }

        public Transform GetLastBlock(int block) {
            var neutrals = instantiated[block]["neutral"];
            return neutrals[neutrals.Count - 1].transform.Find("target_point");
        }

        /// <summary>
        /// Logs and returns null for a stage out of range, a stage with no neutral list, or an
        /// index out of range. UnitResque.NextMove treats null as the end of the road.
        /// </summary>
        public Transform GetBlock(int stageId, int index) {
            if(instantiated.Count <= stageId || stageId < 0) {
                Debug.LogError("Block is too big: " + stageId);
                return null;
            }
            Dictionary<string,List<GameObject>> block = instantiated[stageId];
            List<GameObject> neutrals = null;
            if (!block.TryGetValue("neutral",out neutrals)) {
                Debug.LogError("Blocks neutral are absent: " + stageId);
                return null;
            }
            if(neutrals.Count <= index || index < 0) {
                Debug.LogError("index is too big: " + index);
                return null;
            }
            return neutrals[index].transform.Find("target_point");
        }

        /// <summary>
        /// Places a random prefab from the block group for blockId at endPosition, under root. It
        /// returns that prefab's "end_point" position, which becomes the position of the next
        /// block.
        /// </summary>
        private Vector3 Create(int index, int blockId, Vector3 endPosition, bool finish = false)
        {
            GameObject newLevelObject = Instantiate(BlocksDictionary[blockId].Items.RandomElement());
            newLevelObject.transform.SetParent(root);
            newLevelObject.transform.position = endPosition;

            List<GameObject> result = null;
            string id = blockId == 0 ? "road" : "neutral";
            // A new stage dictionary is added only when index is one past the last stage, which
            // holds when stages are created in increasing order.
            if (instantiated.Count - 1 < index) {
                instantiated.Add(new Dictionary<string, List<GameObject>>());
            }
            if (!instantiated[index].TryGetValue(id,out result)) {
                result = new List<GameObject>();
                instantiated[index][id] = result;
            }

            result.Add(newLevelObject);
            return newLevelObject.transform.Find("end_point").position;
        }

        /// <summary>
        /// Children are searched only when no spawns were assigned. The first team 0 spawn becomes
        /// the player spawn if none is set.
        /// </summary>
        public void Init()
        {
            if (spawns == null || spawns.Length == 0)
            {
                spawns = GetComponentsInChildren<SpawnResque>();
            }
            if (playerSpawn == null)
            {
                foreach (var spawn in spawns)
                {
                    if (spawn.Team == 0)
                    {
                        playerSpawn = spawn;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Only team 1 spawns are started here and reset in ResetSpawns. The player spawn is left
        /// alone.
        /// </summary>
        public void StartSpawn()
        {
            foreach (var spawn in spawns)
            {
                if (spawn.Team == 1)
                {
                    spawn.Spawn();
                }
            }
        }

        public void ResetSpawns()
        {
            foreach (var spawn in spawns)
            {
                if (spawn.Team == 1)
                {
                    spawn.ResetSpawn();
                }
            }
        }

        public void StartGame(ReferenceRewardUniversal referenceRewardUniversal)
        {
            started = true;
            this.reward = referenceRewardUniversal;
        }

        public void EndGame()
        {
        }
    }
}
