/*
 * Base view that ties a PurchasablePowerUpView subclass to an EquippablePowerUpViewModel.
 * CreateModel resolves an EquippablePowerUpController from GameManager.Container and passes it to
 * RequestViewModel. The typed property reads and writes the inherited ViewModelObject.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Invert.Data;

public class EquippablePowerUpViewViewBase : PurchasablePowerUpView
{
    public EquippablePowerUpViewViewBase()
    {
    }

    public EquippablePowerUpViewModel EquippablePowerUp
    {

        get
        {
            // A plain cast: a ViewModelObject of another type throws InvalidCastException, while
            // null passes through.
            return (EquippablePowerUpViewModel) ViewModelObject;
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
            return typeof (EquippablePowerUpViewModel);
        }
    }

    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<EquippablePowerUpController>());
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
