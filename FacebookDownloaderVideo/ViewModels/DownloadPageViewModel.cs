/*
 * Holds the list of saved downloads and performs new downloads. LoadData fills the list from the
 * database once, and again only after IsLoaded is cleared, marking each record with whether its
 * file still exists. DownloadVideoSource downloads a chosen source behind a cancellable progress
 * dialog, saves the record, and puts it at the top of the list, replacing any earlier entry with
 * the same source URL. Selecting an item opens the player, and the selection is then reset to null
 * so the same item can be picked again.
 */
using Acr.UserDialogs;
using FacebookDownloaderVideo.Interfaces;
using FacebookDownloaderVideo.Models;
using FacebookDownloaderVideo.Services;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FacebookDownloaderVideo.ViewModels
{
    public class DownloadPageViewModel : BaseViewModel
    {
        #region Atributtes

        /// <summary>
        /// A new source is created for each download. The progress dialog's cancel action cancels
        /// it.
        /// </summary>
        private CancellationTokenSource cancelToken;
        private ObservableCollection<DownloadItemViewModel> downloads;
        private DownloadItemViewModel downloadSelected;
        
        #endregion Atributtes

        #region Constructors
        public DownloadPageViewModel()
        {
            Downloads = new ObservableCollection<DownloadItemViewModel>();
            DownloadService = new DownloadService();
        }
        #endregion Constructors

        #region Properties

        private DownloadService DownloadService { get; set; }

        public ObservableCollection<DownloadItemViewModel> Downloads { get => downloads; set => SetValue(ref downloads, value); }

        public DownloadItemViewModel DownloadSelected
        {
            get => downloadSelected; 

            // A non-null value starts OpenVideoPlayer. When OpenVideoPlayer sets the selection
            // back to null, the setter runs again but does nothing further.
            set
            {
                SetValue(ref downloadSelected, value);
                if (value != null)
                {
                    OpenVideoPlayer(value.Model);
                }
            }
        }

        #endregion Properties

        #region Methods

        private async void OpenVideoPlayer(Download download)
        {
            // For a record whose file is missing, the player is not opened. The selection is
            // cleared after one second.
            if (!download.IsExist)
            {
                await Task.Delay(1000);
                DownloadSelected = null;
                return;
            }

            MainViewModel.GetInstance().PlayerPageViewModel = new PlayerPageViewModel(download);
            await NavigationService.Navigate(Pages.PlayerPage, true);

            DownloadSelected = null;
        }
        /// <summary>
        /// Returns true if storage permission is already granted or is granted after the request.
        /// It returns false on denial or on any exception. The rationale call's result is not used.
        /// </summary>
        private async Task<bool> CheckStoragePermission()
        {
            try
            {
                var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
                if (status != PermissionStatus.Granted)
                {
                    await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Storage);

                    //Request
                    var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                    if (results[Permission.Storage] == PermissionStatus.Granted)
                    {
                        return true;
                    }

                    return false;
                }
                return true;
            }
            catch (Exception)
            {

                return false;
            }
        }
        /// <summary>
        /// Skipped while IsLoaded is true. If permission is refused, it returns before touching
        /// IsLoading, and the list keeps its current items.
        /// </summary>
        public async void LoadData()
        {
            if (IsLoaded)
                return;

            if (!await CheckStoragePermission())
                return;

            IsLoading = true;

            List<Download> downloads = DataService.GeneralSelect<Download>();
            Downloads.Clear();
            foreach (var download in downloads)
            {
                // IsExist is refreshed on every load, and OpenVideoPlayer relies on it.
                download.IsExist = File.Exists(download.Path);
                Downloads.Add(new DownloadItemViewModel(download));
            }

            OnPropertyChanged(nameof(Downloads));
            IsLoading = false;
            IsLoaded = true;
        }

        /// <summary>
        /// Expects UrlPageViewModel.Url and VideoInfoPopupViewModel.VideoInfo on MainViewModel to
        /// be set, because the new record copies the Facebook URL and picture from them.
        /// </summary>
        public async Task DownloadVideoSource(Source source)
        {
            cancelToken = new CancellationTokenSource();
            // The file name is the current local time as month, day and year, then hour and
            // minute, then milliseconds, followed by ".mp4".
            string fileName = $"{DateTime.Now.ToString("MMddyyyy_HHmm_fff")}.mp4";
            Download download = new Download
            {
                FileName = fileName,
                Url = source.Url,
                FacebookUrl = MainViewModel.GetInstance().UrlPageViewModel.Url,
                Type = source.Type,
                Size = source.Size,
                Date = DateTime.Now,
                Picture = MainViewModel.GetInstance().VideoInfoPopupViewModel.VideoInfo.Picture,
            };

            // The dialog's cancel button calls cancelToken.Cancel, which stops the download
            // through the token passed below.
            using (var dlg = UserDialogs.Instance?.Progress("Downloading...", () => { cancelToken.Cancel(); }, null, true, MaskType.Black))
            {
                try
                {
               

                    var progressIndicator = new Progress<ProgressDownload>(async (progress) =>
                    {
                        // Progress is treated as a fraction. For example, 0.425 times 100 is 42.5,
                        // and Convert.ToInt32 rounds that to even, giving 42.
                        dlg.PercentComplete = Convert.ToInt32(progress.Progress * 100);
                        dlg.Title = progress.DownloadedSize + " / " + progress.TotalSize;
                    });

                    // IsLoaded is cleared so that a later LoadData call will reload from the
                    // database if this method returns early.
                    IsLoaded = false;
                    IsLoading = true;
                    // An interstitial ad is shown and awaited before the download starts.
                    await DependencyService.Get<IAdInterstitial>(DependencyFetchTarget.GlobalInstance).ShowAd(null);

                    await DownloadService.DownloadFileAsync(download, progressIndicator, cancelToken.Token);
                    // On cancellation this returns from inside the using block. The finally clears
                    // IsLoading, the dialog is disposed, no record is saved, and IsLoaded stays
                    // false.
                    if (cancelToken.IsCancellationRequested)
                    {
                        return;
                    }

                    dlg.PercentComplete = 100;
                    // Waits 1.5 seconds so the full bar is visible before the dialog closes at the
                    // end of the using block.
                    await Task.Delay(1500);
                }
                finally { IsLoading = false; }
            }

            // The record is saved only after the dialog has closed. If saving fails, the list is
            // left as it was.
            if (!DataService.GeneralInsert(download))
            {
                await DialogService.ShowMessage("Error", "Could not save video");
                return;
            }
            // Matches on the direct source URL. An earlier record for the same source is removed
            // from both the database and the list, so downloading it again replaces the entry
            // instead of adding a duplicate.
            DownloadItemViewModel item = Downloads.Where(x => x.Model.Url == download.Url).FirstOrDefault();
            if (item != null)
            {
                item.DeleteItem();
                Downloads.Remove(item);
            }
            Downloads.Insert(0, new DownloadItemViewModel(download));
            OnPropertyChanged(nameof(Downloads));
            IsLoaded = true;
            IsLoading = false;
        }

        /// <summary>
        /// Moves the item to the top of the list. If the item was not in the list, Remove returns
        /// false and the item is still inserted.
        /// </summary>
        public void UpdateDownloadItems(DownloadItemViewModel downloadItem)
        {
            Downloads.Remove(downloadItem);
            Downloads.Insert(0, downloadItem);
            OnPropertyChanged(nameof(Downloads));
        }
        #endregion Methods
    }
}
