/*
 * Handles buying a weapon slot once game data is available. A balance of at least 1000 buys the
 * slot for the parent ship's name and the slot's button, then unlocks it. A lower balance opens an
 * insufficient-funds popup that can lead to the shop menu.
 */
using UnityEngine.Assertions;
using UnityEngine.Events;

// Custom C# code should go inside this file: this file is not automatically re-generated
public class WeaponSlotController : WeaponSlotControllerBase {
    
    public override void InitializeWeaponSlot(WeaponSlotViewModel weaponSlot) {
        
    }

    public override void Buy(WeaponSlotViewModel weaponSlot)
    {
      base.Buy(weaponSlot);
      ThisObvador.Instance.DoWhenGotGameData(this, gameData =>
      {
        // The price is formatted with {0:N0}, so 1000 shows as 1,000 under an English culture.
        if (ThisObvador.Instance.CurrencyBalance >= 1000)
        {
          ThisObvador.Instance.BuyWeaponSlot(weaponSlot.ParentShip.ShipModel.ShipName, weaponSlot.Button);
          // Setting IsAvailable notifies bound views; WeaponSlotGuiView then enables Select and
          // hides its buy button.
          weaponSlot.IsAvailable = true;
          AudioPlayer.Instance.Unlock.PlayOneShot();
          FireLinerPopUp.ShowSimplePopUp("Successful Purchase", "You successfully purchased a weapon slot", "OK");
        }
        else
          InsufficientFundsPopUp.Show("Weapon Slot", string.Format("{0:N0} {1}s", 1000, FireLinerStoreAssets.GameCurrency.Name.ToLower()), ThisObvador.Instance.CurrencyBalance, new UnityAction(this.OpenShop));
      }, true);
    }

    /// <summary>
    /// Callback for the insufficient-funds popup; it needs a MainMenuRootView in the scene to
    /// switch to the Shop stage.
    /// </summary>
    private void OpenShop()
    {
      UnityEngine.Object.FindObjectOfType<MainMenuRootView>().ExecuteShowMenu(MenuStages.Shop);
    }

}
