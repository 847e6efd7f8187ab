/// <summary>
/// Adds nothing to its base type. Both constructors defer to the base, and WireCommands, Write,
/// Read, Unbind, FillProperties and FillCommands each just call the base version, so every
/// property, command and serialized value comes from the base class.
/// </summary>
public class LaserBeamViewModel : LaserBeamViewModelBase {
	public LaserBeamViewModel(LaserBeamControllerBase controller, bool initialize = true) : base(controller, initialize) {
	}

	public LaserBeamViewModel() {
	}
	
	protected override void WireCommands( Controller controller ) {
		base.WireCommands(controller);
	}
	
	public override void Write(ISerializerStream stream) {
		base.Write(stream);
	}

	public override void Read(ISerializerStream stream) {
		base.Read(stream);
	}

	public override void Unbind() {
		base.Unbind();
	}

	protected override void FillProperties(System.Collections.Generic.List<ViewModelPropertyInfo> list) {
		base.FillProperties(list);
	}

	protected override void FillCommands(System.Collections.Generic.List<ViewModelCommandInfo> list) {
		base.FillCommands(list);
	}
	}
