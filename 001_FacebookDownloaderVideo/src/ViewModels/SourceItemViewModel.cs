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

            MessagingCenter.Send<SourceItemViewModel, int>(this, "ChangeTabbedIndex", 1);
            MainViewModel.GetInstance().DownloadPageViewModel.DownloadVideoSource(Model);
        }
        #endregion Methods
    }
}
