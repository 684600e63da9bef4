/*
 * Backs one saved download in the list. It builds a context menu, shows the menu as a popup, and
 * runs the chosen action on the Download model, the file on disk and the database. MenuAction
 * fills the caption fields and Menu before it opens the popup. MenuSelectedAction then compares
 * the chosen caption with those same fields, so MenuAction must run first. Rename and delete
 * change both the file and the database, then clear the download page's IsLoaded flag so LoadData
 * rebuilds the list.
 */
using Acr.UserDialogs;
using FacebookDownloaderVideo.Models;
using FacebookDownloaderVideo.Services;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.IO;

namespace FacebookDownloaderVideo.ViewModels
{
    public class DownloadItemViewModel : BaseViewModel<Download>
    {
        #region Atributtes

        private TimeSpan duration;

        #endregion Atributtes
        #region Constructors

        public DownloadItemViewModel(Download model) : base(model)
        {
        }
        #endregion Constructors

        #region Properties

        public TimeSpan Duration { get => duration; set => SetValue(ref duration, value); }

        /// <summary>
        /// Maps an icon name to a caption. A new dictionary is built each time the menu opens.
        /// </summary>
        public Dictionary<string, string> Menu { get; set; }

       
        #endregion Properties

        #region Commands

        public ICommand MenuCommand
        {
            get
            {
                return new Command(MenuAction);
            }
        }
        public ICommand MenuSelectedCommand
        {
            get
            {
                return new Command<KeyValuePair<string, string>>((kv) => MenuSelectedAction(kv));
            }
        }
        /// <summary>
        /// These captions stay null until MenuAction runs, and MenuSelectedAction compares the
        /// chosen value against them.
        /// </summary>
        private string copyLink;
        private string rename;
        private string play;
        private string download;
        private string share;
        private string delete;
        private async void MenuAction()
        {
            // Whether the file exists decides which menu entries are offered.
            bool exitsFile = File.Exists(Model.Path);
            copyLink = "Copy link";
            rename = "Rename";
            play = "Play";
            download = "Download again";
            share = "Share";
            delete = "Delete";
           
                Menu = new Dictionary<string, string>
                {
                    { "ic_copy", copyLink },
                    { "ic_edit", rename },
                    { "ic_play", play },
                    { "ic_share", share },
                    { "ic_delete", delete }
                };
            // When the file is missing, the menu keeps only copy link and delete and adds
            // "Download again". For a missing file the keys end up as ic_copy, ic_delete and
            // ic_download.
            if (!exitsFile)
            {
                Menu.Add("ic_download", download);
                Menu.Remove("ic_play");
                Menu.Remove("ic_edit");
                Menu.Remove("ic_share");
            }

            // Opens the menu popup and passes this view model along with the navigation.
            await NavigationService.Navigate(Pages.MenuDownloadPopup, true, this);
        }
        private async void MenuSelectedAction(KeyValuePair<string, string> menuSelected)
        {
            // Closes the popup before anything else, including when the selection is blank.
            await NavigationService.BackPopup(true);

            if (string.IsNullOrWhiteSpace(menuSelected.Value))
            {
                return;
            }

            // The branches compare caption text, so each caption must be unique and must match the
            // values stored in Menu.
            if (menuSelected.Value == play)
            {
                MainViewModel.GetInstance().PlayerPageViewModel = new PlayerPageViewModel(this.Model);
                await NavigationService.Navigate(Pages.PlayerPage, true);
            }
            else if (menuSelected.Value == copyLink)
            {
                CopyLink();
            }
            else if (menuSelected.Value == rename)
            {
                ReplaceName();
            }
            else if (menuSelected.Value == delete)
            {
                Delete();
            }
            else if (menuSelected.Value == share)
            {
                Share();
            }
            else if(menuSelected.Value== download)
            {
                Download();
            }
        }
        /// <summary>
        /// Reuses the URL page's flow. Setting Url runs the Facebook URL check through its setter,
        /// and the command then fetches the video info and opens the sources popup, or shows a
        /// message if the check failed.
        /// </summary>
        private void Download()
        {
            UrlPageViewModel ins = MainViewModel.GetInstance().UrlPageViewModel;
            ins.Url = Model.FacebookUrl;
            ins.DownloadVideoInfoCommand.Execute(null);
        }

