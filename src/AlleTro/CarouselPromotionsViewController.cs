/*
 * Defines three string key constants for the carousel promotions' show-on-start version, count and
 * promotion hash.
 */
namespace AlleTro
{
    public class CarouselPromotionsViewController
    {
        public const string SHOW_ON_START_VERSION_KEY = "CarouselPromotionsShowOnStartVersion";
        public const string SHOW_ON_START_TIMES_KEY = "CarouselPromotionsShowOnStartTimes";
        public const string SHOW_ON_START_PROMOTIONS_HASH_KEY = "CarouselPromotionsShowOnStartPromotionsHash";
    }
}
