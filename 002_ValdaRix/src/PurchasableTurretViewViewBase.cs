/*
 * Base item view for a PurchasableTurretViewModel. CreateModel passes a
 * PurchasableTurretController resolved from GameManager.Container to RequestViewModel. The
 * PurchasableTurret property casts the shared ViewModelObject.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Invert.Data;

public class PurchasableTurretViewViewBase : PurchasableItemView
{
    public PurchasableTurretViewViewBase()
    {
    }

    public PurchasableTurretViewModel PurchasableTurret
    {

        get
        {
            return (PurchasableTurretViewModel) ViewModelObject;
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
            return typeof (PurchasableTurretViewModel);
        }
    }

    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<PurchasableTurretController>());
    }

    public override void Bind()
    {

        // Bind and InitializeViewModel only forward to the base class and add no bindings of their
        // own.
        base.Bind();
    }
    protected override void InitializeViewModel(ViewModel viewModel)
    {
        base.InitializeViewModel(viewModel);
    }

}
