/// <summary>
/// Force field power-up; it adds nothing to the base behaviour.
/// </summary>
public class ForceFieldController : ForceFieldControllerBase
{
    public ForceFieldController()
        : base()
    {
    }

    public override void InitializeForceField(ForceFieldViewModel forceField)
    {
        // empty
    }
}
