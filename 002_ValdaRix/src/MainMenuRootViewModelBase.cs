/*
 * Holds the main menu's bound state: the current MenuStages value and a flag for being between
 * stages. It also declares command slots for the menu actions. Both properties are created in
 * Bind, after base.Bind has run, so they are null until Bind is called.
 */
using UnityEngine;
using Invert.Data;
using Invert.uFrame;
using Invert.uFrame.MVVM;
[DiagramInfoAttribute("uFrameObvador")]
public class MainMenuRootViewModelBase : ViewModel
{
    public P<MenuStages> _StageProperty;
    public P<bool> _IsBetweenStagesProperty;
    protected CommandWithSender<MainMenuRootViewModel> _Quit;
    protected CommandWithSender<MainMenuRootViewModel> _StartLevel;
    /// <summary>
    /// Unlike the sender-only commands, this one also carries the MenuStages value to show.
    /// </summary>
    protected CommandWithSenderAndArgument<MainMenuRootViewModel, MenuStages> _ShowMenu;
    protected CommandWithSender<MainMenuRootViewModel> _GetThePartyStarted;
    protected CommandWithSenderAndArgument<MainMenuRootViewModel, int> _CustomizePlayerShip;
    protected CommandWithSender<MainMenuRootViewModel> _Init;
    public MainMenuRootViewModelBase(MainMenuRootControllerBase controller, bool initialize = true) : 
            base(controller, initialize) {
    }
    public MainMenuRootViewModelBase() {
    }
    public override void Bind() {
        base.Bind();
        this._StageProperty = new P<MenuStages>(this, "Stage");
        this._IsBetweenStagesProperty = new P<bool>(this, "IsBetweenStages");
    }
    #region MainMenuRootViewModel Collection and Virtual Methods
    #endregion

    #region MainMenuRootViewModel Commands
    #endregion

}
