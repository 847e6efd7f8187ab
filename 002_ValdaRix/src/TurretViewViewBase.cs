/*
 * Abstract base view for a TargeterView subclass driven by a TurretViewModel. CreateModel resolves
 * a TurretController from GameManager.Container for RequestViewModel. The Turret property casts
 * the inherited ViewModelObject.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Invert.Data;

public abstract class TurretViewViewBase : TargeterView
{
    public TurretViewViewBase()
    {
    }

    public TurretViewModel Turret
    {

        get
        {
            // This cast throws if a view model of another type was assigned; null is returned as
            // null.
            return (TurretViewModel) ViewModelObject;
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
            return typeof (TurretViewModel);
        }
    }

    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<TurretController>());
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
