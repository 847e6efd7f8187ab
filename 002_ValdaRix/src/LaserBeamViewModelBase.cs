/*
 * Declares a laser beam view model that extends ShotViewModel and adds no properties or commands;
 * its constructors and Bind only forward to the base class.
 */
using UnityEngine;
using Invert.Data;
using Invert.uFrame;
using Invert.uFrame.MVVM;
[DiagramInfoAttribute("uFrameObvador")]
public class LaserBeamViewModelBase : ShotViewModel
{
    public LaserBeamViewModelBase(LaserBeamControllerBase controller, bool initialize = true) : 
            base(controller, initialize) {
    }
    public LaserBeamViewModelBase() {
    }
    public override void Bind() {
        base.Bind();
    }
    #region LaserBeamViewModel Collection and Virtual Methods
    #endregion

    #region LaserBeamViewModel Commands
    #endregion

}
