/*
 * Snapshot of a running download sent through IProgress; Progress is a 0-to-1 fraction and the
 * sizes are preformatted text.
 */
using System;

namespace FacebookDownloaderVideo.Models
{
  public class ProgressDownload
  { 
    public string DownloadSpeed { get; set; }
        public string DownloadedSize { get; set; }
        public string TotalSize { get; set; }
        public double Progress { get; set; }
        public bool IsSuccess { get; set; }
    }
}
