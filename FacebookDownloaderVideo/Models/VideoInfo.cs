/*
 * Deserialised JSON answer for a video: id, title and preview picture, plus sources that each have
 * type, size text and URL.
 */
using System;
using System.Collections.Generic;

namespace FacebookDownloaderVideo.Models
{
  public class VideoInfo
  {
    public string Id { get; set; }
    public string Title { get; set; }
    public string Picture { get; set; }
    public List<Source> Sources { get; set; }
  }

  public class Source
  { 
    public string Type { get; set; }
    public string Size { get; set; }
    public string Url { get; set; }
  }
}
