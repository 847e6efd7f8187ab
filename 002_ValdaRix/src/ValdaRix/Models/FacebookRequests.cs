/*
 * Bundles a request id, a reward id and an amount, all set together by the one constructor.
 */
namespace ValdaRix.Models
{
    public class FacebookRequests
    {
        public string requestId;

        public string rewardId;

        public int amount;

        public FacebookRequests(string requestId, string rewardId, int amount)
        {
            this.requestId = requestId;
            this.rewardId = rewardId;
            this.amount = amount;
        }
    }
}
