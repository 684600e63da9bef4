/*
 * Builds a fixed-height content view that shows a faint, bold "AD" label centred in a grid until
 * something else replaces its content.
 */
using Xamarin.Forms;

namespace FacebookDownloaderVideo.Controls
{
    public class NativeAdView : ContentView
    {
        public NativeAdView()
        {
            // The height is fixed at 360 and the margin leaves no bottom gap, then the placeholder
            // is installed.
            HeightRequest = 360;
            Margin = new Thickness(8, 8, 8, 0);
            SetPlaceholderContent();
        }

        private void SetPlaceholderContent()
        {
            var grid = new Grid();
            var placeholderLabel = new Label
            {
                Text = "AD",
                FontSize = 48,
                FontAttributes = FontAttributes.Bold,
                Opacity = 0.3,
                TextColor = Color.White,
                VerticalOptions = new LayoutOptions(LayoutAlignment.Center, true),
                HorizontalOptions = new LayoutOptions(LayoutAlignment.Center, true)
            };
            grid.Children.Add(placeholderLabel);
            Content = grid;
        }
    }
}
