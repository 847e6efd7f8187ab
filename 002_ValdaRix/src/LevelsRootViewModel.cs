/*
 * Keeps the list of level view models and a current level held as a plain int rather than a
 * LevelViewModel reference. Its three commands are bound to the LevelsRootControllerBase methods
 * of the same names, and two of them take an int argument. Write and Read persist CurrentLevel
 * always and Levels only on a deep stream. The Levels handler points each added level back at this
 * root through ParentLevelsRoot.
 */
using System.Linq;

public class LevelsRootViewModel : LevelsRootViewModelBase {
	public LevelsRootViewModel(LevelsRootControllerBase controller, bool initialize = true) : base(controller, initialize) {
	}

	public LevelsRootViewModel() {
	}
	
	public virtual P<int> CurrentLevelProperty {
		get {
			return _CurrentLevelProperty;
		}
	}

	/// <summary>
	/// An int, unlike GameRootViewModel.CurrentLevel, which holds a LevelViewModel. Nothing here
	/// ties this number to an entry in Levels.
	/// </summary>
	public virtual int CurrentLevel {
		get {
			return _CurrentLevelProperty.Value;
		}

		set {
			_CurrentLevelProperty.Value = value;
		}
	}

	public virtual ModelCollection<LevelViewModel> Levels {
		get {
			return _LevelsProperty;
		}
	}

	public virtual CommandWithSender<LevelsRootViewModel> InitLevels {
		get {
			return _InitLevels;
		}

		set {
			_InitLevels = value;
		}
	}

	public virtual CommandWithSenderAndArgument<LevelsRootViewModel, int> CompleteLevel {
		get {
			return _CompleteLevel;
		}

		set {
			_CompleteLevel = value;
		}
	}

	public virtual CommandWithSenderAndArgument<LevelsRootViewModel, int> LoadAndStartLevel {
		get {
			return _LoadAndStartLevel;
		}

		set {
			_LoadAndStartLevel = value;
		}
	}
	
	protected override void WireCommands( Controller controller ) {
		// Requires a LevelsRootControllerBase. The as cast yields null otherwise, and forming the
		// delegates below then throws.
		var applicationControllerCasted = controller as LevelsRootControllerBase;	
		InitLevels = new CommandWithSender<LevelsRootViewModel>( this, applicationControllerCasted.InitLevels );
		CompleteLevel = new CommandWithSenderAndArgument<LevelsRootViewModel, int>( this, applicationControllerCasted.CompleteLevel );
		LoadAndStartLevel = new CommandWithSenderAndArgument<LevelsRootViewModel, int>( this, applicationControllerCasted.LoadAndStartLevel );
	}
	
	public override void Write(ISerializerStream stream) {
		base.Write(stream);
		stream.SerializeInt("CurrentLevel", CurrentLevel);
		if (stream.DeepSerialize) stream.SerializeArray<LevelViewModel>("Levels", Levels);
	}

	public override void Read(ISerializerStream stream) {
		base.Read(stream);
		CurrentLevel = stream.DeserializeInt("CurrentLevel");
		// Clearing before AddRange makes the loaded levels replace the old ones. On a shallow
		// stream, Levels keeps its contents.
		if (stream.DeepSerialize) {
			Levels.Clear();
			Levels.AddRange(stream.DeserializeObjectArray<LevelViewModel>("Levels"));
		}
	}

	public override void Unbind() {
		base.Unbind();
		_LevelsProperty.CollectionChanged -= new System.Collections.ObjectModel.NotifyCollectionChangedEventHandler(LevelsCollectionChanged);
	}

	protected override void FillProperties(System.Collections.Generic.List<ViewModelPropertyInfo> list) {
		base.FillProperties(list);
		list.Add(new ViewModelPropertyInfo(_CurrentLevelProperty, false, false, false, false));
		list.Add(new ViewModelPropertyInfo(_LevelsProperty, true, true, false, false));
	}

	protected override void FillCommands(System.Collections.Generic.List<ViewModelCommandInfo> list) {
		base.FillCommands(list);
		list.Add(new ViewModelCommandInfo("InitLevels", InitLevels) { ParameterType = typeof(void) });
		list.Add(new ViewModelCommandInfo("CompleteLevel", CompleteLevel) { ParameterType = typeof(int) });
		list.Add(new ViewModelCommandInfo("LoadAndStartLevel", LoadAndStartLevel) { ParameterType = typeof(int) });
	}

	/// <summary>
	/// Only added levels are handled, since NewItems is null for removals and resets. A removed
	/// level keeps its ParentLevelsRoot, and OfType skips entries that are not LevelViewModel.
	/// </summary>
	protected override void LevelsCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs args) {
		if (args.NewItems == null) return;
		foreach( LevelViewModel item in args.NewItems.OfType<LevelViewModel>() ) {
			item.ParentLevelsRoot = this;
		}
	}
	}
