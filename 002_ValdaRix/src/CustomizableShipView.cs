using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Inherit from this base class to create a new implementation of CustomizableShipView.
/// This class will use CustomizableShipViewViewModel as its view mode. Override CreateViewModel to use a derived type.
/// This class will apply any changes on CustomizableShipView (including subclasses) to the bound GameObject.
/// </summary>
public class CustomizableShipView : CustomizableShipViewViewBase
{
    // Stub methods in CustomizableShipView are called by base class.
    public Button UpgradeButton;
    public Text UpgradeText;

    private int playerNumber;

    public int PlayerNumber
    {
        get { return playerNumber; }
        set
        {
            playerNumber = value;
            UpdatePlayerColor();
        }
    }
    public override void Start()
    {
        base.Start();

        BuyButton.onClick.AddListener(ExecuteSelect);
      
        if (UpgradeButton)
            UpgradeButton.onClick.AddListener(ExecuteUpgrade);
    }

    /// <summary>
    /// Left empty so the base class binds nothing. Start adds the listeners instead, which avoids
    /// binding them twice.
    /// </summary>
    protected override void BindBuyButtonToSelect()
    {
    }

    protected override void BindUpgradeButton()
    {
    }

   

    public override void UpdateVisibilityByGameData(ThisGameDataModel gameData)
    {
        base.UpdateVisibilityByGameData(gameData);

        UpdatePlayerColor();
        // Each refresh resets the outline and re-enables the button as "CHANGE".
        OutlineColor = Color.clear;
        IsBuyButtonInteractable = true;

        if (ButtonText)
        {
            ButtonText.text = "CHANGE";
            ButtonText.color = NormalTextColor;
        }

        if (UpgradeText)
        {
            UpgradeText.text = CustomizableShip.PriceAmount.ToString("N0");
            // The price is shown only when it is positive and the level is below the upgrade
            // count.
            UpgradeText.transform.parent.gameObject.SetActive(CustomizableShip.PriceAmount>0 && PurchasableItem.Level < gameData.UpgradeCount);
        }

        if (UpgradeButton)
        {
            UpgradeButton.gameObject.SetActive(PurchasableItem.Level < gameData.UpgradeCount);
        }

    }

    private void UpdatePlayerColor()
    {
        // A player number of zero or below keeps the current label colour.
        if(PlayerNumber>0)
            ItemNameLabel.color = ThisObvador.Instance.GetPlayerColor(PlayerNumber);
    }
}
