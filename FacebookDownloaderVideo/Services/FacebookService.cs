/*
 * Checks pasted links by substring and fetches video metadata from a remote JSON endpoint.
 * GetVideoInfo escapes the link into a query parameter. It returns the deserialised VideoInfo, or
 * null on a non-success status or any exception, so callers must check for null.
 */
using FacebookDownloaderVideo.Models;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace FacebookDownloaderVideo.Services
{
    public static class FacebookService
    {
        const string AccessToken = "YOUR_ACCESS_TOKEN";

        /// <summary>
        /// A null url throws inside Contains and is caught, giving false; the match is
        /// case-sensitive and may occur anywhere in the string.
        /// </summary>
        public static bool CheckUrlFacebook(string url)
        {
            try
            {
                if (url.Contains("facebook.com"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        public static async Task<VideoInfo> GetVideoInfo(string url)
        {
            try
            {
                using (var httpClient = new HttpClient())
                {
                    // A null url is sent as an empty parameter.
                    var respone = await httpClient.GetAsync("http://api.videoinfo.example/public/GetVideoInfoFacebook.php?url=" + Uri.EscapeDataString(url ?? string.Empty));

                    if (!respone.IsSuccessStatusCode)
                    {
                        return null;
                    }

                    var result = await respone.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<VideoInfo>(result);
                }
            }
            catch (Exception ex)
            {
                return null;
            }
        }
    }
}
