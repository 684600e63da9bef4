/*
 * Negates a bound boolean for one-way bindings; the value must be a boxed bool or the unboxing
 * cast throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FacebookDownloaderVideo.Libs
{
    public class InverterBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new NotImplementedException();
        }
    }
}
