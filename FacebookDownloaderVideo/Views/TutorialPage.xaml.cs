namespace FacebookDownloaderVideo.Views {
    using Xamarin.Forms;
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class TutorialPage : global::Xamarin.Forms.ContentPage {
        
        public TutorialPage() {
            this.InitializeComponent();
        }
    }
}
