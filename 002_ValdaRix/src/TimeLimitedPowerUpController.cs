using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

/// <summary>
/// Base for power-ups that spend capacity every fixed update while active.
/// </summary>
public abstract class TimeLimitedPowerUpController : TimeLimitedPowerUpControllerBase {

    /// <summary>Each active power-up's drain, so a second activation neither leaks nor ends another's.</summary>
    private readonly Dictionary<PowerUpViewModel, IDisposable> onUpdate = new Dictionary<PowerUpViewModel, IDisposable>();

    public override void InitializePowerUp(PowerUpViewModel powerUp)
    {
        base.InitializePowerUp(powerUp);
        // Every time-limited power-up starts with a capacity of 10.
        powerUp.Capacity = 10;
    }
    public override void InitializeTimeLimitedPowerUp(TimeLimitedPowerUpViewModel timeLimitedPowerUp)
    {
        //This code will execute only once when the view model was constructed and will never run again
    }
    public override void Activate(PowerUpViewModel powerUp, TargeterViewModel affectedTargeter)
    {
        base.Activate(powerUp, affectedTargeter);

        // Each physics step uses up the fixed delta time, so at a 0.02 second step a capacity of
        // 10 lasts 500 steps. An activation again before DeActivate replaces its own drain.
        IDisposable previous;
        if (onUpdate.TryGetValue(powerUp, out previous))
            previous.Dispose();
        onUpdate[powerUp] = Observable.EveryFixedUpdate().Subscribe(u => powerUp.UsePowerUp.Execute(Time.fixedDeltaTime));
    }

    public override void DeActivate(PowerUpViewModel powerUp)
    {
        base.DeActivate(powerUp);

        // None when deactivated without a prior activation.
        IDisposable drain;
        if (onUpdate.TryGetValue(powerUp, out drain))
        {
            drain.Dispose();
            onUpdate.Remove(powerUp);
        }
	}
}
