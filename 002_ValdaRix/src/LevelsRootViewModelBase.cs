/*
 * Tracks the current level as an integer and holds the list of level view models. Bind wires the
 * list's change event to an empty virtual handler. Its commands initialise the levels, and
 * complete or load-and-start a level given an int argument.
 */
using System;
using Invert.uFrame.MVVM;
using Invert.Core;
using uFrame.Kernel;


[DiagramInfoAttribute(@"uFrameObvador")]
public class LevelsRootViewModelBase : ViewModel {    
    /// <summary>
    /// Stored as an int, whereas GameRoot's CurrentLevel holds a LevelViewModel.
    /// </summary>
    public P<System.Int32> _CurrentLevelProperty;
    public ModelCollection<LevelViewModel> _LevelsProperty;
    
    // Commands
    protected CommandWithSender<LevelsRootViewModel> _InitLevels;
    protected CommandWithSenderAndArgument<LevelsRootViewModel, int> _CompleteLevel;
    protected CommandWithSenderAndArgument<LevelsRootViewModel, int> _LoadAndStartLevel;
    public LevelsRootViewModelBase(LevelsRootControllerBase controller, bool initialize = true) : base(controller, initialize) { 
    }
    public LevelsRootViewModelBase() : base() { 
    }
    public override void Bind() {
        base.Bind();
        _CurrentLevelProperty = new P<System.Int32>(this,"CurrentLevel");
        _LevelsProperty = new ModelCollection<LevelViewModel>(this,"Levels");
        _LevelsProperty.CollectionChanged += new System.Collections.ObjectModel.NotifyCollectionChangedEventHandler(LevelsCollectionChanged);
    }
    /// <summary>
    /// Empty; a subclass overrides it to react to changes in Levels.
    /// </summary>
    protected virtual void LevelsCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs args) {
    }
}
