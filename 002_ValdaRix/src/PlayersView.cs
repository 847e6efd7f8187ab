/*
 * Builds the multiplayer ship roster in the menu when more than one joystick is connected. Once
 * game data is available, it fills one customizable ship entry per player in a horizontal
 * container. Player 1 is the logged-in user. Other players come from OtherUsers, or are created as
 * a JSON copy of the logged-in user and then stored there. View models and views are cached by
 * player number, so a later enable refreshes their data instead of creating them again. Selecting
 * an entry runs CustomizePlayerShip with that player's number.
 */
using System.Collections.Generic;
using Invert.uFrame;
using Invert.uFrame.MVVM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PlayersView : PlayersViewViewBase
{
    public HorizontalLayoutGroup PlayerShipContainer;

    private Dictionary<int, PlayerShipView> playerShipViews;
    private Dictionary<int, CustomizableShipViewModel> playerShipViewModels;
    private string loggedInUserString;

    public PlayersView()
    {

    }

    private Dictionary<int, PlayerShipView> PlayerShipViews
    {
        get { return playerShipViews ?? (playerShipViews = new Dictionary<int, PlayerShipView>()); }
    }

    private Dictionary<int, CustomizableShipViewModel> PlayerShipViewModels
    {
        get { return playerShipViewModels ?? (playerShipViewModels = new Dictionary<int, CustomizableShipViewModel>()); }
    }


    private string LoggedInUserString
    {
        // Serialized once per enable and cleared in OnDisable, so new players copy the logged-in
        // user's current state.
        get { return loggedInUserString ?? (loggedInUserString = JsonConvert.SerializeObject(ThisObvador.Instance.LoggedInUser)); }
    }

    public override void OnEnable()
    {
        base.OnEnable();
        if (isActiveAndEnabled && JoystickManager.NumberOfJoysticks > 1)
        {
            // Ship loading waits until game data has arrived.
            ThisObvador.Instance.DoWhenGotGameData(this, _ =>
            {
                LoadPlayerShips();
            }, true);
        }
    }

    public override void OnDisable()
    {
        base.OnDisable();
        loggedInUserString = null;
    }

    private void LoadPlayerShips()
    {
        // Runs from 1 to NumberOfJoysticks inclusive; with 3 joysticks that gives players 1, 2 and
        // 3.
        for (var i = 1; i < JoystickManager.NumberOfJoysticks + 1; i++)
        {
            var user = LoadOrCreatePlayerUser(i);
            CustomizableShipViewModel viewModel;
            if (PlayerShipViewModels.ContainsKey(i))
            {
                viewModel = PlayerShipViewModels[i];
            }
            else
            {
                viewModel = new CustomizableShipController().CreateCustomizableShip();
                PlayerShipViewModels.Add(i, viewModel);
            }
            // The ship definition is looked up by the name of the user's equipped ship.
            var ship = ThisObvador.Instance.GetShipByName(user.UserData.EquippedItems.ShipName, true);
            if (Application.isEditor)
            {
                // In the editor the stored player name is overwritten with a numbered default.
                user.UserData.PlayerName = "Player " + i;
            }
            viewModel.ItemId = user.UserData.EquippedItems.ShipName;
            viewModel.ItemName = user.UserData.PlayerName ?? "Player " + i;
            // The Price field is filled with the ship's display name.
            viewModel.Price = ship.DisplayName;
            viewModel.Ship = ship.CreateShipViewModel();
            viewModel.IsUsePrefabForVisual = true;
            // A view is created only the first time a player number appears. Later loads only
            // update the cached view model.
            if (!PlayerShipViews.ContainsKey(i))
            {
                PlayerShipViews.Add(i, PlayerShipContainer.transform.InstantiateViewOrGetFromPool("PlayerShipView", viewModel) as PlayerShipView);
                var playerView = PlayerShipViews[i];
                playerView.PlayerNumber = i;
                // A per-iteration copy, so each Select handler captures its own player number and
                // not the shared loop variable.
                var playerNumber = i;
                playerView.BindCommandExecuted(viewModel.Select, () => { ExecuteCommand(MainMenuRoot.CustomizePlayerShip, playerNumber); });
            }

            if (MainMenuRoot != null) MainMenuRoot.IsBetweenStages = false;
        }
    }

    private ThisObvadorUser LoadOrCreatePlayerUser(int playerNumber)
    {
        // A new player starts as a deserialized copy of the logged-in user, including its equipped
        // ship and name.
        var playerUser =
            (playerNumber == 1) ? ThisObvador.Instance.LoggedInUser :
                !ThisObvador.Instance.OtherUsers.ContainsKey(playerNumber) ?
                    JsonConvert.DeserializeObject<ThisObvadorUser>(LoggedInUserString, ThisObvador.Instance.JsonSerializerSettings) :
                        ThisObvador.Instance.OtherUsers[playerNumber];
        // Storing the clone means the next load reuses this user rather than cloning again.
        if (playerNumber > 1 && !ThisObvador.Instance.OtherUsers.ContainsKey(playerNumber))
        {
            ThisObvador.Instance.OtherUsers.Add(playerNumber, playerUser);
        }
        return playerUser;
    }
}
