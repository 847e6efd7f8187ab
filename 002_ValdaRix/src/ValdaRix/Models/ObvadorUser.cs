using System.Collections.Generic;

namespace ValdaRix.Models
{
    /// <summary>
    /// PUD lets a game attach its own data type, which must derive from ObvadorUserData.
    /// </summary>
    public class ObvadorUser<PUD> where PUD:ObvadorUserData
    {
        public string _id;


        protected string email;
        
        public int facebookInvitesAccepted;

        public int facebookInvitesRewarded;

        public List<FacebookRequests> facebookRequests;

        public ProviderIds providerIds;

        public PUD UserData;
    }

    /// <summary>
    /// Base for per-game custom data stored on the player record.
    /// </summary>
    public class ObvadorUserData
    {
        public int RewardedFacebookInvites;
    }
}
