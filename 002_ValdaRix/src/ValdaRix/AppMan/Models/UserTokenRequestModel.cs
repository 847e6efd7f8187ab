/*
 * Token request body sent by StartSession: the API key as appToken, the user id as externalId, and
 * a referrer that may be null.
 */
namespace ValdaRix.AppMan.Models
{
    using Newtonsoft.Json;
    using ValdaRix.Models;

    internal class UserTokenRequestModel
    {
        public string appToken;
        public string externalId;
        public ReferrerModel referrer;

        public UserTokenRequestModel(string appToken, string externalId, ReferrerModel referrer)
        {
            this.appToken = appToken;
            this.externalId = externalId;
            this.referrer = referrer;
        }
    }
}
