/*
 * Holds the observable state of one game session: the state-machine state, party-mode settings and
 * limits, control type, the current level and its number, and the enemy, player, power-up,
 * unlocked-item and turret collections. Each value lives in a backing property object, and the
 * plain properties only get or set its Value. WireCommands binds each command to the
 * GameRootControllerBase method of the same name, with this view model as sender, and FillCommands
 * lists them under those names. Write and Read persist the values by key, with the level and
 * collections only on a deep stream. The CurrentLevel setter and the CollectionChanged handlers
 * point child view models back at this root.
 */
using System.Linq;

public class GameRootViewModel : GameRootViewModelBase {
	/// <summary>
	/// A plain field outside the observable set. Write and Read below never include it, and
	/// FillProperties does not list it.
	/// </summary>
	public GameSessionStats SessionStats;

	public GameRootViewModel(GameRootControllerBase controller, bool initialize = true) : base(controller, initialize) {
	}

	public GameRootViewModel() {
	}
	
	/// <summary>
	/// Gives 0 while CurrentLevel is null and otherwise that level's LevelNumber, so it never
	/// dereferences a missing level.
	/// </summary>
	public override int ComputeCurrentLevelNumber() {
		return CurrentLevel == null ? 0 : CurrentLevel.LevelNumber;
	}
	
	/// <summary>
	/// Builds a one-line label for the group of three level numbers that holds CurrentLevelNumber.
	/// The groups start at 1, 4, 7 and so on, and the current number is wrapped in lime bold
	/// rich-text tags.
	/// </summary>
	public string CurrentLevelString {
		get {
			string s = "Level: ";
			// One below the group's first number, using integer division. For 5 it is (4 / 3) * 3
			// = 3, so 4, 5 and 6 are shown. For 3 it is (2 / 3) * 3 = 0, giving 1, 2 and 3. For 0,
			// (-1) / 3 truncates toward zero to 0, so 1, 2 and 3 are shown with none highlighted.
			int t = (CurrentLevelNumber - 1) / 3 * 3;
			for(int i = 1; i <= 3; i++) {
				int l = t + i;
				// Only the entry equal to CurrentLevelNumber gets the opening and closing tags;
				// the others get empty strings. Every entry is padded with two spaces on each
				// side.
				s += string.Format("  {0}{1}{2}  ", l != CurrentLevelNumber ? "" : "<color=lime><b>", l, l != CurrentLevelNumber ? "" : "</b></color>");
			}
			return s;
		}
	}
	
	/// <summary>
	/// Returns the backing state-machine property itself, which Read uses to call SetState.
	/// GameState below only reads and writes its Value.
	/// </summary>
	public virtual GameState GameStateProperty {
		get {
			return _GameStateProperty;
		}
	}

	/// <summary>
	/// Write persists only this state's Name, and Read restores the state by passing that name to
	/// SetState.
	/// </summary>
	public virtual Invert.StateMachine.State GameState {
		get {
			return _GameStateProperty.Value;
		}

		set {
			_GameStateProperty.Value = value;
		}
	}

	/// <summary>
	/// The pattern for each value: the Property getter returns the observable backing object for
	/// binding, and the plain property of the same base name gets or sets its Value.
	/// </summary>
	public virtual P<bool> IsPartyModeProperty {
		get {
			return _IsPartyModeProperty;
		}
	}

	public virtual bool IsPartyMode {
		get {
			return _IsPartyModeProperty.Value;
		}

		set {
			_IsPartyModeProperty.Value = value;
		}
	}

	public virtual P<LevelViewModel> CurrentLevelProperty {
		get {
			return _CurrentLevelProperty;
		}
	}

	public virtual LevelViewModel CurrentLevel {
		get {
			return _CurrentLevelProperty.Value;
		}

		set {
			_CurrentLevelProperty.Value = value;
			// The back-link is set after the value is stored, and only for a non-null level.
			// Assigning null leaves the previous level's ParentGameRoot pointing at this root.
			// Read assigns through this setter, so a deep-loaded level gets its parent here.
			if( value != null ) {
				value.ParentGameRoot = this;
			}
		}
	}

