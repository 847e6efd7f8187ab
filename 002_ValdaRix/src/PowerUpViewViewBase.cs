using Invert.Common.UI;
using UnityEngine;
using Invert.Common;
using Invert.StateMachine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Power-up view that dispatches state changes to OnActive, OnInActive and OnPickupable.
/// </summary>
public class PowerUpViewViewBase : PowerUpViewBase 
{
    [HideInInspector]
    [SerializeField]
    private PowerUpTimer _PowerUpTimer;

    [UFRequireInstanceMethod("PowerUpStateChanged")]
    [UFToggleGroup("PowerUpState")]
    [HideInInspector]
    public bool _BindPowerUpState = true;
    /// <summary>
    /// Lazily gets or adds a PowerUpTimer component on this game object and caches it in the
    /// serialized field.
    /// </summary>
    public virtual PowerUpTimer PowerUpTimer
    {
        get { return _PowerUpTimer ?? (_PowerUpTimer = ViewBindings.EnsureComponent<PowerUpTimer>(this.gameObject)); }
        set { _PowerUpTimer = value; }
    }

    /// <summary>
    /// This is used by uFrame to load the views on a Slot, it only apply when a display instance occurs for a specific view model instance.
    /// </summary>
    /// <returns></returns>
    public override ViewModel CreateModel()
    {
        return this.RequestViewModel(GameManager.Container.Resolve<PowerUpController>());
    }

    /// <summary>
    /// Called when state of PowerUp is changed
    /// </summary>
    /// <param name="value">State</param>
    public virtual void PowerUpStateChanged(State value)
    {
        // The checks are independent ifs, so a state that matches several types would call several
        // handlers.
        if (value is Active)
        {
           OnActive();
        }
        if (value is InActive)
        {
           OnInActive();
        }
        if (value is Pickupable)
        {
           OnPickupable();
        }

    }

    /// <summary>
    /// Called when PowerUp has Active state [OnActive]
    /// </summary>
    public virtual void OnActive()
    {
    }

    /// <summary>
    /// Called when PowerUp has InActive state [OnInActive]
    /// </summary>
    public virtual void OnInActive()
    {
    }

    /// <summary>
    /// Called when PowerUp has Pickupable state [OnPickupable]
    /// </summary>
    public virtual void OnPickupable()
    {
    }

    /// <summary>
    /// This method will be called automatically by uFrame, not only when the view is created but also when the view model is changed.
    /// </summary>
    public override void Bind()
    {
        // Be sure to call the base method first.
        base.Bind();
       if (_BindPowerUpState)
       {
               // The final true argument appears to invoke the handler immediately with the
               // current state, so the view reflects the state on bind.
               ViewBindings.BindProperty<State>(this, PowerUp._PowerUpStateProperty, PowerUpStateChanged, true);
       }        
    }
}
