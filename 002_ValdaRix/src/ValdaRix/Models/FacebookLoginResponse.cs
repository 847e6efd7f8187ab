/*
 * Holds the inviter name taken from a login response.
 */
namespace ValdaRix.Models
{
    public class FacebookLoginResponse
    {
        public string inviterName;
    }
}
