using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Inherit from this base class to create a new implementation of CrystalPackView.
/// This class will use CrystalPackViewViewModel as its view mode. Override CreateViewModel to use a derived type.
/// This class will apply any changes on CrystalPackView (including subclasses) to the bound GameObject.
/// </summary>
public class CrystalPackView : CrystalPackViewViewBase
{
    // Stub methods in CrystalPackView are called by base class.
    public Text PopularityLabel;
    public Text CurrencyAmountLabel;
    public Text PercentFreeLabel;

    public override void PopularityChanged(string popularity)
    {
        base.PopularityChanged(popularity);
        PopularityLabel.text = popularity;
    }

    public override void CurrencyAmountChanged(int currencyAmount)
    {
        base.CurrencyAmountChanged(currencyAmount);
        // "N0" adds group separators and no decimals, so 12500 shows as "12,500" in the current
        // culture.
        CurrencyAmountLabel.text = currencyAmount.ToString("N0");
    }

    public override void PercentFreeChanged(int percentFree)
    {
        base.PercentFreeChanged(percentFree);
        // A percentage of zero or below blanks the label. For example, 25 shows "+ 25% FREE".
        PercentFreeLabel.text = percentFree <= 0 ? string.Empty : string.Format("+ {0:N0}% FREE", percentFree);
        
    }
}