	public virtual P<ControlType> ControlTypeProperty {
		get {
			return _ControlTypeProperty;
		}
	}

	public virtual ControlType ControlType {
		get {
			return _ControlTypeProperty.Value;
		}

		set {
			_ControlTypeProperty.Value = value;
		}
	}

	public virtual P<int> PartyModeKillLimitProperty {
		get {
			return _PartyModeKillLimitProperty;
		}
	}

	public virtual int PartyModeKillLimit {
		get {
			return _PartyModeKillLimitProperty.Value;
		}

		set {
			_PartyModeKillLimitProperty.Value = value;
		}
	}

	public virtual P<int> PartyModeTimeLimitProperty {
		get {
			return _PartyModeTimeLimitProperty;
		}
	}

	public virtual int PartyModeTimeLimit {
		get {
			return _PartyModeTimeLimitProperty.Value;
		}

		set {
			_PartyModeTimeLimitProperty.Value = value;
		}
	}

	public virtual P<int> CurrentLevelNumberProperty {
		get {
			return _CurrentLevelNumberProperty;
		}
	}

	/// <summary>
	/// Has a setter, but Write and Read leave it out. CurrentLevelString reads this property, not
	/// ComputeCurrentLevelNumber.
	/// </summary>
	public virtual int CurrentLevelNumber {
		get {
			return _CurrentLevelNumberProperty.Value;
		}

		set {
			_CurrentLevelNumberProperty.Value = value;
		}
	}

	/// <summary>
	/// The five collections have no setters. Read clears and refills them, so this class never
	/// swaps the collection objects themselves.
	/// </summary>
	public virtual ModelCollection<EnemyViewModel> Enemies {
		get {
			return _EnemiesProperty;
		}
	}

	public virtual ModelCollection<PlayerViewModel> Players {
		get {
			return _PlayersProperty;
		}
	}

	public virtual ModelCollection<PowerUpViewModel> PowerUps {
		get {
			return _PowerUpsProperty;
		}
	}

	public virtual ModelCollection<UnlockedItemViewModel> UnlockedItems {
		get {
			return _UnlockedItemsProperty;
		}
	}

	public virtual ModelCollection<TurretViewModel> Turrets {
		get {
			return _TurretsProperty;
		}
	}

	/// <summary>
	/// Each command setter is public, but WireCommands assigns every command, so a command set
	/// before WireCommands runs is replaced.
	/// </summary>
	public virtual CommandWithSender<GameRootViewModel> StartGame {
		get {
			return _StartGame;
		}

		set {
			_StartGame = value;
		}
	}

	public virtual CommandWithSender<GameRootViewModel> CompleteLevel {
		get {
			return _CompleteLevel;
		}

		set {
			_CompleteLevel = value;
		}
	}

	public virtual CommandWithSender<GameRootViewModel> LoseGame {
		get {
			return _LoseGame;
		}

		set {
			_LoseGame = value;
		}
	}

	public virtual CommandWithSender<GameRootViewModel> StartCountdown {
		get {
			return _StartCountdown;
		}

		set {
			_StartCountdown = value;
		}
	}

	public virtual CommandWithSender<GameRootViewModel> RestartGame {
		get {
			return _RestartGame;
		}

		set {
			_RestartGame = value;
		}
	}

	public virtual CommandWithSender<GameRootViewModel> InitGame {
		get {
			return _InitGame;
		}

		set {
			_InitGame = value;
		}
	}

	public virtual CommandWithSender<GameRootViewModel> PauseGame {
		get {
			return _PauseGame;
		}

		set {
			_PauseGame = value;
		}
	}

	public virtual CommandWithSender<GameRootViewModel> ResumeGame {
		get {
			return _ResumeGame;
		}

		set {
			_ResumeGame = value;
		}
	}

	public virtual CommandWithSender<GameRootViewModel> QuitGame {
		get {
			return _QuitGame;
		}

		set {
			_QuitGame = value;
		}
	}

	public virtual CommandWithSender<GameRootViewModel> WinGame {
		get {
			return _WinGame;
		}

		set {
			_WinGame = value;
		}
	}

