// Stand-in for the phone's clipboard and share sheet of Xamarin.Essentials, whose netstandard build
// throws for both: the app compiles against the package, and the start and the tests load this
// assembly in its place. The clipboard is kept in memory; sharing prints what is shared.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Clipboard
    {
        private static string text;

        public static bool HasText => !string.IsNullOrEmpty(text);

        public static Task<string> GetTextAsync()
        {
            return Task.FromResult(text);
        }

        public static Task SetTextAsync(string value)
        {
            text = value;
            return Task.CompletedTask;
        }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareFileRequest request)
        {
            if (!File.Exists(request.File.FullPath))
            {
                throw new FileNotFoundException("No file to share", request.File.FullPath);
            }
            Console.WriteLine($"(share) {request.Title}: {request.File.FullPath}");
            return Task.CompletedTask;
        }
    }

    public class ShareRequestBase
    {
        public string Title { get; set; }
    }

    public class ShareFileRequest : ShareRequestBase
    {
        public ShareFile File { get; set; }
    }

    public class ShareFile
    {
        public ShareFile(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }
    }
}
