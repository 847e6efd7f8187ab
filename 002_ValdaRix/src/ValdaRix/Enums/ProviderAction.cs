/*
 * Three actions taken with a login provider: Login, Add, Remove.
 */
namespace ValdaRix.Enums
{
    public enum ProviderAction
    {
        Login,
        Add,
        Remove
    }
}