	public virtual CommandWithSender<GameRootViewModel> ShowUnlockedItems {
		get {
			return _ShowUnlockedItems;
		}

		set {
			_ShowUnlockedItems = value;
		}
	}

	/// <summary>
	/// Commands built as CommandWithSenderAndArgument carry one argument besides the sender. It is
	/// an int here, a JoystickButton for the two single-player input commands, and a
	/// PlayerViewModel for SpawnTurret.
	/// </summary>
	public virtual CommandWithSenderAndArgument<GameRootViewModel, int> SpawnPlayers {
		get {
			return _SpawnPlayers;
		}

		set {
			_SpawnPlayers = value;
		}
	}

	public virtual CommandWithSender<GameRootViewModel> SpawnEnemy {
		get {
			return _SpawnEnemy;
		}

		set {
			_SpawnEnemy = value;
		}
	}

	public virtual CommandWithSender<GameRootViewModel> SpawnRandomPowerUp {
		get {
			return _SpawnRandomPowerUp;
		}

		set {
			_SpawnRandomPowerUp = value;
		}
	}

	public virtual CommandWithSenderAndArgument<GameRootViewModel, JoystickButton> MakeSinglePlayerCharge {
		get {
			return _MakeSinglePlayerCharge;
		}

		set {
			_MakeSinglePlayerCharge = value;
		}
	}

	public virtual CommandWithSenderAndArgument<GameRootViewModel, JoystickButton> MakeSinglePlayerRelease {
		get {
			return _MakeSinglePlayerRelease;
		}

		set {
			_MakeSinglePlayerRelease = value;
		}
	}

	public virtual CommandWithSender<GameRootViewModel> StartNextLevel {
		get {
			return _StartNextLevel;
		}

		set {
			_StartNextLevel = value;
		}
	}

	public virtual CommandWithSenderAndArgument<GameRootViewModel, int> StartLevel {
		get {
			return _StartLevel;
		}

		set {
			_StartLevel = value;
		}
	}

	public virtual CommandWithSenderAndArgument<GameRootViewModel, int> SpawnPowerUp {
		get {
			return _SpawnPowerUp;
		}

		set {
			_SpawnPowerUp = value;
		}
	}

	public virtual CommandWithSenderAndArgument<GameRootViewModel, PlayerViewModel> SpawnTurret {
		get {
			return _SpawnTurret;
		}

		set {
			_SpawnTurret = value;
		}
	}
	
	protected override void WireCommands( Controller controller ) {
		// The controller must be a GameRootControllerBase. For any other type the as cast gives
		// null, and forming the delegates below then throws.
		var applicationControllerCasted = controller as GameRootControllerBase;	
		StartGame = new CommandWithSender<GameRootViewModel>( this, applicationControllerCasted.StartGame );
		CompleteLevel = new CommandWithSender<GameRootViewModel>( this, applicationControllerCasted.CompleteLevel );
		LoseGame = new CommandWithSender<GameRootViewModel>( this, applicationControllerCasted.LoseGame );
		StartCountdown = new CommandWithSender<GameRootViewModel>( this, applicationControllerCasted.StartCountdown );
		RestartGame = new CommandWithSender<GameRootViewModel>( this, applicationControllerCasted.RestartGame );
		InitGame = new CommandWithSender<GameRootViewModel>( this, applicationControllerCasted.InitGame );
		PauseGame = new CommandWithSender<GameRootViewModel>( this, applicationControllerCasted.PauseGame );
		ResumeGame = new CommandWithSender<GameRootViewModel>( this, applicationControllerCasted.ResumeGame );
		QuitGame = new CommandWithSender<GameRootViewModel>( this, applicationControllerCasted.QuitGame );
		WinGame = new CommandWithSender<GameRootViewModel>( this, applicationControllerCasted.WinGame );
		ShowUnlockedItems = new CommandWithSender<GameRootViewModel>( this, applicationControllerCasted.ShowUnlockedItems );
		SpawnPlayers = new CommandWithSenderAndArgument<GameRootViewModel, int>( this, applicationControllerCasted.SpawnPlayers );
		SpawnEnemy = new CommandWithSender<GameRootViewModel>( this, applicationControllerCasted.SpawnEnemy );
		SpawnRandomPowerUp = new CommandWithSender<GameRootViewModel>( this, applicationControllerCasted.SpawnRandomPowerUp );
		MakeSinglePlayerCharge = new CommandWithSenderAndArgument<GameRootViewModel, JoystickButton>( this, applicationControllerCasted.MakeSinglePlayerCharge );
		MakeSinglePlayerRelease = new CommandWithSenderAndArgument<GameRootViewModel, JoystickButton>( this, applicationControllerCasted.MakeSinglePlayerRelease );
		StartNextLevel = new CommandWithSender<GameRootViewModel>( this, applicationControllerCasted.StartNextLevel );
		StartLevel = new CommandWithSenderAndArgument<GameRootViewModel, int>( this, applicationControllerCasted.StartLevel );
		SpawnPowerUp = new CommandWithSenderAndArgument<GameRootViewModel, int>( this, applicationControllerCasted.SpawnPowerUp );
		SpawnTurret = new CommandWithSenderAndArgument<GameRootViewModel, PlayerViewModel>( this, applicationControllerCasted.SpawnTurret );
	}
	
