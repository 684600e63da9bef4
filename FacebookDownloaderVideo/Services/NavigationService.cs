/*
 * Routes page requests through the current main page's navigation. Navigate creates a fresh page
 * for each request and pushes it either modally or as a popup through the Rg.Plugins.Popup
 * extensions; page values without a case do nothing. Each kind of push has a matching Back method.
 * Callers must pop with the same kind they pushed with, because modal pages, popups and plain
 * pages sit on separate stacks.
 */
using FacebookDownloaderVideo.ViewModels;
using FacebookDownloaderVideo.Views;
using FacebookDownloaderVideo.Views.Popups;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FacebookDownloaderVideo.Services
{
    public static class NavigationService
    {
        public static async Task Navigate(Pages page, bool animated = true, object binding = null)
        {
            switch (page)
            {
                case Pages.VideoInfoPopup:
                    await NavigatePopup<VideoInfoPopup>(new VideoInfoPopup(), animated);
                    break;
                case Pages.PlayerPage:
                    await NavigateModal<PlayerPage>(new PlayerPage(), animated);
                    break;
                case Pages.MenuDownloadPopup:
                    // The binding argument is used only here; an argument that is not a
                    // DownloadItemViewModel reaches the popup as null.
                    await NavigatePopup<MenuDownloadPopup>(new MenuDownloadPopup(binding as DownloadItemViewModel), animated);
                    break;
                case Pages.TutorialPage:
                    await NavigateModal<TutorialPage>(new TutorialPage(), animated);
                    break;
            }
        }

        static async Task Navigate<T>(T page, bool animate = true) where T : Page
        {
            // PushAsync works only when MainPage is a NavigationPage or contains one; modal and
            // popup pushes do not need that.
            await Application.Current.MainPage.Navigation.PushAsync(page, animate);
        }

        static async Task NavigateModal<T>(T page, bool animate = true) where T : Page
        {
            await Application.Current.MainPage.Navigation.PushModalAsync(page, animate);
        }

        internal static async Task BackPage(bool animate = true)
        {
            await Application.Current.MainPage.Navigation.PopAsync(animate);
        }

        internal static async Task BackModalPage(bool animate = true)
        {
            await Application.Current.MainPage.Navigation.PopModalAsync(animate);
        }

        static async Task NavigatePopup<T>(T page, bool animate = true) where T : Rg.Plugins.Popup.Pages.PopupPage
        {
            await Application.Current.MainPage.Navigation.PushPopupAsync(page, animate);
        }

        internal static async Task BackPopup(bool animate = true)
        {
            await Application.Current.MainPage.Navigation.PopPopupAsync(animate);
        }
    }
}
