/*
 * Gives each new shield power-up a capacity of 50. UsePowerUp in the power-up controller drains it
 * before deactivation.
 */
using UnityEngine;
using Invert.Core;
using Invert.Core.GraphDesigner;
using Invert.Data;
using Invert.IOC;
using Invert.MVVM;
using Invert.StateMachine;
using ObservableExt;

public class ShieldPowerUpController : ShieldPowerUpControllerBase 
{

    public ShieldPowerUpController()
    {

    }

    public override void InitializeShieldPowerUp(ShieldPowerUpViewModel shieldPowerUp)
    {
        shieldPowerUp.Capacity = 50;
    }
}
