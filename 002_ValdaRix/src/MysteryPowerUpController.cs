/*
 * When activated, a mystery power-up draws a random power-up of another kind, stores it on itself,
 * and deactivates. It does not call the base activation, so it is never added to the targeter's
 * active list here.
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


public class MysteryPowerUpController : MysteryPowerUpControllerBase 
{

    public MysteryPowerUpController()
    {

    }

    public override void InitializeMysteryPowerUp(MysteryPowerUpViewModel mysteryPowerUp)
    {
    }

    public override void Activate(PowerUpViewModel powerUp, TargeterViewModel affectedTergeter)
    {
        MysteryPowerUpViewModel mysteryPowerUpViewModel = powerUp as MysteryPowerUpViewModel;
        if (mysteryPowerUpViewModel != null)
        {
            PowerUpViewModel randomPowerUp;
            //make sure we get a new one and not another mystery power up.
            do
            {
                // Each pass calls the generator again, and a rejected mystery result is dropped
                // unused.
                randomPowerUp = GameRootController.GeneratePowerUpByTypeOrRandom();
            }
            while (randomPowerUp is MysteryPowerUpViewModel);

            mysteryPowerUpViewModel.RandomPowerUp = randomPowerUp;
        }
        else
        {
            Debug.LogWarning("Can't cast to MysteryPowerUpViewModel");
        }
        // Runs in both branches, so the power-up is deactivated even when the cast fails.
        powerUp.DeActivate.Execute();
    }
}
