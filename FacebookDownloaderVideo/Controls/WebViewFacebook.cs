/*
 * A WebView that, after each successful navigation, reads the page body's HTML by script, hands it
 * to ReturnDataPage when one is set, and then hides itself.
 */
using System;
using Xamarin.Forms;

namespace FacebookDownloaderVideo.Controls
{
    public class WebViewFacebook : WebView
    {
        public WebViewFacebook()
        {
            Navigated += WebView_Navigated;
        }

        public Action<string> ReturnDataPage { get; set; }

        private async void WebView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            // Failed or cancelled loads report nothing and leave the view visible.
            if (e.Result == WebNavigationResult.Success)
            {
                var html = await EvaluateJavaScriptAsync("document.body.innerHTML");

                ReturnDataPage?.Invoke(html);
                IsVisible = false;
            }
        }
    }

    public delegate void DataUpdateEventHandler(object sender, EventArgs e);
}
