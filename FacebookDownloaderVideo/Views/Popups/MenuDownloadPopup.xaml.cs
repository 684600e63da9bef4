/*
 * A popup page built from XAML whose bindings read the download item it was given, set as binding
 * context after the XAML loads.
 */
using FacebookDownloaderVideo.ViewModels;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace FacebookDownloaderVideo.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuDownloadPopup : PopupPage
    {
        public MenuDownloadPopup(DownloadItemViewModel downloadItem)
        {
            InitializeComponent();
            BindingContext = downloadItem;
        }
    }
}
