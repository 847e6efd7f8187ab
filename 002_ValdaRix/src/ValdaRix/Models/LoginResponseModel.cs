/*
 * Holds a token string and an integer version from a login response.
 */
namespace ValdaRix.Models
{
    public class LoginResponseModel
    {
        public string token;

        public int version;
    }
}
