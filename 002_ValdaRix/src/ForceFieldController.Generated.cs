using UnityEngine.Assertions;
using UFrame.MVVM;

/// <summary>
/// Time-limited ForceField power-up controller; subclasses only supply InitializeForceField.
/// </summary>
public abstract class ForceFieldControllerBase : TimeLimitedPowerUpController {
    /// <summary>
    /// Not a signal, called when the controller is initialized with a specific ForceField
    /// </summary>
    public abstract void InitializeForceField(ForceFieldViewModel forceField);

    /// <summary>
    /// Creates an empty ForceFieldViewModel, not added to the Repository but still has an Id
    /// </summary>
    public override ViewModel CreateEmpty() {
        return new ForceFieldViewModel(this);
    }

    /// <summary>
    /// Creates an empty, initialized then adds it to the Repository
    /// </summary>
    public virtual ForceFieldViewModel CreateForceField() {
        return (ForceFieldViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
      base.Initialize(viewModel);
      // The base initializes first, then the typed hook; the cast fails on any other view model
      // type.
      this.InitializeForceField((ForceFieldViewModel)viewModel);
    }
}
