/*
 * Sells a power-up as a purchasable item. Its base price comes from a power-up generated for the
 * type named by ItemId and is cached after the first lookup. The owned amount is read from the
 * logged-in user in game data. It also holds the power-up itself, links it back here on
 * assignment, and serializes it only under deep serialization.
 */
using System.Collections.Generic;
using System;
using Invert.MVVM;
using Invert.Common;

public class PurchasablePowerUpViewModel : PurchasablePowerUpViewModelBase
{
    public PurchasablePowerUpViewModel(PurchasablePowerUpControllerBase controller, bool initialize = true)
        : base(controller, initialize)
    {
    }

    public PurchasablePowerUpViewModel() : base()
    {
    }

    /// <summary>
    /// Stays null until BasePrice is first read. After that the price is fixed for the life of this
    /// object, even if ItemId later changes.
    /// </summary>
    private int? basePrice;
    private int BasePrice
    {
        get
        {
            if(!basePrice.HasValue){
                // ItemId must exactly match a PowerUpTypes member name, since this case-sensitive
                // Enum.Parse throws otherwise. The generated power-up is used only for its Price,
                // which is looked up by that power-up's own key.
                PowerUpTypes powerUpType = (PowerUpTypes) Enum.Parse(typeof (PowerUpTypes), ItemId);
                var powerUp = GameRootController.GeneratePowerUpByTypeOrRandom(powerUpType);
                basePrice = powerUp.Price;
            }
            return basePrice.Value;
        }
    }

    public override int GetBasePrice(ThisGameDataModel gameData)
    {
        return this.BasePrice;
    }

    public override int GetUserAmount(ThisGameDataModel gameData)
    {
        // Reads the count from gameData's logged-in user; PurchasableConsumableViewModel and
        // similar callers use this to fill Amount when it is 0.
        return gameData.LoggedInUser.GetPowerUpAmount(ItemId);
    }
        public virtual P<PowerUpViewModel> PowerUpProperty
        {
            get { return _PowerUpProperty; }
        }

        public virtual PowerUpViewModel PowerUp
        {
            get { return _PowerUpProperty.Value; }
            set { _PowerUpProperty.Value = value;
                // Assigning null leaves the previous power-up's ParentPurchasablePowerUp pointing
                // at this object.
                if ( value != null ) {
                    value.ParentPurchasablePowerUp = this;
                }
    }
        }

        protected override void WireCommands(Controller controller)
        {
            base.WireCommands(controller);
        }

        public override void Write(ISerializerStream stream)
        {
            base.Write(stream);

            if (stream.DeepSerialize)
            {
                stream.SerializeObject("PowerUp", PowerUp);
            }
        }

        public override void Read(ISerializerStream stream)
        {
            base.Read(stream);

            if (stream.DeepSerialize)
            {
                // This goes through the setter, so the restored power-up's
                // ParentPurchasablePowerUp link is set again.
                PowerUp = stream.DeserializeObject<PowerUpViewModel>("PowerUp");
            }
        }

        public override void Unbind()
        {
            base.Unbind();
        }

        protected override void FillProperties(List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            list.Add(new ViewModelPropertyInfo(_PowerUpProperty, true, false, false, false));
        }

        protected override void FillCommands(List<ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
        }


}
