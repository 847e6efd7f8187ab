using UnityEngine.Assertions;
using uFrame.MVVM;

/// <summary>
/// Time-limited CoolDowner power-up controller; subclasses only supply InitializeCoolDowner.
/// </summary>
public abstract class CoolDownerPowerUpControllerBase : TimeLimitedPowerUpController {
    /// <summary>
    /// Not a signal, called when the controller is initialized with a specific CoolDowner
    /// </summary>
    public abstract void InitializeCoolDownerPowerUp(CoolDownerPowerUpViewModel coolDowner);

    /// <summary>
    /// Creates an empty CoolDownerPowerUpViewModel, not added to the Repository but still has an Id
    /// </summary>
    public override ViewModel CreateEmpty() {
        return new CoolDownerPowerUpViewModel(this);
    }

    /// <summary>
    /// Creates an empty, initialized then adds it to the Repository
    /// </summary>
    public virtual CoolDownerPowerUpViewModel CreateCoolDownerPowerUp() {
        return (CoolDownerPowerUpViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
      base.Initialize(viewModel);
      // The base initializes first, then the typed hook; the cast fails on any other view model
      // type.
      this.InitializeCoolDownerPowerUp((CoolDownerPowerUpViewModel)viewModel);
    }
}
