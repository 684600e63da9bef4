/*
 * A Xamarin.Forms page whose layout and controls come from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FacebookDownloaderVideo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UrlPage : ContentPage
    {
        public UrlPage()
        {
            // Must run first so XAML-declared controls exist before they are used.
            InitializeComponent();
        }
    }
}
