/*
 * Declares a missile view model that extends ShotViewModel and has no properties or commands of
 * its own; its constructors and Bind only forward to the base class.
 */
using UnityEngine;
using Invert.Data;
using Invert.uFrame;
using Invert.uFrame.MVVM;
[DiagramInfoAttribute("uFrameObvador")]
public class MissileViewModelBase : ShotViewModel
{
    public MissileViewModelBase(MissileControllerBase controller, bool initialize = true) : 
            base(controller, initialize) {
    }
    public MissileViewModelBase() {
    }
    public override void Bind() {
        base.Bind();
    }
    #region MissileViewModel Collection and Virtual Methods
    #endregion

    #region MissileViewModel Commands
    #endregion

}
