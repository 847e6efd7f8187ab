/*
 * Adds an integer PlayerNumber P to the targeter view model. Bind creates it after base.Bind has
 * returned.
 */
using System;
using Invert.uFrame.MVVM;
using Invert.Core;
using uFrame.Kernel;


[DiagramInfoAttribute(@"uFrameObvador")]
public class PlayerViewModelBase : TargeterViewModel {    
    public P<System.Int32> _PlayerNumberProperty;
    public PlayerViewModelBase(PlayerControllerBase controller, bool initialize = true) : base(controller, initialize) { 
    }
    public PlayerViewModelBase() : base() { 
    }
    public override void Bind() {
        base.Bind();
        _PlayerNumberProperty = new P<System.Int32>(this,"PlayerNumber");
    }
}
