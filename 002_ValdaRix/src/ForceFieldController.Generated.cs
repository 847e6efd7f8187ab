using UnityEngine.Assertions;
using uFrame.MVVM;

/// <summary>
/// Time-limited ForceField power-up controller; subclasses only supply InitializeForceField.
/// </summary>
public abstract class ForceFieldPowerUpControllerBase : TimeLimitedPowerUpController {
    /// <summary>
    /// Not a signal, called when the controller is initialized with a specific ForceField
    /// </summary>
    public abstract void InitializeForceFieldPowerUp(ForceFieldPowerUpViewModel forceField);

    /// <summary>
    /// Creates an empty ForceFieldPowerUpViewModel, not added to the Repository but still has an Id
    /// </summary>
    public override ViewModel CreateEmpty() {
        return new ForceFieldPowerUpViewModel(this);
    }

    /// <summary>
    /// Creates an empty, initialized then adds it to the Repository
    /// </summary>
    public virtual ForceFieldPowerUpViewModel CreateForceFieldPowerUp() {
        return (ForceFieldPowerUpViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
      base.Initialize(viewModel);
      // The base initializes first, then the typed hook; the cast fails on any other view model
      // type.
      this.InitializeForceFieldPowerUp((ForceFieldPowerUpViewModel)viewModel);
    }
}
