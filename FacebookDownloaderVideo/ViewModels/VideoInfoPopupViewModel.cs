/*
 * Backs the popup that lists the download sources for one fetched video. The constructor wraps
 * each Source in a SourceItemViewModel. It also keeps the VideoInfo, which DownloadPageViewModel
 * reads to get the picture for a new record.
 */
using FacebookDownloaderVideo.Models;
using FacebookDownloaderVideo.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Rg.Plugins.Popup.Services;

namespace FacebookDownloaderVideo.ViewModels
{
    public class VideoInfoPopupViewModel : BaseViewModel
    {
        #region Attrributes

        private ObservableCollection<SourceItemViewModel> _sources;
        #endregion Attributes

        #region Constructors

        public VideoInfoPopupViewModel(VideoInfo videoInfo)
        {
            VideoInfo = videoInfo;
            LoadSources(videoInfo.Sources);

        }
        #endregion Constructors

        #region Properties

        public VideoInfo VideoInfo { get; set; }

        public ObservableCollection<SourceItemViewModel> Sources { get => _sources; set => SetValue(ref _sources, value); }
        #endregion Properties

        #region Commands

        public ICommand ClosePopupCommand
        {
            get
            {
                return new Command(ClosePopupAction);
            }
        }
        /// <summary>
        /// Closes the popup without starting any download.
        /// </summary>
        private async void ClosePopupAction()
        {
            await NavigationService.BackPopup(true);
        }
        /// <summary>
        /// Assigning a new collection raises PropertyChanged through the setter. Null sources leave
        /// that collection empty. Otherwise each item is added, and Sources is announced once more
        /// at the end.
        /// </summary>
        private void LoadSources(IEnumerable<Source> sources)
        {
            Sources = new ObservableCollection<SourceItemViewModel>();
            if (sources != null)
            {
                sources.ForEach(x =>
                {
                    Sources.Add(new SourceItemViewModel(x));
                });
                OnPropertyChanged(nameof(Sources));
            }
        }
        #endregion Commands
    }
}
