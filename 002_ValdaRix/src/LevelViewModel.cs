/*
 * Holds one level's observable number and enemy collection, plus back-links to the game root and
 * the levels root that contain it. The parent links are plain fields set from outside:
 * GameRootViewModel's CurrentLevel setter fills ParentGameRoot, and LevelsRootViewModel's Levels
 * handler fills ParentLevelsRoot. The two commands go to the LevelControllerBase methods of the
 * same name. Write and Read persist the number always and the enemies only on a deep stream.
 */
using System.Linq;

public class LevelViewModel : LevelViewModelBase {
	/// <summary>
	/// Neither back-link is written by Write, read by Read or listed in FillProperties.
	/// </summary>
	private GameRootViewModel _ParentGameRoot;
	private LevelsRootViewModel _ParentLevelsRoot;

	public LevelViewModel(LevelControllerBase controller, bool initialize = true) : base(controller, initialize) {
	}

	public LevelViewModel() {
	}
	
	/// <summary>
	/// True for every level number that is a multiple of LevelController.LEVEL_TIERS, including a
	/// level number of 0.
	/// </summary>
	public bool IsBossLevel {
		get {
			return LevelNumber % LevelController.LEVEL_TIERS == 0;
		}
	}
	
	public virtual P<int> LevelNumberProperty {
		get {
			return _LevelNumberProperty;
		}
	}

	public virtual int LevelNumber {
		get {
			return _LevelNumberProperty.Value;
		}

		set {
			_LevelNumberProperty.Value = value;
		}
	}

	public virtual ModelCollection<EnemyViewModel> Enemies {
		get {
			return _EnemiesProperty;
		}
	}

	public virtual CommandWithSender<LevelViewModel> StartLevel {
		get {
			return _StartLevel;
		}

		set {
			_StartLevel = value;
		}
	}

	public virtual CommandWithSender<LevelViewModel> PrepLevel {
		get {
			return _PrepLevel;
		}

		set {
			_PrepLevel = value;
		}
	}

	public virtual GameRootViewModel ParentGameRoot {
		get {
			return _ParentGameRoot;
		}

		set {
			_ParentGameRoot = value;
		}
	}

	public virtual LevelsRootViewModel ParentLevelsRoot {
		get {
			return _ParentLevelsRoot;
		}

		set {
			_ParentLevelsRoot = value;
		}
	}
	
	protected override void WireCommands( Controller controller ) {
		// Requires a LevelControllerBase. The as cast yields null for other types, and forming the
		// two delegates then throws.
		var applicationControllerCasted = controller as LevelControllerBase;	
		StartLevel = new CommandWithSender<LevelViewModel>( this, applicationControllerCasted.StartLevel );
		PrepLevel = new CommandWithSender<LevelViewModel>( this, applicationControllerCasted.PrepLevel );
	}
	
	public override void Write(ISerializerStream stream) {
		base.Write(stream);
		stream.SerializeInt("LevelNumber", LevelNumber);
		if (stream.DeepSerialize) stream.SerializeArray<EnemyViewModel>("Enemies", Enemies);
	}

	/// <summary>
	/// A shallow stream changes only LevelNumber. The enemy list is cleared and replaced only on a
	/// deep one.
	/// </summary>
	public override void Read(ISerializerStream stream) {
		base.Read(stream);
		LevelNumber = stream.DeserializeInt("LevelNumber");
		if (stream.DeepSerialize) {
			Enemies.Clear();
			Enemies.AddRange(stream.DeserializeObjectArray<EnemyViewModel>("Enemies"));
		}
	}

	public override void Unbind() {
		base.Unbind();
		_EnemiesProperty.CollectionChanged -= new System.Collections.ObjectModel.NotifyCollectionChangedEventHandler(EnemiesCollectionChanged);
	}

	protected override void FillProperties(System.Collections.Generic.List<ViewModelPropertyInfo> list) {
		base.FillProperties(list);
		list.Add(new ViewModelPropertyInfo(_LevelNumberProperty, false, false, false, false));
		list.Add(new ViewModelPropertyInfo(_EnemiesProperty, true, true, false, false));
	}

	protected override void FillCommands(System.Collections.Generic.List<ViewModelCommandInfo> list) {
		base.FillCommands(list);
		list.Add(new ViewModelCommandInfo("StartLevel", StartLevel) { ParameterType = typeof(void) });
		list.Add(new ViewModelCommandInfo("PrepLevel", PrepLevel) { ParameterType = typeof(void) });
	}

	/// <summary>
	/// Each added enemy gets this level as ParentLevel. Enemies added to GameRootViewModel's
	/// Enemies get ParentGameRoot instead, so one enemy can hold both links. Removed enemies keep
	/// theirs.
	/// </summary>
	protected override void EnemiesCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs args) {
		if (args.NewItems == null) return;
		foreach( EnemyViewModel item in args.NewItems.OfType<EnemyViewModel>() ) {
			item.ParentLevel = this;
		}
	}
	}
