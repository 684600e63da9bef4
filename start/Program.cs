using System;
using System.IO;
using System.Threading.Tasks;
using FacebookDownloaderVideo;
using FacebookDownloaderVideo.Interfaces;
using FormsConsole;
using Start;
using Xamarin.Forms;

[assembly: Dependency(typeof(DownloadPath))]
[assembly: Dependency(typeof(AdInterstitial))]

Phone.Init();
Phone.Run(new App());

namespace Start
{
    /// <summary>
    /// The download folder: $XDG_DOWNLOAD_DIR when set, else ~/Downloads, made when missing.
    /// </summary>
    public class DownloadPath : IDownloadPath
    {
        public string GetDownloadPath()
        {
            string path = Environment.GetEnvironmentVariable("XDG_DOWNLOAD_DIR");
            if (string.IsNullOrEmpty(path))
            {
                path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");
            }
            Directory.CreateDirectory(path);
            return path;
        }
    }

    /// <summary>
    /// Stand-in for the ad network's interstitial: it says that an ad showed and returns.
    /// </summary>
    public class AdInterstitial : IAdInterstitial
    {
        public Task ShowAd(Action OnPresented = null)
        {
            Console.WriteLine("(interstitial ad shown)");
            OnPresented?.Invoke();
            return Task.CompletedTask;
        }
    }
}
