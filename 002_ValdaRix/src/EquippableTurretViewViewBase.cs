/*
 * Base view that ties a PurchasableTurretView subclass to an EquippableTurretViewModel.
 * CreateModel resolves an EquippableTurretController from GameManager.Container and hands it to
 * RequestViewModel. The EquippableTurret property casts the inherited ViewModelObject.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Invert.Data;

public class EquippableTurretViewViewBase : PurchasableTurretView
{
    public EquippableTurretViewViewBase()
    {
    }

    public EquippableTurretViewModel EquippableTurret
    {

        get
        {
            return (EquippableTurretViewModel) ViewModelObject;
        }


        set
        {
            ViewModelObject = value;
        }
    }
    public override Type ViewModelType
    {

        get
        {
            // ViewModelType matches the type used in the EquippableTurret cast, so the two stay in
            // agreement.
            return typeof (EquippableTurretViewModel);
        }
    }

    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<EquippableTurretController>());
    }

    public override void Bind()
    {

        base.Bind();
    }
    protected override void InitializeViewModel(ViewModel viewModel)
    {
        base.InitializeViewModel(viewModel);
    }

}
