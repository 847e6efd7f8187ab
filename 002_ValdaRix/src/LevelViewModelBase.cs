/*
 * Holds a level's number as an integer P and its enemies as a model collection, and declares two
 * sender-only commands to start and prepare the level. Bind wires the collection's change event to
 * an empty virtual handler.
 */
using System;
using Invert.uFrame.MVVM;
using Invert.Core;
using uFrame.Kernel;


[DiagramInfoAttribute(@"uFrameObvador")]
public class LevelViewModelBase : ViewModel {    
    public P<System.Int32> _LevelNumberProperty;
    public ModelCollection<EnemyViewModel> _EnemiesProperty;
    
    // Commands
    protected CommandWithSender<LevelViewModel> _StartLevel;
    protected CommandWithSender<LevelViewModel> _PrepLevel;
    public LevelViewModelBase(LevelControllerBase controller, bool initialize = true) : base(controller, initialize) { 
    }
    public LevelViewModelBase() : base() { 
    }
    public override void Bind() {
        base.Bind();
        _LevelNumberProperty = new P<System.Int32>(this,"LevelNumber");
        _EnemiesProperty = new ModelCollection<EnemyViewModel>(this,"Enemies");
        // The handler is attached right after the collection is created.
        _EnemiesProperty.CollectionChanged += new System.Collections.ObjectModel.NotifyCollectionChangedEventHandler(EnemiesCollectionChanged);
    }
    /// <summary>
    /// Does nothing here; a subclass overrides it to respond when this level's Enemies collection
    /// changes.
    /// </summary>
    protected virtual void EnemiesCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs args) {
    }
}
