namespace ValdaRix.Models
{
    /// <summary>
    /// The user's id at each provider the account is linked to; empty when not linked.
    /// </summary>
    public class ProviderIds
    {
        public string device;

        public string facebook;
    }
}
