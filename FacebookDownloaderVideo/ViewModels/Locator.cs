namespace FacebookDownloaderVideo.ViewModels
{
    /// <summary>
    /// The "Locator" resource of App.xaml: pages bind Path=Instance.XViewModel.
    /// </summary>
    public class Locator
    {
        public Locator()
        {
            Instance = new MainViewModel();
        }

        public MainViewModel Instance { get; set; }
    }
}
