/*
 * Declares a view that only carries a chosen banner size from a fixed set and holds no drawing
 * logic.
 */
using Xamarin.Forms;

namespace FacebookDownloaderVideo.Controls
{
    public class AdBanner : View
    {
        public enum Sizes
        {
            Standardbanner,
            LargeBanner,
            MediumRectangle,
            FullBanner,
            Leaderboard,
            SmartBannerPortrait 
        }

        public Sizes Size { get; set; }
    }
}
