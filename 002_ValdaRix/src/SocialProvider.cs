/// <summary>
/// Names three social services: Facebook, Google and Twitter.
/// </summary>
public enum SocialProvider
{
    Facebook,
    Google,
    Twitter
}
