using UnityEngine.Assertions;
using uFrame.MVVM;

/// <summary>
/// Time-limited SpeedUp power-up controller; subclasses only supply InitializeSpeedUp.
/// </summary>
public abstract class SpeedUpControllerBase : TimeLimitedPowerUpController {
    /// <summary>
    /// Not a signal, called when the controller is initialized with a specific SpeedUp
    /// </summary>
    public abstract void InitializeSpeedUp(SpeedUpViewModel speedUp);

    /// <summary>
    /// Creates an empty SpeedUpViewModel, not added to the Repository but still has an Id
    /// </summary>
    public override ViewModel CreateEmpty() {
        return new SpeedUpViewModel(this);
    }

    /// <summary>
    /// Creates an empty, initialized then adds it to the Repository
    /// </summary>
    public virtual SpeedUpViewModel CreateSpeedUp() {
        return (SpeedUpViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
      base.Initialize(viewModel);
      // The base initializes first, then the typed hook; the cast fails on any other view model
      // type.
      this.InitializeSpeedUp((SpeedUpViewModel)viewModel);
    }
}
