/*
 * Sets the player's stun time and copies each player's kill count into the matching user's data.
 * When a player charges with a non-bottom button while able to move, it spends the consumable
 * mapped to that button. A turret consumable only executes the spawn command when the user has
 * turrets. A power-up consumable parses its id as a PowerUpTypes value, generates the power-up,
 * spawns it on the player's view and then uses it from the user's stock.
 */
using System;
using System.Linq;
using UnityEngine;
using Invert.Core;
using Invert.Core.GraphDesigner;
using Invert.Data;
using Invert.IOC;
using Invert.MVVM;
using Invert.StateMachine;
using ObservableExt;
using UniRx;


public class PlayerController : PlayerControllerBase 
{

    public PlayerController()
    {

    }

    public override void InitializePlayer(PlayerViewModel player)
    {
        player.StunTime = 0.1f;
        // TotalKills is overwritten with each new Kills value, not added to.
        player.KillsProperty.Subscribe(k => OnKillsChanged(player, k));
    }

    private void OnKillsChanged(PlayerViewModel player, int newKills)
    {
        // Player 1 always maps to the logged-in user. Other numbers must be in OtherUsers, or an
        // error is logged.
        ThisObvadorUser user = player.PlayerNumber == 1 ? ThisObvador.Instance.LoggedInUser : (ThisObvador.Instance.OtherUsers.ContainsKey(player.PlayerNumber) ? ThisObvador.Instance.OtherUsers[player.PlayerNumber] : null);
        if (user != null)
        {
            user.UserData.TotalKills = newKills;
        }
        else
        {
            Debug.LogError("No player found: " + player.PlayerNumber);
        }
    }

    public override void ChargeWeapon(TargeterViewModel targeter, JoystickButton button)
    {
        base.ChargeWeapon(targeter, button);
        if (targeter.IsTargeterAbleToMove && button != JoystickButton.Bottom)
        {
            ConsumeConsumable(targeter, button);
        }
    }

    private void ConsumeConsumable(TargeterViewModel targeter, JoystickButton button)
    {
        // A button with no slot entry does nothing.
        if (slots != null && slots.ContainsKey(button))
        {
            PlayerViewModel playerViewModel = targeter as PlayerViewModel;
            if (playerViewModel != null)
            {
                int playerNumber = playerViewModel.PlayerNumber;
                // Unlike OnKillsChanged, this checks OtherUsers first for any number and falls
                // back to the logged-in user.
                ThisObvadorUser user = ThisObvador.Instance.OtherUsers.ContainsKey(playerNumber)
                    ? ThisObvador.Instance.OtherUsers[playerNumber]
                    : ThisObvador.Instance.LoggedInUser;
                string id = slots[button].ConsumableItemID;
                if (id == "turret")
                {
                    if (user.UserData.Turrets > 0)
                    {
                        playerViewModel.SpawnTurret.Execute();
                    }
                }
                else
                {
                    if (user.UserData.PowerUps[id] > 0)
                    {
                        // Enum.Parse throws if id is not a PowerUpTypes name.
                        PowerUpTypes powerUpType = (PowerUpTypes) Enum.Parse(typeof(PowerUpTypes), id);
                        PowerUpViewModel powerUpViewModel = GameRootController.GeneratePowerUpByTypeOrRandom(powerUpType);
                        // Single throws unless exactly one PlayerView in the scene has this player
                        // number.
                        PlayerView playerView = UnityEngine.Object.FindObjectsOfType<PlayerView>().Single(p => p.Player.PlayerNumber == playerNumber);
                        powerUpViewModel.SpawnAndActivatePowerUp(playerView.ThisTransform, playerView);
                        user.UsePowerUp(id);
                    }
                }
            }
        }
    }
}
