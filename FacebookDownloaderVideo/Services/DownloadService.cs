/*
 * Streams a remote file into the platform's download folder and formats byte counts and rates as
 * text. DownloadFileAsync requests the URL with headers-only completion and copies the body in
 * chunks to a file named after the download. When the length is known, it reports progress at most
 * about once a second. On success it sets the path and existence flag on the same Download object
 * it was given; on any exception it returns that object without those changes. GetFileSize builds
 * the size text in progress reports, and GetDownloadSpeed formats a rate with the same thresholds.
 */
using FacebookDownloaderVideo.Interfaces;
using FacebookDownloaderVideo.Models;
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FacebookDownloaderVideo.Services
{
    public class DownloadService
    {
        /// <summary>
        /// The path is resolved on every access through the registered IDownloadPath dependency, so
        /// a platform implementation must be registered before a download starts.
        /// </summary>
        public static string FolderPath 
        {
            get
            {
                return GetFolderPath();
            }
        }

        /// <summary>
        /// One client per service instance, reused across downloads; its 15 second timeout bounds
        /// the GetAsync call.
        /// </summary>
        private HttpClient _client;
        /// <summary>
        /// The same size is used for the read buffer and for the FileStream buffer.
        /// </summary>
        private int bufferSize = 4095;

        public DownloadService()
        { 
            _client = new HttpClient();
            _client.Timeout = TimeSpan.FromSeconds(15);
        }

        private static string GetFolderPath()
        {
            return DependencyService.Get<IDownloadPath>().GetDownloadPath();
        }

        public async Task<Download> DownloadFileAsync(Download download, IProgress<ProgressDownload> progress, CancellationToken token)
        {
            try
            {
                // ResponseHeadersRead returns as soon as the headers arrive, so the body is
                // streamed in chunks rather than buffered whole in memory.
                var respone = await _client.GetAsync(download.Url, HttpCompletionOption.ResponseHeadersRead, token);

                if (!respone.IsSuccessStatusCode)
                {
                    respone.Dispose();
                    // This exception only serves to reach the catch below, which returns the
                    // download without a path.
                    throw new Exception($"The request returned with HTTP status code {respone.StatusCode}");
                }

                // A missing Content-Length becomes -1, which turns off progress reports but not
                // the copy.
                long totalData = respone.Content.Headers.ContentLength ?? - 1;
                var canSendProgress = (totalData != -1);

                // OpenStream uses FileMode.Create, so an existing file with the same name is
                // overwritten.
                var filePath = Path.Combine(FolderPath, download.FileName);

                using (var fileStream = OpenStream(filePath))
                using (var stream = await respone.Content.ReadAsStreamAsync())
                {
                    long totalRead = 0;
                    byte[] buffer = new byte[bufferSize];
                    bool isMoreDataToRead = true;
                    // Formatted once before the loop, so 5,242,880 bytes gives "5 MB".
                    string totalSize = GetFileSize(totalData);
                    var currentTime = DateTime.Now;

                    do
                    {
                        // Cancellation throws into the catch below and leaves the partial file on
                        // disk.
                        token.ThrowIfCancellationRequested();
                        int read = await stream.ReadAsync(buffer, 0, buffer.Length, token);

                        // A zero-byte read marks the end of the stream.
                        if (read == 0)
                        {
                            isMoreDataToRead = false;
                        }
                        else
                        {
                            await fileStream.WriteAsync(buffer, 0, read);
                            totalRead += read;
                            
                            // Reports are throttled: with 1,048,576 of 4,194,304 bytes read and
                            // more than a second elapsed, the report carries Progress 0.25, "1 MB"
                            // and "4 MB".
                            if (canSendProgress && DateTime.Now - currentTime > TimeSpan.FromSeconds(1))
                            {
                                progress.Report(new ProgressDownload
                                {
                                    Progress = (double)totalRead / totalData,
                                    DownloadedSize = GetFileSize(totalRead),
                                    TotalSize = totalSize
                                });
                                // The one-second window restarts after each report.
                                currentTime = DateTime.Now;
                            }
                        }
                    }
                    while (isMoreDataToRead);
                }

                // This point is reached only after the whole stream has been copied.
                download.Path = filePath;
                download.IsExist = true;
                return download;
            }
            catch (Exception ex)
            {
                return download;
            }
        }

        /// <summary>
        /// Picks the largest 1024-based unit the value reaches and rounds to one decimal, so
        /// 1,572,864 gives "1.5 MB" and 2047 gives "2 KB". Values from 2 to 1023 print unrounded as
        /// bytes, and exactly 1 prints as "1 byte". Anything below 1, including the -1 used for an
        /// unknown length, prints "0 byte".
        /// </summary>
        public static string GetFileSize(double bytes)
        {
            double fileSize = 0;
            string strSize = string.Empty;

            if (bytes >= 1073741824.0)
            {
                fileSize = Math.Round(bytes / 1073741824.0, 1);
                strSize = $"{fileSize} GB";
            }
            else if (bytes >= 1048576.0)
            {
                fileSize = Math.Round(bytes / 1048576.0, 1);
                strSize = $"{fileSize} MB";
            }
            else if (bytes >= 1024.0)
            {
                fileSize = Math.Round(bytes / 1024.0, 1);
                strSize = $"{fileSize} KB";
            }
            else if (bytes > 1)
            {
                strSize = $"{bytes} bytes";
            }
            else if (bytes == 1)
            {
                strSize = $"{bytes} byte";
            }
            else
            {
                strSize = "0 byte";
            }
            return strSize;
        }

        /// <summary>
        /// Divides bytes by elapsed seconds and applies the same thresholds at two decimals, so
        /// 3,145,728 bytes over 2 seconds gives "1.5 MB/s". A zero duration with nonzero bytes
        /// gives infinity, which falls into the GB/s branch.
        /// </summary>
        public static string GetDownloadSpeed(double bytes, TimeSpan duration)
        {
            double fileSize = 0;
            string strSize = string.Empty;

            double bytesReceivedPerSecond = bytes / duration.TotalSeconds;

            if (bytesReceivedPerSecond >= 1073741824.0)
            {
                fileSize = Math.Round(bytesReceivedPerSecond / 1073741824.0, 2);
                strSize = $"{fileSize} GB/s";
            }
            else if (bytesReceivedPerSecond >= 1048576.0)
            {
                fileSize = Math.Round(bytesReceivedPerSecond / 1048576.0, 2);
                strSize = $"{fileSize} MB/s";
            }
            else if (bytesReceivedPerSecond >= 1024.0)
            {
                fileSize = Math.Round(bytesReceivedPerSecond / 1024.0, 2);
                strSize = $"{fileSize} KB/s";
            }
            else if (bytesReceivedPerSecond > 1)
            {
                strSize = $"{bytesReceivedPerSecond} bytes/s";
            }
            else if (bytesReceivedPerSecond == 1)
            {
                strSize = $"{bytesReceivedPerSecond} byte/s";
            }
            else
            {
                strSize = $"{0} byte/s";
            }
            return strSize;
        }

        /// <summary>
        /// Opens the file for exclusive writing, creating it or truncating an existing one.
        /// </summary>
        private Stream OpenStream(string path)
        {
            return new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None, bufferSize);
        }
    }
}
