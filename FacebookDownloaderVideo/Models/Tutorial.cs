/*
 * One tutorial step: its number, an image and descriptive text.
 */
using SQLite;
using Xamarin.Forms;

namespace FacebookDownloaderVideo.Models
{
    public class Tutorial
    {
        public int Step { get; set; }
        public ImageSource Picture { get; set; }
        public string Description { get; set; }
    }
}
