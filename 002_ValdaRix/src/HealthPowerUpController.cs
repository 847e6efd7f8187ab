/*
 * Restores the affected targeter's ship to full health when this power-up activates, then
 * deactivates the power-up straight away.
 */
using UnityEngine;
using Invert.Core;
using Invert.Core.GraphDesigner;
using Invert.Data;
using Invert.IOC;
using Invert.MVVM;
using Invert.StateMachine;
using ObservableExt;
using UniRx;


public class HealthPowerUpController : HealthPowerUpControllerBase 
{

    public HealthPowerUpController()
    {

    }

    public override void InitializeHealthPowerUp(HealthPowerUpViewModel healthPowerUp)
    {

    }

    public override void Activate(PowerUpViewModel powerUp, TargeterViewModel affectedTergeter)
    {
        base.Activate(powerUp, affectedTergeter);
        // Health is set to MaxHealth rather than raised by a fixed amount, so a ship at 3 of 10
        // goes to 10.
        affectedTergeter.Ship.Health = affectedTergeter.Ship.MaxHealth;
        powerUp.DeActivate.Execute();
    }
}
