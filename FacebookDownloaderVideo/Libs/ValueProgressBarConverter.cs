/*
 * Maps a percentage held as a boxed double to the 0-to-1 range a progress bar expects, so 45.0
 * becomes 0.45.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FacebookDownloaderVideo.Libs
{
    public class ValueProgressBarConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed double; a boxed int fails this cast.
            return (double)value / 100;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new NotImplementedException();
        }
    }
}
