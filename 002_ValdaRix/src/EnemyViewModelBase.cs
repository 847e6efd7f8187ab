/*
 * Adds a boolean IsBoss P to the targeter view model. Bind creates it after base.Bind has
 * returned, so the inherited setup runs first.
 */
using System;
using Invert.uFrame.MVVM;
using Invert.Core;
using uFrame.Kernel;


[DiagramInfoAttribute(@"uFrameObvador")]
public class EnemyViewModelBase : TargeterViewModel {    
    public P<System.Boolean> _IsBossProperty;
    public EnemyViewModelBase(EnemyControllerBase controller, bool initialize = true) : base(controller, initialize) { 
    }
    public EnemyViewModelBase() : base() { 
    }
    public override void Bind() {
        base.Bind();
        _IsBossProperty = new P<System.Boolean>(this,"IsBoss");
    }
}
