/*
 * Backs the URL entry page. It keeps the URL and a flag saying whether FacebookService accepts it,
 * and it can paste from the clipboard, open the tutorial and fetch video info. Every assignment to
 * Url runs the check again, including a paste and DownloadItemViewModel's download again.
 * DownloadVideoInfoAction refuses when the flag is false. Otherwise it shows a loading dialog
 * while fetching and opens the sources popup with a new VideoInfoPopupViewModel.
 */
using FacebookDownloaderVideo.Services;
using System;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Acr.UserDialogs;
using FacebookDownloaderVideo.Models;
using FacebookDownloaderVideo.Interfaces;

namespace FacebookDownloaderVideo.ViewModels
{
    public class UrlPageViewModel : BaseViewModel
    {
        #region Attributes

        private bool _isUrlCheck;
        private string _url;
      
        #endregion Attributes
        #region Constructors

        public UrlPageViewModel()
        {
        }

        #endregion Constructors
        #region Properties

        public bool IsUrlCheck { get => _isUrlCheck; set => SetValue(ref _isUrlCheck, value); }

        /// <summary>
        /// The check runs even when the value is unchanged, so IsUrlCheck always reflects the
        /// current Url.
        /// </summary>
        public string Url { get => _url; set { SetValue(ref _url, value); CheckUrlFacebook(value); } }

        #endregion Properties
        #region Commands
        public ICommand OpenTutorialPage
        {
            get
            {
                return new Command(OpenTutorialAction);
            }
        }
        public ICommand PasteUrlCommand
        {
            get
            {
                return new Command(PasteUrlAction);
            }
        }

        public ICommand DownloadVideoInfoCommand
        {
            get
            {
                return new Command(DownloadVideoInfoAction);
            }
        }


        #endregion Commands
        #region Methods
        /// <summary>
        /// A new tutorial view model is made each time, so the page always starts on tutorial 0.
        /// </summary>
        private async void OpenTutorialAction()
        {
            MainViewModel.GetInstance().TutorialPageViewModel = new TutorialPageViewModel();
            await NavigationService.Navigate(Pages.TutorialPage, true);
        }

        private async void DownloadVideoInfoAction()
        {
            if (!IsUrlCheck)
            {
                await DialogService.ShowMessage("Information", "The URL you placed is not from Facebook");
                return;
            }

            // The loading dialog closes when the using block ends, including when no video info
            // comes back. A null result ends the action without any message.
            using (var dlg = UserDialogs.Instance?.Loading("Loading Information...", null, null, true, null))
            {
                VideoInfo video = await FacebookService.GetVideoInfo(Url);
                if (video == null)
                    return;

                // Assigned before navigating. DownloadPageViewModel later reads VideoInfo.Picture
                // from it when it saves a download.
                MainViewModel.GetInstance().VideoInfoPopupViewModel = new VideoInfoPopupViewModel(video);
                await NavigationService.Navigate(Pages.VideoInfoPopup, true);
            }

        }
        private async void PasteUrlAction()
        {
            // The URL is left unchanged when the clipboard holds no text.
            if (Clipboard.HasText)
            {
                Url = await Clipboard.GetTextAsync();
            }
        }

        private void CheckUrlFacebook(string url)
        {
            IsUrlCheck = FacebookService.CheckUrlFacebook(url);
        }

        #endregion Methods
    }
}
