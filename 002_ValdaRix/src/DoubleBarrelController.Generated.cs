using UnityEngine.Assertions;
using uFrame.MVVM;

/// <summary>
/// Time-limited DoubleBarrel power-up controller; subclasses only supply InitializeDoubleBarrel.
/// </summary>
public abstract class DoubleBarrelPowerUpControllerBase : TimeLimitedPowerUpController {
    /// <summary>
    /// Not a signal, called when the controller is initialized with a specific DoubleBarrel
    /// </summary>
    public abstract void InitializeDoubleBarrelPowerUp(DoubleBarrelPowerUpViewModel doubleBarrel);

    /// <summary>
    /// Creates an empty DoubleBarrelPowerUpViewModel, not added to the Repository but still has an Id
    /// </summary>
    public override ViewModel CreateEmpty() {
        return new DoubleBarrelPowerUpViewModel(this);
    }

    /// <summary>
    /// Creates an empty, initialized then adds it to the Repository
    /// </summary>
    public virtual DoubleBarrelPowerUpViewModel CreateDoubleBarrelPowerUp() {
        return (DoubleBarrelPowerUpViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
      base.Initialize(viewModel);
      // The base initializes first, then the typed hook; the cast fails on any other view model
      // type.
      this.InitializeDoubleBarrelPowerUp((DoubleBarrelPowerUpViewModel)viewModel);
    }
}
