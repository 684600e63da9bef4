/*
 * A popup page whose content and bindings come entirely from its compiled XAML.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace FacebookDownloaderVideo.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoInfoPopup : PopupPage
    {
        public VideoInfoPopup()
        {
            InitializeComponent();
        }
    }
}
