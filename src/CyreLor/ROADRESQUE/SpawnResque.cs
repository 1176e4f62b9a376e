/*
 * A spawner for traffic units. Spawn starts TrafficCoroutine unless a run is already active. A run
 * waits one frame, then startDelay, then spawns count units per cycle for cycles cycles, spacing
 * the units by spawnDelay. Each unit is loaded from a fixed prefab path, given this spawn's speed
 * and an optional random model, and placed on the ground at the spawn. When a unit reports the end
 * of its move, success destroys it and starts a new run once none are left. Failure crashes the
 * unit and stops every coroutine on this spawner.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace CyreLor.ROADRESQUE
{    public class SpawnResque : Spawn
    {
        [SerializeField]
        private GameObject[] randomModels;

        [SerializeField]
        int count = 1;
        [SerializeField]
        private Clamper spawnDelay = new Clamper(1.5f, 1.5f, 1.5f);
        [SerializeField]
        private Clamper speed = new Clamper(7, 10, 10);
        [SerializeField]
        private int cycles = 1;
        [SerializeField]
        private Clamper cycleDelay = new Clamper(3f, 3f, 3f);
        [SerializeField]
        private Clamper startDelay = new Clamper(0, 0, 0);
        /// <summary>
        /// Created inside the first run after one frame, so it is null before that. ResetSpawn and
        /// OnDestroy both check for null.
        /// </summary>
        private List<UnitResque> spawned;

        [SerializeField]
        private bool canRotation;
        [SerializeField]
        private bool spawnOnStart;

        [SerializeField]
        private GameObject[] signalGameObjects;

        private UnitResque player;
        private Coroutine spawnCoroutine;
        private GameControllerResque GameControllerTraffic => Instance<GameControllerResque>(StaticType.GameManager);

        /// <summary>
        /// result is true when the unit reached its target or an EndPoint, and false when it hit a
        /// Collider.
        /// </summary>
        private void OnEndWay(UnitResque vehicleTraffic, bool result) {
            if(result) {
                spawned.Remove(vehicleTraffic);
                Destroy(vehicleTraffic.gameObject);
                if (spawned.Count == 0) {
                    Spawn();
                }
            } else {
                vehicleTraffic.Crash();
                // StopAllCoroutines leaves spawnCoroutine set, so Spawn returns early until
                // ResetSpawn clears it.
                StopAllCoroutines();
            }
        }

        private void Start() {
            if (spawnOnStart) Spawn();
        }

        /// <summary>
        /// The coroutine must be stopped and the field cleared before Spawn, which returns at once
        /// while the field is set.
        /// </summary>
        public void ResetSpawn() {
            if (spawnCoroutine != null) {
                StopCoroutine(spawnCoroutine);
                spawnCoroutine = null;
            }
            if (spawned != null) {
                foreach(UnitResque vt in spawned) {
                    Destroy(vt.gameObject);
                }
                spawned.Clear();
            }
            Spawn();
        }

        public void Spawn()
        {
            if (spawnCoroutine != null) return;
                player = GameControllerTraffic.Unit;

                // speed.current is drawn once per run, before any unit of that run is spawned.
                speed.current = speed.RandomValue();
            spawnCoroutine = StartCoroutine(TrafficCoroutine());
        }

        private IEnumerator TrafficCoroutine()
        {
            // Waits one frame before creating the list and starting the delays.
            yield return null;
            if (spawned == null) {
                spawned = new List<UnitResque>();
            }
            yield return new WaitForSeconds(startDelay.RandomValue());
            for (int c = 0; c < cycles; c++) {
                for (int i = 0; i < count; i++) {
                    spawned.Add(SpawnUnit());
                    yield return new WaitForSeconds(spawnDelay.RandomValue());
                }
                // The cycle delay is used only when there is more than one cycle. For example,
                // with cycles 3 it also runs after the last cycle, before the run ends.
                if (cycles > 1) {
                    yield return new WaitForSeconds(cycleDelay.RandomValue());
                }
            }
            spawnCoroutine = null;
            // A lane that emptied while this run still waited gets its next run now.
            if (spawned.Count == 0) Spawn();
        }

        private UnitResque SpawnUnit()
        {
            UnitResque unit = Instantiate(ResourcesLoader.Load<UnitResque>("Prefabs/Units/units.logic"));

            // Init(false) marks the unit as not the player. This comes before SetModel, which uses
            // that flag to choose the UnitOther layer.
            unit.Init(false);
            unit.SetSpeed(speed);
            if(randomModels.Length != 0) {
                unit.SetModel(Instantiate(randomModels.RandomElement()));
            }

            // Every spawned unit reports back to OnEndWay.
            unit.OnEndMove += OnEndWay;
            unit.SetPosition(transform.position);
            unit.transform.rotation = transform.rotation;

            unit.CanMove = true;

            // Null entries are only logged here. Nothing else is done with these objects.
            if(signalGameObjects != null) {
                foreach (var sgo in signalGameObjects) {
                    if(sgo == null) {
                        Debug.LogError("SignalGameObject is null!!!", this);
                    }
                }
            }
            return unit;
        }

        /// <summary>
        /// Destroys units this spawner still tracks, so they do not outlive it. Entries that are
        /// already destroyed are skipped.
        /// </summary>
        private void OnDestroy()
        {
            if (spawned != null)
            {
                foreach (var vt in spawned)
                {
                    if (vt != null) Destroy(vt.gameObject);
                }
                spawned.Clear();
                spawned = null;
            }
        }

    }
}
