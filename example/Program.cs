// The start: the engine's part and no more. Builds the Road Rescue scene in code, runs frames,
// requests the Base page, sends ToBattle, holds the mouse button and prints each page requested and
// how far the chain got.
using System;
using System.Globalization;
using System.Linq;
using CyreLor;
using CyreLor.UI;
using UnityEngine;

namespace Example
{
  static class Program
  {
    static void Main()
    {
      EngineHost.Reset();
      EngineHost.EchoLog = false;
      var scene = new RoadRescueScene();
      scene.Log.OnPage = parameters => Console.WriteLine("page " + string.Join(" ", parameters.Select(p => p is Data d ? d.Id : p)));
      EngineHost.Frame();

      StaticType.UI.Reaction(Message.RequestPage, Page.Base);
      EngineHost.Run(1);
      Console.WriteLine("chain of " + scene.Units.Count + " at stage 0");
      StaticType.UI.Reaction(Message.ToBattle);
      EngineHost.HoldMouse();
      var seen = (stage: 0, chain: scene.Units.Count);
      for (int frame = 0; frame < 3000 && scene.Page == Page.GameMode; frame++)
      {
        EngineHost.Frame();
        var now = (stage: scene.Units.Last().CurrentStage, chain: scene.Units.Count);
        if (now == seen) continue;
        seen = now;
        Console.WriteLine("chain of " + now.chain + " at stage " + now.stage + ", time " + Time.time.ToString("0.0", CultureInfo.InvariantCulture));
      }
      EngineHost.ReleaseMouse();
      Console.WriteLine(EngineHost.Errors.Count + " script errors");
    }
  }
}
