/// <summary>
/// Carries one boolean success flag from a response.
/// </summary>
public class RegisterPushResponseModel
{
    public bool success;
}
