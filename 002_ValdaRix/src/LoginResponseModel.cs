/// <summary>
/// Plain data holder with a single public string field, token.
/// </summary>
public class LoginResponseModel
{
    public string token;
}
