/*
 * Holds the shared power-up lifecycle. Activation records the targeter and adds the power-up to
 * its active list. Using it drains Capacity and deactivates it at zero or below. Deactivation
 * resets the targeter and removes every active power-up of the same runtime type, but only if this
 * was the only one of that type or all of them are InActive.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Invert.Core;
using Invert.Core.GraphDesigner;
using Invert.Data;
using Invert.IOC;
using Invert.MVVM;
using Invert.StateMachine;
using ObservableExt;


public class PowerUpController : PowerUpControllerBase 
{

    public PowerUpController()
    {

    }

    public override void InitializePowerUp(PowerUpViewModel powerUp)
    {
        powerUp.Capacity = 7;
    }

    public override void Activate(PowerUpViewModel powerUp, TargeterViewModel affectedTargeter)
    {
        powerUp.AffectedTargeter = affectedTargeter;
        affectedTargeter.ActivePowerUps.Add(powerUp);
    }
    
    public override void DeActivate(PowerUpViewModel powerUp)
    {
        base.DeActivate(powerUp);
        if (powerUp.AffectedTargeter != null)
        {
            Type powerUpType = powerUp.GetType();
            // Types must match exactly, so two subclasses of one power-up are grouped separately.
            List<PowerUpViewModel> allPowerUpsOfType = powerUp.AffectedTargeter.ActivePowerUps.Where(p => p.GetType() == powerUpType).ToList();

            // Example: with two shields listed, one deactivating while the other is not InActive
            // leaves both listed and the targeter unreset.
            if (allPowerUpsOfType.Count == 1 || allPowerUpsOfType.All(p => p.PowerUpState is InActive))
            {
                ResetAffectedTargeter(powerUp);
                //power up expired, remove from affected targeter list of active power ups
                foreach (var activePowerUp in allPowerUpsOfType)
                {
                    powerUp.AffectedTargeter.ActivePowerUps.Remove(activePowerUp);
                }
            }
        }
    }

    /// <summary>
    /// Hook for subclasses to undo their effect. It is empty here and runs before the entries are
    /// removed.
    /// </summary>
    protected virtual void ResetAffectedTargeter(PowerUpViewModel powerUp)
    {
    }

    public override void UsePowerUp(PowerUpViewModel powerUp, float amountToUse)
    {
        powerUp.Capacity -= amountToUse;
        // Example: capacity 7 used by 3 and then 5 reaches -1, which triggers deactivation.
        if (powerUp.Capacity <= 0)
        {
            powerUp.DeActivate.Execute();
        }
    }
}