        /// <summary>
        /// Any error from the share request, for example a missing file, ends in a message.
        /// </summary>
        private async void Share()
        {
            try
            {
                await Xamarin.Essentials.Share.RequestAsync(new ShareFileRequest
                {
                    File = new ShareFile(Model.Path),
                    Title = Model.FileName
                });
            }
            catch
            {
                await DialogService.ShowMessage("Error", "Could not share video");
            }
        }
        private async void CopyLink()
        {
            try
            {
                // Copies the Facebook page URL, not the direct video URL, and shows a 2.5 second
                // toast at the top of the screen.
                await Clipboard.SetTextAsync(Model.FacebookUrl);
                Acr.UserDialogs.UserDialogs.Instance.Toast(new ToastConfig("Copied link")
                             .SetDuration(TimeSpan.FromSeconds(2.5))
                             .SetPosition(ToastPosition.Top));
            }
            catch
            {
                await DialogService.ShowMessage("Error", "The link could not be copied");
            }
        }

        private async void ReplaceName()
        {
            try
            {
                if (!File.Exists(Model.Path))
                {
                    await DialogService.ShowMessage("Information", "The current file does not exist, try to download it again");
                    return;
                }

                // Removes every ".mp4" in the name for display. For example, "clip.mp4" becomes
                // "clip", which the prompt shows as its message, with "New file name" as its
                // placeholder.
                string file = Model.FileName.Replace(".mp4", "");
                string newName = await DialogService.ShowPromptMessage("Rename file", file, "New file name");
                if (string.IsNullOrWhiteSpace(newName))
                {
                    return;
                };


                // The renamed file always goes into DownloadService.FolderPath with ".mp4"
                // appended. For example, "holiday" becomes FolderPath/holiday.mp4. If the move
                // throws, the catch shows an error and the model keeps its old values.
                string newPathName = Path.Combine(DownloadService.FolderPath, newName + ".mp4");
                FileInfo fi = new FileInfo(Model.Path);
                fi.MoveTo(newPathName);

                // The model changes only after the move has succeeded, so the saved row points to
                // a file that exists.
                Model.FileName = newName + ".mp4";
                Model.Path = newPathName;

                if (DataService.GeneralUpdate(Model))
                    await DialogService.ShowMessage("Information", "The file name has been changed");
                else
                    await DialogService.ShowMessage("Error", "Could not rename file");

                // IsLoaded must be cleared first, because LoadData returns at once while it is
                // true.
                MainViewModel.GetInstance().DownloadPageViewModel.IsLoaded = false;
                MainViewModel.GetInstance().DownloadPageViewModel.LoadData();
            }
            catch
            {
                await DialogService.ShowMessage("Error", "Could not rename file");
            }
        }

        private async void Delete()
        {
            bool result = await DialogService.ShowConfirationMessage("Delete", "Do you want to delete the video?");
            if (!result)
            {
                return;
            }
            try
            {
                // The file is removed only if it exists. The database record is deleted either
                // way, so an entry whose file is already gone can still be cleared.
                if (File.Exists(Model.Path))
                    File.Delete(Model.Path);

                DeleteItem();

                MainViewModel.GetInstance().DownloadPageViewModel.IsLoaded = false;
                MainViewModel.GetInstance().DownloadPageViewModel.LoadData();
            }
            catch
            {
                await DialogService.ShowMessage("Error", "Could not delete video");
            }
        }

       
        /// <summary>
        /// The result of GeneralDelete is not checked. DownloadPageViewModel also calls this to
        /// drop a record that a new download replaces.
        /// </summary>
        public void DeleteItem()
        {
            DataService.GeneralDelete(Model);
        }
        #endregion Commands
    }
}
