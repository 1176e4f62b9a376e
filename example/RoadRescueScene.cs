// The engine's part for Road Rescue: builds in code what its scene and prefabs would hold. The
// tests build the same scene (tests/CyreLor.Tests.csproj links this file).
using System;
using System.Collections.Generic;
using CyreLor;
using CyreLor.ROADRESQUE;
using CyreLor.UI;
using UnityEngine;

namespace Example
{
  /// <summary>Every page the UI static sets, with the parameters it was requested with.</summary>
  public class PageLog : ISubscriber
  {
    public readonly List<object[]> Pages = new List<object[]>();
    public Action<object[]> OnPage;
    public string Description { get; set; } = "page log";

    public void Reaction(Message message, params object[] parameters)
    {
      if (message != Message.SetPage) return;
      Pages.Add(parameters);
      OnPage?.Invoke(parameters);
    }
  }

  /// <summary>
  /// The scene: UI and data statics (ProfileRoadResque, a ReferencesContainerRoadResque with the
  /// levels), the level prefab (6 stages of neutral pieces and a road, a player spawn and a traffic
  /// spawn crossing the road), the unit prefab, animal and car models, and the game controller with
  /// its camera rig.
  /// </summary>
  public class RoadRescueScene
  {
    public const string LevelPrefab = "Prefabs/Levels/road", UnitPrefab = "Prefabs/Units/units.logic";
    /// <summary>Length of a neutral piece (its target point is in the middle) and of a road piece.</summary>
    public const float Neutral = 2, Road = 10;

    public readonly PageLog Log = new PageLog();
    public GameControllerResque Controller;
    public CameraSystemResque CameraRig;

    /// <summary>The chain, front first, as the controller keeps it.</summary>
    public List<UnitResque> Units => EngineHost.GetField<List<UnitResque>>(Controller, "currentUnits");
    public LevelResque Level => EngineHost.GetField<LevelResque>(Controller, "currentLevel");
    public Page Page => StaticType.UI.Instance<IUI>().CurrentPage;

    /// <summary>Builds the scene in a world just reset, with that many levels (all on one prefab).</summary>
    public RoadRescueScene(int levels = 1)
    {
      new GameObject("UI").AddComponent<UIManager>();
      StaticType.UI.AddSubscriber(Log);

      var refs = new ReferenceLevels();
      for (int i = 1; i <= levels; i++)
        refs.Items.Add(new ReferenceLevel { Id = "level_" + i, Prefab = LevelPrefab, Reward = new ReferenceRewardUniversal { ResourceId = "coins", Amount = 100 } });
      var container = ScriptableObject.CreateInstance<ReferencesContainerRoadResque>();
      EngineHost.SetField(container, "levels", refs);
      EngineHost.SetField(container, "farm", new ReferenceFarmResque());
      EngineHost.SetField(container, "advertisements", new ReferenceActionsADS());
      var data = Inactive("Data").AddComponent<DataManager>();
      EngineHost.SetField(data, "profileClass", nameof(ProfileRoadResque));
      EngineHost.SetField(data, "references", container);
      data.gameObject.SetActive(true);

      var animals = new List<GameObject> { Model("dog"), Model("cat") };
      var unit = EngineHost.NewPrefab("units.logic");
      var unitLogic = unit.AddComponent<UnitResque>();
      EngineHost.SetField(unitLogic, "rigidbody", unit.AddComponent<Rigidbody>());
      EngineHost.SetField(unitLogic, "modelParent", Child(unit.transform, "model", Vector3.zero));
      EngineHost.Register(UnitPrefab, unit);

      var level = EngineHost.NewPrefab("road").AddComponent<LevelResque>();
      EngineHost.SetField(level, "root", Child(level.transform, "root", Vector3.zero));
      EngineHost.SetField(level, "blocksCount", 6);
      EngineHost.SetField(level, "blocks", new[] { Block(0, Piece("road", Road, false)), Block(1, Piece("neutral", Neutral, true)) });
      var player = Child(level.transform, "player_spawn", Vector3.zero).gameObject.AddComponent<SpawnResque>();
      EngineHost.SetField(player, "randomModels", new GameObject[0]);
      var traffic = Child(level.transform, "traffic", new Vector3(-20, 0, 30)).gameObject.AddComponent<SpawnResque>();
      traffic.transform.rotation = Quaternion.Euler(0, 90, 0);
      EngineHost.SetField(traffic, "team", 1);
      EngineHost.SetField(traffic, "randomModels", new[] { Model("car") });
      EngineHost.SetField(traffic, "count", 2);
      EngineHost.SetField(traffic, "cycles", 2);
      EngineHost.SetField(traffic, "spawnDelay", new Clamper(0.5f, 0.5f, 0.5f));
      EngineHost.SetField(traffic, "cycleDelay", new Clamper(1, 1, 1));
      EngineHost.Register(LevelPrefab, level.gameObject);

      var game = Inactive("game");
      Controller = game.AddComponent<GameControllerResque>();
      EngineHost.SetField(Controller, "interstialAdsHelper", game.AddComponent<InterstialAdsHelper>());
      EngineHost.SetField(Controller, "levelMaterial", new Material());
      EngineHost.SetField(Controller, "levelTextures", new List<Texture> { new Texture2D(), new Texture2D() });
      EngineHost.SetField(Controller, "levelColors", new List<Color> { Color.white, Color.black });
      EngineHost.SetField(Controller, "animals", animals);
      var rig = Child(game.transform, "camera_rig", Vector3.zero);
      CameraRig = rig.gameObject.AddComponent<CameraSystemResque>();
      EngineHost.SetField(CameraRig, "camera", Child(rig, "camera", Vector3.zero).gameObject.AddComponent<Camera>());
      game.SetActive(true);
    }

    static GameObject Inactive(string name)
    {
      var g = new GameObject(name);
      g.SetActive(false);
      return g;
    }

    static Transform Child(Transform parent, string name, Vector3 localPosition)
    {
      var child = new GameObject(name).transform;
      child.SetParent(parent, false);
      child.localPosition = localPosition;
      return child;
    }

    /// <summary>A model prefab with an animator.</summary>
    static GameObject Model(string name)
    {
      var model = EngineHost.NewPrefab(name);
      Child(model.transform, "body", Vector3.zero).gameObject.AddComponent<Animator>();
      return model;
    }

    /// <summary>A piece along +Z: end_point at its far end, target_point in its middle (neutral only).</summary>
    static GameObject Piece(string name, float length, bool target)
    {
      var piece = EngineHost.NewPrefab(name);
      Child(piece.transform, "end_point", new Vector3(0, 0, length));
      if (target) Child(piece.transform, "target_point", new Vector3(0, 0, length / 2));
      return piece;
    }

    static LevelGeneratorBlock Block(int size, GameObject item)
    {
      var block = new LevelGeneratorBlock();
      EngineHost.SetField(block, "size", size);
      EngineHost.SetField(block, "items", new[] { item });
      return block;
    }
  }
}
