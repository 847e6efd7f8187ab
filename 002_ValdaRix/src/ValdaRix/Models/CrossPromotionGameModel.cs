/*
 * Describes one promoted game: its title, one or more image URLs, and two store links.
 */
namespace ValdaRix.Models
{
    public class CrossPromotionGameModel
    {
        public string Title;

        public string ImageUrl;

        public string[] ImageUrls;

        public string PlayStoreUrl;

        public string AppStoreUrl;
    }
}
