/*
 * Contract that returns a download path as a string.
 */
namespace FacebookDownloaderVideo.Interfaces
{
    public interface IDownloadPath
    {
        string GetDownloadPath();
    }
}
