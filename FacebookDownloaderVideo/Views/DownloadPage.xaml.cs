/*
 * Loads its XAML when the page is made. Each time the page appears, it has its binding context
 * reload data if that context is a DownloadPageViewModel; otherwise nothing happens.
 */
using FacebookDownloaderVideo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FacebookDownloaderVideo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DownloadPage : ContentPage
    {
        public DownloadPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            (BindingContext as DownloadPageViewModel)?.LoadData();
        }
    }
}
