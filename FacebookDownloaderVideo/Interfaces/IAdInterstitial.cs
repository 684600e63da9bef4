/*
 * Contract for showing an interstitial ad, taking an optional callback that defaults to null.
 */
using System;
using System.Threading.Tasks;

namespace FacebookDownloaderVideo.Interfaces
{
    public interface IAdInterstitial
    {
        Task ShowAd(Action OnPresented = null);
    }
}
