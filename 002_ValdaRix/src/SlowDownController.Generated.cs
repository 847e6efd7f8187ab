using UnityEngine.Assertions;
using uFrame.MVVM;

/// <summary>
/// Time-limited SlowDown power-up controller; subclasses only supply InitializeSlowDown.
/// </summary>
public abstract class SlowDownControllerBase : TimeLimitedPowerUpController {
    /// <summary>
    /// Not a signal, called when the controller is initialized with a specific SlowDown
    /// </summary>
    public abstract void InitializeSlowDown(SlowDownViewModel slowDown);

    /// <summary>
    /// Creates an empty SlowDownViewModel, not added to the Repository but still has an Id
    /// </summary>
    public override ViewModel CreateEmpty() {
        return new SlowDownViewModel(this);
    }

    /// <summary>
    /// Creates an empty, initialized then adds it to the Repository
    /// </summary>
    public virtual SlowDownViewModel CreateSlowDown() {
        return (SlowDownViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
      base.Initialize(viewModel);
      // The base initializes first, then the typed hook; the cast fails on any other view model
      // type.
      this.InitializeSlowDown((SlowDownViewModel)viewModel);
    }
}
