/*
 * Tests services and view-model parts without a running Session: DataService's single and batch
 * insert, update, select and delete, the size and speed texts, the Facebook link check, two value
 * converters, the download item template selector and the tutorial steps. The DataService tests
 * rely on the constructor's reset to start from an empty table.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using FacebookDownloaderVideo.Libs;
using FacebookDownloaderVideo.Models;
using FacebookDownloaderVideo.Services;
using FacebookDownloaderVideo.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace Tests
{
    public class ServiceTests
    {
        public ServiceTests()
        {
            Harness.Reset();
        }

        [Fact]
        public void DataServiceStoresOneRecord()
        {
            var download = new Download { FileName = "a.mp4", Url = "http://host/a" };
            // Insert fills in the record's Id.
            Assert.True(DataService.GeneralInsert(download));
            Assert.NotEqual(0, download.Id);

            download.FileName = "b.mp4";
            Assert.True(DataService.GeneralUpdate(download));
            // The predicate picks the one record back by its Id.
            Assert.Equal("b.mp4", DataService.GeneralSelect<Download>(x => x.Id == download.Id).Single().FileName);

            Assert.True(DataService.GeneralDelete(download));
            // Reset ran before the test, so deleting the one record leaves the table empty.
            Assert.Empty(DataService.GeneralSelect<Download>());
        }

        [Fact]
        public void DataServiceStoresManyRecordsInOneTransaction()
        {
            List<Download> downloads = Enumerable.Range(1, 3).Select(i => new Download { FileName = $"{i}.mp4" }).ToList();
            // The list overloads insert, update and delete all the given records together.
            Assert.True(DataService.GeneralInsert(downloads));
            Assert.Equal(3, DataService.GeneralSelect<Download>().Count);
            Assert.Single(DataService.GeneralSelect<Download>(x => x.FileName == "2.mp4"));

            downloads.ForEach(x => x.Type = "hd");
            Assert.True(DataService.GeneralUpdate(downloads));
            Assert.All(DataService.GeneralSelect<Download>(), x => Assert.Equal("hd", x.Type));

            // Deletes the first two, leaving 3.mp4.
            Assert.True(DataService.GeneralDelete(downloads.Take(2)));
            Assert.Equal("3.mp4", DataService.GeneralSelect<Download>().Single().FileName);
        }

        [Fact]
        public void DataServiceInsertOfAnUnmappedValueFails()
        {
            // One value in the batch is not a record, so the call fails.
            Assert.False(DataService.GeneralInsert(new[] { new Download(), (object)"not a record" }));
            // Nothing is kept, not even the valid Download placed before the string.
            Assert.Empty(DataService.GeneralSelect<Download>());
        }

        /// <summary>
        /// A count of 0 or 1 takes the singular "byte", and 1023 stays in bytes; 1536 / 1024 = 1.5
        /// KB, 1572864 / 1024² = 1.5 MB and 1610612736 / 1024³ = 1.5 GB.
        /// </summary>
        [Theory]
        [InlineData(0, "0 byte")]
        [InlineData(1, "1 byte")]
        [InlineData(1023, "1023 bytes")]
        [InlineData(1536, "1.5 KB")]
        [InlineData(1572864, "1.5 MB")]
        [InlineData(1610612736, "1.5 GB")]
        public void FileSizeTextsAcrossTheirBands(double bytes, string text)
        {
            Assert.Equal(text, DownloadService.GetFileSize(bytes));
        }

        /// <summary>
        /// Bytes are divided by the two seconds first: 2 gives 1 byte/s, 6 gives 3 bytes/s, and
        /// 3072 gives 1536, which is 1.5 KB/s.
        /// </summary>
        [Theory]
        [InlineData(0, "0 byte/s")]
        [InlineData(2, "1 byte/s")]
        [InlineData(6, "3 bytes/s")]
        [InlineData(3072, "1.5 KB/s")]
        [InlineData(3145728, "1.5 MB/s")]
        [InlineData(3221225472, "1.5 GB/s")]
        public void SpeedTextsAcrossTheirBandsOverTwoSeconds(double bytes, string text)
        {
            Assert.Equal(text, DownloadService.GetDownloadSpeed(bytes, TimeSpan.FromSeconds(2)));
        }

        /// <summary>
        /// The check is case-sensitive, so the upper-case host fails, and null gives false rather
        /// than throwing.
        /// </summary>
        [Theory]
        [InlineData("https://www.facebook.com/user/videos/123", true)]
        [InlineData("https://www.example.com/videos/123", false)]
        [InlineData("https://www.FACEBOOK.COM/videos/123", false)]
        [InlineData(null, false)]
        public void FacebookLinkCheck(string url, bool isFacebook)
        {
            Assert.Equal(isFacebook, FacebookService.CheckUrlFacebook(url));
        }

        [Fact]
        public void ConvertersInvertAndScale()
        {
            Assert.Equal(false, new InverterBooleanConverter().Convert(true, typeof(bool), null, CultureInfo.InvariantCulture));
            // The progress converter divides by 100, turning 45 into 0.45.
            Assert.Equal(0.45, new ValueProgressBarConverter().Convert(45.0, typeof(double), null, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void TemplateSelectorPicksTheFileTemplateForLoadedItems()
        {
            // An item not yet loaded gets DownloadTemplated; once IsLoaded is set, it gets
            // FileTemplated.
            var selector = new DownloadItemTemplateSelector { FileTemplated = new DataTemplate(), DownloadTemplated = new DataTemplate() };
            var item = new DownloadItemViewModel(new Download());
            Assert.Same(selector.DownloadTemplated, selector.SelectTemplate(item, null));
            item.IsLoaded = true;
            Assert.Same(selector.FileTemplated, selector.SelectTemplate(item, null));
        }

        [Fact]
        public void TutorialsHaveFourStepsEach()
        {
            var tutorial = new TutorialPageViewModel();
            Assert.Equal(new[] { 1, 2, 3, 4 }, tutorial.Tutorials.Select(x => x.Step));
            Assert.Equal("Then you must press the share button", tutorial.Tutorials[1].Description);

            // Choosing the second tutorial keeps steps 1 to 4 but swaps their descriptions.
            tutorial.CurrentTutorial = 1;
            Assert.Equal(new[] { 1, 2, 3, 4 }, tutorial.Tutorials.Select(x => x.Step));
            Assert.Equal("Then click on the more options button", tutorial.Tutorials[1].Description);
        }
    }
}
