/*
 * Runs the app in a Session and checks each screen against the text FormsConsole prints: the tabs,
 * the link entry, the downloads list and its per-item menu, the player, the tutorial, an action
 * sheet and the web view. Tap finds a label on the printed screen and sends the nearest number
 * before it, so tests name what a user would see. OpenDownloads opens the Downloads tab with
 * storage allowed and is shared with the download tests; Entries reduces a printed menu to its
 * labels.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using FacebookDownloaderVideo.Controls;
using FacebookDownloaderVideo.Models;
using FacebookDownloaderVideo.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace Tests
{
    public class PhoneTests
    {
        public PhoneTests()
        {
            // Clears all records before each test; files in the download folder and the in-memory
            // clipboard stay from earlier tests.
            Harness.Reset();
        }

        [Fact]
        public void StartShowsTheLinkTabWithItsBanner()
        {
            using var phone = new Session();
            string screen = phone.Screen();
            // A star marks the selected tab.
            Assert.Contains("[1] Link *  [2] Downloads", screen);
            // An empty entry prints no text, then its placeholder in parentheses.
            Assert.Contains("entry:  (Paste facebook link...)", screen);
            Assert.Contains("[AdBanner]", screen);
        }

        [Fact]
        public void ALinkNotFromFacebookIsRefused()
        {
            using var phone = new Session();
            phone.Send("type 3 https://www.example.com/videos/111");
            phone.Tap("Download (image", then: "** Information: The URL you placed is not from Facebook");
        }

        [Fact]
        public void PasteFillsTheLinkFromTheClipboard()
        {
            using var phone = new Session();
            // Puts the link on the clipboard before Paste reads it.
            phone.Send("copy https://www.facebook.com/x/videos/111");
            phone.Tap("Paste (image", then: "entry: https://www.facebook.com/x/videos/111 ");
        }

        [Fact]
        public void DownloadsTabAsksForStorageAndListsRecordsMarkingMissingFiles()
        {
            Harness.Stored("present.mp4", true);
            Harness.Stored("missing.mp4", false);
            using var phone = OpenDownloads();
            string screen = phone.Screen();
            Assert.Contains("missing.mp4", screen);
            Assert.Contains("present.mp4", screen);
            // Splitting on the marker gives one more part than its count, so exactly one record is
            // marked, and it comes after the missing file's name.
            Assert.Equal(1, screen.Split("File missing").Length - 1);
            Assert.True(screen.IndexOf("File missing") > screen.IndexOf("missing.mp4"));
        }

        [Fact]
        public void DownloadsTabShowsNothingWhenStorageIsDenied()
        {
            Harness.Stored("present.mp4", true);
            using var phone = new Session();
            phone.Tap("Downloads", then: "Allow access to Storage?");
            // Denying storage leaves the stored record unlisted.
            phone.Send("Deny");
            Assert.DoesNotContain("present.mp4", phone.Screen());
        }

        [Fact]
        public void MenuOffersWhatFitsAPresentOrMissingFile()
        {
            Harness.Stored("present.mp4", true);
            Harness.Stored("missing.mp4", false);
            using var phone = OpenDownloads();
            // Passing after makes Tap search from this row's file name, so it taps that row's menu
            // button rather than the first one on screen.
            string menu = phone.Tap("ic_more", after: "present.mp4", then: "# MenuDownloadPopup");
            Assert.Equal(new[] { "Copy link", "Rename", "Play", "Share", "Delete" }, Entries(menu));
            // Closes the menu so the next Tap reads the list again.
            phone.Send("back");
            menu = phone.Tap("ic_more", after: "missing.mp4", then: "# MenuDownloadPopup");
            // A missing file loses Rename, Play and Share and gains Download again.
            Assert.Equal(new[] { "Copy link", "Delete", "Download again" }, Entries(menu));
        }

        [Fact]
        public void RenameMovesTheFileAndUpdatesTheRecordButAnEmptyOrTakenNameLeavesIt()
        {
            Download download = Harness.Stored("clip.mp4", true);
            File.WriteAllText(Path.Combine(Harness.Downloads, "taken.mp4"), "taken");
            using var phone = OpenDownloads();
            phone.Tap("ic_more", after: "clip.mp4");
            // The prompt shows the name without its .mp4 extension.
            phone.Tap("Rename", then: "** Rename file: clip (New file name");
            // An empty answer leaves both the file and the record as they were.
            phone.Send("");
            Assert.True(File.Exists(download.Path));
            Assert.Contains("clip.mp4", phone.Screen());

            phone.Tap("ic_more", after: "clip.mp4");
            phone.Tap("Rename", then: "** Rename file: clip (");
            phone.Send("taken");
            phone.WaitFor("** Error: Could not rename file");
            phone.Send("ok");
            // A name already used in the folder gives an error, and the existing file keeps its
            // content.
            Assert.Equal("taken", File.ReadAllText(Path.Combine(Harness.Downloads, "taken.mp4")));

            phone.Tap("ic_more", after: "clip.mp4");
            phone.Tap("Rename", then: "** Rename file: clip (");
            // The extension is put back, so "holiday" becomes holiday.mp4.
            phone.Send("holiday");
            phone.WaitFor("The file name has been changed");
            phone.Send("ok");
            phone.WaitFor("holiday.mp4");
            Assert.False(File.Exists(download.Path));
            Assert.True(File.Exists(Path.Combine(Harness.Downloads, "holiday.mp4")));
            // The record's path follows the move.
            Assert.Equal(Path.Combine(Harness.Downloads, "holiday.mp4"), phone.Records().Single().Path);
        }

        [Fact]
        public void DeleteAsksAndNoKeepsTheVideo()
        {
            Download download = Harness.Stored("clip.mp4", true);
            using var phone = OpenDownloads();
            phone.Tap("ic_more", after: "clip.mp4");
            phone.Tap("Delete", then: "** Delete: Do you want to delete the video?");
            // No keeps both the record and the file; Yes below removes both.
            phone.Send("No");
            Assert.Contains("clip.mp4", phone.Screen());
            Assert.True(File.Exists(download.Path));

            phone.Tap("ic_more", after: "clip.mp4");
            phone.Tap("Delete", then: "** Delete");
            phone.Send("Yes");
            Assert.DoesNotContain("clip.mp4", phone.WaitFor("# Downloads\n------"));
            Assert.False(File.Exists(download.Path));
            Assert.Empty(phone.Records());
        }

        [Fact]
        public async Task CopyLinkPutsTheFacebookLinkOnTheClipboard()
        {
            Harness.Stored("clip.mp4", true);
            // The clipboard is static and lasts across tests, so it is emptied first, leaving only
            // this copy able to fill it.
            await Clipboard.SetTextAsync(string.Empty);
            using var phone = OpenDownloads();
            phone.Tap("ic_more", after: "clip.mp4");
            phone.Tap("Copy link", then: "(toast) Copied link");
            Assert.Equal("https://www.facebook.com/x/videos/111", await Clipboard.GetTextAsync());
        }

        [Fact]
        public void ShareHandsTheFileToTheShareSheet()
        {
            Download download = Harness.Stored("clip.mp4", true);
            using var phone = OpenDownloads();
            phone.Tap("ic_more", after: "clip.mp4");
            // Share prints "(share) title: path", with the file name as the title.
            phone.Tap("Share", then: $"(share) clip.mp4: {download.Path}");
        }

        [Fact]
        public void PlayOpensThePlayerOnTheFileAndCloseClosesIt()
        {
            Download download = Harness.Stored("clip.mp4", true);
            using var phone = OpenDownloads();
            phone.Tap("ic_more", after: "clip.mp4");
            phone.Tap("Play", then: $"(video {download.Path})");
            // The player's own share button shares the same file.
            phone.Tap("ic_share", then: "(share) clip.mp4");
            phone.Tap("ic_close", then: "# Downloads");
        }

        [Fact]
        public void TappingADownloadPlaysAPresentFileAndNothingForAMissingOne()
        {
            Download present = Harness.Stored("present.mp4", true);
            Harness.Stored("missing.mp4", false);
            using var phone = OpenDownloads();
            // Passing then: null sends the tap without waiting, since a missing file should print
            // nothing.
            phone.Tap("missing.mp4", then: null);
            // Gives the app time to react before checking that no player opened.
            System.Threading.Thread.Sleep(1500);
            Assert.DoesNotContain("(video", phone.Screen());
            phone.Tap("present.mp4", then: $"(video {present.Path})");
        }

        [Fact]
        public void TutorialOpensSwitchesAndCloses()
        {
            using var phone = new Session();
            string screen = phone.Tap("how to download?", then: "# TutorialPage");
            Assert.Contains("Option 1 *", screen);
            Assert.Contains("Then you must press the share button", screen);
            screen = phone.Tap("Option 2", then: "Then click on the more options button");
            Assert.Contains("Option 2 *", screen);
            // Four steps are listed, counted by their "item:" markers.
            Assert.Equal(4, screen.Split("item:").Length - 1);
            phone.Tap("ic_close", then: "# Link");
        }

        [Fact]
        public async Task ActionSheetAnswersTheChosenOption()
        {
            using var phone = new Session();
            // The dialog runs on the app's main thread; its task ends only once an option is
            // chosen.
            Task<string> choice = Device.InvokeOnMainThreadAsync(() => DialogService.SelectActionMessage("Quality", "hd", "sd"));
            phone.WaitFor("** Quality  [1] hd  [2] sd");
            // Options are numbered from 1, so 2 picks sd.
            phone.Send("2");
            Assert.Equal("sd", await choice);
        }

        [Fact]
        public void WebViewFacebookHandsBackThePageBodyAndHides()
        {
            // Written into the served folder, so the server answers it at /files/page.html.
            File.WriteAllText(Path.Combine(Harness.Videos, "page.html"), "<html><body><p>video data</p></body></html>");
            using var phone = new Session();
            string body = null;
            // ReturnDataPage receives the inner HTML of the page's body element.
            var web = new WebViewFacebook { Source = Harness.Server + "/files/page.html", ReturnDataPage = html => body = html };
            Device.BeginInvokeOnMainThread(() => Application.Current.MainPage.Navigation.PushModalAsync(new ContentPage { Content = web }));
            phone.WaitFor("(web ");
            // Waits until the pushed page is printed again after the load, then checks what the
            // callback received.
            phone.WaitFor("# ContentPage\n------");
            Assert.Equal("<p>video data</p>", body);
            Assert.False(web.IsVisible);
        }

        /// <summary>
        /// Waits for an .mp4 name, so callers must store at least one record first or the wait
        /// times out after 15 seconds.
        /// </summary>
        internal static Session OpenDownloads()
        {
            var phone = new Session();
            phone.Tap("Downloads", then: "Allow access to Storage?");
            phone.Send("Allow");
            phone.WaitFor(".mp4");
            return phone;
        }

        private static string[] Entries(string menu)
        {
            // Keeps the two-space-indented option lines and drops icon lines, so "  Copy link"
            // becomes "Copy link".
            return menu.Split('\n').Where(line => line.StartsWith("  ") && !line.Contains("(image")).Select(line => line.Trim()).ToArray();
        }
    }
}