	/// <summary>
	/// Scalar values are always written; the level and the collections are written only when
	/// DeepSerialize is true. Keys are the property names, and Read uses the same keys in the same
	/// order.
	/// </summary>
	public override void Write(ISerializerStream stream) {
		base.Write(stream);
		stream.SerializeString("GameState", GameState.Name);
		stream.SerializeBool("IsPartyMode", IsPartyMode);
		if (stream.DeepSerialize) stream.SerializeObject("CurrentLevel", CurrentLevel);
		// Stored as the enum's numeric value and cast back in Read. Renumbering or reordering
		// ControlType members therefore changes what earlier saved data loads as.
		stream.SerializeInt("ControlType", (int)ControlType);
		stream.SerializeInt("PartyModeKillLimit", PartyModeKillLimit);
		stream.SerializeInt("PartyModeTimeLimit", PartyModeTimeLimit);
		if (stream.DeepSerialize) stream.SerializeArray<EnemyViewModel>("Enemies", Enemies);
		if (stream.DeepSerialize) stream.SerializeArray<PlayerViewModel>("Players", Players);
		if (stream.DeepSerialize) stream.SerializeArray<PowerUpViewModel>("PowerUps", PowerUps);
		if (stream.DeepSerialize) stream.SerializeArray<UnlockedItemViewModel>("UnlockedItems", UnlockedItems);
		if (stream.DeepSerialize) stream.SerializeArray<TurretViewModel>("Turrets", Turrets);
	}

	/// <summary>
	/// On a shallow stream the level and all five collections keep their current contents, and only
	/// the scalar values and the state change.
	/// </summary>
	public override void Read(ISerializerStream stream) {
		base.Read(stream);
		_GameStateProperty.SetState(stream.DeserializeString("GameState"));
		IsPartyMode = stream.DeserializeBool("IsPartyMode");
		if (stream.DeepSerialize) {
			CurrentLevel = stream.DeserializeObject<LevelViewModel>("CurrentLevel");
		}
		ControlType = (ControlType)stream.DeserializeInt("ControlType");
		PartyModeKillLimit = stream.DeserializeInt("PartyModeKillLimit");
		PartyModeTimeLimit = stream.DeserializeInt("PartyModeTimeLimit");
		if (stream.DeepSerialize) {
			// Clearing first makes the loaded array replace the old contents rather than being
			// appended to them. The same holds for each collection below.
			Enemies.Clear();
			Enemies.AddRange(stream.DeserializeObjectArray<EnemyViewModel>("Enemies"));
		}
		if (stream.DeepSerialize) {
			Players.Clear();
			Players.AddRange(stream.DeserializeObjectArray<PlayerViewModel>("Players"));
		}
		if (stream.DeepSerialize) {
			PowerUps.Clear();
			PowerUps.AddRange(stream.DeserializeObjectArray<PowerUpViewModel>("PowerUps"));
		}
		if (stream.DeepSerialize) {
			UnlockedItems.Clear();
			UnlockedItems.AddRange(stream.DeserializeObjectArray<UnlockedItemViewModel>("UnlockedItems"));
		}
		if (stream.DeepSerialize) {
			Turrets.Clear();
			Turrets.AddRange(stream.DeserializeObjectArray<TurretViewModel>("Turrets"));
		}
	}

