/*
 * Loads the app's XAML first, so that MainPage, set as root afterwards, can bind to app resources.
 */
using FacebookDownloaderVideo.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FacebookDownloaderVideo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
            MainPage = new MainPage();
        }
    }
}
