/*
 * The tabbed root page switches to the child tab at the index sent by any SourceItemViewModel in a
 * ChangeTabbedIndex message.
 */
using FacebookDownloaderVideo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FacebookDownloaderVideo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : TabbedPage
    {
        public MainPage()
        {
            InitializeComponent();
            MessagingCenter.Subscribe<SourceItemViewModel, int>(this, "ChangeTabbedIndex", (sender, index) => CurrentPage = Children[index]);
        }
    }
}
