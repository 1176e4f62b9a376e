using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor.FARM
{
  /// <summary>One step of a tutorial: its text key is its id; Count is the amount the step asks for.</summary>
  [Serializable]
  public class ReferenceTutorialStep : Reference
  {
    [field: SerializeField] public double Count { get; set; }
  }

  [Serializable]
  public class ReferenceTutorial : Reference
  {
    [field: SerializeField] public List<ReferenceTutorialStep> Steps { get; set; } = new List<ReferenceTutorialStep>();
  }

  /// <summary>A tutorial's progress: the number of the current step, from 0; past the last step there is none.</summary>
  public class DataTutorial : Data
  {
    public long Step { get; private set; }

    public new ReferenceTutorial Reference => (ReferenceTutorial)base.Reference;

    public ReferenceTutorialStep CurrentStep => StepAt(Step);
    public ReferenceTutorialStep NextStep => StepAt(Step + 1);
    public ReferenceTutorialStep PreviousStep => StepAt(Step - 1);

    public DataTutorial(string id, IReference reference) : base(id, reference) { }
    public DataTutorial(Dictionary<string, object> data) : base(data) { }

    private ReferenceTutorialStep StepAt(long step) => step >= 0 && step < Reference.Steps.Count ? Reference.Steps[(int)step] : null;

    /// <summary>Completes the step when it is the current one; the next becomes current.</summary>
    public void Complete(long step)
    {
      if (step != Step) return;
      Step++;
      Send();
    }

    public override void Deserealize(Dictionary<string, object> data)
    {
      base.Deserealize(data);
      Step = data.Extract<long>("step");
    }

    public override Dictionary<string, object> Serialize()
    {
      var data = base.Serialize();
      data["step"] = Step;
      return data;
    }
  }

  public class DataTutorials : DataCollection<DataTutorial>
  {
    protected override ReferenceType ReferenceType => ReferenceType.Tutorials;
  }
}
