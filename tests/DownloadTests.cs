/*
 * Drives the app through Session to fetch video details from the local video-info server and
 * download a source, and calls DownloadService directly for the error-status and overwrite cases.
 * The server serves the files Harness wrote into its Videos folder, so ids 111 and 222 resolve and
 * any other id does not. FetchDetails leaves a session with the details popup open, ready for a
 * test to tap a source.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FacebookDownloaderVideo.Models;
using FacebookDownloaderVideo.Services;
using Xunit;

namespace Tests
{
    public class DownloadTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with no stored records;
        /// files already written to the download folder stay.
        /// </summary>
        public DownloadTests()
        {
            Harness.Reset();
        }

        [Fact]
        public void AKnownLinkOpensItsDetailsAndCloseClosesThem()
        {
            using var phone = FetchDetails("https://www.facebook.com/someone/videos/111/");
            string popup = phone.Screen();
            Assert.Contains("Cat video", popup);
            // Each source is listed as its type, then its size in bytes; 300000 is the length of
            // the 111.hd.mp4 that Harness wrote.
            Assert.Contains("  hd\n  300000\n", popup);
            Assert.Contains("  sd\n  90000\n", popup);
            Assert.Contains("[NativeAdView]", popup);
            phone.Tap("ic_close", then: "# Link");
        }

        [Fact]
        public void AnUnknownLinkOpensNothing()
        {
            using var phone = new Session();
            phone.Send("type 3 https://www.facebook.com/someone/videos/999");
            phone.Tap("Download (image", then: "(loading) Loading Information...");
            // Gives the failed fetch time to end before checking that no popup has replaced the
            // link tab.
            Thread.Sleep(1000);
            Assert.Contains("# Link", phone.Screen());
        }

        [Fact]
        public void PickingASourceDownloadsItWithProgressAndStoresItOnTopReplacingTheSameSource()
        {
            Harness.Stored("older.mp4", false);
            using var phone = FetchDetails("https://www.facebook.com/someone/videos/111");
            // Picking a source first shows an interstitial ad, then switches to the Downloads tab,
            // which asks for storage access.
            string output = phone.Tap("hd", then: "Allow access to Storage?");
            Assert.Contains("(interstitial ad shown)", output);
            Assert.Contains("[1] Link  [2] Downloads *", output);
            phone.Send("Allow");
            output = phone.WaitFor("  hd\n  300000\n");
            // 300000 bytes is 292.97 KB, shown rounded as 293 KB; the received amount may carry
            // one decimal.
            Assert.Matches(@"\(progress\) \d+(\.\d)? KB / 293 KB \d+%", output);

            Download first = phone.Records(x => x.Type == "hd").Single();
            Assert.Equal(File.ReadAllBytes(Path.Combine(Harness.Videos, "111.hd.mp4")), File.ReadAllBytes(first.Path));
            Assert.Equal("https://www.facebook.com/someone/videos/111", first.FacebookUrl);
            string list = phone.WaitFor(first.FileName);
            // LastIndexOf reads the latest listing, where the new file must sit above the older
            // record.
            Assert.True(list.LastIndexOf(first.FileName) < list.LastIndexOf("older.mp4"));

            phone.Tap("Link");
            phone.Tap("Download (image", then: "# VideoInfoPopup");
            phone.Tap("hd", then: "/ 293 KB 100%");
            // Waits up to 10 seconds for the second hd download to replace the first record;
            // Single then shows it was not added alongside.
            Assert.True(SpinWait.SpinUntil(() => phone.Records(x => x.Type == "hd")?.All(x => x.FileName != first.FileName) == true, 10000));
            Download second = phone.Records(x => x.Type == "hd").Single();
            Assert.NotEqual(first.FileName, second.FileName);
            string screen = phone.WaitFor(second.FileName);
            Assert.DoesNotContain(first.FileName, screen.Substring(screen.LastIndexOf("======")));
        }

        [Fact]
        public void CancellingARunningDownloadStoresNothingAndEndsTheBusyIndicator()
        {
            // OpenDownloads waits for an .mp4 name, so a record must be stored first; it is also
            // the only record expected after cancelling.
            Harness.Stored("older.mp4", true);
            using var phone = PhoneTests.OpenDownloads();
            phone.Tap("Link");
            FetchDetails("https://www.facebook.com/watch/?v=222", phone);
            // 222.hd.mp4 is 3000000 bytes, shown as 2.9 MB; waiting for a KB count catches the
            // transfer early, so the cancel lands mid-download.
            phone.Tap("hd", then: " KB / 2.9 MB ");
            phone.Send("cancel");
            Thread.Sleep(500);
            Assert.Equal("older.mp4", phone.Records().Single().FileName);
            Assert.DoesNotContain("(busy)", phone.Screen());
        }

        [Fact]
        public void DownloadAgainFetchesTheItemsLinkAndTheNewRecordKeepsIt()
        {
            Harness.Stored("missing.mp4", false);
            using var phone = PhoneTests.OpenDownloads();
            phone.Tap("ic_more", after: "missing.mp4");
            // A record whose file is missing offers Download again, which fetches its stored
            // Facebook link and reopens the details popup.
            string popup = phone.Tap("Download again", then: "# VideoInfoPopup");
            Assert.Contains("Cat video", popup);
            phone.Tap("sd", then: " 100%");
            Assert.True(SpinWait.SpinUntil(() => phone.Records()?.All(x => x.FileName != "missing.mp4") == true, 10000));
            Assert.Equal("https://www.facebook.com/x/videos/111", phone.Records().Single().FacebookUrl);
        }

        [Fact]
        public async Task ADownloadAnsweredWithAnErrorStatusHasNoPath()
        {
            var download = new Download { FileName = "none.mp4", Url = Harness.Server + "/files/none.mp4" };
            Assert.Same(download, await new DownloadService().DownloadFileAsync(download, new Progress<ProgressDownload>(), CancellationToken.None));
            Assert.Null(download.Path);
            Assert.False(download.IsExist);
        }

        [Fact]
        public async Task ADownloadOverALargerFileOfTheSameNameLeavesOnlyTheNewBytes()
        {
            // 200000 zero bytes is longer than the 90000-byte sd file, so any old bytes the new
            // write leaves behind would break the comparison.
            File.WriteAllBytes(Path.Combine(Harness.Downloads, "same.mp4"), new byte[200000]);
            var download = new Download { FileName = "same.mp4", Url = Harness.Server + "/files/111.sd.mp4" };
            await new DownloadService().DownloadFileAsync(download, new Progress<ProgressDownload>(), CancellationToken.None);
            Assert.Equal(File.ReadAllBytes(Path.Combine(Harness.Videos, "111.sd.mp4")), File.ReadAllBytes(download.Path));
        }

        /// <summary>
        /// Reuses a given session, such as one already on the Downloads tab, or else starts one;
        /// the caller disposes the returned session.
        /// </summary>
        private static Session FetchDetails(string link, Session phone = null)
        {
            phone ??= new Session();
            phone.Send("type 3 " + link);
            phone.Tap("Download (image", then: "# VideoInfoPopup");
            return phone;
        }
    }
}
