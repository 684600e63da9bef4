/*
 * Supplies the steps for one of two tutorials. Each change of tutorial builds Tutorials again for
 * that id and then inserts the shared first step. For ids 0 and 1 the list is therefore step 1
 * followed by steps 2 to 4 of the chosen tutorial. The constructor loads id 0.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using FacebookDownloaderVideo.Models;
using FacebookDownloaderVideo.Services;
using System.Collections.ObjectModel;

namespace FacebookDownloaderVideo.ViewModels
{
    public class TutorialPageViewModel : BaseViewModel
    {
        #region Atributtes
        private int _currentTutorial;
        #endregion Atributtes

        #region Constructors

        public TutorialPageViewModel()
        {
            ChangeTutorialAction(0);
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// The whole collection is replaced on each change. ChangeTutorialAction raises the
        /// notification, because this setter does not.
        /// </summary>
        public ObservableCollection<Tutorial> Tutorials { get;set; }
        /// <summary>
        /// ChangeTutorialAction runs even when the value is unchanged, so setting the same id
        /// rebuilds the list.
        /// </summary>
        public int CurrentTutorial { get => _currentTutorial; set { SetValue(ref _currentTutorial, value); ChangeTutorialAction(value); } }
        #endregion Properties

        #region Commands

        public ICommand ClosePageCommand
        {
            get
            {
                return new Command(ClosePageAction);
            }
        }
        private async void ClosePageAction()
        {
            await NavigationService.BackModalPage(true);
        }
        /// <summary>
        /// Id 0 loads LoadTutorial2 (the m2_ pictures) and id 1 loads LoadTutorial1 (the m1_
        /// pictures). Any other id keeps the current list and inserts another step 1 entry at its
        /// front.
        /// </summary>
        private void ChangeTutorialAction(int tutorialId)
        {
            switch (tutorialId)
            {
                case 0:
                    LoadTutorial2();
                    break;
                case 1:
                    LoadTutorial1();
                    break;
            }
            // Must run after the load, which has just created a new collection, so that step 1
            // comes first.
            Tutorials.Insert(0, new Tutorial
            {
                Step = 1,
                Picture = "m_1",
                Description = "In the shared or created post, you must press on the video"
            });
            OnPropertyChanged(nameof(Tutorials));
        }
        #endregion Commands

        #region Methods

        /// <summary>
        /// The steps for getting the link through the more options button and copy link.
        /// </summary>
        private void LoadTutorial1()
        {
            Tutorials = new ObservableCollection<Tutorial>
            {
                new Tutorial
                {
                    Step = 2,
                    Picture = "m1_2",
                    Description = "Then click on the more options button"
                },
                new Tutorial
                {
                    Step = 3,
                    Picture = "m1_3",
                    Description = "In the options, press copy link"
                },
                new Tutorial
                {
                    Step = 4,
                    Picture = "m1_4",
                    Description = "And finally open the FB Downloader Video App, paste the link and then download"
                },
            };
        }
        /// <summary>
        /// The steps for sending the video to the app from the share menu.
        /// </summary>
        private void LoadTutorial2()
        {
            Tutorials = new ObservableCollection<Tutorial>
            {
                new Tutorial
                {
                    Step = 2,
                    Picture = "m2_2",
                    Description = "Then you must press the share button"
                },
                new Tutorial
                {
                    Step = 3,
                    Picture = "m2_3",
                    Description = "In the menu press more options"
                },
                new Tutorial
                {
                    Step = 4,
                    Picture = "m2_4",
                    Description = "And finally choose the FB Downloader Video app, to start downloading"
                },
            };


        }
        #endregion Methods
    }
}
