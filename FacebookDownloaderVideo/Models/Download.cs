/*
 * SQLite row for one downloaded file: source and media URLs, preview picture, saved path, name,
 * date, size and type text, and whether the file is present.
 */
using System;
using SQLite;

namespace FacebookDownloaderVideo.Models
{
  public class Download
  {
        /// <summary>
        /// SQLite assigns Id on insert.
        /// </summary>
        [PrimaryKey]
        [AutoIncrement]
    public int Id { get; set; }
    public string Picture { get; set; }
    public string Path { get; set; }
    public string FileName { get; set; }
    public string FacebookUrl { get; set; }
    public string Url { get; set; }
    public DateTime Date { get; set; }
    public string Size { get; set; }
    public string Type { get; set; }
    public bool IsExist { get; set; } 
  }
}
