/*
 * Drives the Road Rescue scene with frames, a held mouse and trigger messages, and checks level
 * building, the unit chain, fail shares, traffic spawning, camera follow and zoom, saves and the
 * references container. Scene resets the engine, saves the first completed levels as passed,
 * builds RoadRescueScene and runs a frame. Built then requests Base and runs long enough for the
 * chain to stand on its first blocks. Battle sends ToBattle, holds the mouse and steps frames
 * until a condition holds or 1500 frames pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyreLor.ROADRESQUE;
using CyreLor.UI;
using Example;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using static CyreLor.Tests.Scene;

namespace CyreLor.Tests
{
  public class RoadRescueTests
  {
    /// <summary>A reset world holding the Road Rescue scene, with the first `completed` levels saved as passed.</summary>
    static RoadRescueScene Scene(int levels = 1, int completed = 0)
    {
      EngineHost.Reset();
      // Logs stop echoing to the test output but are still kept, as the last test reads them.
      EngineHost.EchoLog = false;
      // Each completed level is saved as passed in 12.5 s under level_1 upward; zero writes an
      // empty levels map.
      var saved = Enumerable.Range(1, completed).ToDictionary(i => "level_" + i, i => new { id = "level_" + i, referenceId = "level_" + i, completed = true, duration = 12.5 });
      PlayerPrefs.SetString(DataManager.SaveKey, JsonConvert.SerializeObject(new { levels = saved }));
      var scene = new RoadRescueScene(levels);
      // One frame lets the scene's statics wake and load the save.
      EngineHost.Frame();
      return scene;
    }

    /// <summary>Requests the Base page and runs (by default until the chain stands on its first blocks).</summary>
    static RoadRescueScene Built(int levels = 1, int completed = 0, float seconds = 1)
    {
      var scene = Scene(levels, completed);
      Request(Page.Base);
      EngineHost.Run(seconds);
      return scene;
    }

    static void Battle(RoadRescueScene scene, Func<bool> until)
    {
      Say(Message.ToBattle);
      EngineHost.HoldMouse();
      // The 1500-frame cap ends a run whose condition never holds, so the test fails on its
      // assertions instead of looping forever.
      for (int i = 0; i < 1500 && !until(); i++) EngineHost.Frame();
    }

    /// <summary>
    /// A bare tagged collider, passed to OnTriggerEnter as a crash (Collider) or as the lane's end
    /// (EndPoint).
    /// </summary>
    static Collider Tagged(string tag)
    {
      var collider = new GameObject(tag).AddComponent<Collider>();
      collider.tag = tag;
      return collider;
    }

    /// <summary>
    /// The spawned list of the single team-1 spawner, the traffic lane.
    /// </summary>
    static List<UnitResque> Traffic(RoadRescueScene scene) =>
      EngineHost.GetField<List<UnitResque>>(scene.Level.GetComponentsInChildren<SpawnResque>().Single(s => s.Team == 1), "spawned");

    [Fact]
    public void RunGoesFromBaseThroughEveryStageToResultAndTheNextBaseBuildsTheNextLevel()
    {
      var scene = Built(levels: 2);
      var stages = EngineHost.GetField<List<Dictionary<string, List<GameObject>>>>(scene.Level, "instantiated");
      // Six stages, each with one road and 5 to 10 neutrals, one more neutral per stage.
      Assert.Equal(new[] { 5, 6, 7, 8, 9, 10 }, stages.Select(s => s["neutral"].Count));
      Assert.All(stages, s => Assert.Single(s["road"]));
      var units = scene.Units;
      Assert.Equal(5, units.Count);
      // The five units chain front to back through NextUnit, and the last has none. Unit i stands
      // on block 4 - i of stage 0, so the front unit is on the furthest block.
      for (int i = 0; i < 5; i++)
      {
        Assert.Equal(i < 4 ? units[i + 1] : null, units[i].NextUnit);
        Assert.Equal(scene.Level.GetBlock(0, 4 - i).position, units[i].transform.position);
      }
      Assert.Same(units[0].Target, EngineHost.GetField<Transform>(scene.CameraRig, "target"));

      var stagesSeen = new List<(int stage, int chain)>();
      // Records each new stage of the back unit together with the chain length at that moment,
      // until the page reaches Result.
      Battle(scene, () =>
      {
        var back = scene.Units.Last();
        if (stagesSeen.Count == 0 || stagesSeen[^1].stage != back.CurrentStage) stagesSeen.Add((back.CurrentStage, scene.Units.Count));
        return scene.Page == Page.Result;
      });
      Assert.Equal(new[] { Page.Base, Page.GameMode, Page.Result }, scene.Log.Pages.Select(p => p.Get<Page>(0)));
      Assert.Equal("level_1", scene.Log.Pages[^1].Get<DataLevel>(0).Id);
      // An animal joins the front as the chain starts each stage from 1 to 5.
      Assert.Equal(new[] { (0, 5), (1, 5), (2, 6), (3, 7), (4, 8), (5, 9), (6, 10) }, stagesSeen);
      Assert.Equal(10, scene.Units.Count);
      Assert.Equal(scene.Units[1], scene.Units[0].NextUnit);
      Assert.Same(scene.Level.GetLastBlock(5), EngineHost.GetField<Transform>(scene.CameraRig, "target")); // the last animal's place
      var levels = ReferenceType.Scenes.GetDatas<DataLevels>();
      // Passing the level saves it as completed with a positive duration.
      Assert.True(levels.PreviousLevel.Completed && levels.PreviousLevel.Duration > 0);

      var first = scene.Level;
      // A Base request after the result moves on to level 2, destroys the first level and builds
      // another, keeping the ten-unit chain.
      Request(Page.Base);
      EngineHost.Run(1);
      Assert.Equal((2, 10), (levels.Current, scene.Units.Count));
      Assert.True(first == null && scene.Level != null);
      Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void CrashFailsTheRunWithItsShareStopsInputAndTheRetryChainIsFiveAgain()
    {
      var scene = Built();
      var level = scene.Level;
      // Runs until one animal has joined, making a chain of six.
      Battle(scene, () => scene.Units.Count == 6);
      var units = scene.Units.ToList();
      // Sends a Collider trigger to the unit, then reads the last page request for Fail, the
      // revive flag and the share of the road.
      void Crash(UnitResque unit, float min, float max, bool revive)
      {
        unit.gameObject.SendMessage("OnTriggerEnter", Tagged("Collider"));
        var fail = scene.Log.Pages[^1];
        Assert.Equal((Page.Fail, revive), (fail.Get<Page>(0), fail.Get<bool>(0)));
        Assert.InRange(fail.Get<float>(0), min, max); // the share of the road behind the unit
      }
      Crash(units[3], 0.05f, 0.5f, false); // near the start
      // After a crash every unit's input is off, and a further second leaves every stage and index
      // unchanged.
      Assert.All(units, u => Assert.False(u.InputOn));
      var steps = units.Select(u => (u.CurrentStage, u.CurrentIndex)).ToList();
      EngineHost.Run(1);
      Assert.Equal(steps, units.Select(u => (u.CurrentStage, u.CurrentIndex)));

      // Returning to Base destroys the old units and builds a fresh five-unit chain.
      Request(Page.Base);
      EngineHost.Run(1);
      Assert.Equal(5, scene.Units.Count);
      Assert.All(units, u => Assert.True(u == null));
      Assert.Same(level, scene.Level); // a retry of the same level keeps its road
      Battle(scene, () => scene.Units.Count == 9);
      Crash(scene.Units[0], 0.5f, 1, true); // past half
      Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TrafficSpawnsItsCyclesRespawnsWhenTheLaneEmptiesAndResets()
    {
      var scene = Built(seconds: 0.3f); // 2 units per cycle, 0.5 s apart, 2 cycles 1 s apart
      var spawned = Traffic(scene);
      // Running 0, 0.5, 1, 0.5, 0.5 and 3 s in turn, the count goes to 1 and then 2 in the first
      // cycle, holds through the 1 s gap, rises to 3 and 4 in the second, and then holds.
      var counts = new[] { 0, 0.5f, 1, 0.5f, 0.5f, 3 }.Select(t => { EngineHost.Run(t); return spawned.Count; }).ToList();
      Assert.Equal(new[] { 1, 2, 2, 3, 4, 4 }, counts);
      var car = spawned[0].transform;
      var x = car.position.x;
      EngineHost.Frame();
      // A car moves along +x each frame and carries the car model under its model child.
      Assert.True(car.position.x > x && car.Find("model").GetChild(0).name == "car(Clone)");

      // The list shrinks as each unit ends, so a copy is iterated.
      void EndAll() { foreach (var unit in spawned.ToList()) unit.gameObject.SendMessage("OnTriggerEnter", Tagged("EndPoint")); }
      EndAll();
      Assert.Empty(spawned);
      // An emptied lane spawns again within 0.2 s.
      EngineHost.Run(0.2f);
      Assert.Single(spawned);
      EngineHost.Run(2.5f); // this run's last unit is out, its trailing waits go on
      EndAll();
      EngineHost.Run(1.7f);
      Assert.Single(spawned); // the next run starts when this one ends

      // A Base request keeps the same list object, destroys the old units and starts spawning
      // again.
      var before = spawned.ToList();
      Request(Page.Base);
      EngineHost.Run(0.2f);
      Assert.Same(spawned, Traffic(scene));
      Assert.True(before[0] == null);
      Assert.Single(spawned);
      Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TrafficCrashStopsItsSpawner()
    {
      var spawned = Traffic(Built(seconds: 0.3f));
      // A traffic unit hitting a Collider stops its spawner, so five more seconds add no unit and
      // the car cannot move.
      spawned[0].gameObject.SendMessage("OnTriggerEnter", Tagged("Collider"));
      EngineHost.Run(5);
      Assert.Single(spawned);
      Assert.False(spawned[0].CanMove);
    }

    [Fact]
    public void CameraFollowsAheadOfItsTargetAndZooms()
    {
      var scene = Built();
      var rig = scene.CameraRig;
      var inner = rig.Camera.transform;
      EngineHost.Run(2);
      // Once settled, the rig sits 3 units ahead of the front unit's target along forward.
      Assert.True(Vector3.Distance(scene.Units[0].Target.position + Vector3.forward * 3, rig.transform.position) < 0.01f);

      // Zooming in moves the inner camera's local z to -5 after 1.5 s and to -10 by 3.5 s. Zooming
      // out returns it the same way to 0, and StartZoom puts it at -10 at once, without a frame.
      rig.SetZoom(true);
      EngineHost.Run(1.5f);
      Assert.Equal(-5, inner.localPosition.z, 0.2f);
      EngineHost.Run(2);
      Assert.Equal(-10, inner.localPosition.z, 0.2f);
      rig.SetZoom(false);
      EngineHost.Run(1.5f);
      Assert.Equal(-5, inner.localPosition.z, 0.2f);
      EngineHost.Run(2);
      Assert.Equal(0, inner.localPosition.z, 0.2f);
      rig.StartZoom();
      Assert.Equal(-10, inner.localPosition.z);
    }

    [Fact]
    public void ProfileKeepsLevelsAndContainerServesItsCollections()
    {
      // With two levels and the first saved as complete, the current level is 2 and the previous
      // one keeps its saved 12.5 s.
      Scene(levels: 2, completed: 1);
      var levels = ReferenceType.Scenes.GetDatas<DataLevels>();
      Assert.Equal(2, levels.Current);
      Assert.Equal(12.5f, levels.PreviousLevel.Duration);
      Assert.Equal("level_2", levels.CurrentLevel.Reference.Id);

      // Pausing writes the save, which keeps level_1 completed and adds level_2 as not completed.
      EngineHost.Pause(true);
      var saved = JObject.Parse(PlayerPrefs.GetString(DataManager.SaveKey))["levels"];
      Assert.True((bool)saved["level_1"]["completed"]);
      Assert.False((bool)saved["level_2"]["completed"]);

      // The container serves Scenes from levels, FarmRescue from farm, Actions from
      // advertisements, and Resources from its collections entry of that type.
      var container = ScriptableObject.CreateInstance<ReferencesContainerRoadResque>();
      var (scenes, farm, actions) = (new ReferenceLevels(), new ReferenceFarmResque(), new ReferenceActionsADS());
      var resources = new ReferenceCollection { Type = ReferenceType.Resources };
      Set(container, "levels", scenes, "farm", farm, "advertisements", actions, "collections", new List<ReferenceCollection> { resources });
      Assert.Same(scenes, container.GetRefs<ReferenceCollection>(ReferenceType.Scenes));
      Assert.Same(farm, container.GetRefs<ReferenceCollection>(ReferenceType.FarmRescue));
      Assert.Same(actions, container.GetRefs<ReferenceCollection>(ReferenceType.Actions));
      Assert.Same(resources, container.GetRefs<ReferenceCollection>(ReferenceType.Resources));
    }

    /// <summary>
    /// ToHangar shows an interstitial only with ten levels completed and the no-ads flag false.
    /// </summary>
    [Theory]
    [InlineData(10, false, 1)]
    [InlineData(9, false, 0)]
    [InlineData(10, true, 0)]
    public void ToHangarShowsAnInterstitialPastLevelTen(int completed, bool noAds, int shown)
    {
      Built(levels: 12, completed: completed);
      var watched = Ads("Interstitial");
      Say(Message.ToHangar, noAds);
      Assert.Equal(Enumerable.Repeat("Interstitial", shown), watched);
    }

    [Fact]
    public void ToBattleWaitsForTheChainAndNoLevelsLeftBuildsNothing()
    {
      // ToBattle sent right after Base, and again after one frame, leaves the page at Base. After
      // a second frame it opens GameMode.
      var scene = Scene();
      Request(Page.Base);
      Say(Message.ToBattle);
      EngineHost.Frame();
      Say(Message.ToBattle);
      Assert.Equal(Page.Base, scene.Page);
      EngineHost.Frame();
      Say(Message.ToBattle);
      Assert.Equal(Page.GameMode, scene.Page);

      // With the only level already completed, Base builds no level and logs the
      // all-levels-complete error.
      scene = Scene(levels: 1, completed: 1);
      Request(Page.Base);
      EngineHost.Run(1);
      Assert.Null(scene.Level);
      Assert.Contains("Error: All levels complete!", EngineHost.Logs);
    }
  }
}
