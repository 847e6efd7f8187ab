using System;
using UnityEngine;
/// <summary>
/// A targeter that also carries a player number.
/// </summary>
[DiagramInfo("uFrameObvador")]
public abstract class PlayerViewBase : TargeterViewBase
{
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public int _PlayerNumber = default(int);

        
    /// <summary>
    /// This is the type of the viewmodel.
    /// </summary>
    public override Type ViewModelType
    {
        get { return typeof(PlayerViewModel); }
    }

    /// <summary>
    /// Convenience property for casting the ViewModelObject to PlayerViewModel
    /// </summary>
    public PlayerViewModel Player
    {
        get { return (PlayerViewModel) ViewModelObject; }
        set { ViewModelObject = value; }
    }
    
    public override ViewModel CreateModel()
    {
        return  RequestViewModel(GameManager.Container.Resolve<PlayerController>());
    }
    
    protected override void InitializeViewModel(ViewModel viewModel)
    {
        // Copies all targeter state before the player number.
        base.InitializeViewModel(viewModel);
        var model = (PlayerViewModel) viewModel;
        // Not compared with ShipCustomization's player number here.
        model.PlayerNumber = _PlayerNumber;
    }
}
