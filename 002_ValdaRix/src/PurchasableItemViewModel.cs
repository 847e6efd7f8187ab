/*
 * Models a shop item with a name, description, price text, id, purchased and upgradable flags,
 * level and amount. Most members are virtual hooks that subclasses override to supply prices, lock
 * rules and user data. UpdateItemPrice ties these together: it syncs Level with the user's stored
 * upgrade level, computes PriceAmount through CalculateUpgradePrice, formats Price and renames the
 * item. UpgradeItem builds on UpdateItemPrice to charge the currency balance and raise the level,
 * or else to show an insufficient-funds popup. Three commands forward to the controller with this
 * item as sender.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using Invert.MVVM;
using Invert.Common;
using Soomla.Store;
using System.Text.RegularExpressions;
using UnityEngine.Events;

public class PurchasableItemViewModel : PurchasableItemViewModelBase
{
    public PurchasableItemViewModel(PurchasableItemControllerBase controller, bool initialize = true)
        : base(controller, initialize)
    {
    }

    public PurchasableItemViewModel() : base()
    {
    }

    /// <summary>
    /// Returns zero here; subclasses supply the real base price, which CalculateUpgradePrice
    /// multiplies.
    /// </summary>
    public virtual Int32 GetBasePrice(ThisGameDataModel gameData)
    {
        return 0;
    }

    /// <summary>
    /// Unless a subclass overrides it, the getter returns false and the setter discards the value.
    /// </summary>
    public virtual bool IsPurchased_UserData
    {
        get
        {
            return false;
        }
        set
        {

        }
    }

    public virtual int UnlockedAtLevel
    {
        get
        {
            return 0;
        }
    }
    public virtual int UnlockedAfterInvites
    {
        get
        {
            return 0;
        }
    }

    public virtual bool IsRequiresFacebook
    {
        get
        {
            return false;
        }
    }

    public virtual bool IsEquipped_UserData
    {
        get { return false; }
    }

    public virtual bool IsUpgradable_GameData
    {
        get { return false; }
    }

    /// <summary>
    /// Reads go through ThisObvador.Instance.GetUpgradeLevel, but writes go straight into the
    /// logged-in user's Upgrades dictionary keyed by ItemId and add the key on the first write. The
    /// setter needs a logged-in user to be present.
    /// </summary>
    public Int32 Level_UserData
    {
        get
        {
            return ThisObvador.Instance.GetUpgradeLevel(this.ItemId, null);
        }
        set
        {
            if (ThisObvador.Instance.LoggedInUser.UserData.Upgrades.ContainsKey(this.ItemId))
            {
                ThisObvador.Instance.LoggedInUser.UserData.Upgrades[ItemId] = value;
            }
            else
            {
                ThisObvador.Instance.LoggedInUser.UserData.Upgrades.Add(ItemId, value);
            }
        }
    }

    /// <summary>
    /// Subclasses return how many units the user holds. PurchasableConsumableViewModel relies on
    /// this to fill Amount when it is still 0.
    /// </summary>
    public virtual Int32 GetUserAmount(ThisGameDataModel gameData)
    {
        return 0;
    }
    public virtual int Order
    {
        get
        {
            return 0;
        }
    }
    /// <summary>
    /// PriceAmount holds the integer price from the last UpdateItemPrice call and is the amount
    /// UpgradeItem charges. Write and Read here do not save these three fields.
    /// </summary>
    public BaseItemModel ItemBefore;
    public bool IsUsePrefabForVisual;
    public Int32 PriceAmount;

    public void UpdateItemPrice(ThisGameDataModel gameData)
    {
        // Level 0 means the level has not been loaded yet, so the stored user level is taken. The
        // next line then writes Level back, which creates the user entry if it was missing.
        if (Level == 0)
        {
            Level = Level_UserData;
        }
        Level_UserData = Level;
        PriceAmount = CalculateUpgradePrice(gameData);
        // The N0 format adds group separators and no decimals. For example, 12500 becomes "12,500"
        // under an English culture.
        Price = PriceAmount.ToString("N0");

        UpdateItemName();

    }

    protected virtual void UpdateItemName()
    {
        // Any existing " Lv.<digits>" suffix is stripped before the current one is appended, so
        // repeated calls do not stack suffixes: "Laser Lv.2" at Level 3 becomes "Laser Lv.3". The
        // unescaped dot in the pattern matches any character.
        ItemName = string.Format("{0} Lv.{1}", Regex.Replace(ItemName,@"\sLv.\d+",string.Empty),Level);
    }

    protected virtual int CalculateUpgradePrice(ThisGameDataModel gameData)
    {
        // An item that is not yet purchased costs its plain base price. A purchased item costs
        // base * UpgradePriceFactor * Level, truncated to int: base 100, factor 2 and Level 3 give
        // 600. A purchased item at Level 0 costs 0.
        return (int)(GetBasePrice(gameData) * (IsPurchased ? ((ThisObvador.Instance.GameData.UpgradePriceFactor * Level)) : 1));
    }

   

    /// <summary>
    /// Does nothing unless a subclass overrides it.
    /// </summary>
    public virtual void UpdatePrice(ThisGameDataModel gameData)
    {
        
    }

    /// <summary>
    /// This hook and the three after it return neutral defaults unless overridden: no previous
    /// item, not purchased, not locked by level, and 0 remaining invites.
    /// </summary>
    public virtual BaseItemModel GetItemBefore(ThisGameDataModel gameData)
    {
        return null;
    }

    public virtual bool IsItemBeforePurchased(ThisGameDataModel gameData)
    {
        return false;
    }

    public virtual bool IsLockedByLevel(ThisGameDataModel gameData)
    {
        return false;
    }


    public virtual int GetRemainingInvitesLock(ThisGameDataModel gameData)
    {
        return 0;
    }
    

    /// <summary>
    /// Does nothing, and shows no popup, unless the item is upgradable and Level (the user data's
    /// while Level is still 0, not yet loaded) is below gameData.UpgradeCount.
    /// </summary>
    public void UpgradeItem(ThisGameDataModel gameData, UnityAction OpenShop, UnityAction<ThisGameDataModel,PurchasableItemViewModel> OnSuccess =null )
    {
        if (IsUpgradable && (this.Level == 0 ? Level_UserData : this.Level) < gameData.UpgradeCount)
        {

            // Refreshes PriceAmount for the current level before comparing it with the balance, so
            // the charge is for this level and not a stale value.
            UpdateItemPrice(gameData);

            if (ThisObvador.Instance.CurrencyBalance >= PriceAmount)
            {
                // The price is charged by adding its negative. Level then rises, and the second
                // UpdateItemPrice stores the new level in user data and reprices for it. For
                // example, a balance of 1000 and a price of 300 at Level 2 become a balance of 700
                // at Level 3, with the price recomputed for Level 3.
                ThisObvador.Instance.AddCurrency(-PriceAmount);
                Level += 1;
                UpdateItemPrice(gameData);
                // The label and shock wave are placed at a fixed position that is offset by -5 on
                // the z axis.
                var offset = new UnityEngine.Vector3(0, 0, -5);
                offset.PopLabel(string.Format("Purchased {0}", ItemName));
                offset.CreateShockWaveHere();

                // Called after the level change so that the values it computes see the new level.
                ThisObvador.Instance.CalculateShipMaxValues();

                AudioPlayer.Instance.PlaySound(AudioPlayer.Instance.Unlock);
                // The callback runs last, after currency, level, price, name and effects are all
                // updated.
                if (OnSuccess != null)
                {
                    OnSuccess(gameData, this);
                }


            }
            else
            {

                // Single throws if StoreInfo.Goods has no entry or more than one entry with this
                // ItemId. The popup names the level the user tried to buy, which is Level + 1.
                string name = StoreInfo.Goods.Single(g => g.ItemId == ItemId).Name;
                string soomlaItemName = string.Format("{0} Lv.{1}", name, Level+1);
                InsufficientFundsPopUp.Show(soomlaItemName, PriceAmount,
                ThisObvador.Instance.CurrencyBalance, OpenShop);
            }


        }
    }
    public virtual P<string> ItemNameProperty
    {
        get { return _ItemNameProperty; }
    }

    public virtual string ItemName
    {
        get { return _ItemNameProperty.Value; }
        set { _ItemNameProperty.Value = value; }
    }
    public virtual P<string> ItemDescriptionProperty
    {
        get { return _ItemDescriptionProperty; }
    }

    public virtual string ItemDescription
    {
        get { return _ItemDescriptionProperty.Value; }
        set { _ItemDescriptionProperty.Value = value; }
    }
    public virtual P<string> PriceProperty
    {
        get { return _PriceProperty; }
    }

    public virtual string Price
    {
        get { return _PriceProperty.Value; }
        set { _PriceProperty.Value = value; }
    }
    public virtual P<string> ItemIdProperty
    {
        get { return _ItemIdProperty; }
    }

    public virtual string ItemId
    {
        get { return _ItemIdProperty.Value; }
        set { _ItemIdProperty.Value = value; }
    }
    public virtual P<Boolean> IsPurchasedProperty
    {
        get { return _IsPurchasedProperty; }
    }

    public virtual Boolean IsPurchased
    {
        get { return _IsPurchasedProperty.Value; }
        set { _IsPurchasedProperty.Value = value; }
    }
    public virtual P<Boolean> IsUpgradableProperty
    {
        get { return _IsUpgradableProperty; }
    }

    public virtual Boolean IsUpgradable
    {
        get { return _IsUpgradableProperty.Value; }
        set { _IsUpgradableProperty.Value = value; }
    }
    public virtual P<Int32> LevelProperty
    {
        get { return _LevelProperty; }
    }

    public virtual Int32 Level
    {
        get { return _LevelProperty.Value; }
        set { _LevelProperty.Value = value; }
    }
    public virtual P<Int32> AmountProperty
    {
        get { return _AmountProperty; }
    }

    public virtual Int32 Amount
    {
        get { return _AmountProperty.Value; }
        set { _AmountProperty.Value = value; }
    }
    public virtual CommandWithSender<PurchasableItemViewModel> Select { get { return _Select; } set { _Select = value; } }
    public virtual CommandWithSender<PurchasableItemViewModel> Buy { get { return _Buy; } set { _Buy = value; } }
    public virtual CommandWithSender<PurchasableItemViewModel> Upgrade { get { return _Upgrade; } set { _Upgrade = value; } }
    private ShopRootViewModel _ParentShopRoot;
    public virtual ShopRootViewModel ParentShopRoot { get { return _ParentShopRoot; } set { _ParentShopRoot = value; } }

    protected override void WireCommands(Controller controller)
    {
        // The controller must be a PurchasableItemControllerBase. Any other type makes c null, and
        // creating Select then throws.
        var c = controller as PurchasableItemControllerBase;
        Select = new CommandWithSender<PurchasableItemViewModel>(this, c.Select);
        Buy = new CommandWithSender<PurchasableItemViewModel>(this, c.Buy);
        Upgrade = new CommandWithSender<PurchasableItemViewModel>(this, c.Upgrade);
    }

    public override void Write(ISerializerStream stream)
    {
        base.Write(stream);
        stream.SerializeString("ItemName", ItemName);
        stream.SerializeString("ItemDescription", ItemDescription);
        stream.SerializeString("Price", Price);
        stream.SerializeString("ItemId", ItemId);
        stream.SerializeBool("IsPurchased", IsPurchased);
        stream.SerializeBool("IsUpgradable", IsUpgradable);
        stream.SerializeInt("Level", Level);
        stream.SerializeInt("Amount", Amount);
    }

    /// <summary>
    /// Level and Amount come from the stream here, not from user data. UpdateItemPrice later
    /// reconciles Level with the stored upgrade level, but only while Level is still 0.
    /// </summary>
    public override void Read(ISerializerStream stream)
    {
        base.Read(stream);
        ItemName = stream.DeserializeString("ItemName");
        ItemDescription = stream.DeserializeString("ItemDescription");
        Price = stream.DeserializeString("Price");
        ItemId = stream.DeserializeString("ItemId");
        IsPurchased = stream.DeserializeBool("IsPurchased");
        IsUpgradable = stream.DeserializeBool("IsUpgradable");
        Level = stream.DeserializeInt("Level");
        Amount = stream.DeserializeInt("Amount");
    }

    public override void Unbind()
    {
        base.Unbind();
    }

    protected override void FillProperties(List<ViewModelPropertyInfo> list)
    {
        base.FillProperties(list);
        list.Add(new ViewModelPropertyInfo(_ItemNameProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_ItemDescriptionProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_PriceProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_ItemIdProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_IsPurchasedProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_IsUpgradableProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_LevelProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_AmountProperty, false, false, false, false));
    }

    protected override void FillCommands(List<ViewModelCommandInfo> list)
    {
        base.FillCommands(list);
        list.Add(new ViewModelCommandInfo("Select", Select) { ParameterType = typeof(void) });
        list.Add(new ViewModelCommandInfo("Buy", Buy) { ParameterType = typeof(void) });
        list.Add(new ViewModelCommandInfo("Upgrade", Upgrade) { ParameterType = typeof(void) });
    }
}
