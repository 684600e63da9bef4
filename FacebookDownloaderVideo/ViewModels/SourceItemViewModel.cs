/*
 * Represents one selectable download source in the video info popup. Selecting it closes the
 * popup, asks the tabbed page through MessagingCenter to switch to tab 1, and then starts the
 * download through the shared DownloadPageViewModel with this source.
 */
using FacebookDownloaderVideo.Models;
using FacebookDownloaderVideo.Services;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace FacebookDownloaderVideo.ViewModels
{
    public class SourceItemViewModel : BaseViewModel<Source>
    {
        #region Constructors

        public SourceItemViewModel(Source model) : base(model)
        {
        }
        #endregion Constructors

        #region Commands

        public ICommand SelectedItemCommand
        {
            get
            {
                return new Command(SelectedItemAction);
            }
        }
        #endregion Commands
        #region Methods

        private async void SelectedItemAction()
        {
            await NavigationService.BackPopup(true);

            // The sender type, the message name "ChangeTabbedIndex" and the int argument must
            // match the subscriber's, or the message is not delivered.
            MessagingCenter.Send<SourceItemViewModel, int>(this, "ChangeTabbedIndex", 1);
            // An exception from the download, or from saving after it, ends here as a message.
            try
            {
                await MainViewModel.GetInstance().DownloadPageViewModel.DownloadVideoSource(Model);
            }
            catch
            {
                await DialogService.ShowMessage("Error", "Could not download video");
            }
        }
        #endregion Methods
    }
}
