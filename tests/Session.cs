using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using FacebookDownloaderVideo;
using FacebookDownloaderVideo.Models;
using FacebookDownloaderVideo.Services;
using Plugin.Permissions;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The app as the start joins it: its platform services, FormsConsole, and the documents and
    /// download folders in temp folders; the video-info server on a free loopback port as the proxy.
    /// </summary>
    public static class Harness
    {
        public static readonly string Documents = Temp();
        public static readonly string Downloads = Temp();
        public static readonly string Videos = Temp();
        public static readonly string Server;

        static Harness()
        {
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", Documents);
            Environment.SetEnvironmentVariable("XDG_DOWNLOAD_DIR", Downloads);
            RuntimeHelpers.RunClassConstructor(typeof(Start.DownloadPath).TypeHandle);
            FormsConsole.Phone.Init();
            File.WriteAllBytes(Path.Combine(Videos, "111.hd.mp4"), Bytes(300000));
            File.WriteAllBytes(Path.Combine(Videos, "111.sd.mp4"), Bytes(90000));
            File.WriteAllText(Path.Combine(Videos, "111.txt"), "Cat video");
            File.WriteAllBytes(Path.Combine(Videos, "222.hd.mp4"), Bytes(3000000));
            Server = VideoInfoServer.Program.Start(Videos, 0, 150000).GetAwaiter().GetResult().Urls.First();
            HttpClient.DefaultProxy = new WebProxy(Server);
        }

        public static void Reset()
        {
            DataService.GeneralDelete(DataService.GeneralSelect<Download>());
        }

        public static Download Stored(string name, bool onDisk)
        {
            string path = Path.Combine(Downloads, name);
            if (onDisk)
            {
                File.WriteAllText(path, name);
            }
            var download = new Download { FileName = name, Path = path, FacebookUrl = "https://www.facebook.com/x/videos/111", Url = Server + "/files/111.sd.mp4", Date = DateTime.Now, Type = "sd", Size = "90000" };
            DataService.GeneralInsert(download);
            return download;
        }

        private static byte[] Bytes(int count)
        {
            var bytes = new byte[count];
            new Random(count).NextBytes(bytes);
            return bytes;
        }

        private static string Temp()
        {
            return Directory.CreateTempSubdirectory("fbvideo").FullName;
        }
    }

    /// <summary>
    /// new App() run by FormsConsole on a thread of its own, driven by typed commands.
    /// </summary>
    public sealed class Session : IDisposable
    {
        private readonly BlockingCollection<string> input = new BlockingCollection<string>();
        private readonly StringWriter log = new StringWriter();
        private readonly TextWriter output;
        private readonly Thread thread;
        private int mark;

        public Session()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Harness).TypeHandle);
            output = TextWriter.Synchronized(log);
            CrossPermissions.Current = new PermissionsImplementation();
            thread = new Thread(() => FormsConsole.Phone.Run(new App(), new Reader(input), output));
            thread.Start();
            WaitFor("# Link");
        }

        public string Output
        {
            get
            {
                lock (output)
                {
                    return log.ToString();
                }
            }
        }

        public void Send(string command)
        {
            mark = Output.Length;
            input.Add(command);
        }

        /// <summary>
        /// What was printed since the last command, once it holds text.
        /// </summary>
        public string WaitFor(string text, int seconds = 15)
        {
            for (DateTime end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end; Thread.Sleep(20))
            {
                string since = Output.Substring(mark);
                if (since.Contains(text))
                {
                    return since;
                }
            }
            throw new TimeoutException($"No \"{text}\" in:\n{Output.Substring(mark)}");
        }

        /// <summary>
        /// The screen as it is now.
        /// </summary>
        public string Screen()
        {
            Send("look");
            string since = WaitFor("------\n");
            return since.Substring(0, since.IndexOf("------\n"));
        }

        /// <summary>
        /// Taps the nearest numbered target before text (after the text named by after) and waits for
        /// then, unless it is null.
        /// </summary>
        public string Tap(string text, string after = null, string then = "------\n")
        {
            string screen = Screen();
            int at = screen.IndexOf(text, after == null ? 0 : screen.IndexOf(after));
            Assert.True(at >= 0, $"No \"{text}\" on:\n{screen}");
            MatchCollection numbers = Regex.Matches(screen.Substring(0, at), @"\[(\d+)\]");
            Send(numbers[numbers.Count - 1].Groups[1].Value);
            return then == null ? null : WaitFor(then);
        }

        /// <summary>
        /// The stored records, read on the phone's UI thread: DataService keeps one static connection,
        /// so a read from another thread while the app writes can break either.
        /// </summary>
        public List<Download> Records(Func<Download, bool> condition = null)
        {
            return Device.InvokeOnMainThreadAsync(() => DataService.GeneralSelect(condition)).Result;
        }

        public void Dispose()
        {
            input.CompleteAdding();
            thread.Join();
        }

        private class Reader : TextReader
        {
            private readonly BlockingCollection<string> lines;

            public Reader(BlockingCollection<string> lines)
            {
                this.lines = lines;
            }

            public override string ReadLine()
            {
                return lines.TryTake(out string line, Timeout.Infinite) ? line : null;
            }
        }
    }
}
