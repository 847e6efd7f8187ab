/*
 * Holds the bound settings of a shot: whether it is destroyed when it hits, a float auto-destroy
 * time and a float recoil. It also declares an Explode command that takes the shot as its sender.
 * The three properties are created in Bind, after base.Bind, and stay null before that.
 */
using UnityEngine;
using Invert.Data;
using Invert.uFrame;
using Invert.uFrame.MVVM;
[DiagramInfoAttribute("uFrameObvador")]
public class ShotViewModelBase : ViewModel
{
    public P<bool> _IsDestroyedOnHitProperty;
    public P<float> _AutoDestroyTimeProperty;
    public P<float> _RecoilProperty;
    protected CommandWithSender<ShotViewModel> _Explode;
    public ShotViewModelBase(ShotControllerBase controller, bool initialize = true) : 
            base(controller, initialize) {
    }
    public ShotViewModelBase() {
    }
    public override void Bind() {
        base.Bind();
        this._IsDestroyedOnHitProperty = new P<bool>(this, "IsDestroyedOnHit");
        this._AutoDestroyTimeProperty = new P<float>(this, "AutoDestroyTime");
        this._RecoilProperty = new P<float>(this, "Recoil");
    }
    #region ShotViewModel Collection and Virtual Methods
    #endregion

    #region ShotViewModel Commands
    #endregion

}
