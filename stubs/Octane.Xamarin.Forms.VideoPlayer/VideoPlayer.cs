// Stand-in for the Octane.Xamarin.Forms.VideoPlayer package, which no registry here serves: a view
// that holds the video to play; the phone's stand-in shows its source.
namespace Octane.Xamarin.Forms.VideoPlayer
{
    public class VideoSource
    {
        public string File { get; private set; }

        public static VideoSource FromFile(string file)
        {
            return new VideoSource { File = file };
        }
    }

    public class VideoPlayer : global::Xamarin.Forms.View
    {
        public static readonly global::Xamarin.Forms.BindableProperty SourceProperty =
            global::Xamarin.Forms.BindableProperty.Create(nameof(Source), typeof(VideoSource), typeof(VideoPlayer));

        public VideoSource Source
        {
            get => (VideoSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }
    }
}
