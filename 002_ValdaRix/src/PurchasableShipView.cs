/*
 * Ship shop card that adds acceleration, top speed, health and slot readouts to the base refresh.
 * It masks its visual with "ShipMask". After a purchase it triggers the unlock effect on the
 * sibling ship that follows it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using ValdaRix;
using ValdaRix.Extensions;

#pragma warning disable 649

public class PurchasableShipView : PurchasableShipViewViewBase
{
    public Text SlotsLabel;

    public Text HealthLabel;

    public Text TopSpeedLabel;

    public Text AccelerationLabel;

    public Slider HealthSlider;

    public Slider TopSpeedSlider;

    public Slider AccelerationSlider;
    
    protected override string VisualMaskName { get { return "ShipMask"; } }

    protected override void OnPurchasedNow()
    {
        base.OnPurchasedNow();

        // Searches the active ship views under the same parent for the one whose ItemBefore is
        // this ship, and plays its unlock effect after 0.5. SingleOrDefault throws if more than
        // one view matches.
        var previousItem = ThisTransform.parent.GetComponentsInChildren<PurchasableShipView>().SingleOrDefault(s => s.PurchasableShip.ItemBefore == PurchasableShip.SafeShipModel);
        if (previousItem)
            GameManager.Instance.WaitAndDo(.5f, previousItem.ShowUnlockedNow);
    }

    public override void UpdateVisibilityByGameData(ThisGameDataModel gameData)
    {
        base.UpdateVisibilityByGameData(gameData);
        
        var ship = PurchasableShip.SafeShipModel;

        if (AccelerationLabel)
        {
            var value = ship.CalculateUpgradedAcceleration(PurchasableShip.Level);

            AccelerationLabel.text = WrapProperty(ship.Acceleration, value, "N0", string.Empty);

            if (AccelerationSlider)
            {
                // Each slider's maximum is the highest value across ships, so the bar shows this
                // ship against the best one.
                AccelerationSlider.maxValue = ThisObvador.Instance.HighestShipAcceleration;
                AccelerationSlider.value = value;
            }
        }

        if (TopSpeedLabel)
        {
            var value = ship.CalculateUpgradedTopSpeed(PurchasableShip.Level);

            TopSpeedLabel.text = WrapProperty(ship.TopSpeed, value, "N0", string.Empty);

            if (TopSpeedSlider)
            {
                TopSpeedSlider.maxValue = ThisObvador.Instance.HighestShipTopSpeed;
                TopSpeedSlider.value = value;
            }
        }

        if (HealthLabel)
        {
            var value = ship.CalculateUpgradedHealth(PurchasableShip.Level);

            // value is a tenth of the data's Health (CalculateUpgradedHealth), so the text shows it times
            // ten beside ship.Health, while the slider uses value against the highest ship health.
            HealthLabel.text = WrapProperty(ship.Health, value * 10, "N0", string.Empty);

            if (HealthSlider)
            {
                HealthSlider.maxValue = ThisObvador.Instance.HighestShipHealth;
                HealthSlider.value = value;
            }
        }

        UpdateSlotsLabel(gameData);
    }

    /// <summary>
    /// The optional ship lets a caller show another model's slots; by default it uses this card's
    /// ship.
    /// </summary>
    protected virtual void UpdateSlotsLabel(ThisGameDataModel gameData, ShipModel ship = null)
    {
        if (SlotsLabel)
        {
            ship = ship ?? PurchasableShip.SafeShipModel;
            
            // Pluralises by count: 1 gives "1 SLOT", while 0 or 3 give "0 SLOTS" and "3 SLOTS".
            SlotsLabel.text = string.Format("{0} SLOT{1}",
                ship.MaxSlots,
                ship.MaxSlots == 1 ? string.Empty : "S");
        }
    }
}
