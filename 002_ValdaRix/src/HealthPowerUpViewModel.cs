/// <summary>
/// Describes the healing power-up for display. Its name carries a lime "+" inside rich-text color
/// tags, its description says it heals completely, and IsAttatchToCollectingTargeter is false for
/// every instance. WireCommands, Write, Read, Unbind, FillProperties and FillCommands only call
/// their base versions, so it adds no state, commands or serialized data of its own.
/// </summary>
public class HealthPowerUpViewModel : HealthPowerUpViewModelBase {
	public HealthPowerUpViewModel(HealthPowerUpControllerBase controller, bool initialize = true) : base(controller, initialize) {
	}

	public HealthPowerUpViewModel() {
	}
	
	public override string DisplayName {
		get {
			return "Health<color=lime>+</color>";
		}
	}
	
	public override string Description {
		get {
			return "Heals you completely";
		}
	}
	
	public override bool IsAttatchToCollectingTargeter {
		get {
			return false;
		}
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
