namespace FacebookDownloaderVideo.ViewModels
{
    /// <summary>
    /// Holds the view models that the pages bind through the Locator; the newest one made is the
    /// instance that GetInstance returns.
    /// </summary>
    public class MainViewModel
    {
        #region Attributes

        private static MainViewModel instance;

        #endregion Attributes

        #region Constructors

        public MainViewModel()
        {
            instance = this;
            UrlPageViewModel = new UrlPageViewModel();
            DownloadPageViewModel = new DownloadPageViewModel();
        }

        #endregion Constructors

        #region Properties

        public UrlPageViewModel UrlPageViewModel { get; set; }

        public DownloadPageViewModel DownloadPageViewModel { get; set; }

        public TutorialPageViewModel TutorialPageViewModel { get; set; }

        public VideoInfoPopupViewModel VideoInfoPopupViewModel { get; set; }

        public PlayerPageViewModel PlayerPageViewModel { get; set; }

        #endregion Properties

        #region Methods

        public static MainViewModel GetInstance()
        {
            return instance ?? new MainViewModel();
        }

        #endregion Methods
    }
}
