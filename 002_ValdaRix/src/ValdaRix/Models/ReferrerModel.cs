/*
 * Holds four attribution strings: media source, campaign, ad set and ad.
 */
namespace ValdaRix.Models
{
    public class ReferrerModel
    {
        public string mediaSource;

        public string campaign;

        public string adSet;

        public string ad;
    }
}
