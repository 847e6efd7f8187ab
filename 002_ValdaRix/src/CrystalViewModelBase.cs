/*
 * Holds a crystal's base amount and combo bonus as two integer P fields, created in Bind, and
 * declares a Collect command that carries the crystal as sender.
 */
using System;
using Invert.uFrame.MVVM;
using Invert.Core;
using uFrame.Kernel;


[DiagramInfoAttribute(@"uFrameObvador")]
public class CrystalViewModelBase : ViewModel {    
    public P<System.Int32> _BaseAmountProperty;
    public P<System.Int32> _ComboBonusProperty;
    // Commands
    protected CommandWithSender<CrystalViewModel> _Collect;
    public CrystalViewModelBase(CrystalControllerBase controller, bool initialize = true) : base(controller, initialize) { 
    }
    public CrystalViewModelBase() : base() { 
    }
    public override void Bind() {
        base.Bind();
        _BaseAmountProperty = new P<System.Int32>(this,"BaseAmount");
        _ComboBonusProperty = new P<System.Int32>(this,"ComboBonus");
    }
}
