using UnityEngine.Assertions;
using uFrame.MVVM;

/// <summary>
/// Amount-limited Shield power-up controller; subclasses only supply InitializeShield.
/// </summary>
public abstract class ShieldControllerBase : AmountLimitedPowerUpController {
    /// <summary>
    /// Not a signal, called when the controller is initialized with a specific Shield
    /// </summary>
    public abstract void InitializeShield(ShieldViewModel shield);

    /// <summary>
    /// Creates an empty ShieldViewModel, not added to the Repository but still has an Id
    /// </summary>
    public override ViewModel CreateEmpty() {
        return new ShieldViewModel(this);
    }

    /// <summary>
    /// Creates an empty, initialized then adds it to the Repository
    /// </summary>
    public virtual ShieldViewModel CreateShield() {
        return (ShieldViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
      base.Initialize(viewModel);
      // The base initializes first, then the typed hook; the cast fails on any other view model
      // type.
      this.InitializeShield((ShieldViewModel)viewModel);
    }
}