	/// <summary>
	/// Removes the five CollectionChanged handlers after the base unbinds. A fresh delegate
	/// instance still removes an earlier subscription, because delegates with the same target and
	/// method compare equal.
	/// </summary>
	public override void Unbind() {
		base.Unbind();
		_EnemiesProperty.CollectionChanged -= new System.Collections.ObjectModel.NotifyCollectionChangedEventHandler(EnemiesCollectionChanged);
		_PlayersProperty.CollectionChanged -= new System.Collections.ObjectModel.NotifyCollectionChangedEventHandler(PlayersCollectionChanged);
		_PowerUpsProperty.CollectionChanged -= new System.Collections.ObjectModel.NotifyCollectionChangedEventHandler(PowerUpsCollectionChanged);
		_UnlockedItemsProperty.CollectionChanged -= new System.Collections.ObjectModel.NotifyCollectionChangedEventHandler(UnlockedItemsCollectionChanged);
		_TurretsProperty.CollectionChanged -= new System.Collections.ObjectModel.NotifyCollectionChangedEventHandler(TurretsCollectionChanged);
	}

	/// <summary>
	/// Adds each backing property after the base's entries, with four flags. The level and the
	/// collections set the first flag, and the collections also set the second. ControlType sets
	/// only the third, CurrentLevelNumber only the fourth, and the other scalars none.
	/// </summary>
	protected override void FillProperties(System.Collections.Generic.List<ViewModelPropertyInfo> list) {
		base.FillProperties(list);
		list.Add(new ViewModelPropertyInfo(_GameStateProperty, false, false, false, false));
		list.Add(new ViewModelPropertyInfo(_IsPartyModeProperty, false, false, false, false));
		list.Add(new ViewModelPropertyInfo(_CurrentLevelProperty, true, false, false, false));
		list.Add(new ViewModelPropertyInfo(_ControlTypeProperty, false, false, true, false));
		list.Add(new ViewModelPropertyInfo(_PartyModeKillLimitProperty, false, false, false, false));
		list.Add(new ViewModelPropertyInfo(_PartyModeTimeLimitProperty, false, false, false, false));
		list.Add(new ViewModelPropertyInfo(_CurrentLevelNumberProperty, false, false, false, true));
		list.Add(new ViewModelPropertyInfo(_EnemiesProperty, true, true, false, false));
		list.Add(new ViewModelPropertyInfo(_PlayersProperty, true, true, false, false));
		list.Add(new ViewModelPropertyInfo(_PowerUpsProperty, true, true, false, false));
		list.Add(new ViewModelPropertyInfo(_UnlockedItemsProperty, true, true, false, false));
		list.Add(new ViewModelPropertyInfo(_TurretsProperty, true, true, false, false));
	}

