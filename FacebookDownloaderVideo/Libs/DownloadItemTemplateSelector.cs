/*
 * Picks a list item's template from its load state: loaded items get the file template and all
 * others get the download template.
 */
using FacebookDownloaderVideo.ViewModels;
using Xamarin.Forms;

namespace FacebookDownloaderVideo.Libs
{
    public class DownloadItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate FileTemplated { get; set; }
        public DataTemplate DownloadTemplated { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The as cast yields null for any item that is not a DownloadItemViewModel.
            if ((item as DownloadItemViewModel).IsLoaded)
            {
                return FileTemplated;
            }
            else
            {
                return DownloadTemplated;
            }
        }
    }
}
