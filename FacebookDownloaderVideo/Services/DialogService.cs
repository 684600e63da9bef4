/*
 * Wraps the current main page's alert, action sheet and prompt dialogs in async calls and fills in
 * default button captions. Every method needs Application.Current.MainPage to be set before it is
 * called.
 */
using Xamarin.Forms;
using System;
using System.Threading.Tasks;

namespace FacebookDownloaderVideo.Services
{
    public static class DialogService
    {
        #region Methods
        public static async Task ShowMessage(string title, string message)
        {
            await Application.Current.MainPage.DisplayAlert(title, message, "ok");
        }
        /// <summary>
        /// Blank or whitespace captions become "Yes" and "No". The result is true when the accept
        /// button is pressed.
        /// </summary>
        public static async Task<bool> ShowConfirationMessage(string title, string message, string ok = "", string no = "")
        {
            if (string.IsNullOrWhiteSpace(ok))
            {
                ok = "Yes";
            }
            if (string.IsNullOrWhiteSpace(no))
            {
                no = "No";
            }
            return await Application.Current.MainPage.DisplayAlert(title, message, ok, no);
        }
        /// <summary>
        /// The cancel and destruction buttons are passed as null, so the sheet shows only the given
        /// options. The result is the text of the chosen option.
        /// </summary>
        public static async Task<string> SelectActionMessage(string title, params string[] options)
        {
            return await Application.Current.MainPage.DisplayActionSheet(title, null, null, options);
        }
        /// <summary>
        /// Blank captions fall back to "Yes" and "No", as in ShowConfirationMessage.
        /// </summary>
        public static async Task<string> ShowPromptMessage(string title, string message, string placeholder, Keyboard keyboard = null, string ok ="", string no = "")
        {
            if (string.IsNullOrWhiteSpace(ok))
            {
                ok = "Yes";
            }
            if (string.IsNullOrWhiteSpace(no))
            {
                no = "No";
            }
            // A maxLength of -1 means the entry has no length limit. The result is the entered
            // text, or null when the user cancels.
            return await Application.Current.MainPage.DisplayPromptAsync(title, message, ok, no, placeholder, -1, keyboard);
        }
        #endregion Methods
    }
}
