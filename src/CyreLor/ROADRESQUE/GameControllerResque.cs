/*
 * Runs one round of the rescue game: it answers UI messages, builds the current level and a chain
 * of units, starts or revives them, and turns each unit's end-of-move report into a fail page, a
 * result page or an extra unit. PrepareToStartGame starts BeginCoroutine, which rebuilds the level
 * object only when the level data has changed, then replaces the old units with counts new ones
 * linked through NextUnit. While the begin coroutine handle is set, ToBattle and StartGame do
 * nothing. The handle is cleared when the build ends or when a level prefab fails to load. counts
 * starts at 5, grows by one for each added animal and goes back to 5 on a failed move.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using NTC.Global.System;
using System.Collections;
using System.Linq;
using NTC.Global.Pool;
using UnityEngine.UI;
using CyreLor.UI;

namespace CyreLor.ROADRESQUE
{
  public class GameControllerResque : StaticBehaviour
  {
    [SerializeField] private LevelResque currentLevel;
    [SerializeField] private InterstialAdsHelper interstialAdsHelper;
    [SerializeField] private List<UnitResque> currentUnits = new List<UnitResque>();
    [SerializeField] private Material levelMaterial;
    [SerializeField] private List<Texture> levelTextures;
    [SerializeField] private List<Color> levelColors;
    /// <summary>
    /// Resource path used twice: each spawned unit is loaded from it, and it is also handed to the
    /// level's SetAnimals.
    /// </summary>
    [SerializeField] private string logicUnitPrefab = "Prefabs/Units/units.logic";
    [SerializeField] private List<GameObject> animals;
    /// <summary>
    /// Compared by reference with dataLevels.CurrentLevel to decide whether the level object must
    /// be rebuilt.
    /// </summary>
    private DataLevel currentDataLevel;
    private DataLevels dataLevels;

    private CameraSystemResque cameraSystem;

    public override StaticType StaticType => StaticType.GameManager;

    public UnitResque Unit { get; set; }


    public override void Reaction(Message message, params object[] parameters)
    {
      base.Reaction(message, parameters);
      switch (message)
      {
        case Message.ToBattle:
          // The GameMode page is only requested once a level exists, no build is running and the
          // unit list holds at least counts units.
          if (currentUnits != null && currentLevel != null && begin == null && currentUnits.Count >= counts) UI.Reaction(Message.RequestPage, Page.GameMode);
          break;

        case Message.SetPage:
          switch (parameters.Get<Page>(0))
          {
            case Page.Base:
              PrepareToStartGame();
              break;
            case Page.GameMode:
              // Reads the first parameter as the revive flag for StartGame.
              StartGame(parameters.Get<bool>(0));
              break;
          }
          break;

        case Message.ToHangar:
          // The interstitial is shown only when the first parameter is false and the level counter
          // is above 10.
          if (!parameters.Get<bool>(0) && dataLevels.Current > 10)
            interstialAdsHelper.ShowADS();
          break;
      }
    }

    /// <summary>
    /// Number of units in the chain; each rescued animal adds one, and a failed move sets it back
    /// to 5.
    /// </summary>
    private int counts = 5;
    /// <summary>
    /// Taken from Time.time at a non-revive start; on completion the elapsed time is Time.time -
    /// startTime.
    /// </summary>
    private float startTime;

    private void StartGame(bool revive)
    {
      // Ignored while BeginCoroutine is still spawning, so units are not started before they
      // exist.
      if (begin != null) return;
      if (revive)
      {

        // A revive keeps startTime and does not restart the level, so the completion time also
        // counts the play before the failure.
        foreach (UnitResque unit in currentUnits)
        {
          unit.Revive();
        }
      }
      else
      {
        startTime = Time.time;
        foreach (UnitResque unit in currentUnits)
        {
          if (unit != null) unit.StartGame();
        }
        // The level is started once, with a fresh clone of the reward.
        if (currentLevel != null) currentLevel.StartGame(currentDataLevel.Reference.Reward.Clone());
      }
    }

    private void Start()
    {
      UI.AddSubscriber(this);
      cameraSystem = GetComponentInChildren<CameraSystemResque>();
    }

    protected override void OnDestroy()
    {
      base.OnDestroy();
      UI.RemoveSubscriber(this);
      if (dataLevels != null) dataLevels.OnChangedCollection -= OnChangeLevels;
      foreach (UnitResque unit in currentUnits)
      {
        if (unit != null) unit.OnEndMove -= OnEndMove;
      }
    }

    public void PrepareToStartGame()
    {
      Debug.LogWarning("PrepareToStartGame");
      // Level data is fetched and subscribed only on the first prepare.
      if (dataLevels == null)
      {
        dataLevels = GetDatas<DataLevels>(ReferenceType.Scenes);
        dataLevels.OnChangedCollection += OnChangeLevels;
      }
      // When no current level remains, nothing is built.
      if (dataLevels.CurrentLevel == null)
      {
        Debug.LogError("All levels complete!");
        return;
      }
      
      // Calls made while a build is running are ignored.
      if (begin == null)
      {
        begin = StartCoroutine(BeginCoroutine());
      }
    }

    private void OnChangeLevels() { }

    Coroutine begin;
    bool prepared;
    private IEnumerator BeginCoroutine()
    {
      // Waits one frame before reading CurrentLevel.
      yield return null;
      // If the same level data is still current, the level object is kept and only spawns and
      // units are redone.
      if (currentDataLevel != dataLevels.CurrentLevel)
      {
        currentDataLevel = dataLevels.CurrentLevel;
        if (currentLevel != null)
        {
          Destroy(currentLevel.gameObject);
        }
        
        var prefab = ResourcesLoader.Load<LevelResque>(currentDataLevel.Reference.Prefab);
        if (prefab == null)
        {
          Debug.LogErrorFormat("Prefab of {0} is NULL: {1}", currentDataLevel.ReferenceId, currentDataLevel.Reference.Prefab);
          // A later prepare tries the level again.
          currentDataLevel = null;
          begin = null;
          yield break;
        }
        currentLevel = Instantiate(prefab);
        currentLevel.Generate(counts);
        currentLevel.Init();

        // Integer Random.Range excludes its maximum, so 3 textures give an index of 0, 1 or 2; an
        // empty list gives 0, and both checks below then skip.
        var index = UnityEngine.Random.Range(0, levelTextures.Count);
        // Texture and fog are only applied when their list has an entry at index.
        if (levelTextures.Count > index)
          levelMaterial.mainTexture = levelTextures[index];
        if (levelColors.Count > index)
          RenderSettings.fogColor = levelColors[index];
      }
      
      // Spawns are reset on every build, even when the level object is kept.
      currentLevel.ResetSpawns();
       yield return null;
      currentLevel.SetAnimals(logicUnitPrefab, animals);
      if(currentUnits == null)
        currentUnits = new List<UnitResque>();
      // Units from the previous build are destroyed before the list is cleared.
      foreach (UnitResque item in currentUnits)
      {
        Destroy(item.gameObject);
      }
      currentUnits.Clear();
      
      // Indices run backwards: with counts 5 the list holds indices 4, 3, 2, 1, 0. Each unit faces
      // its block (0, index) and starts 5 units behind it along its forward axis. Each earlier
      // unit gets the new one as NextUnit, so the chain follows list order.
      for (int i = 0; i < counts; i++)
      {
        UnitResque unit = Instantiate(ResourcesLoader.Load<UnitResque>(logicUnitPrefab));
        int index = counts - i - 1;
        InitUnit(index, unit);
        Transform block = currentLevel.GetBlock(0, index);
        unit.transform.rotation = block.rotation;
        unit.SetPosition(block.position - unit.transform.forward * 5f);
        unit.SetModel(Instantiate(animals.RandomElement()));
        unit.Target = block;
        unit.CanMove = true;
        if(i > 0) currentUnits[currentUnits.Count - 1].NextUnit = unit;
        currentUnits.Add(unit);
      }
      // The camera follows the target of the first unit in the list, the one with the highest
      // index.
      cameraSystem.SetTarget(currentUnits[0].Target);
      begin = null;
    }

    /// <summary>
    /// Used after a failed move to switch off input on every unit.
    /// </summary>
    private void StopAll()
    {
      foreach (UnitResque unit in currentUnits)
      {
        unit.InputOn = false;
      }
    }

    /// <summary>
    /// Gives a unit the camera, the level, a "[Player] n" name and both indices, hooks its
    /// end-of-move report and announces it with UnitInstantiated.
    /// </summary>
    private void InitUnit(int index, UnitResque currentUnit)
    {
      if (currentUnit == null)
      {
        currentUnit.OnEndMove += OnEndMove;
      }
      currentUnit.Camera = cameraSystem;
      currentUnit.Level = currentLevel;
      currentUnit.name = "[Player] " + index;
      currentUnit.Init(true);
      currentUnit.Index = index;
      currentUnit.CurrentIndex = index;
      currentUnit.OnEndMove += OnEndMove;
      UI.Reaction(Message.UnitInstantiated, currentUnit);
    }

    /// <summary>
    /// A failed move shows the Fail page with the unit's distance percent and whether that is above
    /// 0.5, stops input and resets counts. A successful move only matters for the unit with
    /// CurrentIndex 0: past stage 5 the level is completed with its elapsed time; at stages 1 to 5
    /// an animal is added.
    /// </summary>
    private void OnEndMove(UnitResque unit, bool result)
    {
      if (!result)
      {
        UI.Reaction(Message.RequestPage, Page.Fail, unit.DistancePercent, unit.DistancePercent > 0.5f);
        StopAll();
        counts = 5;
      }
      else if (unit.CurrentIndex == 0)
      {
        if (unit.CurrentStage > 5)
        {
          if (result)
          {
            currentDataLevel.Complete(Time.time - startTime);
            UI.Reaction(Message.RequestPage, Page.Result, currentDataLevel);
          }
        }
        else if (result && unit.CurrentIndex == 0 && unit.CurrentStage > 0)
        {
          // The level supplies the animal. It goes to the front of the list, takes the old first
          // unit as NextUnit and becomes the camera target. With 5 units it gets index 5 and the
          // name "[Player] 5".
          UnitResque unitResque = currentLevel.GetAnimal();
          unitResque.StartGame();
          counts++;
          InitUnit(currentUnits.Count, unitResque);
          unitResque.NextUnit = currentUnits[0];
          currentUnits.Insert(0, unitResque);
          cameraSystem.SetTarget(unitResque.Target);
        }
      }
    }
  }
}
