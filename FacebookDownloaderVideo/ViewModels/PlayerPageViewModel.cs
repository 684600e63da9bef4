/*
 * Backs the video player page for one download. The constructor builds the video source from the
 * download's local file path, and the commands close the modal page and share the file. The path
 * is read only once, so changing Download.Path later does not change Source.
 */
using FacebookDownloaderVideo.Models;
using FacebookDownloaderVideo.Services;
using Octane.Xamarin.Forms.VideoPlayer;
using System;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FacebookDownloaderVideo.ViewModels
{
    public class PlayerPageViewModel : BaseViewModel
    {
        #region Constructors

        public PlayerPageViewModel(Download download)
        {
            Download = download;
            Source = VideoSource.FromFile(download.Path);
        }
        #endregion Constructors

        #region Properties

        public VideoSource Source { get; set; }
        public Download Download { get; set; }
        #endregion Properties

        #region Commands
        public ICommand ClosePlayerCommand
        {
            get
            {
                return new Command(ClosePlayerAction);
            }
        }
        public ICommand ShareVideoCommand
        {
            get
            {
                return new Command(Share);
            }
        }
        #endregion Commands

        #region Methods

        /// <summary>
        /// Closes the player, which was opened as a modal page.
        /// </summary>
        private async void ClosePlayerAction()
        {
            await NavigationService.BackModalPage(true);
        }

        /// <summary>
        /// Shares the local file under its file name. Any failure, such as a missing file, ends in
        /// an error message.
        /// </summary>
        private async void Share()
        {
            try
            {
                await Xamarin.Essentials.Share.RequestAsync(new ShareFileRequest
                {
                    File = new ShareFile(Download.Path),
                    Title = Download.FileName
                });
            }
            catch
            {
                await DialogService.ShowMessage("Error", "Could not share video");
            }
        }
        #endregion Methods
    }
}