	/// <summary>
	/// Registers each command under its property name. ParameterType is typeof(void) for
	/// sender-only commands and the argument type for the others, so a new command needs an entry
	/// here as well as in WireCommands.
	/// </summary>
	protected override void FillCommands(System.Collections.Generic.List<ViewModelCommandInfo> list) {
		base.FillCommands(list);
		list.Add(new ViewModelCommandInfo("StartGame", StartGame) { ParameterType = typeof(void) });
		list.Add(new ViewModelCommandInfo("CompleteLevel", CompleteLevel) { ParameterType = typeof(void) });
		list.Add(new ViewModelCommandInfo("LoseGame", LoseGame) { ParameterType = typeof(void) });
		list.Add(new ViewModelCommandInfo("StartCountdown", StartCountdown) { ParameterType = typeof(void) });
		list.Add(new ViewModelCommandInfo("RestartGame", RestartGame) { ParameterType = typeof(void) });
		list.Add(new ViewModelCommandInfo("InitGame", InitGame) { ParameterType = typeof(void) });
		list.Add(new ViewModelCommandInfo("PauseGame", PauseGame) { ParameterType = typeof(void) });
		list.Add(new ViewModelCommandInfo("ResumeGame", ResumeGame) { ParameterType = typeof(void) });
		list.Add(new ViewModelCommandInfo("QuitGame", QuitGame) { ParameterType = typeof(void) });
		list.Add(new ViewModelCommandInfo("WinGame", WinGame) { ParameterType = typeof(void) });
		list.Add(new ViewModelCommandInfo("ShowUnlockedItems", ShowUnlockedItems) { ParameterType = typeof(void) });
		list.Add(new ViewModelCommandInfo("SpawnPlayers", SpawnPlayers) { ParameterType = typeof(int) });
		list.Add(new ViewModelCommandInfo("SpawnEnemy", SpawnEnemy) { ParameterType = typeof(void) });
		list.Add(new ViewModelCommandInfo("SpawnRandomPowerUp", SpawnRandomPowerUp) { ParameterType = typeof(void) });
		list.Add(new ViewModelCommandInfo("MakeSinglePlayerCharge", MakeSinglePlayerCharge) { ParameterType = typeof(JoystickButton) });
		list.Add(new ViewModelCommandInfo("MakeSinglePlayerRelease", MakeSinglePlayerRelease) { ParameterType = typeof(JoystickButton) });
		list.Add(new ViewModelCommandInfo("StartNextLevel", StartNextLevel) { ParameterType = typeof(void) });
		list.Add(new ViewModelCommandInfo("StartLevel", StartLevel) { ParameterType = typeof(int) });
		list.Add(new ViewModelCommandInfo("SpawnPowerUp", SpawnPowerUp) { ParameterType = typeof(int) });
		list.Add(new ViewModelCommandInfo("SpawnTurret", SpawnTurret) { ParameterType = typeof(PlayerViewModel) });
	}

	/// <summary>
	/// NewItems is null for changes that add nothing, such as a removal or a reset, so only added
	/// enemies are handled. Each gets this root as ParentGameRoot, while removed enemies keep their
	/// old back-link.
	/// </summary>
	protected override void EnemiesCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs args) {
		if (args.NewItems == null) return;
		// OfType skips null entries and items of any other type instead of throwing a cast error.
		foreach( EnemyViewModel item in args.NewItems.OfType<EnemyViewModel>() ) {
			item.ParentGameRoot = this;
		}
	}

	/// <summary>
	/// Same rule as for Enemies: only newly added players get this root as ParentGameRoot.
	/// </summary>
	protected override void PlayersCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs args) {
		if (args.NewItems == null) return;
		foreach( PlayerViewModel item in args.NewItems.OfType<PlayerViewModel>() ) {
			item.ParentGameRoot = this;
		}
	}

	/// <summary>
	/// Same rule: only newly added power-ups are linked back to this root.
	/// </summary>
	protected override void PowerUpsCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs args) {
		if (args.NewItems == null) return;
		foreach( PowerUpViewModel item in args.NewItems.OfType<PowerUpViewModel>() ) {
			item.ParentGameRoot = this;
		}
	}

	/// <summary>
	/// Same rule: only newly added unlocked items are linked back to this root.
	/// </summary>
	protected override void UnlockedItemsCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs args) {
		if (args.NewItems == null) return;
		foreach( UnlockedItemViewModel item in args.NewItems.OfType<UnlockedItemViewModel>() ) {
			item.ParentGameRoot = this;
		}
	}

	/// <summary>
	/// Same rule: only newly added turrets are linked back to this root.
	/// </summary>
	protected override void TurretsCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs args) {
		if (args.NewItems == null) return;
		foreach( TurretViewModel item in args.NewItems.OfType<TurretViewModel>() ) {
			item.ParentGameRoot = this;
		}
	}
	}
