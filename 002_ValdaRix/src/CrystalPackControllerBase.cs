/// <summary>
/// Abstract purchasable-item controller for crystal packs. CreateEmpty makes a CrystalPackViewModel
/// bound to itself, and Initialize runs the inherited purchasable setup before passing the cast
/// model to InitializeCrystalPack.
/// </summary>
public abstract class CrystalPackControllerBase : PurchasableItemController
{
    public abstract void InitializeCrystalPack(CrystalPackViewModel crystalPack);

    public override ViewModel CreateEmpty()
    {
        return new CrystalPackViewModel(this, true);
    }

    public virtual CrystalPackViewModel CreateCrystalPack()
    {
        return (CrystalPackViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
        base.Initialize(viewModel);

        InitializeCrystalPack((CrystalPackViewModel)viewModel);
    }
}
